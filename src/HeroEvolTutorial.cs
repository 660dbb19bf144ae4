using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step HERO_EVOL: TT0 opens the hero list, TT1 opens the first hero's EVOLUTION tab, TT2
/// evolves it (at this step the hero list puts the heroes that can evolve first) and ends the step.
/// </summary>
public class HeroEvolTutorial : MonoBehaviour
{
	const int TOUCH_COUNT = 3;

	int m_iEventStep = 0;
	int m_iMessageIndex = 101400;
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
		UIMng.SELF.ShowHeroList();
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		UIMng.SELF.ShowHeroManage(PanelHeroManage.MANAGE_TAB.EVOLUTION, HeroMng.GetInstance().GetHeroList()[0]);
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		// What the panel's confirm button does.
		UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE).GetComponentInChildren<PanelHeroEvolution>().SendMessage("OnConfirm");
		NewTutorialMng.GetInstance().NextStep();
	}
}
