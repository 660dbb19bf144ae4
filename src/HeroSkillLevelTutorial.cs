using UnityEngine;

/// <summary>
/// Tutorial step HERO_SKILL_LEVEL: TT0 opens the hero list, TT1 opens the first hero's SKILL tab, TT2
/// raises its skill and ends the step.
/// </summary>
public class HeroSkillLevelTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 3;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 101300);

		MessageEvent();
	}

	void Touch0()
	{
		m_TouchList[0].SetActive(false);
		UIMng.SELF.ShowHeroList();
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		UIMng.SELF.ShowHeroManage(PanelHeroManage.MANAGE_TAB.SKILL, HeroMng.GetInstance().GetHeroList()[0]);
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		// What the panel's confirm button does.
		UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE).GetComponentInChildren<PanelHeroSkill>().SendMessage("OnConfirm");
		NewTutorialMng.GetInstance().NextStep();
	}
}
