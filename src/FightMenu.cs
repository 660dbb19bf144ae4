/*
 * Sets up a battle menu's speed, give-up and auto-skill buttons, and ends a fight when the player
 * gives up. Init stores the battle panel, which GiveUp needs later. GiveUpMessageBox shows a
 * yes/no box tagged "GiveUp". GiveUp closes the battle, then either calls a delegate or takes the
 * handling for the game mode.
 */
using UnityEngine;

public  class FightMenu : GeneralBehaviour
{
	public delegate void PlayerGiveUpDelegate();
	private PlayerGiveUpDelegate __giveUpDelegate;
	
	private PanelBattleTop m_battleUI;
	private AutoSkillButton m_AutoSkillButton;
	
	private FrequenceButton m_FrequenceButton; // 设置战斗速度按钮

	/// <summary>
	/// Must run before GiveUp, which uses m_battleUI without a null check.
	/// </summary>
	public void Init(PanelBattleTop battleUI)
	{
		m_battleUI = battleUI;

		transform.FindChild("FrequenceButton").GetComponent<FrequenceButton>().Show(true);
		transform.FindChild("GiveUpButton").gameObject.SetActive(true);
		ShowAutoSkillButton(true,true);
	}

	public void Reset()
	{
		FrequenceButton.ResetFrequenceTime();
	}

	/// <summary>
	/// Finds the child component on first use and caches it.
	/// </summary>
	private FrequenceButton FrequenceButton
	{
		get
		{
			if (m_FrequenceButton == null)
			{
				m_FrequenceButton = transform.FindChild("FrequenceButton").GetComponent<FrequenceButton>();
			}
			return m_FrequenceButton;
		}
	}
	
	/// <summary>
	/// Skips the prompt during the tutorial, or when the base tree is missing or already dead.
	/// </summary>
	private void GiveUpMessageBox()
	{
		if (NewTutorialMng.bRunning) {
			return;
		}
		if(CBaseTree.g_BaseTree == null)
			return;
		
		if(CBaseTree.g_BaseTree.GetComponent<IMover>().IsDeath())
			return;
		
		string strQuestionInfo;
		if(EndlessVenture.GetInstance().IsEndlessVenture())
			strQuestionInfo= StringMng.GetInstance().Get(1661);
		else
			strQuestionInfo = StringMng.GetInstance().Get(1266);
		
		MsgBoxMng.GetInstance().ShowMessageBoxYesNo(gameObject,
			"GiveUp",
			string.Empty,
			strQuestionInfo);
	}
	
	public void GiveUp()
	{
		m_battleUI.OnBattleFihish(new EventData());
		
		// A set delegate replaces all the mode-specific handling below.
		if ( __giveUpDelegate != null ) {
			__giveUpDelegate();
			return ;
		}
		
		// Attack mode stops the clock before giving up. Other modes kill the base tree and, in
		// endless mode, also mark the run as given up.
		if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK )
		{
			// 设置战斗时间停止--把frequencetime值设置为正
			m_battleUI.SetStopTime();
			
			m_battleUI.GiveUp();
		}
		else if (CBaseTree.g_BaseTree)
		{
			CBaseTree.g_BaseTree.GetComponent<IMover>().DoDie();
			if(EndlessVenture.GetInstance().IsEndlessVenture())
			{
				EndlessVenture.GetInstance().SetGiveUp();
			}
		}
	}
	
	public void ShowAutoSkillButton(bool beShow,bool m_auto)
	{
		if(m_AutoSkillButton == null)
			m_AutoSkillButton = transform.FindChild("AutoButton").GetComponent<AutoSkillButton>();
		
		// Show still receives both flags, although the next line hides the button.
		m_AutoSkillButton.Show(beShow,m_auto);
		m_AutoSkillButton.gameObject.SetActive(false);//武宗第七关之后战斗全部为自动战斗，屏蔽自动战斗按钮
	}
}
