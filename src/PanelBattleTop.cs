/*
 * Drives the top battle HUD. InitMode shows one of three sub-panels (endless, PVP attack,
 * main-floor PVE), caches its labels and icon positions, and zeroes the counters. It then starts
 * AddUpdate on a 0.01 s repeat, which steps the shown gold, food and card counts toward target
 * values. AddGold, AddFood, AddCard and SetMaxGoldFood only raise those targets. StartInvadeFight
 * builds the deck and shows a start message whose callback enables the fight menu, after which
 * Update runs the countdown. After ON_BATTLE_FINISHED, the panel waits up to 30 s for a battle
 * result before forcing a return to the main scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PanelBattleTop : GeneralBehaviour
{
	public const string PANEL_DECK = "@AssetUI/PanelDeck";
	Deck m_deckUI;
	static PanelBattleTop instance;
	InvasionPlayer m_targetPlayer;
	/// <summary>
	/// Minutes shown at the start of the countdown. With 4, Update shows 04:59:99 at zero elapsed
	/// time.
	/// </summary>
	int m_maxFightTime = 4;
	
	int m_nType = 0;
	//Endless
	UILabel m_FoodText;
	UILabel m_GoldText;
	UILabel m_CardText;

    //PVP
	UILabel m_DefenderFoodText;
	UILabel m_DefenderGoldText;
	Vector3 m_FoodPos;
	Vector3 m_GoldPos;
	Vector3 m_CardPos;

	int m_nAddGold = 0;
	int m_nAddFood = 0;
	int m_nAddCard = 0;
	float m_fGold = 0;
	float m_fFood = 0;
	int m_nCard = 0;	
	int m_nDefenderGold = 0;
	int m_nDefenderFood = 0;
	
	/// <summary>
	/// Growing step sizes for the gold and food count-up. Each is reset to 0 when its count
	/// overshoots and clamps.
	/// </summary>
	float DeltaTime1 = 0;
	float DeltaTime2 = 0;

    FightMenu m_fightMenu;
	public FightMenu Menu
	{
		get
		{
			if(m_fightMenu == null)
			{
				// Looked up once under the Menus child, then cached.
				m_fightMenu = transform.FindChild("Menus").GetComponent<FightMenu>();
			}
			return m_fightMenu;
		}
	}
	
	public static PanelBattleTop GetInstance (){
		
		// Falls back to a scene search when no instance is cached, and logs an error if none is
		// active.
		if(!instance)
		{
			instance = FindObjectOfType(typeof (PanelBattleTop)) as PanelBattleTop;
			if (!instance)
				Debug.LogError ("There needs to be one active PanelBattleTop script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The menu is reset only if it was cached through the Menu property.
		if(m_fightMenu != null)
		{
			m_fightMenu.Reset();
		}
	}
	
	public InvasionPlayer GetTargetPlayer()
	{
		return m_targetPlayer;
	}
	
	//添加资源百分比
	public void AddResourceByRate(float fRate)
	{
		// m_targetPlayer must already be set by StartInvadeFight. The rated share of the target's
		// gold and food is rounded, cast to int and added to the targets.
		AddGold((int)Util.round(m_targetPlayer.gold * fRate,1));
		AddFood((int)Util.round(m_targetPlayer.food * fRate,1));
	}
	
	//--------------------------------------------------
	public void StartInvadeFight(InvasionPlayer targetPlayer)
	{
		InitMode(1);
		m_targetPlayer = targetPlayer;
		GameObject uiDeck = UIMng.SELF.CreateUI(gameObject,PANEL_DECK,false);
		m_deckUI = uiDeck.GetComponent<Deck>();
		m_deckUI.Init(this,targetPlayer);
		// The menu stays hidden until the start message ends and its callback StartAttack shows it
		// again.
		Menu.gameObject.SetActive(false);
        //战前音效
		SoundMng.GetInstance().PlaySound("mission_start");
		UIMng.SELF.ShowGameStartMessage(GameStartMessage.TYPE.ATTACK,1.5f,new GameStartMessage.OnMessageEnd(StartAttack));
	}
	
	void StartAttack()
	{
		InitFightMenu();
		Menu.gameObject.SetActive(true);
		// Setting the game type to ATTACK is what makes GiveUp forward to the deck.
		GameMng.SetGameType(GAMETYPE.GameType.ATTACK);
		m_deckUI.CallHeroStartAttack();
	}
	
	public Deck GetDeck()
	{
		return m_deckUI;
	}
	
	void GiveUpAttack()
	{
		SetStopTime();
		m_deckUI.ForceAllDie();
	}
	
	public void InitFightMenu()
	{
		Menu.Init(this);
	}

	public void InitMode(int nType)
	{
		//测试用
		CBaseTree.bLive = true;
		
		// Later ON_BATTLE_FINISHED events return early once m_beFinishGet is set.
		AddListener("ON_BATTLE_FINISHED",new EventHandler(OnBattleFihish));
		m_nType = nType;
		// All three sub-panels are hidden first, then only the one matching nType is shown again.
		transform.FindChild("PanelEndless").gameObject.SetActive(false);
		transform.FindChild("PanelPVP").gameObject.SetActive(false);
		transform.FindChild("PanelPVE").gameObject.SetActive(false);
		
		transform.FindChild("Menus").FindChild("Button_Warning").GetComponent<UIButtonMessage>().target = SceneMng.GetInstance().gameObject;

		if(nType == (int)(GAMETYPE.GameType.ENDLESS))
		{
			transform.FindChild("PanelEndless").gameObject.SetActive(true);
			m_FoodText = transform.FindChild("PanelEndless").FindChild("Panel_Food").FindChild("Label").GetComponent<UILabel>();
			m_GoldText = transform.FindChild("PanelEndless").FindChild("Panel_Gold").FindChild("Label").GetComponent<UILabel>();
			transform.FindChild("PanelEndless").FindChild("Panel_PlayTime").FindChild("Label").GetComponent<UILabel>().text = "00:00:00";
			transform.FindChild("PanelEndless").FindChild("Panel_Score").FindChild("Label").GetComponent<UILabel>().text = "0";
			m_FoodPos = transform.FindChild("PanelEndless").FindChild("Panel_Food").FindChild("icon").position;
			m_GoldPos = transform.FindChild("PanelEndless").FindChild("Panel_Gold").FindChild("icon").position;

		}
		else if(nType == (int)(GAMETYPE.GameType.ATTACK))
		{
			transform.FindChild("PanelPVP").gameObject.SetActive(true);
			m_FoodText = transform.FindChild("PanelPVP").FindChild("Panel_Food").FindChild("Label").GetComponent<UILabel>();
			m_GoldText = transform.FindChild("PanelPVP").FindChild("Panel_Gold").FindChild("Label").GetComponent<UILabel>();
			m_FoodPos = transform.FindChild("PanelPVP").FindChild("Panel_Food").FindChild("icon").position;
			m_GoldPos = transform.FindChild("PanelPVP").FindChild("Panel_Gold").FindChild("icon").position;
			m_DefenderFoodText = transform.FindChild("PanelPVP").FindChild("Panel_Food_Defender").FindChild("Label").GetComponent<UILabel>();
			m_DefenderGoldText = transform.FindChild("PanelPVP").FindChild("Panel_Gold_Defender").FindChild("Label").GetComponent<UILabel>();
			// Restarts the countdown and clears any earlier timeout for a new attack.
			m_fAccumTime = 0;
			transform.FindChild("PanelPVP").FindChild("Panel_Time").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("05", ":","00", ":","00");
			bIsTimeOut = false;
			SetAttacker(PlayerData.CURRENTPLAYER.NickName);
			SetDefender(PanelInvade.m_nInvasionRevangePlayer.name, PanelInvade.m_nInvasionRevangePlayer.gold, PanelInvade.m_nInvasionRevangePlayer.food);
			
		}
		else if(nType == (int)(GAMETYPE.GameType.PVP_MAINFLOOR))
		{
			transform.FindChild("PanelPVE").gameObject.SetActive(true);
			m_FoodText = transform.FindChild("PanelPVE").FindChild("Panel_Food").FindChild("Label").GetComponent<UILabel>();
			m_GoldText = transform.FindChild("PanelPVE").FindChild("Panel_Gold").FindChild("Label").GetComponent<UILabel>();
			m_CardText = transform.FindChild("PanelPVE").FindChild("Panel_Card").FindChild("Label").GetComponent<UILabel>();
			m_CardText.text = "0";
			m_FoodPos = transform.FindChild("PanelPVE").FindChild("Panel_Food").FindChild("icon").position;
			m_GoldPos = transform.FindChild("PanelPVE").FindChild("Panel_Gold").FindChild("icon").position;
			m_CardPos = transform.FindChild("PanelPVE").FindChild("Panel_Card").FindChild("icon").position;
		}
		
		// Set for every mode. A type matching none of the three branches leaves these labels as
		// cached by an earlier call.
		m_FoodText.text = "0";
		m_GoldText.text = "0";
		
		//数量初始化
		m_fGold = 0;
		m_fFood = 0;
		m_nCard = 0;
		
		m_nAddGold = 0;
		m_nAddFood = 0;
		m_nAddCard = 0;
		
		// The count-up runs until OnDisable cancels it.
		InvokeRepeating("AddUpdate", 0.01f, 0.01f);
	}
	
	

	void AddUpdate()
	{
		if(m_fGold < m_nAddGold)
		{
			// Each tick the step grows by deltaTime*100 and is then added. With deltaTime 0.01 the
			// steps are 1, 2, 3, giving counts 1, 3, 6, so the count accelerates. On overshoot it
			// clamps to the target.
			DeltaTime1 = DeltaTime1 + Time.deltaTime * 100;
			m_fGold = m_fGold + DeltaTime1;
			if(m_fGold > m_nAddGold)
			{
				m_fGold = m_nAddGold;
				DeltaTime1 = 0;
			}
			m_fGold = (int)Util.round(m_fGold,1);
			m_GoldText.text = ((int)m_fGold).ToString();
			if(m_nType == (int)(GAMETYPE.GameType.ATTACK))
			{
				// The defender shows their starting gold minus what the attacker has taken so far.
				m_DefenderGoldText.text = (m_nDefenderGold - m_fGold).ToString();
			}
		}
		
		if(m_fFood < m_nAddFood)
		{
			DeltaTime2 = DeltaTime2 + Time.deltaTime * 100;
			m_fFood = m_fFood + DeltaTime2;
			if(m_fFood > m_nAddFood)
			{
				m_fFood = m_nAddFood;
				DeltaTime2 = 0;
			}
			m_fFood = (int)Util.round(m_fFood,1);
			m_FoodText.text = ((int)m_fFood).ToString();
			if(m_nType == (int)(GAMETYPE.GameType.ATTACK))
			{
				m_DefenderFoodText.text = (m_nDefenderFood - m_fFood).ToString();
			}
		}
		
		if(m_nCard < m_nAddCard)
		{
			// Cards count up by exactly one per tick, without acceleration.
			m_nCard = m_nCard + 1;
			m_CardText.text = m_nCard.ToString();
		}
	
    }
	
	void OnDisable()
	{
		this.CancelInvoke("AddUpdate");
	}
	
	//增加食物
	public void AddFood(int nFood)
	{
		m_nAddFood  = m_nAddFood + nFood;
	}
	
	//增加英币
	public void AddGold(int nGold)
	{
		m_nAddGold = m_nAddGold  + nGold;
	}
	
	//吞噬，一下子加满金币和食物
	public void SetMaxGoldFood()
	{
		// Sets the targets to the defender's full totals, so the count runs up to everything they
		// hold.
		m_nAddGold = m_nDefenderGold;
		m_nAddFood = m_nDefenderFood;
	}
	
	public void AddCard(int nCard)
	{
		m_nAddCard  = m_nAddCard + nCard;
	}
	
	public Vector3 GetFoodPos()
	{
		return m_FoodPos;
	}
	
	public Vector3 GetGoldPos()
	{
		return m_GoldPos;
	}
	
	public Vector3 GetCardPos()
	{
		return m_CardPos;
	}
	
	//玩家姓名相关处理
	public void SetAttacker(string strName)
	{
		transform.FindChild("PanelPVP").FindChild("PanelAttacker").FindChild("Label").GetComponent<UILabel>().text = strName;
	}
	
	public void SetDefender(string strName,int nGold,int nFood)
	{
		transform.FindChild("PanelPVP").FindChild("PanelDefender").FindChild("Label").GetComponent<UILabel>().text = strName;
		transform.FindChild("PanelPVP").FindChild("Panel_Gold_Defender").FindChild("Label").GetComponent<UILabel>().text = nGold.ToString();
		transform.FindChild("PanelPVP").FindChild("Panel_Food_Defender").FindChild("Label").GetComponent<UILabel>().text = nFood.ToString();
		m_nDefenderGold = nGold;
		m_nDefenderFood = nFood;
	}

	public void SetEndlessVenturePlayTime(int min, int sec, int milSec)
	{
		transform.FindChild("PanelEndless").FindChild("Panel_PlayTime").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(string.Format("{0:D2}",min),":",string.Format("{0:D2}",sec), ":",string.Format("{0:D2}",milSec));
	}
	
	public void SetEndlessVentureScore(int score)
	{
		transform.FindChild("PanelEndless").FindChild("Panel_Score").FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(score);
	}
	
	bool bIsTimeOut = false;
	public void SetStopTime()
	{
		// Stops the countdown in Update; InitMode clears it again for attack mode.
		bIsTimeOut = true;
	}
	
	public void GiveUp()
	{
		if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
		{
			m_deckUI.GiveUp();
		}
	}

    float m_fAccumTime = 0;
	void Update()
	{
		if(!gameObject.activeSelf) return;
		
		// The countdown runs only in attack mode and only while CBaseTree.bLive is true.
		if(m_nType != (int)(GAMETYPE.GameType.ATTACK)) return;
		
		//测试用
		if(!CBaseTree.bLive) return;
		
		if(bIsTimeOut) return;
		m_fAccumTime += Time.deltaTime;
		int m_nMinute = (int)(m_fAccumTime / 60);
		int m_nSecond = (int)(m_fAccumTime % 60);
		// For example, 125.5 s gives 2 minutes, 5 seconds and 50 hundredths, shown as 02:54:49.
		int m_nMilsecond = (int)((m_fAccumTime * 100) % 100);
		// Fires when all three parts reach zero or below together, or once the minute passes the
		// limit; this first happens at about 299.99 s with the default of 4.
		if(m_maxFightTime - m_nMinute < 0 || (m_maxFightTime - m_nMinute <= 0 && 59 - m_nSecond <= 0 && 99 - m_nMilsecond <= 0))
		{
			transform.FindChild("PanelPVP").FindChild("Panel_Time").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("00", ":","00", ":","00");
			
			//放弃战斗
			bIsTimeOut = true;
			m_fightMenu.GiveUp();
		}
		else
		{
			transform.FindChild("PanelPVP").FindChild("Panel_Time").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(string.Format("{0:D2}",(m_maxFightTime - m_nMinute)), ":",string.Format("{0:D2}",(59 - m_nSecond)), ":",string.Format("{0:D2}",(99 - m_nMilsecond)));
		}
	}
		
	bool m_beFinishGet = false;
	public void OnBattleFihish(EventData arg)
	{
		// Runs the finish handling only once, since m_beFinishGet is not cleared in this class.
		if(m_beFinishGet){
			return;
		}
		m_beFinishGet = true;
        Util.CustomLog("战斗结束了，添加一些监听器");
		Menu.Reset();
		Menu.gameObject.SetActive(false);
		
		m_bResultGeted = false;
		// Now waits for either the battle result or a re-sync request, which forces a return.
		AddListener("ON_BATTLE_RESULT_BACK",new EventHandler(OnGetBattleResult));
		AddListener("NEED_RE_SYNC",new EventHandler(ForceBackMainPage));
		// If no result has arrived after 30 s, the coroutine forces the return to the main scene.
		ForceBackMainPageAfterTime(30);//强制等待战斗报表
	}
	
	public void ForceBackMainPageAfterTime(float time)
	{
		StopCoroutine("DoForceBackMainPageAfterTime");
		StartCoroutine(DoForceBackMainPageAfterTime(time));
	}
	
	bool m_bResultGeted = false;
	public void OnGetBattleResult(EventData data)
	{
        Util.CustomLog("战斗报表回来了，关闭一些监听器");
		StopCoroutine("ForceBackMainPageAfterTime");
		m_bResultGeted = true;
	}
	
	IEnumerator DoForceBackMainPageAfterTime(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
        Util.CustomLog("等待战斗报表时间到，强制关闭:"+!m_bResultGeted);
		// Returns only if no result arrived during the wait.
		if(!m_bResultGeted)
		{
			ForceBackMainPage(new EventData());
		}
	}
	
	public void ForceBackMainPage(EventData data)
	{
        Util.CustomLog("收到非法信息通知/报表等待时间到，直接返回到主界面");
		if(UIMng.SELF.PanelResultUI)
		{
			UIMng.SELF.PanelResultUI.Close();
		}
		FightBackMainScenBehaviour backPanel = UIMng.SELF.AddLoadingPanel<FightBackMainScenBehaviour>();
		backPanel.Init(null);
		// A panel in mode 1 returns as ATTACK, and any other mode returns as MY_FLOORS.
		backPanel.SetFightType(m_nType==1?GAMETYPE.GameType.ATTACK:GAMETYPE.GameType.MY_FLOORS);
		backPanel.StartMission(false);
	}
	
	public void ResetMenu()
	{
		Menu.Reset();
	}
}
