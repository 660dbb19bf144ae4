using System.Collections;

/// <summary>
/// Daily activity and achievement replies: updates DailyActiveMng and AchievementMng and raises
/// the events PanelAchievement redraws on.
/// </summary>
public class DailyActiveProcessor : GeneralProcessor
{
	protected override void InitProtocolMap()
	{
		m_ProtocolMap["SC_DAILY_ACTIVE_INFO"] = ON_SC_DAILY_ACTIVE_INFO;
		m_ProtocolMap["SC_DAILY_ACTIVE"] = ON_SC_DAILY_ACTIVE;
		m_ProtocolMap["SC_DAILY_ACTIVE_REWARD"] = ON_SC_DAILY_ACTIVE_REWARD;
		m_ProtocolMap["SC_AR_INFO"] = ON_SC_AR_INFO;
		m_ProtocolMap["SC_AR_GET"] = ON_SC_AR_GET;
	}

	/// <summary>
	/// ACTIVE, TASKS and REWARDS replace the day's state; both the task list and the chests redraw.
	/// </summary>
	private void ON_SC_DAILY_ACTIVE_INFO(Hashtable GPakcet)
	{
		DailyActiveMng.GetInstance().SetActiveInfo(GPakcet);
		UpdateNew();
		EventDispatcher.SELF.Publish("ON_SC_DAILY_ACTIVE_INFO");
		EventDispatcher.SELF.Publish("ON_SC_DAILY_ACTIVE_REWARD");
	}

	/// <summary>
	/// Every task finished with crystals: CR is the crystals left, the rest as the info reply.
	/// </summary>
	private void ON_SC_DAILY_ACTIVE(Hashtable GPakcet)
	{
		PlayerData.CURRENTPLAYER.SetProperties(GPakcet, "CR");
		ON_SC_DAILY_ACTIVE_INFO(GPakcet);
	}

	/// <summary>
	/// A chest was opened: ID, the new GOLD, FOOD and CR totals and the ITEMS it gave.
	/// </summary>
	private void ON_SC_DAILY_ACTIVE_REWARD(Hashtable GPakcet)
	{
		DailyActiveMng.GetInstance().SetRewarded(int.Parse(GPakcet["ID"].ToString()));
		PlayerData.CURRENTPLAYER.SetProperties(GPakcet, "GOLD", "FOOD", "CR");
		if (GPakcet["ITEMS"] != null)
			ShopTable.GetInstance().AddItemList((ArrayList)GPakcet["ITEMS"]);
		UpdateNew();
		EventDispatcher.SELF.Publish("ON_SC_DAILY_ACTIVE_REWARD");
	}

	// The activity button is new while a chest can be opened.
	private void UpdateNew()
	{
		bool bNew = false;
		foreach (DailyActiveMng.DailyTaskReward reward in DailyActiveMng.GetInstance().m_MyRewards)
			bNew |= reward.State == DailyActiveMng.DailyTaskReward.STATE_TYPE.Finished;
		NewMng.SELF.SetNew(NewMng.Type.DailyActive, bNew ? 1 : 0);
		NewMng.SELF.SetMenuNewImage();
	}

	private void ON_SC_AR_INFO(Hashtable GPakcet)
	{
		AchievementMng.GetInstance().SetAchieveInfo((ArrayList)GPakcet["AR"]);
		EventDispatcher.SELF.Publish("ON_SC_AR_INFO");
	}

	/// <summary>
	/// A claimed achievement step (G, SUCC); the reward's new totals come with it.
	/// </summary>
	private void ON_SC_AR_GET(Hashtable GPakcet)
	{
		if (!GPakcet["SUCC"].ToString().Contains("True"))
			return;
		PlayerData.CURRENTPLAYER.SetProperties(GPakcet, "GOLD", "FOOD", "CR", "BP");
		if (GPakcet["ITEMS"] != null)
			ShopTable.GetInstance().AddItemList((ArrayList)GPakcet["ITEMS"]);
		AchievementMng.GetInstance().SetRewarded(int.Parse(GPakcet["G"].ToString()));
		EventDispatcher.SELF.Publish("ON_SC_AR_INFO");
	}
}
