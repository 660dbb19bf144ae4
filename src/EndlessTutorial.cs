using UnityEngine;

/// <summary>
/// Tutorial step ENDLESS: TT0 opens the venture screen, TT1 starts the endless venture (what its
/// button does) and ends the step.
/// </summary>
public class EndlessTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 2;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 101500);

		MessageEvent();
	}

	void Touch0()
	{
		m_TouchList[0].SetActive(false);
		GuardUIMng.SELF.ShowVenture();
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		NewTutorialMng.GetInstance().NextStep();
		PanelVentureEx.instance.OnEndlessVenture();
	}
}
