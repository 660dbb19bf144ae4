using UnityEngine;

/// <summary>
/// Tip for one shop item: name, description, picture and how many the player holds. Package items
/// use GiftboxTip instead (UIMng.ShowItemInfoTip decides).
/// </summary>
public class ItemInfoTip : MonoBehaviour
{
	public void InitControl(int shopItemID)
	{
		ShopTable.ShopItem item = ShopTable.GetInstance().GetShopItem(shopItemID);

		transform.FindChild("Label_Title").GetComponent<UILabel>().text = item.strName;
		transform.FindChild("Label_Desc").GetComponent<UILabel>().text = item.strExplain;
		transform.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = item.strSprite;
		transform.FindChild("Label_Count").GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemCount(shopItemID).ToString();

		// The whole tip is the close button, as with GiftboxTip.
		transform.FindChild("Background").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Background").GetComponent<UIButtonMessage>().functionName = "HideItemInfo";
	}

	void HideItemInfo()
	{
		UIMng.SELF.HideItemInfoTip();
	}
}
