using UnityEngine;

/// <summary>
/// Tutorial step HERO_GACHA: draws a hero in the shop. TT0 opens the shop's hero tab, TT1 draws
/// one hero with BP (during the tutorial the reply adds the hero without the draw screen), TT2
/// closes the shop and ends the step.
/// </summary>
public class HeroGachaTutorial : TouchTutorial
{
	const int TOUCH_COUNT = 3;

	public void InitControl()
	{

		InitTouches(TOUCH_COUNT, 100600);

		MessageEvent();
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
