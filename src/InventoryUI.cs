using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory: the items the player holds that can be used from here (ShopTable's inventory
/// type). Each row shows the item and its count and uses one through ShopMng (CS_USE_ITEM), unless
/// another screen takes it; the reply handler refreshes the row through UIMng.UpdateInventory.
/// </summary>
public class InventoryUI : MonoBehaviour
{
	/// <summary>
	/// Raised by ShopTable whenever the owned items change; SetData rebuilds the list only then.
	/// </summary>
	public static bool bRefresh = true;

	private Transform m_Grid;
	private GameObject m_ItemTemplate;
	private Dictionary<int, GameObject> m_ItemList = new Dictionary<int, GameObject>();

	public void InitControl()
	{
		m_Grid = transform.FindChild("PanelItems").FindChild("Grid");
		m_ItemTemplate = transform.FindChild("Template").FindChild("Item").gameObject;
		transform.FindChild("Template").gameObject.SetActive(false);

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";

		// A new window always builds its list.
		bRefresh = true;
	}

	public void SetData()
	{
		if (!bRefresh)
			return;
		bRefresh = false;

		foreach (GameObject row in m_ItemList.Values)
			NGUITools.Destroy(row);
		m_ItemList.Clear();

		foreach (ShopTable.Item item in ShopTable.GetInstance().GetMyItemList())
		{
			if (item.count <= 0 || !ShopTable.GetInstance().IsInventoryType(item.id))
				continue;

			GameObject row = NGUITools.AddChild(m_Grid.gameObject, m_ItemTemplate);
			row.SetActive(true);
			row.name = item.id.ToString();
			m_ItemList.Add(item.id, row);

			Transform use = row.transform.FindChild("Button_Use");
			// Enchant, skill and evolution items and the fight charms are taken by their own screens: no Use here.
			ShopTable.ITEM_TYPE type = ShopTable.GetInstance().GetItemType(item.id);
			use.gameObject.SetActive(type != ShopTable.ITEM_TYPE.USE_ENCHANT && type != ShopTable.ITEM_TYPE.USE_SKILLENCHANT
				&& type != ShopTable.ITEM_TYPE.USE_EVOLUTION && type != ShopTable.ITEM_TYPE.AUTO);
			use.GetComponent<UIButtonMessage>().target = gameObject;
			use.GetComponent<UIButtonMessage>().functionName = "OnUseItem";
			Transform sprite = row.transform.FindChild("Sprite_Item");
			sprite.GetComponent<UIButtonMessage>().target = gameObject;
			sprite.GetComponent<UIButtonMessage>().functionName = "OnItemInfo";

			SetRow(row.transform, item.id);
		}

		transform.FindChild("Label_Empty").gameObject.SetActive(m_ItemList.Count == 0);
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
	}

	private void SetRow(Transform row, int id)
	{
		row.FindChild("Label_Name").GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName(id);
		row.FindChild("Label_Count").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("x", ShopTable.GetInstance().GetItemCount(id));
		row.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(id);
	}

	/// <summary>
	/// After an item was used: its row shows the new count, or goes when none is left.
	/// </summary>
	public void RefreshItemList(int id)
	{
		GameObject row;
		if (!m_ItemList.TryGetValue(id, out row))
			return;

		if (ShopTable.GetInstance().GetItemCount(id) <= 0)
		{
			m_ItemList.Remove(id);
			NGUITools.Destroy(row);
			m_Grid.GetComponent<UIGrid>().repositionNow = true;
			transform.FindChild("Label_Empty").gameObject.SetActive(m_ItemList.Count == 0);
		}
		else
		{
			SetRow(row.transform, id);
		}
	}

	/// <summary>
	/// The button sends itself; its row is named after the item id.
	/// </summary>
	void OnUseItem(GameObject button)
	{
		int id = int.Parse(button.transform.parent.name);
		// A summon needs room in the hero list, as the shop's summon does.
		if (ShopTable.GetInstance().IsHeroGachaType(id) && HeroMng.GetInstance().GetHeroCount() + 1 > PlayerData.CURRENTPLAYER.GetHeroAmount())
		{
			PanelHeroFullTips.SetOnJump(delegate() { UIMng.SELF.HideInventory(); });
			NotEnoughUIMng.SELF.ShowHeroFullTips(PanelHeroFullTips.CALL_TYPE.Hero);
			return;
		}
		ShopMng.SELF.UseItem(id, 1);
	}

	void OnItemInfo(GameObject button)
	{
		UIMng.SELF.ShowItemInfoTip(int.Parse(button.transform.parent.name));
	}

	void OnClose()
	{
		UIMng.SELF.HideInventory();
	}
}
