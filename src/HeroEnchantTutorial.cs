using UnityEngine;

/// <summary>
/// Tutorial step HERO_ENCHANT: TT0 opens the hero list, TT1 opens the first hero's ENCHANT tab, TT2
/// enchants it with the enchant item (the tutorial's item mode) and ends the step.
/// </summary>
public class HeroEnchantTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 3;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 101200);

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
		UIMng.SELF.ShowHeroManage(PanelHeroManage.MANAGE_TAB.ENCHANT, HeroMng.GetInstance().GetHeroList()[0]);
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		// What the panel's confirm button does.
		UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE).GetComponentInChildren<PanelHeroEnchant>().SendMessage("OnConfirm");
		NewTutorialMng.GetInstance().NextStep();
	}
}
