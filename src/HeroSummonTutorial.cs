using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step HERO_SUMMON: puts a hero on the top floor through the deploy panel: TT0 opens
/// it, TT1 picks the character's first hero, TT2 deploys it (the reply places the hero and
/// closes the panel) and ends the step.
/// </summary>
public class HeroSummonTutorial : MonoBehaviour
{
	const int TOUCH_COUNT = 3;
	// The hero a new character is given; the hero grow step finds it on the top floor
	// (TouchMng.ShowTutorialHeroMenu).
	const int TUTORIAL_HERO = 17179998;

	int m_iEventStep = 0;
	int m_iMessageIndex = 100200;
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
