/*
 * Builds one reward entry from a comma-separated config string, choosing an icon from the item id
 * and a source label from the system kind. A static helper shows a localized "item full" message
 * for a resource id. All parsing happens in the constructor, and callers then read or change the
 * public fields directly.
 */
using System;

public class HelloTable
{
	public HelloTable(HELLO_SYETEM system, string configStr)
	{
		this.m_system = system;
		// Fields 0 to 2 are required: with fewer than three fields this throws
		// IndexOutOfRangeException, and a non-numeric field throws FormatException from int.Parse.
		string[] fields = configStr.Split(new char[]
		{
			','
		});
		int fieldCount = fields.Length;
		this.m_itemId = int.Parse(fields[0]);
		this.m_itemCount = int.Parse(fields[1]);
		this.m_canRewarkBack = (int.Parse(fields[2]) == 1);
		// Fields 3 to 5 are optional and default to 0; for example "5,100,1" gives item 5, count
		// 100, m_canRewarkBack true and all three limits 0.
		this.m_maxGetHelloCount = ((fieldCount <= 3) ? 0 : int.Parse(fields[3]));
		this.m_maxGetRewardCcount = ((fieldCount <= 4) ? 0 : int.Parse(fields[4]));
		this.m_maxHaveRewardCount = ((fieldCount <= 5) ? 0 : int.Parse(fields[5]));
		// m_canGetCount starts as a copy of the reward limit and is a separate field from then on.
		this.m_canGetCount = this.m_maxGetRewardCcount;
		// Item ids outside 1 to 6 leave m_iconName null.
		if (this.m_itemId == 1)
		{
			this.m_iconName = "icon_crystal";
		}
		else if (this.m_itemId == 2)
		{
			this.m_iconName = "icon_battle_B";
		}
		else if (this.m_itemId == 3)
		{
			this.m_iconName = "icon_venture";
		}
		else if (this.m_itemId == 4)
		{
			this.m_iconName = "too_item_stamina";
		}
		else if (this.m_itemId == 5)
		{
			this.m_iconName = "icon_gold";
		}
		else if (this.m_itemId == 6)
		{
			this.m_iconName = "icon_food";
		}
		// HELLO_SYETEM.None leaves m_fromLabel null.
		if (this.m_system == HelloTable.HELLO_SYETEM.Friend)
		{
			this.m_fromLabel = StringMng.GetInstance().Get(16009, new string[0]);
		}
		else if (this.m_system == HelloTable.HELLO_SYETEM.PvpSupport)
		{
			this.m_fromLabel = StringMng.GetInstance().Get(16008, new string[0]);
		}
	}

	public static void ShowItemFullTips(int resId)
	{
		int nameId = 0;
		// The string ids do not follow resource order: 3 and 4 map to 5015 and 5016, while 5 and 6
		// map to 5013 and 5014.
		if (resId == 1)
		{
			nameId = 5011;
		}
		if (resId == 2)
		{
			nameId = 5012;
		}
		if (resId == 3)
		{
			nameId = 5015;
		}
		if (resId == 4)
		{
			nameId = 5016;
		}
		if (resId == 5)
		{
			nameId = 5013;
		}
		if (resId == 6)
		{
			nameId = 5014;
		}
		// Resource ids outside 1 to 6 keep nameId at 0, so no message box is shown.
		if (nameId > 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(16007, new string[]
			{
				StringMng.GetInstance().Get(nameId, new string[0])
			}));
		}
	}

	public HELLO_SYETEM m_system;

	public int m_itemId;

	public int m_itemCount;

	public bool m_canRewarkBack;

	public int m_maxGetHelloCount;

	public int m_maxGetRewardCcount;

	public int m_maxHaveRewardCount;

	public string m_iconName;

	public string m_fromLabel;

	public int m_canGetCount;

	/// <summary>
	/// PvpSupport is 2 and None is 3, counting on from Friend = 1.
	/// </summary>
	public enum HELLO_SYETEM
	{
		Friend = 1,
		PvpSupport,
		None
	}
}
