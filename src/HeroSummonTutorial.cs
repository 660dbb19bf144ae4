using UnityEngine;

/// <summary>
/// Tutorial step HERO_SUMMON: puts a hero on the top floor through the deploy panel: TT0 opens
/// it, TT1 picks the character's first hero, TT2 deploys it (the reply places the hero and
/// closes the panel) and ends the step.
/// </summary>
public class HeroSummonTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 3;
	// The hero a new character is given; the hero grow step finds it on the top floor
	// (TouchMng.ShowTutorialHeroMenu).
	const int TUTORIAL_HERO = 17179998;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 100200);

		MessageEvent();
	}

	void Touch0()
	{
		m_TouchList[0].SetActive(false);
		UIMng.SELF.ShowHeroDeploy(Floor.GetTopFloor());
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		UIMng.SELF.PanelDeployObject.GetComponent<HeroDeploy>().OnSelectSlot(TUTORIAL_HERO);
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		// What the panel's deploy button does.
		UIMng.SELF.PanelDeployObject.SendMessage("OnDeploy");
		NewTutorialMng.GetInstance().NextStep();
	}
}
