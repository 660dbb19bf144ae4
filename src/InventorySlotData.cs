using UnityEngine;

/// <summary>
/// One row of the gift box: what the gift is, who sent it and a claim button. Claiming sends
/// CS_GET_GIFTBOX; the reply removes the row.
/// </summary>
public class InventorySlotData : MonoBehaviour
{
	private int m_GiftKey;
	private int m_GiftID;

	public void SetPrefabData(string key, string name, string from, string buttonLabel, int itemID, int giftID)
	{
		m_GiftKey = int.Parse(key);
		m_GiftID = giftID;
		transform.FindChild("Label_Name").GetComponent<UILabel>().text = name;
		transform.FindChild("Label_From").GetComponent<UILabel>().text = from;
		transform.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(itemID);
		Transform button = transform.FindChild("Button_Get");
		button.FindChild("Label").GetComponent<UILabel>().text = buttonLabel;
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = "OnGet";
	}

	private void OnGet()
	{
		ConnectMng.GetInstance().SendPacket(new CS_GET_GIFTBOX(m_GiftKey, m_GiftID), "SC_GET_GIFTBOX");
	}
}
