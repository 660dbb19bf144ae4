/*
 * Shows the outcome of a hero or gear combine (level, grow, skill, enchant or evolution): it
 * builds a result card, fills the before and after labels, plays a sound and effect, and when
 * closed routes the player back to the manage screens. InitControls must run first, since it finds
 * the panels and creates the card that every Set method and HideLabel then use. One of
 * SetHeroInfo, SetHeroInfoEvolution, SetHeroInfoSkillUp or SetHeroInfoEnchant then records the
 * combine type and success flag, and RunSuccSfx and HidePanel branch on them. Spawned effects are
 * kept in two fields so CancelSfx can force-destroy them when the panel closes.
 */
using UnityEngine;

public class HeroCombineResult : MonoBehaviour {

	public enum CALL_TYPE
	{
		HERO,
		GEAR,
		NONE,
		DEPLOY
	}

	/// <summary>
	/// Set once by InitControls; with NONE or DEPLOY no card is created and both data fields stay
	/// null, so the Set methods that check both log an error and stop.
	/// </summary>
	CALL_TYPE			m_Call = CALL_TYPE.NONE;
	/// <summary>
	/// Hero or gear handle passed to InitControls; HidePanel resets it to -1, except when it
	/// returns early on a capped hero or gear.
	/// </summary>
	int					m_iHandle = -1;

	HeroMng.CombineType	m_CombineType;
	bool				m_bSucc;

	/// <summary>
	/// Levels gained by a LEVEL combine; stays -1 until SetHeroInfo runs. It drives the before
	/// label and whether a LEVEL result counts as a success.
	/// </summary>
	int					m_UpLevel = -1;
	Transform			m_PanelSkill;
	Transform			m_PanelLevel;
	Transform			m_Panel_Enchant;
	Transform			m_OKButton;

	GameObject			m_Hero;	// 결과창에 표시될 히어로 슬롯
	public GameObject	m_HeroSlotBasePrefab;
	public GameObject	m_GearSlotBasePrefab;

	/// <summary>
	/// World position of the FxPos child, where every result effect is spawned.
	/// </summary>
	Vector3				m_FxPos;
	GameObject			m_SkipLimit;		// 한도돌파 이펙트
	GameObject			m_SkipLevelSkill;//스킬랩

	/// <summary>
	/// Levels gained by a GROW combine, used by SetLabel_Grow for the before level.
	/// </summary>
	int					m_growLevel;
	// 결과를 소멸시키기 위한 참조 포인트
	HeroData			m_HeroData;
	GearMng.GearData	m_GearData;

	public void InitControls(CALL_TYPE type, int handle){
		m_Call = type;
		m_iHandle = handle;

		// The OK button's click message goes to UIMng's object, not to this component, so closing
		// is driven from there.
		transform.FindChild("Button-OK").GetComponentInChildren<UIButtonMessage>().target = UIMng.SELF.gameObject;

		m_OKButton     = transform.FindChild("Button-OK");
		m_PanelLevel	= transform.FindChild("Panel_Level");
		m_PanelSkill	= transform.FindChild("Panel_Skill");
		m_Panel_Enchant = transform.FindChild("Panel_Enchant");
		m_FxPos = transform.FindChild("FxPos").position;

		switch(m_Call){
		case CALL_TYPE.HERO:
			// The card is parented under HeroCardRoot, then moved onto the HeroBasePanel
			// placeholder, which is hidden after the switch.
			m_Hero = NGUITools.AddChild(transform.FindChild("HeroCardRoot").gameObject, m_HeroSlotBasePrefab);
			m_GearData = null;
			m_HeroData = HeroMng.GetInstance().GetHeroInfoHandle(m_iHandle);
			m_Hero.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
			m_Hero.transform.localPosition = transform.FindChild("Panel").FindChild("HeroBasePanel").localPosition;
			break;
		case CALL_TYPE.GEAR:
			m_Hero = NGUITools.AddChild(transform.FindChild("HeroCardRoot").gameObject, m_GearSlotBasePrefab);
			m_HeroData = null;
			m_GearData = GearMng.GetInstance().GetGearInfoHandle(m_iHandle);
			m_Hero.GetComponent<GearCard>().SetCardData(m_GearData);
			m_Hero.transform.localPosition = transform.FindChild("Panel").FindChild("HeroBasePanel").localPosition;
			break;
		}
		// Hidden for every call type, including those that create no card.
		transform.FindChild("Panel").FindChild("HeroBasePanel").gameObject.SetActive(false);

		SetStaticLabel();
	}

	void SetStaticLabel(){
		m_OKButton.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1133);
	}

	/// <summary>
	/// level feeds the LEVEL before label and growedLevel the GROW one; the card is only refreshed
	/// for heroes, since a gear card got its data in InitControls.
	/// </summary>
	public void SetHeroInfo(bool bSucc, HeroMng.CombineType type, int level, int growedLevel){
		if(m_HeroData == null && m_GearData == null){
			Debug.LogError("합성 결과창 히어로 테이블 못찾음");
			return;
		}
		m_growLevel = growedLevel;

		HideLabel();

		m_CombineType = type;
		m_UpLevel     = level;
		m_bSucc		  = bSucc;

		if(m_Call == CALL_TYPE.HERO){
			SetHero();
		}

		SetLabel(bSucc);
		RunSuccSfx();
	}

	/// <summary>
	/// The card shows the evolved result: a hero by the new handle, or a gear guessed from the
	/// table evolution id at level 1 and limit 0. m_HeroData and m_GearData still hold the
	/// pre-evolution item, which SetLabelEvol uses for the before name.
	/// </summary>
	public void SetHeroInfoEvolution(int handle){
		if(m_HeroData == null && m_GearData == null){
			Debug.LogError("합성 결과창 히어로 테이블 못찾음");
			return;
		}
		HideLabel();

		m_CombineType = HeroMng.CombineType.EVOLUTION;
		m_bSucc		  = true;

		if(m_Call == CALL_TYPE.HERO){
			HeroData resultHero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
			m_Hero.GetComponent<HeroCard>().SetCardData(resultHero);
		}else if(m_Call == CALL_TYPE.GEAR){
			// Assumes a GEAR call, where m_GearData was set in InitControls.
			GearMng.GearData resultGear = GearMng.GetInstance().GetGuessGear(m_GearData.m_GearXML.iEvolutionID, 1, 0);
			m_Hero.GetComponent<GearCard>().SetCardData(resultGear);
		}

		SetLabelEvol();
		RunSuccSfx();
	}

	/// <summary>
	/// Only m_HeroData is checked, so this path is for hero results.
	/// </summary>
	public void SetHeroInfoSkillUp(bool bSucc, bool isUserSkill){
		if(m_HeroData == null){
			Debug.LogError("합성 결과창 히어로 테이블 못찾음");
			return;
		}
		HideLabel();

		m_CombineType = HeroMng.CombineType.SKILL;
		m_bSucc		  = bSucc;

		SetHero();
		SetLabel_Skill(m_HeroData, bSucc, isUserSkill); 

		RunSuccSfx();
	}

	public void SetHeroInfoEnchant(bool bSucc){
		if(m_HeroData == null && m_GearData == null){
			Debug.LogError("합성 결과창 히어로 테이블 못찾음");
			return;
		}
		HideLabel();
		
		m_CombineType = HeroMng.CombineType.ENCHANT;
		m_bSucc		  = bSucc;

		if(m_Call == CALL_TYPE.HERO){
			SetHero();
		}

		SetLabel(bSucc);
		RunSuccSfx();
	}

	/// <summary>
	/// Chooses the sound and effect from the combine type, the success flag and the call type.
	/// LEVEL counts as success if the flag is set or any level was gained, e.g. bSucc false with
	/// m_UpLevel 2 still plays the success effect; EVOLUTION is always success; GROW leaves here
	/// for RunSfx. The success sound plays only on success.
	/// </summary>
	void RunSuccSfx(){
		bool bSucc = false;

		if(m_CombineType == HeroMng.CombineType.LEVEL){
			if(m_bSucc || m_UpLevel > 0){
				bSucc = true;
			}
		}
		else if(m_CombineType == HeroMng.CombineType.GROW){
			RunSfx();
			return;
		}
		else if(m_CombineType == HeroMng.CombineType.SKILL){
			bSucc = m_bSucc;
		}
		else if(m_CombineType == HeroMng.CombineType.ENCHANT){
			bSucc = m_bSucc;
		}
		else if(m_CombineType == HeroMng.CombineType.EVOLUTION){	// 진화는 무조건 성공
			bSucc = true;
		}


		if(bSucc){
			SoundMng.GetInstance().PlaySound("sys_message");

			// A key of 0 means no effect; with the chain below, SKILL, ENCHANT, EVOLUTION and
			// LEVEL get one, and any other type keeps 0.
			int eftTableKey = 0;
			if(m_CombineType == HeroMng.CombineType.SKILL){
				eftTableKey = 80077;		// 강화볼 스킬성공
			}
			else if(m_CombineType == HeroMng.CombineType.ENCHANT){
				if(m_Call == CALL_TYPE.GEAR){
					eftTableKey = 80082;		// 강화볼 장비각성 성공
				}
				else{
					eftTableKey = 80074;		// 강화볼 각성 성공
				}
			}
			else if(m_CombineType == HeroMng.CombineType.EVOLUTION){
				if(m_Call == CALL_TYPE.GEAR){
					eftTableKey = 80081;		// 강화볼 장비진화 성공
				}
				else{
					eftTableKey = 80075;		// 강화볼 진화 성공
				}
			}
			else if(m_CombineType == HeroMng.CombineType.LEVEL){
				if(m_Call == CALL_TYPE.GEAR){
					eftTableKey = 80083;		// 강화볼 장비레벨 성공
				}
				else{
					eftTableKey = 80076;		// 강화볼 레벨 성공
				}
			}

			if(eftTableKey > 0){
				// Kept in m_SkipLimit so CancelSfx can destroy it if the panel closes early.
				m_SkipLimit = ObjectMng.GetInstance().CreateSfx(eftTableKey, m_FxPos);
			}

			SetSkipLimit();
		}
		else{
			// On failure only SKILL and ENCHANT have an effect; a failed LEVEL with no gained
			// level plays nothing.
			int eftTableKey = 0;
			if(m_CombineType == HeroMng.CombineType.SKILL){
				eftTableKey = 80079;		// 강화볼 스킬실패
			}
			else if(m_CombineType == HeroMng.CombineType.ENCHANT){
				if(m_Call == CALL_TYPE.GEAR){
					eftTableKey = 80080;		// 강화볼 장비각성 실패
				}
				else{
					eftTableKey = 80078;		// 강화볼 각성 실패
				}
			}

			if(eftTableKey > 0){
				m_SkipLimit = ObjectMng.GetInstance().CreateSfx(eftTableKey, m_FxPos);
			}

			SetSkipLimit();
		}
	}

	/// <summary>
	/// Dispatches to the per-type effect routine; EVOLUTION and ENCHANT do nothing here, and an
	/// unknown type logs an error.
	/// </summary>
	void RunSfx(){
		if(m_CombineType == HeroMng.CombineType.LEVEL){
			RunLimitSfx();
		}
		else if(m_CombineType == HeroMng.CombineType.GROW){
			RunGrowSfx();
		}
		else if(m_CombineType == HeroMng.CombineType.EVOLUTION){
			;
		}
		else if(m_CombineType == HeroMng.CombineType.SKILL){
			RunSkillSfx();
		}
		else if(m_CombineType == HeroMng.CombineType.ENCHANT){
			;
		}
		else{
			Debug.LogError("HeroCombineResult.RunSfx Error");
		}
	}

	/// <summary>
	/// On success the limit effect plays first and the level effect is scheduled for when it ends,
	/// using the effect's own lifetime; on failure the level effect plays at once.
	/// </summary>
	void RunLimitSfx(){
		if(m_bSucc){
			SoundMng.GetInstance().PlaySound("sys_message");
			m_SkipLimit = ObjectMng.GetInstance().CreateSfx(80019, m_FxPos, gameObject, "SetSkipLimit", false);	// 자식 이펙트 때문에 안없앤다
			
			if(m_SkipLimit){
				Invoke("RunLimitLevelSfx", m_SkipLimit.GetComponent<CSfx>().GetLifeTime());
			}
		}
		else{
			RunLimitLevelSfx();
		}
	}

	/// <summary>
	/// 0 levels gained plays nothing, exactly 1 plays one effect, and any other value, including
	/// the -1 default, plays the other.
	/// </summary>
	void RunLimitLevelSfx(){
		if(m_UpLevel == 0){
			;
		}
		else if(m_UpLevel == 1){
			SoundMng.GetInstance().PlaySound("sys_message");
			m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(80018, m_FxPos, gameObject, "SetSkipSkillLevel", false);	// 자식 이펙트 때문에 안없앤다
		}
		else{
			SoundMng.GetInstance().PlaySound("sys_message");
			m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(80034, m_FxPos, gameObject, "SetSkipSkillLevel", false);	// 자식 이펙트 때문에 안없앤다
		}
	}

	/// <summary>
	/// Same keys as a LEVEL success in RunSuccSfx: the gear key for a GEAR call, else the hero key.
	/// </summary>
	void RunGrowSfx(){
		SoundMng.GetInstance().PlaySound("sys_message");
		int eftTableKey = 80076;		// 강화볼 레벨 성공
		if(m_Call == CALL_TYPE.GEAR){
			eftTableKey = 80083;		// 강화볼 장비레벨 성공
		}
		m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(eftTableKey, m_FxPos);

		SetSkipSkillLevel();
	}

	/// <summary>
	/// Plays only on a successful SKILL result; a failure gets no sound or effect here.
	/// </summary>
	void RunSkillSfx(){
		if(m_CombineType == HeroMng.CombineType.SKILL){
			if(m_bSucc){
				SoundMng.GetInstance().PlaySound("sys_message");
				m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(80020, m_FxPos);

				SetSkipSkillLevel();
			}
		}
	}

	/// <summary>
	/// Called before each result is shown so only the panel for the current combine type ends up
	/// visible.
	/// </summary>
	void HideLabel(){
		m_PanelLevel.gameObject.SetActive(false);
		m_PanelSkill.gameObject.SetActive(false);
		m_Panel_Enchant.gameObject.SetActive(false);
	}
	
	public void SetSkipLimit(){
	}

	void SetSkipSkillLevel(){
	}

	/// <summary>
	/// Unity's bool test on an Object is false once it is destroyed, so each effect is
	/// force-destroyed only if it still exists; both fields are then cleared so a second call does
	/// nothing.
	/// </summary>
	void CancelSfx(){
		if(m_SkipLevelSkill){
			m_SkipLevelSkill.GetComponent<CSfx>().ForceDestroy();
		}
		if(m_SkipLimit){
			m_SkipLimit.GetComponent<CSfx>().ForceDestroy();
		}
		m_SkipLevelSkill = null;
		m_SkipLimit = null;

		CancelInvoke("RunSfx");
		CancelInvoke("RunLimitSfx");
	}

	void Update () {
	}

	/// <summary>
	/// Called when the result closes. It removes effects and the card, announces that the hero list
	/// changed, then, outside the tutorial, sends the player on according to the combine type and
	/// whether the hero or gear has hit its cap.
	/// </summary>
	public void HidePanel(){
		CancelSfx();

		Destroy(m_Hero);
		m_Hero = null;
		EventDispatcher.SELF.Publish("ON_HERO_LIST_CHANGED");

		// The capped checks per type: GROW uses max level, SKILL max skill, ENCHANT max limit. A
		// capped hero hides the manage panel, shows a notice and, for DETAIL or LIST, opens that
		// screen; each case returns early, skipping UpdateHeroManage and the handle reset. If no
		// case matches, control falls through to UpdateHeroManage.
		if(NewTutorialMng.bRunning == false && m_Call == CALL_TYPE.HERO){
			if(m_CombineType == HeroMng.CombineType.GROW){
				if(m_HeroData.IsMaxLevel()){
					UIMng.SELF.HideHeroManage();
					switch(PanelHeroManage.m_Call){
					case PanelHeroManage.CALL_TYPE.DETAIL:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
						UIMng.SELF.ShowHeroDetail(m_HeroData);
						return;
					case PanelHeroManage.CALL_TYPE.LIST:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
						UIMng.SELF.ShowHeroInfo();
						return;
					case PanelHeroManage.CALL_TYPE.NONE:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
						return;
					}
				}
			}
			else if(m_CombineType == HeroMng.CombineType.SKILL){
				if(m_HeroData.IsMaxSkill()){
					UIMng.SELF.HideHeroManage();
					switch(PanelHeroManage.m_Call){
					case PanelHeroManage.CALL_TYPE.DETAIL:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						UIMng.SELF.ShowHeroDetail(m_HeroData);
						return;
					case PanelHeroManage.CALL_TYPE.LIST:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						UIMng.SELF.ShowHeroInfo();
						return;
					case PanelHeroManage.CALL_TYPE.NONE:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						return;
					}
				}
			}
			else if(m_CombineType == HeroMng.CombineType.EVOLUTION){
				// Evolution always leaves the manage panel and clears its call type, then still
				// reaches UpdateHeroManage below.
				UIMng.SELF.HideHeroManage();
				PanelHeroManage.m_Call = PanelHeroManage.CALL_TYPE.NONE;
			}
			else if(m_CombineType == HeroMng.CombineType.ENCHANT){
				if(m_HeroData.IsLimitMax()){
					UIMng.SELF.HideHeroManage();
					switch(PanelHeroManage.m_Call){
					case PanelHeroManage.CALL_TYPE.DETAIL:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						UIMng.SELF.ShowHeroDetail(m_HeroData);
						return;
					case PanelHeroManage.CALL_TYPE.LIST:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						UIMng.SELF.ShowHeroInfo();
						return;
					case PanelHeroManage.CALL_TYPE.NONE:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						return;
					}
				}
			}
			
			UIMng.SELF.UpdateHeroManage(m_HeroData);
		}
		else if(NewTutorialMng.bRunning == false && m_Call == CALL_TYPE.GEAR){
			if(m_CombineType == HeroMng.CombineType.GROW){
				if(m_GearData.IsMaxLv()){
					UIMng.SELF.HideGearManage();
					switch(PanelGearManage.m_Call){
					case PanelGearManage.CALL_TYPE.DETAIL:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
						UIMng.SELF.ShowGearDetail(m_GearData);
						return;
					case PanelGearManage.CALL_TYPE.LIST:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
						UIMng.SELF.ShowGearInfo();
						return;
					case PanelGearManage.CALL_TYPE.NONE:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
						return;
					}
				}
			}
			else if(m_CombineType == HeroMng.CombineType.EVOLUTION){
				PanelGearManage.m_Call = PanelGearManage.CALL_TYPE.NONE;
			}
			else if(m_CombineType == HeroMng.CombineType.ENCHANT){
				if(m_GearData.isMaxLimit()){
					UIMng.SELF.HideGearManage();
					switch(PanelGearManage.m_Call){
					case PanelGearManage.CALL_TYPE.DETAIL:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						UIMng.SELF.ShowGearDetail(m_GearData);
						return;
					case PanelGearManage.CALL_TYPE.LIST:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						UIMng.SELF.ShowGearInfo();
						return;
					case PanelGearManage.CALL_TYPE.NONE:
						MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
						return;
					}
				}
			}
			
			UIMng.SELF.UpdateGearManage(m_GearData);
		}

		m_iHandle = -1;
	}

	/// <summary>
	/// Lets HeroMng refresh the card from the current hero data.
	/// </summary>
	void SetHero(){
		HeroMng.GetInstance().SetHeroSlot(m_Hero.transform, m_HeroData);
	}

	/// <summary>
	/// LEVEL and ENCHANT have their own labels; every other type, GROW included, uses the grow
	/// labels.
	/// </summary>
	void SetLabel(bool bSucc){
		if(m_CombineType == HeroMng.CombineType.LEVEL){
			SetLabel_Level(bSucc);
		}
		else if(m_CombineType == HeroMng.CombineType.ENCHANT){
			SetLabel_Enchant(bSucc);
		}
		else{							// 성장
			SetLabel_Grow();
		}
	}

	/// <summary>
	/// The before level is the current level minus the gained levels: a hero now at 12 after
	/// gaining 3 shows 9 then 12.
	/// </summary>
	void SetLabel_Level(bool bSucc){
		m_PanelLevel.gameObject.SetActive(true);

		if(m_Call == CALL_TYPE.HERO){
			int iBefore = m_HeroData.iLV - m_UpLevel;
			int iCur = m_HeroData.iLV;
			
			m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv.", iBefore);
			m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv.", iCur);
		}
		else if(m_Call == CALL_TYPE.GEAR){
			// Gears use the displayed level iLvShow rather than a raw level.
			int iBefore = m_GearData.iLvShow - m_UpLevel;
			int iCur = m_GearData.iLvShow;

			m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Gear Lv.", iBefore);
			m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Gear Lv.", iCur);
		}
	}

	/// <summary>
	/// Same before/after scheme as SetLabel_Level but with m_growLevel, e.g. level 20 with 5 grown
	/// shows 15 then 20.
	/// </summary>
	void SetLabel_Grow(){
		m_PanelLevel.gameObject.SetActive(true);
		
		if(m_Call == CALL_TYPE.HERO){
			int iBefore = m_HeroData.iLV - m_growLevel;
			int iCur = m_HeroData.iLV;
			
			m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv.", iBefore);
			m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv.", iCur);
		}
		else if(m_Call == CALL_TYPE.GEAR){
			int iBefore = m_GearData.iLvShow - m_growLevel;
			int iCur = m_GearData.iLvShow;
			
			m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Gear Lv.", iBefore);
			m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Gear Lv.", iCur);
		}
	}

	/// <summary>
	/// 진화일때만 특별 처리
	/// </summary>
	void SetLabelEvol(){
		m_PanelLevel.gameObject.SetActive(true);
		
		if(m_Call == CALL_TYPE.HERO){
			int iEvolutionID = m_HeroData.m_HeroXML.iEvolutionID;
			// The evolved hero is looked up by the table evolution id at level 1 and limit 0, only
			// to get its name and grade for the after label.
			HeroData resultHero = HeroMng.GetInstance().GetGuessHero(iEvolutionID, 1, 0);

			// The before grade comes from the pre-evolution hero; the after colour comes from the
			// guessed result hero.
			HeroMng.HERO_GRADE grade = m_HeroData.m_HeroXML.Hero_Grade;

			string strBeforeName = m_HeroData.m_HeroXML.strHeroName;
			string strAfterName = resultHero.m_HeroXML.strHeroName;

			// Each name in its own grade's colour (an evolution may rise more than one grade, from N up).
			m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(HeroMng.GetInstance().GetGradeColor(grade), strBeforeName);
			m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(HeroMng.GetInstance().GetGradeColor(resultHero.m_HeroXML.Hero_Grade), strAfterName);
		}
		else if(m_Call == CALL_TYPE.GEAR){
			// Gear names are coloured by each gear's own grade tag; the before name is read from
			// GearTable by the gear id.
			GearMng.GearData resultGear = GearMng.GetInstance().GetGuessGear(m_GearData.m_GearXML.iEvolutionID, 1, 0);
			m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(m_GearData.GetGearGradeColorTag(), GearTable.GetInstance().GetGear(m_GearData.GetId()).strName);
			m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(resultGear.GetGearGradeColorTag(), resultGear.m_GearXML.strName);
		}
	}

	/// <summary>
	/// The data already holds the post-combine level, so a success shows one level back: skill
	/// level 5 shows Lv4 then Lv5. A failure shows the same level twice, and the current label only
	/// animates on success.
	/// </summary>
	void SetLabel_Skill(HeroData hero, bool bSucc, bool isUserSkill){
		m_PanelSkill.gameObject.SetActive(true);

		// isUserSkill picks which of the hero's two skills (id and level) is shown.
		int iSkillID = isUserSkill ? hero.iUserSkillID : hero.iSkillID;
		int iSkillLv = isUserSkill ? hero.iUserSkillLv : hero.iSkillLv;

		if(bSucc){
			m_PanelSkill.FindChild("Label_SkillLvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(SkillTable.GetInstance().GetSkillName(iSkillID), (" Lv"), (iSkillLv - 1).ToString());
			m_PanelSkill.FindChild("Label_SkillLvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(SkillTable.GetInstance().GetSkillName(iSkillID), " Lv", iSkillLv.ToString());
		}else{
			m_PanelSkill.FindChild("Label_SkillLvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(SkillTable.GetInstance().GetSkillName(iSkillID), " Lv", iSkillLv.ToString());
            m_PanelSkill.FindChild("Label_SkillLvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(SkillTable.GetInstance().GetSkillName(iSkillID), " Lv", iSkillLv.ToString());
		}
		
		m_PanelSkill.FindChild("Label_SkillLvCur").GetComponent<TweenAlpha>().enabled = bSucc;
	}

	/// <summary>
	/// Same scheme as the skill labels, with the limit count formatted into string 1697: a hero now
	/// at limit 3 shows 2 then 3 on success, 3 and 3 on failure, with only the success animated.
	/// </summary>
	void SetLabel_Enchant(bool bSucc){
		m_Panel_Enchant.gameObject.SetActive(true);

		if(m_Call == CALL_TYPE.HERO){
			if(bSucc){
				m_Panel_Enchant.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, (m_HeroData.iLimit - 1).ToString());
				m_Panel_Enchant.FindChild("Label_Cur").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, m_HeroData.iLimit.ToString());

				m_Panel_Enchant.FindChild("Label_Cur").GetComponent<TweenAlpha>().enabled = true;
			}
			else{
				m_Panel_Enchant.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, m_HeroData.iLimit.ToString());
				m_Panel_Enchant.FindChild("Label_Cur").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, m_HeroData.iLimit.ToString());
			}
		}
		else if(m_Call == CALL_TYPE.GEAR){
			if(bSucc){
				// Gears use the displayed limit iLimitShow.
				m_Panel_Enchant.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, (m_GearData.iLimitShow - 1).ToString());
				m_Panel_Enchant.FindChild("Label_Cur").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, m_GearData.iLimitShow.ToString());
				
				m_Panel_Enchant.FindChild("Label_Cur").GetComponent<TweenAlpha>().enabled = true;
			}
			else{
				m_Panel_Enchant.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, m_GearData.iLimitShow.ToString());
				m_Panel_Enchant.FindChild("Label_Cur").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, m_GearData.iLimitShow.ToString());
			}
		}
	}
}
