using UnityEngine;

/// <summary>
/// Tutorial step HERO_GROW: levels up the tutorial hero on the top floor. TT0 opens its hero
/// menu, TT1 the level panel, TT2 starts the auto level-up, whose full bar ends the step itself
/// (PanelHeroLevel sends CS_TUTORIAL at this step); then TT3 closes the panel.
/// </summary>
public class HeroGrowTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 4;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 100700);

		MessageEvent();
		NewTutorialMng.GetInstance().RegistHandler(MessageEvent);
	}

	void Touch0()
	{
		m_TouchList[0].SetActive(false);
		TouchMng.GetInstance().ShowTutorialHeroMenu();
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		// What the hero menu's level button does.
		TouchMng.GetInstance().GetHeroMenu().SendMessage("OnLevel");
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		m_BlackPanel.gameObject.SetActive(false);
		UIMng.SELF.DisableTutorialMessage();
		UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE).GetComponentInChildren<PanelHeroLevel>().OnAuto();
		// The registered MessageEvent shows TT3 once the level-up has ended the step.
	}

	void Touch3()
	{
		m_TouchList[3].SetActive(false);
		UIMng.SELF.HideHeroManage();
		NewTutorialMng.GetInstance().Show();
	}
}
