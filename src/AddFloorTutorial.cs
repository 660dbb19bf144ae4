using UnityEngine;

/// <summary>
/// Tutorial step ADD_FLOOR: builds a floor. TT0 opens the building menu, TT1 builds with gold
/// (what the menu's gold button does) and ends the step.
/// </summary>
public class AddFloorTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 2;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 100900);

		MessageEvent();
	}

	void Touch0()
	{
		m_TouchList[0].SetActive(false);
		UIMng.SELF.ShowBuildingMenu();
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		UIMng.SELF.SendMessage("OnConstructGold");
		NewTutorialMng.GetInstance().NextStep();
	}
}
