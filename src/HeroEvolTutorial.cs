using UnityEngine;

/// <summary>
/// Tutorial step HERO_EVOL: TT0 opens the hero list, TT1 opens the first hero's EVOLUTION tab, TT2
/// evolves it (at this step the hero list puts the heroes that can evolve first) and ends the step.
/// </summary>
public class HeroEvolTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 3;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 101400);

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
		UIMng.SELF.ShowHeroManage(PanelHeroManage.MANAGE_TAB.EVOLUTION, HeroMng.GetInstance().GetHeroList()[0]);
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		// What the panel's confirm button does.
		UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE).GetComponentInChildren<PanelHeroEvolution>().SendMessage("OnConfirm");
		NewTutorialMng.GetInstance().NextStep();
	}
}
