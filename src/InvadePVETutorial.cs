using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step INVADE_PVE: TT0 opens the invasion panel at its PVE tab, TT1 shows the first
/// stage and leaves the choice and the fight to the player. The step is done once the fight is
/// chosen; the result panel's tutorial button (PanelResultEx.OnTutorial) then shows the next step.
/// </summary>
public class InvadePVETutorial : MonoBehaviour
{
	const int TOUCH_COUNT = 2;

	int m_iEventStep = 0;
	int m_iMessageIndex = 101100;
	Transform m_BlackPanel;
	List<GameObject> m_TouchList = new List<GameObject>();

	public void InitControl()
	{
		m_BlackPanel = transform.FindChild("BlackPanel");

		for (int i = 0; i < TOUCH_COUNT; i++)
		{
			m_TouchList.Add(transform.FindChild("TT" + i).gameObject);
			m_TouchList[i].SetActive(false);
			UIButtonMessage button = m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "Touch" + i;
		}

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
