using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step ADD_GEAR: puts the player's first three gears on the top floor, two touches a
/// gear (TT0 adds the gear at the floor, TT1 sets it there). Step ADD_GEAR keeps the floor from
/// setting the gear by itself, so the second touch does it. The server learns the three handles
/// with the step's end.
/// </summary>
public class AddGearTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 2;
	const int GEAR_COUNT = 3;

	int m_nGearCount = 0;
	List<GearMng.GearData> m_GearList = new List<GearMng.GearData>();

	public void InitControl()
	{
		m_GearList = GearMng.GetInstance().GetGearList();

		InitTouches(TOUCH_COUNT, 100100);

		m_nGearCount = 0;
		MessageEvent();
	}

	void Touch0()
	{
		m_TouchList[0].SetActive(false);
		GearMng.GearData gear = m_GearList[m_nGearCount];
		Floor.GetTopFloor().AddGear(gear.iHandle, gear.iID, gear.LvLogic, gear.LimitLogic);
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		ObjectArrangeControl.GetInstance().TutorialGearMake(m_nGearCount);
		m_nGearCount++;

		if (m_nGearCount < GEAR_COUNT && m_nGearCount < m_GearList.Count)
		{
			m_iEventStep = 0;
			MessageEvent();
			return;
		}

		CS_TUTORIAL tutorialEnd = new CS_TUTORIAL(NewTutorialMng.m_nTutorialStep + 1, GearHandle(0), GearHandle(1), GearHandle(2));
		ConnectMng.GetInstance().SendPacket(tutorialEnd, new string[] { "SC_TUTORIAL_END" });
		NewTutorialMng.GetInstance().Show();
	}

	int GearHandle(int index)
	{
		return index < m_nGearCount ? m_GearList[index].iHandle : 0;
	}
}
