using UnityEngine;

/// <summary>
/// A hero tutorial step of three taps: TT0 opens the hero list, TT1 opens the first hero's Tab in
/// the manage screen, TT2 confirms that tab's panel (TPanel.OnConfirm, as its button does) and
/// ends the step.
/// </summary>
public abstract class HeroTabTutorial<TPanel> : TouchTutorial where TPanel : Component
{
	const int TOUCH_COUNT = 3;

	protected abstract PanelHeroManage.MANAGE_TAB Tab { get; }
	protected abstract int MessageIndex { get; }

	public void InitControl()
	{
		InitTouches(TOUCH_COUNT, MessageIndex);

		MessageEvent();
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
		UIMng.SELF.ShowHeroManage(Tab, HeroMng.GetInstance().GetHeroList()[0]);
		MessageEvent();
	}

	void Touch2()
	{
		m_TouchList[2].SetActive(false);
		UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE).GetComponentInChildren<TPanel>().SendMessage("OnConfirm");
		NewTutorialMng.GetInstance().NextStep();
	}
}
