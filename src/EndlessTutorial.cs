using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step ENDLESS: TT0 opens the venture screen, TT1 starts the endless venture (what its
/// button does) and ends the step.
/// </summary>
public class EndlessTutorial : MonoBehaviour
{
	const int TOUCH_COUNT = 2;

	int m_iEventStep = 0;
	int m_iMessageIndex = 101500;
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
