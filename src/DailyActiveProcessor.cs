using System.Collections;

/// <summary>
/// Daily activity and achievement replies: updates DailyActiveMng and AchievementMng and raises
/// the events PanelAchievement redraws on. Crystals a reward gives arrive on their own as
/// SC_ADD_CR.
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
	/// The day's whole state (POINT, REWARDS, TAKEN); the task list and the chests redraw.
	/// </summary>
	private void ON_SC_DAILY_ACTIVE_INFO(Hashtable GPakcet)
	{
		SetActiveInfo(GPakcet);
		EventDispatcher.SELF.Publish("ON_SC_DAILY_ACTIVE_INFO");
		EventDispatcher.SELF.Publish("ON_SC_DAILY_ACTIVE_REWARD");
	}

	/// <summary>
	/// Everything finished at once with crystals; the reply carries the new state. SUCC is False
	/// when the crystals are short.
	/// </summary>
	private void ON_SC_DAILY_ACTIVE(Hashtable GPakcet)
	{
		ON_SC_DAILY_ACTIVE_INFO(GPakcet);
		if (!GPakcet["SUCC"].ToString().Contains("True"))
			UIMng.SELF.ShowNotEnoughCrystal();
	}

	/// <summary>
	/// A chest was opened (RewardID, SUCC); the reply carries the new state.
	/// </summary>
	private void ON_SC_DAILY_ACTIVE_REWARD(Hashtable GPakcet)
	{
		SetActiveInfo(GPakcet);
		EventDispatcher.SELF.Publish("ON_SC_DAILY_ACTIVE_REWARD");
	}

	// The activity button is new while a chest can be opened.
	private void SetActiveInfo(Hashtable GPakcet)
	{
		DailyActiveMng.GetInstance().SetActiveInfo(GPakcet);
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
	/// A claimed achievement step (G, SUCC) moves its group on to the next step.
	/// </summary>
	private void ON_SC_AR_GET(Hashtable GPakcet)
	{
		if (!GPakcet["SUCC"].ToString().Contains("True"))
			return;
		AchievementMng.GetInstance().SetRewarded(int.Parse(GPakcet["G"].ToString()));
		EventDispatcher.SELF.Publish("ON_SC_AR_INFO");
	}
}
