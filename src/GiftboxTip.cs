/*
 * Shows what a gift box contains. InitControl looks up the shop item, and RefreshItemList replaces
 * earlier rows with one copy of the template for each package entry, showing its name, count,
 * description and sprite.
 */
using UnityEngine;
using System.Collections.Generic;


public class GiftboxTip : MonoBehaviour {

	ShopTable.ShopItem m_Item;
	GameObject m_GiftBagShopItemPrefab;

	List<Transform> m_ItemList = new List<Transform>();
	

	#region MonoBehaviour methods
	void Start () {
	
	}
	#endregion

	// Function define
	public void InitControl(int shopItemID)
	{
		transform.FindChild ("Title").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (6029);
		m_GiftBagShopItemPrefab = transform.FindChild ("Template").FindChild ("GiftBagShopItem").gameObject;

		m_Item = ShopTable.GetInstance ().GetShopItem (shopItemID);

		RefreshItemList ();
	}

	void RefreshItemList()
	{
		ClearItemList ();

		// packageID and packageCount are read as parallel lists, so countList needs an entry for
		// each ID. Each ID must parse as an int, or int.Parse throws.
		List<string> idList = m_Item.packageID;
		List<string> countList = m_Item.packageCount;
		Transform container = transform.FindChild("PanelItems").FindChild("Grid");
		for (int i = 0; i < idList.Count; i++) {
			int id = int.Parse (idList [i]);
			ShopTable.ShopItem item = ShopTable.GetInstance ().GetShopItem (id);
			Transform giftItem = NGUITools.AddChild (container.gameObject, m_GiftBagShopItemPrefab).transform;
			string sTitle = string.Format ("{0} x{1}", item.strName, countList [i]);

			giftItem.FindChild ("Label_Title").GetComponent<UILabel> ().text = sTitle;
			giftItem.FindChild ("Label_Desc1").GetComponent<UILabel> ().text = item.strExplain;
			giftItem.FindChild ("Sprite_Item").GetComponent<UISprite> ().spriteName = item.strSprite;

			m_ItemList.Add (giftItem);
		}

		// Lets UIGrid lay out the new rows.
		container.GetComponent<UIGrid> ().repositionNow = true;
	}

	void ClearItemList()
	{
		// Rows already destroyed elsewhere are skipped.
		foreach (Transform item in m_ItemList) {
			if (item != null)
				NGUITools.Destroy(item.gameObject);
		}
		m_ItemList.Clear ();
	}

	void HideItemInfo(){
		UIMng.SELF.HideItemInfoTip ();
	}
}
