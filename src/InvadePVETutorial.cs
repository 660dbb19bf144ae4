using UnityEngine;

/// <summary>
/// Tutorial step INVADE_PVE: TT0 opens the invasion panel at its PVE tab, TT1 shows the first
/// stage and leaves the choice and the fight to the player. The step is done once the fight is
/// chosen; the result panel's tutorial button (PanelResultEx.OnTutorial) then shows the next step.
/// </summary>
public class InvadePVETutorial : TouchTutorial
{
	const int TOUCH_COUNT = 2;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 101100);

		MessageEvent();
	}

	void Touch0()
	{
		m_TouchList[0].SetActive(false);
		UIMng.SELF.ShowInvasionTab(PanelInvade.INVADE_TAB.PVE);
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		m_BlackPanel.gameObject.SetActive(false);
		UIMng.SELF.DisableTutorialMessage();

		CS_TUTORIAL tutorialEnd = new CS_TUTORIAL(NewTutorialMng.m_nTutorialStep + 1, 0, 0, 0);
		ConnectMng.GetInstance().SendPacket(tutorialEnd, new string[] { "SC_TUTORIAL_END" });
	}
}
