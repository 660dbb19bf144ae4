using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step ADD_GEAR: puts the player's first three gears on the top floor, two touches a
/// gear (TT0 adds the gear at the floor, TT1 sets it there). Step ADD_GEAR keeps the floor from
/// setting the gear by itself, so the second touch does it. The server learns the three handles
/// with the step's end.
/// </summary>
public class AddGearTutorial : MonoBehaviour
{
	const int TOUCH_COUNT = 2;
	const int GEAR_COUNT = 3;

	int m_iEventStep = 0;
	int m_nGearCount = 0;
	int m_iMessageIndex = 100100;
	Transform m_BlackPanel;
	List<GameObject> m_TouchList = new List<GameObject>();
	List<GearMng.GearData> m_GearList = new List<GearMng.GearData>();

	public void InitControl()
	{
		m_BlackPanel = transform.FindChild("BlackPanel");
		m_GearList = GearMng.GetInstance().GetGearList();

		for (int i = 0; i < TOUCH_COUNT; i++)
		{
			m_TouchList.Add(transform.FindChild("TT" + i).gameObject);
			m_TouchList[i].SetActive(false);
			UIButtonMessage button = m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "Touch" + i;
		}

		m_nGearCount = 0;
		MessageEvent();
	}

	void MessageEvent()
	{
		NewTutorialMng.GetInstance().ShowTouch(m_BlackPanel, m_TouchList[m_iEventStep], m_iMessageIndex + m_iEventStep);
		m_iEventStep++;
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
