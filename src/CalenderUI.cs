using UnityEngine;
using System.Collections;

/// <summary>
/// Daily sign-in calendar. On open it asks for the days already signed (CS_GETDAY) and the gift
/// of each day (CS_DAILYEVENT_GIFTS); CalenderProcessor stores the replies in CalenderMng and this
/// screen draws them. The get button claims today's gift (CS_REQ_DAILYGIFT); CalenderProcessor
/// hands it out and closes the calendar.
/// </summary>
public class CalenderUI : GeneralBehaviour
{
	private int m_GetDays;
	private bool m_bGet = true;
	private ArrayList m_Gifts = new ArrayList();

	void Awake()
	{
		AddProtocolListener("SC_GETDAY", OnGetDay);
		AddProtocolListener("SC_DAILYEVENT_GIFTS", OnDailyGifts);
	}

	public void InitControl()
	{
		Transform button = transform.FindChild("Button_Get");
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = "OnGet";
		button.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1330);
		button.GetComponent<UIButton>().isEnabled = false;

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";

		ConnectMng.GetInstance().SendPacket(new CS_DAILYEVENT_GIFTS(), new string[] { "SC_DAILYEVENT_GIFTS" });
		ConnectMng.GetInstance().SendPacket(new CS_GETDAY(), new string[] { "SC_GETDAY" });
	}

	/// <summary>
	/// GETDAYS days are signed; ISGET tells whether today's gift was taken already.
	/// </summary>
	private void OnGetDay(Hashtable packet)
	{
		m_GetDays = int.Parse(packet["GETDAYS"].ToString());
		m_bGet = bool.Parse(packet["ISGET"].ToString());

		transform.FindChild("Label_Days").GetComponent<UILabel>().text = m_GetDays.ToString();
		transform.FindChild("Button_Get").GetComponent<UIButton>().isEnabled = !m_bGet;
		RefreshDays();
	}

	/// <summary>
	/// DAYGIFTS lists the gift id (GIFT) of each day (DAY, from 1).
	/// </summary>
	private void OnDailyGifts(Hashtable packet)
	{
		m_Gifts = (ArrayList)packet["DAYGIFTS"];

		Transform grid = transform.FindChild("PanelDays").FindChild("Grid");
		foreach (Hashtable gift in m_Gifts)
		{
			int giftID = int.Parse(gift["GIFT"].ToString());
			int itemID = GiftTable.GetInstance().GetItemID(giftID);

			Transform day = grid.FindChild(gift["DAY"].ToString());
			day.FindChild("Label_Day").GetComponent<UILabel>().text = gift["DAY"].ToString();
			day.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(itemID);
			day.FindChild("Label_Count").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("x", GiftTable.GetInstance().GetItemCount(giftID));
		}
		grid.GetComponent<UIGrid>().repositionNow = true;
		RefreshDays();
	}

	/// <summary>
	/// Signed days are marked; the day whose gift can be taken now is highlighted.
	/// </summary>
	private void RefreshDays()
	{
		Transform grid = transform.FindChild("PanelDays").FindChild("Grid");
		foreach (Hashtable gift in m_Gifts)
		{
			int day = int.Parse(gift["DAY"].ToString());
			Transform dayTrans = grid.FindChild(day.ToString());
			dayTrans.FindChild("Sprite_Got").gameObject.SetActive(day <= m_GetDays);
			dayTrans.FindChild("Sprite_Today").gameObject.SetActive(!m_bGet && day == m_GetDays + 1);
		}
	}

	void OnGet()
	{
		if (m_bGet)
			return;
		m_bGet = true;
		ConnectMng.GetInstance().SendPacket(new CS_REQ_DAILYGIFT(), new string[] { "SC_REQ_DAILYGIFT" });
	}

	void OnClose()
	{
		UIMng.SELF.HideCalender();
	}
}
