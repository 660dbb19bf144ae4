using UnityEngine;

/// <summary>
/// Opens and closes the achievement / daily-activity window (PanelAchievement), like RankUIMng
/// does for the ranking window.
/// </summary>
public class AchievementUIMng
{
	private static AchievementUIMng instance;
	public static AchievementUIMng SELF
	{
		get
		{
			if (instance == null)
			{
				instance = new AchievementUIMng();
			}
			return instance;
		}
	}

	private GameObject mAchievement
	{
		get
		{
			return UIMng.SELF.GetUI(UIMng.PANEL_ACHIEVEMENT);
		}
	}

	/// <summary>
	/// The first open builds the window on the asked tab. While it exists it is only reactivated,
	/// because its tab state and requests already went out.
	/// </summary>
	public void ShowAchievement(PanelAchievement.TopTabType type)
	{
		if (mAchievement == null)
		{
			UIMng.SELF.CreateUI(UIMng.PANEL_ACHIEVEMENT);
			mAchievement.GetComponent<PanelAchievement>().InitControl(type);
		}
		else
		{
			mAchievement.SetActive(true);
		}
	}

	public void DestroyAchievement()
	{
		UIMng.SELF.DestroyUI(UIMng.PANEL_ACHIEVEMENT);
	}
}
