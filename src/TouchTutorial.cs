using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tutorial step overlay whose taps TT0, TT1 ... show one after the other, each with its message
/// (message index + tap number); a tap on TTn's button calls the step's TouchN.
/// </summary>
public abstract class TouchTutorial : MonoBehaviour
{
	protected int m_iEventStep = 0;
	protected int m_iMessageIndex = 0;
	protected Transform m_BlackPanel;
	protected List<GameObject> m_TouchList = new List<GameObject>();

	protected void InitTouches(int touchCount, int messageIndex)
	{
		m_iMessageIndex = messageIndex;
		m_BlackPanel = transform.FindChild("BlackPanel");

		for (int i = 0; i < touchCount; i++)
		{
			m_TouchList.Add(transform.FindChild("TT" + i).gameObject);
			m_TouchList[i].SetActive(false);
			UIButtonMessage button = m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "Touch" + i;
		}
	}

	protected void MessageEvent()
	{
		NewTutorialMng.GetInstance().ShowTouch(m_BlackPanel, m_TouchList[m_iEventStep], m_iMessageIndex + m_iEventStep);
		m_iEventStep++;
	}
}
