/*
 * Shows a shop item's name and sprite on a card. Item IDs 50197 to 50208 get a fixed-size sprite
 * from the Part atlas, with the title and background hidden.
 */
using UnityEngine;

public class ShopItemCardData : MonoBehaviour {
	
	public UILabel Label_Title;
	public UISprite Sprite_Item;
	
	int 		m_ItemID;
	ShopTable.ShopItem m_ShopItem;

	public void SetData(int itemID)
	{
		m_ItemID = itemID;

		m_ShopItem = ShopTable.GetInstance().GetShopItem(m_ItemID);

		Label_Title.text = m_ShopItem.strName;

		Sprite_Item.spriteName = m_ShopItem.strSprite;

		// Both bounds are inclusive. Items in range get a fixed 141 by 190 scale, and all others
		// are sized by MakePixelPerfect.
		if(itemID >= 50197 && itemID <= 50208)
		{
			Sprite_Item.transform.localScale = new Vector3(141,190,1);
			
			Sprite_Item.atlas = Resources.Load("Part", typeof(UIAtlas)) as UIAtlas;

			Label_Title.gameObject.SetActive(false);

			transform.FindChild("Background").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("Background").gameObject.SetActive(true);
			Sprite_Item.MakePixelPerfect();
		}
	}
}
