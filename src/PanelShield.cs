using UnityEngine;
using System.Collections;

/// <summary>
/// Shield (peace protection) shop: the four shield items with their prices, the player's crystals
/// and the shield time left. A purchase sends CS_BUY_ITEM; the server answers SC_BARRIER_ITEM with
/// the new shield time and crystal total, which CollectionProcessor applies wherever the shield was
/// bought. Short of crystals, the player goes to the crystal shop, which brings this window back
/// when it closes.
/// </summary>
public class PanelShield : GeneralBehaviour
{
	/// <summary>
	/// The shield item last chosen; the shop rows set it too before they buy a shield.
	/// </summary>
	public static ConstValueTable.VALUE_TYPE ShieldType = ConstValueTable.VALUE_TYPE.NOTICE_USER_LV;

	// Shield items and their durations in seconds: 6, 12 and 24 hours and 7 days.
	private static readonly int[] SHIELD_ITEMS = { 50131, 50132, 50133, 50134 };
	private static readonly int[] SHIELD_SECONDS = { 6 * 3600, 12 * 3600, 24 * 3600, 7 * 24 * 3600 };
	private static readonly ConstValueTable.VALUE_TYPE[] SHIELD_TYPES =
	{
		ConstValueTable.VALUE_TYPE.BARRIER_ITEM1,
		ConstValueTable.VALUE_TYPE.BARRIER_ITEM2,
		ConstValueTable.VALUE_TYPE.BARRIER_ITEM3,
		ConstValueTable.VALUE_TYPE.BARRIER_ITEM4,
	};

	public void InitControl()
	{
		Transform grid = transform.FindChild("PanelItems");
		for (int i = 0; i < SHIELD_ITEMS.Length; i++)
		{
			ShopTable.ShopItem item = ShopTable.GetInstance().GetShopItem(SHIELD_ITEMS[i]);
			Transform row = grid.FindChild(i.ToString());
			row.FindChild("Label_Name").GetComponent<UILabel>().text = item.strName;
			row.FindChild("Label_Desc").GetComponent<UILabel>().text = item.strExplain;
			row.FindChild("Label_Cost").GetComponent<UILabel>().text = item.price[0].ToString();

			Transform button = row.FindChild("Button_Buy");
			button.GetComponent<UIButtonMessage>().target = gameObject;
			button.GetComponent<UIButtonMessage>().functionName = "OnBuy" + i;
		}

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";

		SetCrystalData();
	}

	/// <summary>
	/// Shows the crystals held and the shield time left, or the no-shield text.
	/// </summary>
	public void SetCrystalData()
	{
		transform.FindChild("Label_Crystal").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.CP);

		System.TimeSpan left = PlayerData.CURRENTPLAYER.ShieldTime - System.DateTime.Now;
		UILabel shield = transform.FindChild("Label_Shield").GetComponent<UILabel>();
		if (left.TotalSeconds < 1)
			shield.text = StringMng.GetInstance().Get(1850);
		else
			shield.text = StringMng.GetInstance().Get(1851, string.Format("{0:00}", (int)left.TotalHours), string.Format("{0:00}", left.Minutes));
	}

	void OnBuy0() { Buy(0); }
	void OnBuy1() { Buy(1); }
	void OnBuy2() { Buy(2); }
	void OnBuy3() { Buy(3); }

	/// <summary>
	/// The same checks as the shop rows: the shield must be allowed now (isShieldBuy) and paid
	/// for in crystals.
	/// </summary>
	private void Buy(int index)
	{
		ShieldType = SHIELD_TYPES[index];

		if (!PlayerData.CURRENTPLAYER.isShieldBuy(SHIELD_SECONDS[index]))
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
			return;
		}

		ShopTable.ShopItem item = ShopTable.GetInstance().GetShopItem(SHIELD_ITEMS[index]);
		if (PlayerData.CURRENTPLAYER.CP < item.price[0])
		{
			UIMng.SELF.HideShieldUI();
			UIMng.SELF.ShowShopCrystal(ShopCristal.CALL_TYPE.SHIELD);
			return;
		}

		CS_BUY_ITEM packet = new CS_BUY_ITEM(item.id, 1);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_BARRIER_ITEM" });
	}

	void OnClose()
	{
		UIMng.SELF.HideShieldUI();
	}
}
