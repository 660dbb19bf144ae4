using UnityEngine;

/// <summary>
/// Quick-buy popup for a material the calling panel lacks (enchant, skill and evolution items).
/// It buys through CS_BUY_ITEM; when the purchase comes back the popup closes through
/// UIMng.HideMiniShop(false), which runs CallTypeFunc so the caller recounts its items.
/// </summary>
public class MiniItemShopUI : GeneralBehaviour
{
	public enum CALL_TYPE
	{
		NONE,
		PANEL_ENCHANT,
		PANEL_SKILL,
		PANEL_EVOL,
	}

	private int m_ItemID;
	private CALL_TYPE m_CallType;
	private ShopTable.ShopItem m_ShopItem;

	void Awake()
	{
		AddListener(EventDefine.SHOP_BUY_ITEM_BACK, OnBuyBack);
	}

	public void InitControl(int id, CALL_TYPE cType)
	{
		m_ItemID = id;
		m_CallType = cType;
		m_ShopItem = ShopTable.GetInstance().GetShopItem(id);

		transform.FindChild("Label_Title").GetComponent<UILabel>().text = m_ShopItem.strName;
		transform.FindChild("Label_Desc").GetComponent<UILabel>().text = m_ShopItem.strExplain;
		transform.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = m_ShopItem.strSprite;
		transform.FindChild("Label_Count").GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemCount(id).ToString();

		SetOption(transform.FindChild("Button_Buy1"), 1, "OnBuy_1");
		SetOption(transform.FindChild("Button_Buy10"), 10, "OnBuy_10");

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";
	}

	/// <summary>
	/// Price labels show the crystal price times the pack size, as the shop rows do.
	/// </summary>
	private void SetOption(Transform button, int quantity, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
		button.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, (m_ShopItem.price[0] * quantity).ToString(), quantity.ToString());
	}

	void OnBuy_1()
	{
		Buy(1);
	}

	void OnBuy_10()
	{
		Buy(10);
	}

	private void Buy(int quantity)
	{
		int count = m_ShopItem.count[0] * quantity;
		if (PlayerData.CURRENTPLAYER.CP < m_ShopItem.price[0] * count)
		{
			UIMng.SELF.ShowNotEnoughCrystal();
			return;
		}

		CS_BUY_ITEM packet = new CS_BUY_ITEM(m_ItemID, count);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_BUY_ITEM", "SC_BUY_ITEMS" });
	}

	private void OnBuyBack(EventData data)
	{
		UIMng.SELF.HideMiniShop(false);
	}

	/// <summary>
	/// Tells the panel that opened the shop to count its items again.
	/// </summary>
	public void CallTypeFunc()
	{
		switch (m_CallType)
		{
			case CALL_TYPE.PANEL_ENCHANT:
				UIMng.SELF.PanelEnchantItemRecount();
				break;
			case CALL_TYPE.PANEL_SKILL:
				UIMng.SELF.PanelSkillItemRecount();
				break;
			case CALL_TYPE.PANEL_EVOL:
				UIMng.SELF.PanelEvolItemRecount();
				break;
		}
	}

	void OnClose()
	{
		UIMng.SELF.HideMiniShop(true);
	}
}
