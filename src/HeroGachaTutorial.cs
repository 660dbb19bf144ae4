using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step HERO_GACHA: draws a hero in the shop. TT0 opens the shop's hero tab, TT1 draws
/// one hero with BP (during the tutorial the reply adds the hero without the draw screen), TT2
/// closes the shop and ends the step.
/// </summary>
public class HeroGachaTutorial : MonoBehaviour
{
	const int TOUCH_COUNT = 3;

	int m_iEventStep = 0;
	int m_iMessageIndex = 100600;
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
		UIMng.SELF.ShowShop(PanelNewShopUI.SELL_TAB.HERO);
		MessageEvent();
	}

	void Touch1()
	{
		m_TouchList[1].SetActive(false);
		// What the shop's one-hero BP button does.
		UIMng.SELF.GetUI(UIMng.PANEL_STORE_SHOP).SendMessage("OnPullBP1");
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		UIMng.SELF.GetUI(UIMng.PANEL_STORE_SHOP).SendMessage("OnClose");
		NewTutorialMng.GetInstance().NextStep();
	}
}
