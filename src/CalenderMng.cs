using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Daily sign-in calendar: the gift of each day (SC_DAILYEVENT_GIFTS), how many days were claimed,
/// whether today's gift is claimed and the first week flag (SC_GETDAY).
/// </summary>
public class CalenderMng
{
	public static bool bShowCalender = false;

	private static CalenderMng instance;

	private Dictionary<int, int> m_DayGift = new Dictionary<int, int>();
	private int m_GetDays;
	private bool m_bGet;
	private int m_FirstWeek;

	public static CalenderMng GetInstance()
	{
		if (instance == null)
			instance = new CalenderMng();
		return instance;
	}

	/// <summary>
	/// DAYGIFTS entries: DAY (1-based) and GIFT (a gift table id).
	/// </summary>
	public void SetGiftList(ArrayList gifts)
	{
		m_DayGift.Clear();
		foreach (Hashtable day in gifts)
			m_DayGift[int.Parse(day["DAY"].ToString())] = int.Parse(day["GIFT"].ToString());
	}

	public void SetDayList(int getDays, bool isGet, int firstWeek)
	{
		m_GetDays = getDays;
		m_bGet = isGet;
		m_FirstWeek = firstWeek;
	}

	/// <summary>
	/// Today's gift was granted: it goes into the bag and counts as claimed. itemID is -1 when the
	/// day has no gift.
	/// </summary>
	public void GetItem(out int itemID)
	{
		itemID = -1;
		if (m_bGet)
			return;
		int giftID;
		if (m_DayGift.TryGetValue(m_GetDays + 1, out giftID))
		{
			itemID = GiftTable.GetInstance().GetItemID(giftID);
			if (itemID != -1)
				ShopTable.GetInstance().AddItem(itemID, GiftTable.GetInstance().GetItemCount(giftID), 0L);
		}
		m_GetDays++;
		m_bGet = true;
	}
}
