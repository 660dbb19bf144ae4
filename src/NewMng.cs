using System.Collections.Generic;

/// <summary>
/// The "new" markers (red dots) by kind: 1 while something waits to be looked at, else 0. Values 7
/// to 11 are the achievement categories in AchieveType order.
/// </summary>
public class NewMng
{
	public enum Type
	{
		Gift = 0,
		Gift_Friend = 1,
		Friend = 2,
		DailyReturn = 3,
		SpendReturn = 4,
		DailyActive = 5,
		Achievement = 6,
		Achieve_Grade = 7,
		Achieve_PVE = 8,
		Achieve_PVP = 9,
		Achieve_Fight = 10,
		Achieve_Special = 11,
	}

	private static NewMng instance;

	private Dictionary<Type, int> m_New = new Dictionary<Type, int>();

	public static NewMng SELF
	{
		get
		{
			if (instance == null)
				instance = new NewMng();
			return instance;
		}
	}

	public static void Clear()
	{
		instance = null;
	}

	public void SetNew(Type type, int value)
	{
		m_New[type] = value;
	}

	public int GetNew(Type type)
	{
		int value;
		return m_New.TryGetValue(type, out value) ? value : 0;
	}

	public bool CheckNew(Type type)
	{
		return GetNew(type) > 0;
	}

	public bool CheckNewFriend()
	{
		return CheckNew(Type.Friend);
	}

	public bool CheckNewFriendMobility()
	{
		return CheckNew(Type.Gift_Friend);
	}

	public bool CheckNewAchievement()
	{
		for (Type t = Type.Achieve_Grade; t <= Type.Achieve_Special; t++)
		{
			if (CheckNew(t))
				return true;
		}
		return false;
	}

	public Type AchievementTypeToNewType(AchievementMng.AchieveType type)
	{
		return Type.Achieve_Grade + (int)type;
	}

	/// <summary>
	/// The achievement button is new while any category is.
	/// </summary>
	public void UpdateActiveAchieveNew()
	{
		SetNew(Type.Achievement, CheckNewAchievement() ? 1 : 0);
		SetMenuNewImage();
	}

	public void ShowEventNew()
	{
		SetMenuNewImage();
	}

	/// <summary>
	/// Redraws the markers of the open menu.
	/// </summary>
	public void SetMenuNewImage()
	{
		if (UIMng.SELF == null || UIMng.SELF.PanelMenuObject == null)
			return;
		MenuUI menu = UIMng.SELF.PanelMenuObject.GetComponent<MenuUI>();
		menu.SetGiftNewImage();
		menu.SetFriendNewImage();
	}
}
