using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Single scene-wide manager that creates NGUI panels from Resources prefabs and caches each one in
/// m_UIMap under its asset path. Most panels follow one pattern: an xxxObject property reads or
/// writes the map entry, an xxxUI property creates the panel on first access and returns its
/// component, and Show/Hide methods init or destroy it. Because the asset path is the map key,
/// there is at most one managed instance per path.
/// </summary>
class UIMng : MonoBehaviour
{
    #region 简易UI  daily reward

    private const string PANEL_SIMPLE_DAILY_REWARD = "@AssetUI/DailyReward/PanelSimpleDailyReward";
	private const string PANEL_GIFT_BOX	= "@AssetUI/PanelGiftBox";
	private const string PANEL_WHAT_CAN_DO = "@AssetUI/WhatCanDo/PanelWhatCanDo";
	private const string PANEL_BATTLE_FAIL = "@AssetUI/WhatCanDo/PanelBattleFail";
	private const string PANEL_FUNCTION_OPEN = "@AssetUI/WhatCanDo/PanelFunctionOpen";

    public const string PANEL_DEPLOY = "@AssetUI/PanelDeploy";
    public const string PANEL_GAME_PANEL = "@AssetUI/GamePanel";
    public const string PANEL_TITLE = "@AssetUI/PanelTitle";
    public const string PANEL_INTRO = "@AssetUI/PanelIntro";
    public const string PANEL_VENTURE_INFO = "@AssetUI/PanelVentureInfo";
    public const string PANEL_STORE_SHOP = "@AssetUI/PanelNewShop";
    public const string PANEL_RESULT_EX = "@AssetUI/PanelResultEx";
    public const string PANEL_LEVEL_UP = "@AssetUI/PanelLevelUp";
    public const string PANEL_EVENT = "@AssetUI/PanelEvent";
    public const string PANEL_ACHIEVEMENT = "@AssetUI/PanelAchievement";
    public const string PANEL_MENU = "@AssetUI/PanelMenu";
    public const string VENTURE_LOADING = "@AssetUI/VentureLoading";
    public const string LOADING_IMAGE = "@AssetUI/LoadingImage";
    public const string PANEL_HERO_GACHA = "@AssetUI/PanelHeroGacha";
    public const string PANEL_DIALOGUE = "@AssetUI/PanelDialogue";
    public const string PANEL_ATTACK_BATCH = "@AssetUI/PanelAttackBatch";
    public const string PANEL_HERO_DEPLOY = "@AssetUI/PanelHeroDeploy";
    public const string PANEL_HERO_COMBINE_RESULT = "@AssetUI/PanelHeroCombineResult";
    public const string PANEL_CRISTAL_SHOP = "@AssetUI/PanelCristalShop";
    public const string PANEL_INVENTORY = "@AssetUI/PanelInventory";
    public const string PANEL_OPTION = "@AssetUI/PanelOption";
    public const string PANEL_INVASION = "@AssetUI/PanelInvasion";
    public const string PANEL_HERO_GACHA_INFO = "@AssetUI/PanelHeroGachaInfo";
    public const string PANEL_FRIEND = "@AssetUI/PanelFriend";
    public const string PANEL_RANKING = "@AssetUI/PanelRanking";
    public const string PANEL_ATTACK_SUPPORT = "@AssetUI/PanelAttackSupport";
    public const string PANEL_RENT_DETAIL = "@AssetUI/PanelRentDetail";
    public const string PANEL_BATTLE_TOP = "@AssetUI/PanelBattleTop";
    public const string PANEL_BUILDING_MENU = "@AssetUI/PanelBuildingMenu";
    public const string PANEL_MASTERY = "@AssetUI/PanelMastery";
    public const string PANEL_MINI_SHOP = "@AssetUI/PanelMiniShop";
    public const string PANEL_GEAR_RATE = "@AssetUI/PanelGearRate";
    public const string PANEL_HERO_INFO = "@AssetUI/PanelHeroInfo";
    public const string PANEL_HERO_DETAIL = "@AssetUI/PanelHeroDetail";
    public const string PANEL_HERO_MANAGE = "@AssetUI/PanelHeroManage";
    public const string PANEL_GEAR_MANAGE = "@AssetUI/PanelGearManage";
    public const string PANEL_GEAR_INFO = "@AssetUI/PanelGearInfo";
    public const string PANEL_GEAR_DETAIL = "@AssetUI/PanelGearDetail";
    public const string PANEL_GEAR_DEPLOY = "@AssetUI/PanelGearDeploy";
    public const string PANEL_VIP = "@AssetUI/PanelVip";
    public const string PANEL_BUY_RESULT = "@AssetUI/PanelBuyResult";
    public const string PANEL_BOX_WND = "@AssetUI/PanelBoxUI";
    public const string PANEL_SHIELD = "@AssetUI/PanelShield";
    public const string PANEL_PLAYER_INFO_HELP = "@AssetUI/PanelPlayerInfoHelp";
    public const string PANEL_VIP_REWARDS_HELP = "@AssetUI/PanelVipMutipleRewardsHelp";
    public const string PANEL_HERO_HELP_EX = "@AssetUI/PanelHeroHelpEx";
    public const string PANEL_MENU_HELP = "@AssetUI/PanelMenuHelp";
    public const string PANEL_HERO_HELP = "@AssetUI/PanelHeroHelp";
    public const string PANEL_GEAR_HELP = "@AssetUI/PanelGearHelp";
    public const string PANEL_MAIN_HELP = "@AssetUI/PanelMainHelp";
    public const string PANEL_INVADE_HELP = "@AssetUI/PanelInvadeHelp";
    public const string PANEL_FRIEND_HELP = "@AssetUI/PanelFriendHelp";
    public const string PANEL_GOLD_HELP = "@AssetUI/PanelGoldHelp";
    public const string PANEL_FOOD_HELP = "@AssetUI/PanelFoodHelp";
    public const string PANEL_ATK_SLOT_HELP = "@AssetUI/PanelAtkSlotHelp";
    public const string PANEL_GIFT_CODE = "@AssetUI/PanelGiftCode";
    public const string PANEL_WEB_VIEW = "@AssetUI/PanelWebView";
    public const string PANEL_OVER_LOOK_WINDOW = "@AssetUI/PanelOverLookWindow";
    public const string PANEL_NOTICE = "@AssetUI/PanelNotice";
    public const string PANEL_CALENDER = "@AssetUI/PanelCalenderUI";
    public const string PANEL_USER_SKILL_INFO = "@AssetUI/PanelUserSkillInfo";
    public const string PANEL_VENTURE_WAVE = "@AssetUI/PanelVentureWave";
    public const string PANEL_INVASION_ALARM = "@AssetUI/PanelInvasionAlarm";
    public const string PANEL_DEBUG = "@AssetUI/PanelDebug";
    public const string PANEL_WAITING = "@AssetUI/PanelWaiting";
    public const string PANEL_RECONNECT = "@AssetUI/PanelReconnect";
    public const string PANEL_PURCHASEING = "@AssetUI/PanelPurchaseing";
    public const string PANEL_DISABLE = "@AssetUI/PanelDisable";
    public const string PANEL_POPUO_TEXT = "@AssetUI/PanelPopupText";
    public const string BUTTON_LIGHTING = "@AssetUI/ButtonLighting";
    public const string HERO_CARD = "@AssetUI/HeroCard";
    public const string GEAR_CARD = "@AssetUI/GearCard";
    public const string GAME_START_MESSAGE = "@AssetUI/GameStartMessage";
    public const string MESSAGE_SYSTEM = "@AssetUI/MessageSystem";
    public const string MESSAGE_FROM_SERVER = "@AssetUI/MessageFromSever";
    public const string USER_SKILL_MESSAGE_BOX = "@AssetUI/UserSkillMessageBox";
    public const string USER_SKILL_PANEL = "@AssetUI/UserSkillPanel";
    public const string USER_SKILL_RANGE = "@AssetUI/UserSkillRange";
    public const string PANEL_TUTORIAL = "@AssetUI/Tutorial/PanelTutorial";
    public const string PANEL_TUTORIAL_START = "@AssetUI/Tutorial/PanelTutorialStart";
    public const string ADD_GEAR_TUTORIAL = "@AssetUI/Tutorial/AddGearTutorial";
    public const string VENTURE_TUTORIAL = "@AssetUI/Tutorial/VentureTutorial";
    public const string GEAR_LEVEL_TUTORIAL = "@AssetUI/Tutorial/GearLevelTutorial";
    public const string PLAYER_SKILL_TUTORIAL = "@AssetUI/Tutorial/PlayerSkillTutorial";
    public const string HERO_GACHA_TUTORIAL = "@AssetUI/Tutorial/HeroGachaTutorial";
    public const string HERO_SUMMON_TUTORIAL = "@AssetUI/Tutorial/HeroSummonTutorial";
    public const string HERO_GROW_TUTORIAL = "@AssetUI/Tutorial/HeroGrowTutorial";
    public const string ADD_FLOOR_TUTORIAL = "@AssetUI/Tutorial/AddFloorTutorial";
    public const string INVADE_PVE_TUTORAIL = "@AssetUI/Tutorial/InvadePVETutorial";
    public const string HERO_ENCHANT_TUTORIAL = "@AssetUI/Tutorial/HeroEnchantTutorial";
    public const string HERO_SKILL_LEVEL_TUTORIAL = "@AssetUI/Tutorial/HeroSkillLevelTutorial";
    public const string HERO_EVOL_TUTORIAL = "@AssetUI/Tutorial/HeroEvolTutorial";
    public const string ENDLESS_TUTORIAL = "@AssetUI/Tutorial/EndlessTutorial";
    public const string PANEL_NOITEM_TIPS = "@AssetUI/NoItemTips";
    public const string PANEL_SHARE = "@AssetUI/PanelShare";
    public const string ITEM_INFO_TIP = "@AssetUI/ItemInfoTip";
    public const string GIFT_BOX_TIP = "@AssetUI/GiftboxTip";

	/// <summary>
	/// Read through the map on every access, so after DestroyUI this turns null and the next Show
	/// builds a fresh panel.
	/// </summary>
	GameObject mSimpleDailyReward { get { return GetUI(PANEL_SIMPLE_DAILY_REWARD); } }

	/// <summary>
	/// Init runs only when the panel is first created. Reopening a panel that is still in the map
	/// just reactivates it and keeps whatever state it had.
	/// </summary>
	public void ShowSimpleDailyReward()
    {
        if (!mSimpleDailyReward)
        {
            CreateUI(PANEL_SIMPLE_DAILY_REWARD);
            mSimpleDailyReward.GetComponent<PanelSimpleDailyReward>().Init();
        }
        else mSimpleDailyReward.SetActive(true);
    }

    public void DestroySimpleDailyReward()
    {
        DestroyUI(PANEL_SIMPLE_DAILY_REWARD);
    }
	#endregion


    /// <summary>
    /// Unlike most panels, the gift box is also held in these two fields. After DestroyGiftBox they
    /// still point at the destroyed object, and the Unity null check on mGiftBox makes ShowGiftBox
    /// rebuild the panel.
    /// </summary>
    GameObject mGiftBox;
	GiftUI mGiftBoxScript;

	public void ShowGiftBox(GiftUI.Tab tab = GiftUI.Tab.Gift)
	{
		if (!mGiftBox)
		{
			mGiftBox = CreateUI(PANEL_GIFT_BOX);
			mGiftBoxScript = mGiftBox.GetComponent<GiftUI>();
			mGiftBoxScript.InitControl();
		}
		else
			mGiftBox.SetActive(true);
		// Runs on both the create path and the reactivate path, so the requested tab is applied
		// even when the panel already existed.
		mGiftBoxScript.ChangePanel(tab);	// 지정한 패널로 이동하여 활성화 합니다.
	}

	public void DestroyGiftBox()
	{
		DestroyUI(PANEL_GIFT_BOX);
	}

	/// <summary>
	/// Always opens the Gift tab first, then lets the panel pick between gift and friend content.
	/// </summary>
	public void ShowGiftOrFriendUI()
	{
		ShowGiftBox(GiftUI.Tab.Gift);
		mGiftBoxScript.OnGiftOrFriendTab();
	}

	/// <summary>
	/// These forwarders call into mGiftBoxScript directly and expect ShowGiftBox to have run at
	/// least once, so the field is set.
	/// </summary>
	public void AddGiftList()
	{
		mGiftBoxScript.AddGiftList();
	}
	
	// 선물함의 선물 개별 사용시 사용하는 함수
	public void UseGiftBox(int key)
	{
		mGiftBoxScript.RemoveItem(key);
	}

	// 선물 전체 받기 했을때...
	public void GetAllGiftBox(ArrayList useKeys)
	{
		mGiftBoxScript.RemoveAllItem(useKeys);
	}
	
    #region WhatCanDo

    /// <summary>
    /// Targets for shortcut jumps. Values count up from 0 in declaration order, so inserting a
    /// member in the middle shifts every later value; anything that stores these as numbers must be
    /// updated with it.
    /// </summary>
    public enum WhatCanDo
    {
        HeroList = 0,           // 영웅목록
        GearList,               // 장비목록
        BuildFloor,             // 층수건설
        Guard,                  // 수호전
        EndlessGuard,           // 무한수호
        EliteGuard,             // 정예수호
        
        PVE,                    // 유저던전
        PVP,                    // 유저침공

        ResourceBox,            // 자원반실
        FirstBuy,               // 초회구매
        VipGift,                // VIP선물

        DailyReturn,            // 일일귀환
        DailyReward,            // 일일출석
        DailyActive,            // 일일활동
        Achievement,            // 업적

        FriendMobility,         // 친구주령
        Rank,                   // 순위확인
        EndlessRank,            // 무한랭킹
        AttackSupport,          // 습격지원

        HeroShop,               // 영웅상점
        ItemShop,               // 아이템상점

		WantResource,			// 자원이 필요해요?
		
		Inventory,				// 보유목록(인벤토리)
		SellHero,				// 영웅판매
		SellGear,               // 장비판매
		WantHero,
		WantGear,
		Calender,
		Gacha
    }

    GameObject mWhatCanDo { get { return SELF.GetUI(PANEL_WHAT_CAN_DO); } }

    /// <summary>
    /// Maps each shortcut to the screen or camera position that serves it. Members with no case,
    /// such as Inventory shortcuts sent through other paths, fall through and do nothing.
    /// </summary>
    public void Jump(WhatCanDo type)
    {
        switch (type)
        {
            case WhatCanDo.Guard:
                GuardUIMng.SELF.ShowVenture();
                break;
            case WhatCanDo.EndlessGuard:
                GuardUIMng.SELF.ShowEndlessGuard();
                break;
            case WhatCanDo.EliteGuard:
                GuardUIMng.SELF.ShowSuperVentureUI();
                break;

            case WhatCanDo.PVE:
                ShowPVE();
                break;
            case WhatCanDo.PVP:
                ShowPVP();
                break;

            case WhatCanDo.ResourceBox:
                // Scrolls the camera past the floor stack. The offset is 642 plus one floor height
                // for every floor counted by GetTotalFloor(true), then negated. Example: height
                // 100 and 5 floors gives -(642 + 500) = -1142.
                SceneMng.GetInstance().SetCameraPos(-(642f + Floor.GetTopFloor().GetFloorHeight() * Floor.GetTotalFloor(true)));
                break;
            case WhatCanDo.HeroList:
                SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.NONE);
                break;
            case WhatCanDo.GearList:
                SELF.ShowGearList(PanelGearInfo.GEAR_TAB.NONE);
                break;
            case WhatCanDo.BuildFloor:
                // The fixed -642 is the same base offset used above with no floors added, i.e. the
                // bottom of the build area.
                SceneMng.GetInstance().SetCameraPos(-642f);
                break;
            case WhatCanDo.FirstBuy:
                // Event tab index 1, as in ShowCrystalEvent. DailyReturn below uses index 2.
                SELF.ShowCrystal(1);
                break;
            case WhatCanDo.VipGift:
                SELF.ShowShop(PanelNewShopUI.SELL_TAB.VIP);
                break;
            case WhatCanDo.DailyReturn:
                SELF.ShowCrystal(2);
                break;
            case WhatCanDo.DailyReward:
                SELF.ShowCalender();
                break;
            case WhatCanDo.DailyActive:
                AchievementUIMng.SELF.ShowAchievement(PanelAchievement.TopTabType.TAB_ACTIVE);
                break;
            case WhatCanDo.Achievement:
                AchievementUIMng.SELF.ShowAchievement(PanelAchievement.TopTabType.TAB_ACHIEVEMENT);
                break;
            // FriendMobility and AttackSupport both land on the gift box Friend tab.
            case WhatCanDo.FriendMobility:
                ShowGiftBox(GiftUI.Tab.Friend);
                break;
            case WhatCanDo.Rank:
                RankUIMng.SELF.ShowRank(RankingUI.RANK_TYPE.PVP);
                break;
            case WhatCanDo.EndlessRank:
                RankUIMng.SELF.ShowRank(RankingUI.RANK_TYPE.PVE);
                break;
            case WhatCanDo.AttackSupport:
                ShowGiftBox(GiftUI.Tab.Friend);
                break;
            case WhatCanDo.HeroShop:
                SELF.ShowShop(PanelNewShopUI.SELL_TAB.HERO);
                break;
            case WhatCanDo.ItemShop:
                SELF.ShowShop(PanelNewShopUI.SELL_TAB.ITEM);
                break;
            case WhatCanDo.WantResource:		ShowWhatCanDo( PanelWhatCanDo.Tab.Resource);		break;
            case WhatCanDo.Inventory:			SELF.ShowInventory();								break;
			case WhatCanDo.SellHero:			SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.SELL);		break;
			case WhatCanDo.SellGear:			SELF.ShowGearList(PanelGearInfo.GEAR_TAB.Sell);		break;
			case WhatCanDo.WantHero:			SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.SELL);		break;
			case WhatCanDo.WantGear:			SELF.ShowGearList(PanelGearInfo.GEAR_TAB.Sell);		break;
			case WhatCanDo.Calender:			SELF.ShowCalender();								break;
			case WhatCanDo.Gacha:				SELF.ShowShop(PanelNewShopUI.SELL_TAB.HERO);		break;
        }
    }

	/// <summary>
	/// The tab argument is applied only when the panel is created. If the panel already exists it
	/// is only reactivated and keeps its current tab.
	/// </summary>
	public void ShowWhatCanDo( PanelWhatCanDo.Tab tab = PanelWhatCanDo.Tab.None ){
        if (!mWhatCanDo)
		{
			SELF.CreateUI (PANEL_WHAT_CAN_DO);
			mWhatCanDo.GetComponent<PanelWhatCanDo> ().Init (tab);
		} else {
			mWhatCanDo.SetActive (true);
		}
	}

    public void DestroyWhatCanDo()
    {
        SELF.DestroyUI(PANEL_WHAT_CAN_DO);
    }

    /// <summary>
    /// Entry point for UI events. It is ignored while a battle pack runs, the floor menu is open or
    /// objects are being arranged.
    /// </summary>
    public void OnShowWhatCanDo()
    {
        if (SELF.IsInFloorEdit())
            return;
        ShowWhatCanDo();
    }
    #endregion

    #region BattleFail

    GameObject mBattleFail { get { return SELF.GetUI(PANEL_BATTLE_FAIL); } }

    /// <summary>
    /// Call type, message target and Init are set only on creation. A second call while the panel
    /// exists ignores the new go, functionName and type.
    /// </summary>
    public void ShowBattleFail(GameObject go, string functionName, PanelBattleFail.CALL_TYPE type)
    {
        if(!mBattleFail)
        {
            SELF.CreateUI(PANEL_BATTLE_FAIL);
            mBattleFail.GetComponent<PanelBattleFail>().SetCallType(type);
            mBattleFail.GetComponent<PanelBattleFail>().SetMessage(go, functionName); 
            mBattleFail.GetComponent<PanelBattleFail>().Init();
        }
        else
        {
            mBattleFail.SetActive(true);
        }
    }

	/// <summary>
	/// The close delegate is set after the if/else, so unlike the other overload it replaces the
	/// callback even when the panel already exists.
	/// </summary>
	public void ShowBattleFail(PanelBattleFail.CloseDelegate _delegate, PanelBattleFail.CALL_TYPE type) {
		if(!mBattleFail)
		{
			SELF.CreateUI(PANEL_BATTLE_FAIL);
			mBattleFail.GetComponent<PanelBattleFail>().SetCallType(type);
			mBattleFail.GetComponent<PanelBattleFail>().Init();
		}
		else
		{
			mBattleFail.SetActive(true);
		}
		mBattleFail.GetComponent<PanelBattleFail>().SetCloseDelegate(_delegate);
	}

    public void DestroyBattleFail()
    {
        SELF.DestroyUI(PANEL_BATTLE_FAIL);
    }
    #endregion

    #region OpenFunction

    GameObject mFunctionOpen { get { return SELF.GetUI(PANEL_FUNCTION_OPEN); } }

    public void ShowFunctionOpen()
    {
        if (!mFunctionOpen)
        {
            SELF.CreateUI(PANEL_FUNCTION_OPEN);
            mFunctionOpen.GetComponent<PanelFunctionOpen>().Init();
        }
        else mFunctionOpen.SetActive(true);
    }

    public void OnShowFunctionOpen()
    {
        if (SELF.IsInFloorEdit())
            return;
        ShowFunctionOpen();
    }

    public void DestroyFunctionOpen()
    {
        SELF.DestroyUI(PANEL_FUNCTION_OPEN);
    }
    #endregion

    /// <summary>
    /// Lazy singleton accessor. When no instance is cached it searches the scene, and it logs an
    /// error and returns null if no UIMng is active.
    /// </summary>
    public static UIMng SELF
    {
        get
        {
            if (!instance)
            {
                instance = (UIMng)FindObjectOfType(typeof(UIMng));
                if (!instance)
                    Debug.LogError("There needs to be one active UIMng script on a GameObject in your scene.");
            }
            return instance;
        }
    }

    /// <summary>
    /// Marks the manager's GameObject to survive scene loads.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        instance = null;
    }

    public bool IsValid()
    {
        return instance != null;
    }

    /// <summary>
    /// Shared UI colours, built from 0-255 channel values divided by 255. The INT_ values are
    /// packed 0xRRGGBB ints for code that takes integer colours.
    /// </summary>
    public static Color NORMAL_LABEL_COLOR = new Color(123f / 255f, 84f / 255f, 63f / 255f);
    public static Color DISABLE_COLOR = new Color(0.6f, 0.6f, 0.6f);
    public static Color DEFAULT_COLOR = new Color(85.0f / 255.0f, 85.0f / 255.0f, 84.0f / 255.0f);
    public static Color ENABLE_GREEN_COLOR = new Color(0.15f, 0.67f, 0.24f);
    public static Color VIP_GREEN_COLOR = new Color(204f / 255f, 1, 204f / 255f);
    public static Color GRAY_COLOR = new Color(0.33f, 0.33f, 0.33f);
    public static Color ORANGE = new Color(243f / 255f, 116f / 255f, 0f);
    public static int INT_RED = 0xff0000;
    public static int INT_GREEN = 0x2DC869;
    public static int INT_ORANGE = 0xf37400;
    public static Color PURPLE_COLOR = new Color(113f / 255f, 59f / 255f, 202f / 255f);

    /// <summary>
    /// Refreshes the shop only if it is already open. It never creates one.
    /// </summary>
    public void UpdateVipFeelings() {
        if (PanelStoreShop != null)
            PanelStoreShop.GetComponent<PanelNewShopUI>().RefreshUI();
    }

    public void RefreshMoonCard(ArrayList cardList) {
        if (PanelEventObject == null)
            return;
        PanelEventObject.GetComponent<PanelEvent>().RefreshMoonCard(cardList);
    }

    #region FloorBatch

    /// <summary>
    /// Both the hero and the gear deploy screens use this one PANEL_DEPLOY instance. Which screen
    /// it is depends on the component attached to it.
    /// </summary>
    public GameObject PanelDeployObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_DEPLOY))
                return m_UIMap[PANEL_DEPLOY];
            return null;
        }
        set
        {
            m_UIMap[PANEL_DEPLOY] = value;
        }
    }

    /// <summary>
    /// Reuses the shared deploy panel as a hero deploy. The GearDeploy component is removed and a
    /// HeroDeploy is added if missing, so after this call exactly one of the two is present.
    /// </summary>
    public void ShowHeroDeploy(Floor floor, HeroData hero = null)
    {
        if (PanelDeployObject == null)
        {
            // Parented under the FloorMenu object rather than the GUI root, and then moved to
            // fixed y and z values in that parent's space.
            PanelDeployObject = CreateUI(FloorMenu.GetInstance().gameObject, PANEL_DEPLOY);
            Vector3 pos = PanelDeployObject.transform.localPosition;
            pos.y = 128f;
            pos.z = -500f;
            PanelDeployObject.transform.localPosition = pos;
        }
        else
        {
            PanelDeployObject.SetActive(true);
            // On reuse, clear the selection of whichever component the panel currently holds
            // before it is swapped.
            if (PanelDeployObject.GetComponent<HeroDeploy>())
                PanelDeployObject.GetComponent<HeroDeploy>().ResetSelect();
            else if (PanelDeployObject.GetComponent<GearDeploy>())
                PanelDeployObject.GetComponent<GearDeploy>().ResetSelect();
        }
        // The floor is set on HeroDeploy as a static call, so it is in place before InitControl
        // reads it.
        HeroDeploy.SetFloor(floor);
        // DestroyImmediate removes the component within this frame. With a deferred Destroy, the
        // GetComponent checks below would still see it. Passing null here when no GearDeploy
        // exists is allowed by Unity.
        DestroyImmediate(PanelDeployObject.GetComponent<GearDeploy>());
        if(!PanelDeployObject.GetComponent<HeroDeploy>())
            PanelDeployObject.AddComponent<HeroDeploy>();
        PanelDeployObject.GetComponent<HeroDeploy>().InitControl(hero);
    }

    /// <summary>
    /// Gear counterpart of ShowHeroDeploy. It removes HeroDeploy so that only GearDeploy stays on
    /// the shared panel.
    /// </summary>
    public void ShowGearDeploy(Floor floor, GearMng.GearData gear = null)
    {
        if (PanelDeployObject == null)
        {
            PanelDeployObject = CreateUI(FloorMenu.GetInstance().gameObject, PANEL_DEPLOY);
            Vector3 pos = PanelDeployObject.transform.localPosition;
            pos.y = 128f;
            pos.z = -500f;
            PanelDeployObject.transform.localPosition = pos;
        }
        else
        {
            PanelDeployObject.SetActive(true);
            if (PanelDeployObject.GetComponent<HeroDeploy>())
                PanelDeployObject.GetComponent<HeroDeploy>().ResetSelect();
            else if (PanelDeployObject.GetComponent<GearDeploy>())
                PanelDeployObject.GetComponent<GearDeploy>().ResetSelect();
        }
        GearDeploy.SetFloor(floor);
        DestroyImmediate(PanelDeployObject.GetComponent<HeroDeploy>());
        if (!PanelDeployObject.GetComponent<GearDeploy>())
            PanelDeployObject.AddComponent<GearDeploy>();
        PanelDeployObject.GetComponent<GearDeploy>().InitControl(gear);
    }

    /// <summary>
    /// True only while the deploy panel exists and is active in the hierarchy. A panel that exists
    /// but is hidden counts as closed.
    /// </summary>
    public bool IsFloorBatch()
    {
        return PanelDeployObject != null && PanelDeployObject.activeInHierarchy;
    }

    public void HideFloorBatch()
    {
        DestroyUI(PANEL_DEPLOY);
    }
    #endregion


    /// <summary>
    /// Closes the building menu before sending the add-floor request. The argument is false here
    /// and true in OnConstructCristal, selecting which currency is paid.
    /// </summary>
    public void OnConstructGold()
    {
        HideBuildingMenu();

        m_floorGrid.AddFloor_Packet(false);
    }

    public void OnConstructCristal()
    {
        HideBuildingMenu();

        m_floorGrid.AddFloor_Packet(true);
    }

    //Store & Etc.
    public void ShowStorePanel(PanelNewShopUI.CALL_TYPE type, int fIndex) {
        if (GuardMng.IsRunningPack)
            return;
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;


        if (PanelStoreShop == null)
        {
            PanelStoreShop = CreateUI(PANEL_STORE_SHOP);
        }
        else
            PanelStoreShop.SetActive(true);

        PanelStoreShop.GetComponentInChildren<PanelNewShopUI>().InitControl(type, fIndex);
    }

    /// <summary>
    /// Opens tab value 0 when ShopMng has no remembered tab and tab value 4 otherwise. These are
    /// raw SELL_TAB values, so reordering that enum changes the result.
    /// </summary>
    public void ShowShop()
    {
        ShowShop((PanelNewShopUI.SELL_TAB)
            (ShopMng.SELF.Tab == PanelNewShopUI.SELL_TAB.NONE? 0 : 4));
    }

    /// <summary>
    /// Getter that creates the shop panel on first use and inits it with ShopMng's current tab.
    /// Reading this property can open the shop as a side effect.
    /// </summary>
    public PanelNewShopUI PanelNewShopUI {
        get
        {
            if (PanelStoreShop == null)
            {
                PanelStoreShop = CreateUI(PANEL_STORE_SHOP);
                PanelStoreShop.GetComponentInChildren<PanelNewShopUI>().InitControl(ShopMng.SELF.Tab);
            }
            return PanelStoreShop.GetComponentInChildren<PanelNewShopUI>();
        }
    }
    /// <summary>
    /// On creation, InitControl receives the tab. When reusing an existing panel, the VIP slot, the
    /// active tab and the tab buttons are refreshed in that order.
    /// </summary>
    public void ShowShop(PanelNewShopUI.SELL_TAB sellType) {

        if (FloorMenu.GetInstance().IsFloorMenuOn())
            return;
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;
        if (GuardMng.IsRunningPack)
            return;

        if (PanelStoreShop == null)
        {
            PanelStoreShop = CreateUI(PANEL_STORE_SHOP);
            PanelNewShopUI panel = PanelStoreShop.GetComponentInChildren<PanelNewShopUI>();
            panel.InitControl(sellType);
        }
        else
        {
            PanelStoreShop.SetActive(true);
            PanelNewShopUI panel = PanelStoreShop.GetComponentInChildren<PanelNewShopUI>();
            panel.RefreshVIPSlot();
            panel.ChangePanel(sellType);
            panel.RefreshTab();
            panel = null;
        }
    }

    public void UpdateShopFirstDraw(bool cr_one, bool cr_ten)
    {
    }

    public GameObject GetShop()
    {
        return PanelStoreShop;
    }

    public void HideStorePanel()
    {
        DestroyUI(PANEL_STORE_SHOP);
    }

    public void ShowNotEnoughCrystal()
    {
        MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1174, new string[] { }));
    }

    /// <summary>
    /// Shows the shared result panel as a success. When it closes, the panel calls HideQuestSuccess
    /// on this object by name, so renaming that method breaks the callback.
    /// </summary>
    public void ShowQuestSuccess(int nGold, int nFood, int nExp, int nBP, int UseItem1, int UseItem2, int nTotalExp, int mGold, int mFood, bool isEndlessVenture)
    {
        SELF.PanelResultUI.Play(gameObject, "HideQuestSuccess", true, nGold, nFood, nExp, nBP, 0, UseItem1, UseItem2, nTotalExp, mGold, mFood, isEndlessVenture);
    }

    /// <summary>
    /// Rebuilds the base trees only after an endless venture. On level-up it shows the unlock list
    /// and clears the flag so the list shows only once; otherwise it restores the base music.
    /// </summary>
    public void HideQuestSuccess()
    {
        if (EndlessVenture.GetInstance().IsEndlessVenture())
            ObjectMng.GetInstance().CreateBaseTree();
        Util.GetInstance().Optimization();


        if (PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp)
        {
            SELF.ShowUnLockList();

            PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp = false;
        }
        else SoundMng.GetInstance().PlayMusic("basic");
    }

    /// <summary>
    /// Endless ventures go to the result panel. Other ventures go to the battle-fail panel. Both
    /// call back HideQuestFail by name.
    /// </summary>
    public void ShowQuestFail(int nGold, int nFood, int nExp, int nBP, int mGold, int mFood, bool isEndlessVenture)
    {
        if (isEndlessVenture)
            SELF.PanelResultUI.Play(gameObject, "HideQuestFail", false, nGold, nFood, nExp, nBP, 0, 0, 0, 0, mGold, mFood, isEndlessVenture);
        else
            SELF.ShowBattleFail(gameObject, "HideQuestFail", PanelBattleFail.CALL_TYPE.Guard);
    }

    public void HideQuestFail()
    {
        SoundMng.GetInstance().SendMessage("PlayMusic", "basic");

        ObjectMng.GetInstance().CreateBaseTree();
        Util.GetInstance().Optimization();
    }

    public void SetVentureClearList(ArrayList venture, int chapter)
    {
        VentureLoader.GetInstance().SetClearList(venture,chapter);
    }

    /// <summary>
    /// Resets in this order: skill handle counter, pooled objects, floor menu, floors, grid,
    /// objects and damage numbers, then moves the camera. Only when a floor table is given does it
    /// rebuild the guardian floors and base trees from it.
    /// </summary>
    public void ResetFloorUIs(FloorDataTable floorInfo = null)
    {
        SkillBase.m_nSkillHandle = 0;
        PoolManager.Pools["Pool"].DespawnAll();
        FloorMenu.GetInstance().Reset();
        Floor.Reset();
        FloorGrid.Reset();
        ObjectMng.GetInstance().Reset();
        DamageNumberMng.GetInstance().Reset();
        Util.TopFloorCamMove(CamType.INVASION);
        
        if (floorInfo != null)
        {
            m_floorGrid.SetGuardianFloors(floorInfo);
			ObjectMng.GetInstance().CreateBaseTree();
        }
    }

    /// <summary>
    /// Null entries in the list are skipped. The list is cleared in any case, so it does not keep
    /// references to destroyed heroes.
    /// </summary>
    public void ClearMyBaseHeros()
    {
        if (Floor.MyBaseFloorHeros != null)
        {
            for (int cnt = 0; cnt < Floor.MyBaseFloorHeros.Count; cnt++)
            {
                if (Floor.MyBaseFloorHeros[cnt] != null)
                {
                    Destroy(Floor.MyBaseFloorHeros[cnt].gameObject);
                }
            }
            Floor.MyBaseFloorHeros.Clear();
        }
    }

    /// <summary>
    /// Success and fail close paths are identical: switch to RESTORE, show loading, restore the
    /// game, then tell the server the player went home.
    /// </summary>
    public void CloseAttackResult_Success()
    {
        GameMng.SetGameType(GAMETYPE.GameType.RESTORE);
        SceneMng.GetInstance().ShowLoadingImage(GAMETYPE.GameType.RESTORE);
        Restore.GetInstance().GameRestore();

        CS_GOHOME homePacket = new CS_GOHOME();
        ConnectMng.GetInstance().SendData(homePacket, null);
    }

    public void CloseAttackResult_Fail() {
        GameMng.SetGameType(GAMETYPE.GameType.RESTORE);
        SceneMng.GetInstance().ShowLoadingImage(GAMETYPE.GameType.RESTORE);
        Restore.GetInstance().GameRestore();

        CS_GOHOME homePacket = new CS_GOHOME();
        ConnectMng.GetInstance().SendData(homePacket, null);
    }

    ////////////////LevelUP/////////////////////
    //Player
    public void ShowUnLockList()
    {
        if (PanelLevelUpObject == null)
        {
            PanelLevelUpObject = CreateUI(PANEL_LEVEL_UP);
            PanelLevelUpObject.GetComponent<PanelLevelUp>().InitControl();
        }
        else
        {
            PanelLevelUpObject.SetActive(true);
        }
        PanelLevelUpObject.GetComponent<PanelLevelUp>().Init();
    }

    public void HideUnLockList()
    {
        DestroyUI(PANEL_LEVEL_UP);
    }

    //Venture
    public void ShowVentureInfo(int id)
    {
        if (PanelVentureInfoObject == null)
        {
            PanelVentureInfoObject = CreateUI(PANEL_VENTURE_INFO);
        }
        PanelVentureInfoObject.SetActive(true);
		PanelVentureInfoObject.GetComponentInChildren<PanelVentureInfo>().SetVentureInfo(id);
    }

    public void ShowSuperVentureInfo(SuperVenturePack.SuperVentureInfo info)
    {
        if (PanelVentureInfoObject == null)
        {
            PanelVentureInfoObject = CreateUI(PANEL_VENTURE_INFO);
        }
        PanelVentureInfoObject.SetActive(true);
        PanelVentureInfoObject.GetComponent<PanelVentureInfo>().SetSuperVentureInfo(info);
    }

    /// <summary>
    /// Moves the camera to the fixed tutorial position -1280 and starts the venture directly,
    /// without showing the info panel first.
    /// </summary>
    public void TutorialVentureStart()
    {
        SceneMng.GetInstance().SetCameraPos(-1280f, false);

        if (PanelVentureInfoObject == null)        
            PanelVentureInfoObject = CreateUI(PANEL_VENTURE_INFO);
        
        PanelVentureInfoObject.GetComponent<PanelVentureInfo>().OnStart();
    }
	
    public void HideVentureInfo()
    {
        DestroyUI(PANEL_VENTURE_INFO);
    }
    ////////////////////////////////////////////

    ////////////////HEROSUMMON/////////////////////
    //gacha
    private void ShowHeroCombineResult(HeroCombineResult.CALL_TYPE type, int handle)
    {
        PanelHeroCombineResultUI.InitControls(type, handle);
    }
    /// <summary>
    /// upLevel is the number of levels gained, and -1 for beforeLevel means "unknown", which counts
    /// as 1. Example: Level 7 and beforeLevel 4 give 3; beforeLevel -1 gives 1.
    /// </summary>
    public void ShowHeroCombineResult(HeroCombineResult.CALL_TYPE cType, int handle, bool Succ, HeroMng.CombineType type, int Level, int beforeLevel)
    {
        ShowHeroCombineResult(cType, handle);
        int upLevel = 1;
        if (beforeLevel != -1) upLevel = Level - beforeLevel;
        PanelHeroCombineResultUI.SetHeroInfo(Succ, type, Level, upLevel);
        // Only a result opened from deploy updates the hero already placed on a floor.
        if (cType == HeroCombineResult.CALL_TYPE.DEPLOY)
        {
            ChangeHeroStatus(handle);
        }
    }

    public void HideHeroCombineResult()
    {
        PanelHeroCombineResultUI.HidePanel();
        DestroyUI(PANEL_HERO_COMBINE_RESULT);
    }

    /// <summary>
    /// Looks up the hero's floor by its stair number. When no floor matches, nothing is updated.
    /// </summary>
    private void ChangeHeroStatus(int handle)
    {
        HeroData hero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
        Floor floor = Floor.GetFloorByStair(hero.iFloorNum);
        if (floor)
        {
            floor.SummonHeroDataChange(hero);
        }
    }

    public void ShowHeroEvolutionResult(HeroCombineResult.CALL_TYPE cType, int handle)
    {
        ShowHeroCombineResult(cType, handle);
        PanelHeroCombineResultUI.SetHeroInfoEvolution(handle);
    }
    public void ShowHeroEnchantResult(HeroCombineResult.CALL_TYPE cType, int handle, bool succ)
    {
        ShowHeroCombineResult(cType, handle);
        PanelHeroCombineResultUI.SetHeroInfoEnchant(succ);
        if (cType == HeroCombineResult.CALL_TYPE.DEPLOY)
        {
            ChangeHeroStatus(handle);
        }
    }

    /// <summary>
    /// Unlike the enchant and combine results, skill-up always updates the floor hero, whatever the
    /// call type.
    /// </summary>
    public void ShowHeroSkillUpResult(HeroCombineResult.CALL_TYPE cType, int handle, bool succ, bool isUserSkill)
    {
        ShowHeroCombineResult(cType, handle);
        PanelHeroCombineResultUI.SetHeroInfoSkillUp(succ, isUserSkill);
        ChangeHeroStatus(handle);

    }
    ////////////////////////////////////////////

    ////////////////////INVASION////////////////////////
    public void SetRevange(ArrayList array)
    {
        if (PanelInvasionObject)
            PanelInvasionUI.SetRevenge(array);
    }
    //gacha
    public void ShowHeroGacha(HeroGacha.GachaType type, bool isHeroGacha)
    {
        Util.GetInstance().Optimization();
        if (PanelHeroGachaObject == null)
        {
            PanelHeroGachaObject = CreateUI(PANEL_HERO_GACHA);
            PanelHeroGachaObject.GetComponentInChildren<HeroGacha>().InitControl();
        }
        PanelHeroGachaObject.SetActive(true);
        PanelHeroGachaObject.GetComponentInChildren<HeroGacha>().StartGacha(type, isHeroGacha);
    }

	/// <summary>
	/// Uses the same lazy creation as ShowHeroGacha, so setting the flag also opens and shows the
	/// gacha panel.
	/// </summary>
	public void SetFreeTypeGacha(bool bFlag)
	{
		if(PanelHeroGachaObject == null)
		{
			PanelHeroGachaObject = CreateUI(PANEL_HERO_GACHA);
			PanelHeroGachaObject.GetComponentInChildren<HeroGacha>().InitControl();
		}
		PanelHeroGachaObject.SetActive(true);
		PanelHeroGachaObject.GetComponentInChildren<HeroGacha>().SetFreeTypeGacha(bFlag);
	}

    public void HideHeroGacha()
    {
        if (PanelHeroGachaObject)
            DestroyUI(PANEL_HERO_GACHA);
    }

    //Crystal
    public void ShowShopCrystal(ShopCristal.CALL_TYPE type)
    {
        ShopCristal.SetCallType(type);
        ShowShopCrystal2();
    }
    public void ShowShopCrystal2()
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
            return;
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;
        if (GuardMng.IsRunningPack)
            return;

        PanelCristalShopUI.Init();
    }

    /// <summary>
    /// Updates the crystal shop's VIP state and list only if the panel is already open.
    /// </summary>
    public void UpdateShopCrystal()
    {
        if (PanelCristalShopObject != null)
        {
            PanelCristalShopUI.GetComponent<ShopCristal>().SetVip();
            PanelCristalShopUI.GetComponent<ShopCristal>().RefreshCrystalList();
        }
    }
    public void HideShopCrystal()
    {
        DestroyUI(PANEL_CRISTAL_SHOP);
    }

    //////////////////////////////////////////

    //////////////////////Inventory
    public void ShowInventory()
    {
        PanelInventoryUI.InitControl();
		PanelInventoryUI.SetData();
    }

    /// <summary>
    /// Refresh calls are skipped unless the inventory is open and active, so they never open it.
    /// </summary>
    public void AllUpdateInventory()
    {
        if (IsExistInventory())
            PanelInventoryUI.SetData();
    }

    public void UpdateInventory(int id)
    {
        if(IsExistInventory())
            PanelInventoryUI.RefreshItemList(id);
    }

    public bool IsExistInventory()
    {
        if (PanelInventoryObject == null)
            return false;

        return PanelInventoryObject.activeInHierarchy;
    }

    public void HideInventory()
    {
        DestroyUI(PANEL_INVENTORY);
    }

    /// <summary>
    /// Post-use handling by item type. Most types need no follow-up here. The fixed ids below get a
    /// message box and/or a reopened inventory, and gacha-type items close the inventory. A type
    /// not listed at all is logged as an error.
    /// </summary>
    public void ItemUseProcess(int itemID)
    {
        ShopTable.ITEM_TYPE type = ShopTable.GetInstance().GetItemType(itemID);

        if (type == ShopTable.ITEM_TYPE.USE_INVENTORY)
        {
            if (itemID == 50003)
            {
                MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1222));
                ShowInventory();
            }
            else if (itemID == 50004)
            {
                MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1223));
                ShowInventory();
            }
            else if (itemID == 50008)
                ShowInventory();
            else if (ShopTable.GetInstance().IsHeroGachaType(itemID))
                HideInventory();
        }
        else if (type == ShopTable.ITEM_TYPE.NOT_BUY)
        {
            if (itemID == 50013)
                ShowInventory();
        }
        else if (type == ShopTable.ITEM_TYPE.USE_ENCHANT
		 || type == ShopTable.ITEM_TYPE.USE_SKILLENCHANT
		 || type == ShopTable.ITEM_TYPE.USE_FRIEND
		 || type == ShopTable.ITEM_TYPE.USE_GEAR
		 || type == ShopTable.ITEM_TYPE.USE_EVOLUTION
		 || type == ShopTable.ITEM_TYPE.AUTO
		 || type == ShopTable.ITEM_TYPE.BOX){
            
        }
        else if (type == ShopTable.ITEM_TYPE.USE_HEROINFO)
        {
            if (PanelHeroInfoObject != null)
            {
                PanelHeroInfoUI.RefreshOneItem(itemID);
            }
        }
        else if (type == ShopTable.ITEM_TYPE.USE_GEARSOUL)
        {
            if (PanelGearInfoObject != null)
            {
                PanelGearInfoUI.RefreshOneItem(itemID);
            }
        }
        else if (type == ShopTable.ITEM_TYPE.USE_HERO)
        {

        }
        else
        {
            Debug.LogError("SC_USE_ITEM :: type Error");
        }
    }
    ///////////////////////

    public static void AddTweenScale(GameObject parent, float fDuration) {

        TweenScale tween = (TweenScale)parent.AddComponent("TweenScale");

        tween.method = UITweener.Method.EaseInOut;
        tween.duration = fDuration;
        // A very small nonzero start scale instead of exactly 0.
        tween.from.x = 0.0001f;
        tween.from.y = 0.0001f;
        tween.from.z = 0.0001f;

        tween.eventReceiver = CoverMng.SELF.gameObject;
        tween.callWhenFinished = "HideCover";
        CoverMng.SELF.ShowCover();
    }

    /// <summary>
    /// Same scale-in tween, but the finish callback is the caller's method, invoked by name on
    /// recGO. No cover is shown.
    /// </summary>
    public static void AddTweenScaleCallback(GameObject parent, float fDuration, GameObject recGO, string callbackFun) {
        TweenScale tween = (TweenScale)parent.AddComponent("TweenScale");

        tween.eventReceiver = recGO;
        tween.callWhenFinished = callbackFun;

        tween.method = UITweener.Method.EaseInOut;
        tween.duration = fDuration;
        tween.from.x = 0.0001f;
        tween.from.y = 0.0001f;
        tween.from.z = 0.0001f;
    }

    /// <summary>
    /// Requires the object to already have a TweenScale, for example from AddTweenScale; it replays
    /// that tween from the start.
    /// </summary>
    public static void TweenScaleReset(GameObject parent) {
        TweenScale tween = parent.GetComponent<TweenScale>();
        tween.Reset();
        tween.Play(true);
    }




    #region Option
    public void ShowOption()
    {
        PanelOptionUI.InitControl();
    }
    public void HideOption()
    {
        DestroyUI(PANEL_OPTION);
    }
    /// <summary>
    /// Forwards the flag only if the option panel is open.
    /// </summary>
    public void ShowDarenNew(bool flag)
    {
        if (PanelOptionObject != null)
            PanelOptionUI.ShowDarenNew(flag);
    }
    #endregion

    #region FIGHT_SELECT
    public void AbleAttack()
    {
        if (PanelInvasionObject)
            PanelInvasionUI.CurrentModeAttack();
    }
    #endregion

    #region IvasionAttackSelect
    /// <summary>
    /// Returns with no change on an empty list. Any other list opens the invasion panel, through
    /// the lazy getter, and fills it.
    /// </summary>
    public void ShowAttackSelectUI(ArrayList array)
    {
        // 기존 소스에서 정상적으로 로긴하지 않아도 침공정보를 표시하는 문제 수정
        if (array.Count <= 0)
            return;

        PanelInvasionUI.SetInvadeList(array);
    }

    public void HideAttackSelectUI()
    {
        // Destroys by object. When the panel is absent this is null and DestroyUI returns at once.
        DestroyUI(PanelInvasionObject);
    }

    /// <summary>
    /// Level-gated. Below the PVE invade level a message shows the required level and nothing
    /// opens. The static tab is set before ShowInvasion so the panel opens on it.
    /// </summary>
    public void ShowPVE() {
        if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetInvadePveLV()) {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6223, new string[] { ConstValueTable.GetInstance().GetInvadePveLV().ToString() }));
            return;
        }
        PanelInvade.m_NowTab = PanelInvade.INVADE_TAB.PVE;
        ShowInvasion();
    }

    /// <summary>
    /// Same as ShowPVE with the PVP level. After opening, it switches the panel to the tab
    /// explicitly. If ShowInvasion returned early, PanelInvasionUI here still creates the panel.
    /// </summary>
    public void ShowPVP() {
        if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetInvadeLevel()) {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1060, new string[] { ConstValueTable.GetInstance().GetInvadeLevel().ToString() }));
            return;
        }
        PanelInvade.m_NowTab = PanelInvade.INVADE_TAB.INVADE;
        ShowInvasion();
        PanelInvasionUI.ChangePanel(PanelInvade.m_NowTab);
    }

    #endregion

    #region HeroGachaInfo
    // gacha hero info
    public void ShowHeroGachaInfo( int handle )
    {
		PanelHeroGachaInfoUI.InitControl();
		PanelHeroGachaInfoUI.SetHeroInfo(handle);
    }

    public void HideHeroGachaInfo()
    {
		DestroyUI(PANEL_HERO_GACHA_INFO);
    }
    #endregion

    #region startWave
    /// <summary>
    /// Stops the music, shows the start message and its sound, and after 2 seconds runs the venture
    /// pack. The message is set to destroy itself after 3 seconds.
    /// </summary>
    public void StartWave(int mode)
    {		
		SoundMng.GetInstance().SendMessage("StopMusic");

		ShowGameStartMessage( GameStartMessage.TYPE.VENTURE, 3f );
		SoundMng.GetInstance().PlaySound("mission_start");

		StartCoroutine(ShowStartMessage( 2.0f ) );	// 이펙트 시간만큼 기다리자.
	}

	/// <summary>
	/// Runs when the wait ends, then destroys the start message, runs the pack and switches to the
	/// pve music, in that order. When the pack starts the message may already be gone from the map,
	/// since ShowGameStartMessage removes its key when scheduling the delayed destroy.
	/// </summary>
	IEnumerator ShowStartMessage( float fShowTime )
	{
		yield return new WaitForSeconds( fShowTime );
		DestroyGameStartMessage();
		VenturePack.GetInstance().RunPack();
		SetVentureMusic();
    }

    public void StartSuperVentureWave(int mode)
    {
        SoundMng.GetInstance().SendMessage("StopMusic");

        ShowGameStartMessage(GameStartMessage.TYPE.VENTURE, 3f);
        SoundMng.GetInstance().PlaySound("mission_start");

        StartCoroutine(ShowSuperVentureStartMessage(2.0f));	// 이펙트 시간만큼 기다리자.
    }

    IEnumerator ShowSuperVentureStartMessage(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);
        DestroyGameStartMessage();
        SuperVenturePack.GetInstance().RunPack();
        SetVentureMusic();
    }

    /// <summary>
    /// Closes the guard UI and marks a pack as running before the 2 second delay. While the flag is
    /// set, guarded screens such as the shop and the menu refuse to open.
    /// </summary>
    public void StartEndlessVenture(int ventureID)
    {
        GuardUIMng.SELF.DestroyGuard();
        GuardMng.SetRunningPack(true);
		SoundMng.GetInstance().SendMessage("StopMusic");

		ShowGameStartMessage( GameStartMessage.TYPE.VENTURE, 3f );
		SoundMng.GetInstance().PlaySound("mission_start");
		
		StartCoroutine(ShowEndlessVentureStart( 2.0f, ventureID ) );	// 이펙트 시간만큼 기다리자.
	}
	
	/// <summary>
	/// The ventureID argument is passed in but not read here.
	/// </summary>
	IEnumerator ShowEndlessVentureStart( float fShowTime, int ventureID )
	{
		yield return new WaitForSeconds( fShowTime );
		DestroyGameStartMessage();
		EndlessVenture.GetInstance().InitCallMonster();
		SetVentureMusic();
	}
	
	void SetVentureMusic() {
		SoundMng.GetInstance().SendMessage("PlayMusic", "pve");
    }
    #endregion


    public void ResetMainHero(int handle) {
        if (PanelHeroInfoObject != null)
            PanelHeroInfoUI.UpdateHeroData(handle);
    }

    //friends
    public void ShowFriend(int tapNum = 0) {
        PanelFriendUI.InitControl(tapNum);
        PanelFriendUI.SetData();
    }

    public void HideFriend()
    {
        DestroyUI(PANEL_FRIEND);
    }

    /// <summary>
    /// Returns null when the friend panel is closed, so callers can refresh its list only while it
    /// is open.
    /// </summary>
    public FriendRoot GetFriendScript()
    {
        if (PanelFriendObject) //친구창 아이템 리스트 갱신을 위해
            return PanelFriendUI;
        return null;
    }

    public void ShowFightUI(int nType)
    {
    }

    /// <summary>
    /// Closes the attack screens in this order before opening the inventory. The shop variant below
    /// closes the same screens before opening the store.
    /// </summary>
    private void HideInvasionShowInven()
    {
        HideAttackSupport();
        HideAttackArrange();
        HideAttackSelectUI();
        ShowInventory();
    }

    private void HideVentureShowInven()
    {
		GuardUIMng.SELF.DestroyGuard();

        ShowInventory();
    }

    private void HideInvasionShowShop()
    {
        HideAttackSupport();
        HideAttackArrange();
        HideAttackSelectUI();
        ShowStorePanel( PanelNewShopUI.CALL_TYPE.ETC, -1 );
    }

    private void HideVentureShowShop()
    {
        GuardUIMng.SELF.DestroyGuard();
        ShowStorePanel( PanelNewShopUI.CALL_TYPE.ETC, -1 );
    }
	
	/// <summary>
	/// Builds the ranking panel in PVE mode if absent. The full PVE ranking is requested only when
	/// the panel reports an update is due; the player's own PVE rank is requested every time.
	/// </summary>
	public void RequestVentureRank()
	{
		if( !PanelRankingObject ) PanelRankingUI.InitControl( RankingUI.RANK_TYPE.PVE );
		
		if( PanelRankingUI.IsPVEUpdate() )
		{
			CS_PVERANK packet = new CS_PVERANK();
			ConnectMng.GetInstance().SendPacket( packet, new string[] { "SC_PVERANK" } );
		}
		
		CS_PVERANK_MY packet2 = new CS_PVERANK_MY();
        ConnectMng.GetInstance().SendData(packet2, null);
	}

	/// <summary>
	/// Ignores the data when the ranking panel was closed before the reply arrived, so a late reply
	/// does not reopen it.
	/// </summary>
	public void ShowRankUI(ArrayList rankInfo, ArrayList heroInfo, ArrayList rewardInfo, bool isPVP)
	{
		if (PanelRankingObject == null)
		{
			return;
		}
		PanelRankingUI.SetData(rankInfo, heroInfo, rewardInfo, isPVP);
	}

    public void SetMyData( int myRank, int pvePoint, int rTime, bool isPVP ) {
        PanelRankingUI.SetMyData(myRank, pvePoint, rTime, isPVP);
    }

	/// <summary>
	/// KEEP leaves the previous static type in place. In every case the panel is not opened here
	/// but by ShowAttackSupport(friend, helper) once the helper list arrives.
	/// </summary>
	public void ShowAttackSupport(AttackSupportUI.Type type)
	{
		if (type != AttackSupportUI.Type.KEEP)
		{
			AttackSupportUI.m_curType = type;
		}

		CS_ALL_HELPERS packet = new CS_ALL_HELPERS();
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ALL_HELPERS" });
	}

	public void ReShowAttackSupport(AttackSupportUI.Type type)
	{
		PanelAttackSupportUI.SetTitleText(type);
	}

	/// <summary>
	/// Closes the attack arrange panel first, so only one of the two attack panels is open at a
	/// time.
	/// </summary>
	public void ShowAttackSupport(ArrayList friend, ArrayList helper)
	{
		SELF.HideAttackArrange();
		PanelAttackSupportUI.InitControl();
		PanelAttackSupportUI.SetData(friend, helper);
	}
	
	public void HideAttackSupport()
	{
		DestroyUI(PANEL_ATTACK_SUPPORT);
	}
	
	public void AttackSupportHeroInfo(SocialMng.FriendHeroInfo inpo ){
		if(PanelAttackSupportObject){
			PanelAttackSupportUI.SetHeroInfo(inpo);
		}
	}

	public void ShowHeroRentDetail( int _cp, int _time, HeroData _hero ){
		PanelRentDetailUI.SetData(_cp, _time, _hero);
	}
	
	public void HideHeroRentDetail()
	{
		DestroyUI(PANEL_RENT_DETAIL);
	}

	public void ShowMasteryUI(){
		PanelMasteryUI.InitControl();
        PanelMasteryUI.SetData();
    }
	public void HideMasteryUI()
	{
		DestroyUI(PANEL_MASTERY);
	}
	
	public void SetMasteryRefresh(){
		if( PanelMasteryObject ) PanelMasteryUI.SetData();
	}

	public void ShowMiniShop(int id,MiniItemShopUI.CALL_TYPE cType)
	{
		PanelMiniShopUI.InitControl(id,cType);
	}

	/// <summary>
	/// With bCancle false, the panel's call-type action runs before it is destroyed. With true, it
	/// is just closed.
	/// </summary>
	public void HideMiniShop( bool bCancle )
	{
		if(PanelMiniShopObject && bCancle == false) PanelMiniShopUI.CallTypeFunc();
		DestroyUI(PANEL_MINI_SHOP);
	}

	public bool IsMiniShopExist(){
		if (PanelMiniShopObject != null) return true;
		return false;
	}

	public void ShowGearRate()
	{
		PanelGearRateUI.InitControl();
	}
	public void HideGearRate()
	{
		DestroyUI(PANEL_GEAR_RATE);
	}

    ///////////////////////////////////////////
    ////////////////////////////HEROINFO////////////////////
    public void ShowHeroInfo()
    {
        // Does nothing until the hero list has been initialized elsewhere.
        if (!PanelHeroInfo.m_bHeroListInit)
            return;

        ShowHeroList(PanelHeroInfo.HERO_TAB.NONE);
    }

    /// <summary>
    /// The tab argument applies only when the panel is created. An open panel just refreshes its
    /// current tab.
    /// </summary>
    public void ShowHeroList(PanelHeroInfo.HERO_TAB tab = PanelHeroInfo.HERO_TAB.NONE)
    {
        if (PanelHeroInfoObject == null)
        {
            PanelHeroInfoUI.InitControl(tab);
        }
        else
            PanelHeroInfoUI.RefreshTab();
    }

    public void SetHeroInfoListPos(int handle, float itemTopPos)
    {
        if (PanelHeroInfoObject != null)
        {
            PanelHeroInfoUI.SetListPosInfo(handle, itemTopPos);
        }
    }

    public void SetGearInfoListPos(int handle, float itemTopPos)
    {
        if (PanelGearInfoObject != null)
        {
            PanelGearInfoUI.SetListPosInfo(handle, itemTopPos);
        }
    }



    public void UpdateHeroInfo()
    {
        if (PanelHeroInfoObject != null)
            PanelHeroInfoUI.RefreshHero();
    }

    /// <summary>
    /// Clears PanelHeroInfo's static state before destroying the panel, so the next open starts
    /// fresh. HideGearInfo does the same for gear.
    /// </summary>
    public void HideHeroInfo()
    {
		PanelHeroInfo.Clear();
        DestroyUI(PANEL_HERO_INFO);
    }

    public void ShowHeroDetail(HeroData table)
    {
        PanelHeroDetailUI.InitControl(table);
    }

    public void ShowHeroDetail(HeroData table, bool bVenture)
    {
        PanelHeroDetailUI.InitControl(table,bVenture);
    }

    public void UpdateHeroDetail(int handle)
    {
        if (PanelHeroDetailObject != null)
        {
            PanelHeroDetailUI.UpdateDetail(handle);
        }
    }

    public void HideHeroDetail()
    {
        DestroyUI(PANEL_HERO_DETAIL);
    }

    public void ShowHeroManage(PanelHeroManage.MANAGE_TAB mType, HeroData table, PanelHeroManage.CALL_TYPE cType)
    {
        PanelHeroManageUI.InitControl(mType, table, cType);
    }

    public void ShowHeroManage(PanelHeroManage.MANAGE_TAB mType, HeroData table)
    {
        PanelHeroManageUI.InitControl(mType, table);
    }

    public void UpdateHeroManage(HeroData table)
    {
        if (PanelHeroManageObject != null)
            PanelHeroManageUI.UpdatePanel(table);
    }

    public void ShowHeroSfx(bool success)
    {
        if (PanelHeroManageObject != null)
            PanelHeroManageUI.ShowSfx(success);
    }

    public void HideHeroManage()
    {
        DestroyUI(PANEL_HERO_MANAGE);
    }

    /// <summary>
    /// Recounts enchant items on whichever manage panels are open, hero and/or gear.
    /// </summary>
    public void PanelEnchantItemRecount()
    {
        if (PanelHeroManageObject != null)
            PanelHeroManageUI.EnchantItemRecount();
        if (PanelGearManageObject != null)
            PanelGearManageUI.EnchantItemRecount();
    }

    /// <summary>
    /// Unlike the enchant recount, these read PanelHeroManageUI without a null check, so they open
    /// the hero manage panel if it is closed.
    /// </summary>
    public void PanelSkillItemRecount()
    {
        PanelHeroManageUI.SkillItemRecount();
    }
    public void PanelEvolItemRecount()
    {
        PanelHeroManageUI.EvolutionItemRecount();
    }
    public void HeroDetailRefresh()
    {
        if (PanelHeroDetailObject != null)
            PanelHeroDetailUI.RefreshData();
    }

    /////////////////////GearInfo//////////////////////////
    public void ShowGearInfo()
    {
        // Blocked while objects are being arranged or before the gear list is initialized.
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;
        
        if (!PanelGearInfo.m_bGearListInit)
            return;

        ShowGearList();
    }

    public void ShowGearList(PanelGearInfo.GEAR_TAB tab = PanelGearInfo.GEAR_TAB.NONE)
    {
        if (PanelGearInfoObject == null)
        {
            PanelGearInfoUI.InitControl(tab);
        }
        else
            PanelGearInfoUI.RefreshTab();
    }

    public void ReloadGearInfo()
    {
        if (PanelGearInfoObject != null)
        {
			PanelGearInfoUI.ReloadGearList();
        }
    }

    public void UpdateGearInfo()
    {
        if (PanelGearInfoObject != null)
            PanelGearInfoUI.RefreshGear();
    }

    public void HideGearInfo()
    {
		PanelGearInfo.Clear();
        DestroyUI(PANEL_GEAR_INFO);
    }

    public void ShowGearDetail(GearMng.GearData table)
    {
        PanelGearDetailUI.InitControl(table);
    }

    public void ShowGearDetail(GearMng.GearData table, bool bVentrue)
    {
        PanelGearDetailUI.InitControl(table, bVentrue);
    }

    public void ShowGearSimpleDetail(GearMng.GearData table)
    {
        PanelGearDetailUI.InitSimply(table);
    }

    public void HideGearDetail()
    {
        DestroyUI(PANEL_GEAR_DETAIL);
    }

    public void ShowGearManage(PanelGearManage.MANAGE_TAB mType, GearMng.GearData table, PanelGearManage.CALL_TYPE cType)
    {
        PanelGearManageUI.InitControl(mType, table, cType);
    }

    public void UpdateGearManage(GearMng.GearData table)
    {
        if (PanelGearManageObject != null)
            PanelGearManageUI.UpdateTable(table);
    }

    public void ShowGearSfx(bool success)
    {
        if (PanelGearManageObject != null)
            PanelGearManageUI.ShowSfx(success);
    }

    public void ShowGearManage(PanelGearManage.MANAGE_TAB mType, GearMng.GearData table)
    {
        PanelGearManageUI.InitControl(mType, table);
    }

    public void HideGearManage()
    {
        DestroyUI(PANEL_GEAR_MANAGE);
    }
    /////////////////////////////////////////////////////////

    //////////////////////////////////VIP

    public void ShowPanelVip()
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
            return;
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;

        PanelVipUI.InitControl();
    }

    public void ShowPanelVip(PanelVip.CALL_TYPE type)
    {
        PanelVipUI.InitControl(type);
    }

    public void HidePanelVip()
    {
        DestroyUI(PANEL_VIP);
    }
    ///////////////////////////////////////////////////////////////


    ///////////////////////////INVASION///////////////
    public void ShowInvasionTab(PanelInvade.INVADE_TAB tab)
    {
        ShowInvasion();
        if (tab == PanelInvade.INVADE_TAB.INVADE)
            PanelInvasionUI.OnInvadeTab();
        else if (tab == PanelInvade.INVADE_TAB.REVENGE)
            PanelInvasionUI.OnRevengeTab();
    }



    /// <summary>
    /// Checks run in order: floor menu, arrange mode, then reset of the floor menu, running pack,
    /// peace mode and invade eligibility. The reset happens before the pack and peace checks, so it
    /// runs even when those then block.
    /// </summary>
    public void ShowInvasion()
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
            return;
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;
		FloorMenu.GetInstance().Reset();

        if (GuardMng.IsRunningPack)
            return;

		if( PlayerData.CURRENTPLAYER.IsPeaceMode() )
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1385, new string[] { }));
			return;
		}
		if (PlayerData.CURRENTPLAYER.IsInvadeAble() == false)
		{
			// The message takes the PVE invade level as its parameter.
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6017, new string[] { ConstValueTable.GetInstance().GetInvadePveLV().ToString() }));
			return;
		}
		PanelInvasionUI.InitInvadeList();
		PanelInvasionUI.Init ();
    }

    #region Main Menu...
    /// <summary>
    /// The running-pack check comes before the arrange check. A menu that already exists is
    /// reactivated, and its gift and friend badges are refreshed every time.
    /// </summary>
    public void ShowMenu()
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
            return;
        if (GuardMng.IsRunningPack)
            return;
        // Batch 창이 열려있을 경우 창끄기 이벤트 처리를 우선순위로 한다.
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;

        if (PanelMenuObject == null)
        {
            PanelMenuObject = CreateUI(PANEL_MENU);
            PanelMenuObject.GetComponent<MenuUI>().InitControl();
        }
        PanelMenuObject.gameObject.SetActive(true);
        PanelMenuObject.GetComponent<MenuUI>().SetGiftNewImage();
        PanelMenuObject.GetComponent<MenuUI>().SetFriendNewImage();
    }
   

    /// <summary>
    /// Updates the menu's new-item badge after the menu is gone.
    /// </summary>
    public void HideMenu() {
        DestroyUI(PanelMenuObject);
        NewMng.SELF.SetMenuNewImage();
    }
    #endregion

    /// <summary>
    /// The result panel scales in over 0.2 seconds, with the input cover shown until the tween
    /// ends.
    /// </summary>
    public void ShowGearBuyResult(int handle, int buyCount)
    {
        PanelBuyResultUI.InitControl(handle, buyCount);
        AddTweenScale(PanelBuyResultObject, 0.2f);
    }

    public void HideGearBuyResult()
    {
        DestroyUI(PANEL_BUY_RESULT);
    }

    //BuildingMode...
    public bool IsInFloorEdit()
    {
        if (GuardMng.RunningPack())
            return true;

        if (FloorMenu.GetInstance().IsFloorMenuOn())
            return true;

        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return true;

        return false;
    }

    /////////////////////////CRYSTAL_EVENT
    public void ShowCrystalEvent()
    {
        if (IsInFloorEdit())
            return;
        ShowCrystal(1);
    }
    /// <summary>
    /// The requested tab is stored on the event data and the next-day pay request is sent before
    /// the event panel is built.
    /// </summary>
    public void ShowCrystal(int eventIndex)
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
            return;
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;

        GameEventMng.SELF.EventData.CurrentUITabIndex = eventIndex;
        GameEventMng.SELF.RequestNextDayPay();
        ShowDayPayUI();
    }

    public void ShowDayPayUI()
    {
        PanelEventUI.InitControl();
        PanelEventUI.UpdateNeedCristal();
    }

    public void HideDayPayUI()
    {
        DestroyUI(PANEL_EVENT);
    }

    ///
    public void RefreshDailyActiveReward()
    {
        if (PanelAchievementObject != null)
        {
            PanelAchievementObject.GetComponent<PanelAchievement>().RefreshActiveReward();
        }
    }

	#region ResourceBox
	public void ShowResourceUpgrade( ResourceMng.ResourceData table)
    {
		PanelBoxWndUI.InitControl(table);
    }

	public void HideResourceUpgrade()
	{
		DestroyUI(PANEL_BOX_WND);
	}
	#endregion

    #region Shield
    /// <summary>
    /// An existing shield panel only gets its crystal data refreshed, without a new InitControl.
    /// </summary>
    public void ShowShieldUI()
    {
        if (IsInFloorEdit())
            return;

        if (PanelShieldObject == null)
        {
            PanelShieldUI.InitControl();
        }
        else
            PanelShieldUI.SetCrystalData();
    }
    /// <summary>
    /// Refreshes only when the shield panel exists and is active in the hierarchy.
    /// </summary>
    public void UpdateShieldUICrystal()
    {
        if (PanelShieldObject != null && PanelShieldObject.activeInHierarchy)
        {
            PanelShieldUI.SetCrystalData();
        }
    }
    

    public void HideShieldUI()
    {
        DestroyUI(PANEL_SHIELD);
    }
    #endregion
    ///////////////////////////HELP///////////////
    public void ShowPlayerInfoHelp()
    {
		if (IsInFloorEdit()) {
			return;
		}
        PanelPlayerInfoHelpUI.InitControl();
    }

    public void HidePlayerInfoHelp()
    {
        DestroyUI(PANEL_PLAYER_INFO_HELP);
    }
	
	//****Vip Mutiple Rewards Help****
    public void ShowVipMutipleRewardsHelp()
    {
        PanelVipRewardsHelpUI.InitControl();
    }

    public void HideVipMutipleRewardsHelp()
    {
        DestroyUI(PANEL_VIP_REWARDS_HELP);
    }
	

    private void ShowHeroHelpEx()
    {
        PanelHeroHelpExUI.InitControl();
    }

    public void HideHeroHelpEx()
    {
        DestroyUI(PANEL_HERO_HELP_EX);
    }

    public void ShowMenuHelp()
    {
        PanelMenuHelpUI.InitControl();
    }

    public void HideMenuHelp()
    {
        DestroyUI(PANEL_MENU_HELP);
    }


    public void ShowHeroHelp()
    {
        PanelHeroHelpUI.GetComponent<HeroHelp>().InitControl();
    }

    public void HideHeroHelp()
    {
        DestroyUI(PANEL_HERO_HELP);
    }

    public void ShowGearHelp()
    {
        PanelGearHelpUI.InitControl();
    }

    public void HideGearHelp()
    {
        DestroyUI(PANEL_GEAR_HELP);
    }

    /// <summary>
    /// When the floor menu is open, the first call only closes it. A second call is needed to show
    /// help.
    /// </summary>
    public void ShowMainHelp()
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
        {
            FloorMenu.GetInstance().ResetAllFloorMenu();
            return;
        }
        if (IsInFloorEdit())
            return;
        PanelMainHelpUI.InitControl();
    }

    public void HideMainHelp()
    {
        DestroyUI(PANEL_MAIN_HELP);
    }

    public void ShowInvadeHelp(PanelInvade.INVADE_TAB type)
    {
        PanelInvadeHelpUI.InitControl(type);
    }

    public void HideInvadeHelp()
    {
        DestroyUI(PANEL_INVADE_HELP);
    }

    public void ShowFriendHelp()
    {
        PanelFriendHelpUI.InitControl();
    }

    public void HideFriendHelp()
    {
        DestroyUI(PANEL_FRIEND_HELP);
    }

    public void ShowGoldHelp()
    {
        PanelGoldHelpUI.InitControl();
    }

    public void HideGoldHelp()
    {
        DestroyUI(PANEL_GOLD_HELP);
    }

    public void ShowFoodHelp()
    {
        PanelFoodHelpUI.InitControl();
    }

    public void HideFoodHelp()
    {
        DestroyUI(PANEL_FOOD_HELP);
    }

    public void ShowAtkSlotHelp()
    {
        PanelAtkSlotHelpUI.InitControl();
    }

    public void HideAtkSlotHelp()
    {
        DestroyUI(PANEL_ATK_SLOT_HELP);
    }

    #region attackSelect
    /// <summary>
    /// Activates the panel before InitControl, so InitControl runs on an active object.
    /// </summary>
    public void ShowAttackArrange(AttackSupportUI.Type type)
    {
        PanelAttackBatchUI.gameObject.SetActive(true);
        PanelAttackBatchUI.InitControl(type);
    }

    public void ShowAttackArrange()
    {
        PanelAttackBatchUI.InitControl();
    }

    public void HideAttackArrange()
    {
        DestroyUI(PANEL_ATTACK_BATCH);
    }

    public bool IsAttackArrange()
    {
        if (PanelAttackBatchObject != null && PanelAttackBatchObject.activeInHierarchy)
            return true;
        return false;
    }

    /// <summary>
    /// The update is dropped unless the arrange panel is open and active.
    /// </summary>
    public void UpdateAttackArrange(int slotNum, HeroData table, PanelAttackBatch.SLOT_STATUS stat)
    {
        if (PanelAttackBatchObject != null && PanelAttackBatchObject.activeInHierarchy)
            PanelAttackBatchUI.GetComponent<PanelAttackBatch>().UpdateAttackBatch(slotNum, table, stat);
    }
    #endregion


    /// <summary>
    /// true shows the gift-code panel and closes options. false destroys the gift-code panel.
    /// </summary>
    public void ShowGiftCode(bool showFlag)
    {
        if (showFlag)
        {
            PanelGiftCodeUI.gameObject.SetActive(true);
            HideOption();
        }
        else
            DestroyUI(PANEL_GIFT_CODE);
    }

    public void GiftCodeReceive( Hashtable packet )
	{
		if(PanelGiftCodeObject){
			PanelGiftCodeUI.OnReceive(packet);
		}
	}
	
	//*** WebView ***
    public void ShowWebView(string url = null, string title = "")
    {
        if (url != null)
        {
            PanelWebViewUI.InitControl(url, title);
        }
        else
        {
            DestroyUI(PANEL_WEB_VIEW);
        }
    }
	
	//***** Daily Active *****
    public void ShowDailyActive()
    {
        if (SELF.IsInFloorEdit())
            return;

        PanelAchievement.TopTabType subType = PlayerData.CURRENTPLAYER.Level >= ConstValueTable.GetInstance().GetDailyActiveLV()
            ? PanelAchievement.TopTabType.TAB_ACTIVE : PanelAchievement.TopTabType.TAB_ACHIEVEMENT;

        AchievementUIMng.SELF.ShowAchievement(subType);
    }

    #region SceneGoogle
    public void ShowPanelIntro()
    {
        if (PanelIntroObject == null)
        {
            PanelIntroObject = SELF.CreateUI(PANEL_INTRO);
        }
        PanelIntroObject.SetActive(true);
    }

    /// <summary>
    /// Forces a full managed garbage collection after the intro is gone.
    /// </summary>
    public void HidePanelIntro()
    {
        DestroyUI(PANEL_INTRO);
        System.GC.Collect();
    }
    #endregion


    /// <summary>
    /// Cached after the first lookup. Among all UIRoots it picks the one named exactly "GUIRoot";
    /// if several share the name, the last one found wins. When none exists it logs an error on
    /// every call and returns null.
    /// </summary>
    public UIRoot GUIROOT
    {
        get
        {
            if (m_GUIRoot == null)
            {
                UIRoot[] roots = FindObjectsOfType<UIRoot>();
                for (int cnt = 0; cnt < roots.Length; cnt++)
                {
                    if (roots[cnt].name.Equals("GUIRoot"))
                        m_GUIRoot = roots[cnt];
                }
            }
            if (m_GUIRoot == null)
                Debug.LogError("There needs to be one active GUIRoot GameObject with UIRoot script in your scene.");

            return m_GUIRoot;
        }
    }

    public GameObject LoadUIAsset(string assetPath)
    {
        // A missing path or a prefab that is not a GameObject gives null. Resources.Load takes the
        // path without extension, relative to a Resources folder.
        GameObject prefab = Resources.Load(assetPath) as GameObject;
        return prefab;
    }

    /// <summary>
    /// The path is ignored. Resources.UnloadUnusedAssets frees every asset no longer referenced,
    /// not only this one.
    /// </summary>
    public void UnLoadUIAsset(string assetPath)
    {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Returns null, with nothing added, when the prefab is missing. Callers that use the result
    /// right away will throw on a missing asset.
    /// </summary>
    public GameObject CreateUI(GameObject rootUI, string assetPath, bool managedAsset = true)
    {
        GameObject prefab = LoadUIAsset(assetPath);
        if (prefab == null)
        {
            Debug.LogError("【ERROR】GameObject  CreateUI >>> error(prefab不正确或不存在)：：" + assetPath);
            return null;
        }

        // NGUITools.AddChild resets the child transform, so the prefab's own local position, scale
        // and rotation are captured first and put back afterwards.
        Vector3 localPos = prefab.transform.localPosition;
        Vector3 localScale = prefab.transform.localScale;
        Quaternion localRot = prefab.transform.localRotation;
        GameObject go = NGUITools.AddChild(rootUI, prefab);
        go.transform.localPosition = localPos;
        go.transform.localScale = localScale;
        go.transform.localRotation = localRot;

        // Dictionary.Add throws when the path is already mapped. A managed panel must be
        // destroyed, or looked up through its property, before being created again. Pass
        // managedAsset false for copies that must not be tracked, as AddLoadingPanel does; the
        // caller then owns and destroys them.
        if (managedAsset)
            m_UIMap.Add(assetPath, go);
        return go;
    }

    /// <summary>
    /// 임시 구현한 함수..단순 create시 string형 키값을 제공하는 함수이다.
    /// </summary>
    /// <param name="assetPath"></param>
    /// <returns></returns>
    public GameObject CreateUI( string assetPath, bool managedAsset = true)
    {
        // Parents to the GUI root. If GUIROOT is null this throws.
        return CreateUI(GUIROOT.gameObject, assetPath, managedAsset);
    }

    /// <summary>
    /// Does nothing for paths not in the map. A positive fDestroyTime delays the destroy, but the
    /// map entry is removed at once, so the getter for that path creates a new panel even while the
    /// old one is still fading out.
    /// </summary>
    public void DestroyUI(string assetPath, bool unloadAsset = true, float fDestroyTime = 0f)
    {
        bool managedAsset = false;
        if (m_UIMap.ContainsKey(assetPath))
        {
            GameObject goAsset = m_UIMap[assetPath];
            //리스트인 경우 포지션이 변경되면서 비정상으로 초기화 되므로 즉시 감춤...
            goAsset.SetActive(false);
            m_UIMap.Remove(assetPath);
            if (fDestroyTime > 0f)
                Destroy(goAsset, fDestroyTime);
            else
                Destroy(goAsset);

            managedAsset = true;
        }

        // Unloading runs only when a managed panel was actually removed and unloadAsset is true.
        if (managedAsset && unloadAsset == true)
            UnLoadUIAsset(assetPath);
    }

    /// <summary>
    /// Looks up the object's key by linear search. Tracked objects are removed from the map.
    /// Objects not in the map are still destroyed. Either way, unused assets are unloaded unless
    /// unloadAsset is false.
    /// </summary>
    public void DestroyUI(GameObject destroyGo, bool unloadAsset = true)
    {
        if (destroyGo == null)
            return;

        string key = null;
        IEnumerator<KeyValuePair<string, GameObject>> e = m_UIMap.GetEnumerator();
        while (e.MoveNext())
        {
            if (destroyGo == e.Current.Value)
            {
                key = e.Current.Key;
                break;
            }
        }

        if (key != null)
        {
            GameObject val = m_UIMap[key];
            m_UIMap.Remove(key);
            Destroy(val);
            if (unloadAsset == true)
                Resources.UnloadUnusedAssets();
        }
        else
        {
            Destroy(destroyGo);
            if (unloadAsset == true)
                Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Destroys every tracked panel and empties the map, then forces a GC and an asset unload. The
    /// unloadAsset argument is not read.
    /// </summary>
    public void ClearAllUI(bool unloadAsset = false)
    {
        IEnumerator<KeyValuePair<string, GameObject>> e = m_UIMap.GetEnumerator();
        while (e.MoveNext())
        {
            GameObject uiObj = e.Current.Value;
            Destroy(uiObj);
        }
        m_UIMap.Clear();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// Pure lookup. It never creates the panel.
	/// </summary>
	public GameObject GetUI( string assetPath ){
		if (m_UIMap.ContainsKey (assetPath)) {
			return m_UIMap[assetPath];
		}
		return null;
	}
	
     ////////////////////MAINGAME////////////////////
    public GameObject GamePanelObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GAME_PANEL))
                return m_UIMap[PANEL_GAME_PANEL];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GAME_PANEL] = value;
        }
    }

    /// <summary>
    /// Null when the game panel does not exist. It never creates it.
    /// </summary>
    public PanelMainPage MainPage
    {
        get
        {
            GameObject go = GamePanelObject;
            return go == null ? null : go.GetComponent<PanelMainPage>();
        }
    }

    /// <summary>
    /// Clears all enemy lists before showing the main game panel.
    /// </summary>
    public void JumpToMainScene()
    {
		Floor.AllClearEnemyList();

		if(GamePanelObject == null)	GamePanelObject = CreateUI(PANEL_GAME_PANEL);
        GamePanelObject.SetActive(true);
    }

    /// <summary>
    /// Deactivates before the destroy request, since Destroy only takes effect at the end of the
    /// frame.
    /// </summary>
    public void ShowMainPage(bool beShow)
    {
        if (beShow)
        {
            if (GamePanelObject == null) GamePanelObject = CreateUI(PANEL_GAME_PANEL);
            GamePanelObject.SetActive(true);
        }
        else
        {
            if (GamePanelObject != null)
            {
                GamePanelObject.SetActive(false);
            }
            DestroyUI(PANEL_GAME_PANEL);
        }
    }

    ////////////////////////////////////////////////

    ////////////////////TITLE////////////////////////
    public GameObject PanelTitleObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_TITLE))
                return m_UIMap[PANEL_TITLE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_TITLE] = value;
        }
    }

    public Title PanelTitleUI
    {
        get
        {
            if (PanelTitleObject == null)
            {
                PanelTitleObject = CreateUI(PANEL_TITLE);
            }
            return PanelTitleObject.GetComponent<Title>();
        }
    }

    /// <summary>
    /// Unlike PanelTitleUI, this returns null when the title panel is absent instead of creating
    /// it.
    /// </summary>
    public UpdateProcess ResUpdateUI
    {
        get
        {
            if (PanelTitleObject == null)
            {
                return null;
            }
            return PanelTitleObject.GetComponent<UpdateProcess>();
        }
    }

    public void ShowTitle()
    {
        if (PanelTitleObject == null)
        {
            PanelTitleObject = CreateUI(PANEL_TITLE);
        }
        PanelTitleObject.SetActive(true);
    }

    /// <summary>
    /// OnClose runs only when the panel exists. Using PanelTitleUI there does not create a new one.
    /// </summary>
    public void HideTitle()
    {

        if (PanelTitleObject != null)
            PanelTitleUI.OnClose();
        DestroyUI(PANEL_TITLE);
    }

    /// <summary>
    /// Reading PanelTitleUI creates the title panel when it is absent.
    /// </summary>
    public void ShowTitleLoading(bool flag)
    {
        PanelTitleUI.Loading.SetActive(flag);
    }

    public GameObject PanelIntroObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_INTRO))
                return m_UIMap[PANEL_INTRO];
            return null;
        }
        set
        {
            m_UIMap[PANEL_INTRO] = value;
        }
    }

    public void ShowVentureDefault() {
        PanelVentureEx.m_NowTab = PanelVentureEx.VENTURE_TAB.VENTURE;
        GuardUIMng.SELF.ShowVenture();
    }

    public GameObject PanelVentureInfoObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_VENTURE_INFO))
                return m_UIMap[PANEL_VENTURE_INFO];
            return null;
        }
        set
        {
            m_UIMap[PANEL_VENTURE_INFO] = value;
        }
    }

    public GameObject PanelStoreShop
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_STORE_SHOP))
                return m_UIMap[PANEL_STORE_SHOP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_STORE_SHOP] = value;
        }
    }

    public GameObject PanelResultObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_RESULT_EX))
                return m_UIMap[PANEL_RESULT_EX];
            return null;
        }
        set
        {
            m_UIMap[PANEL_RESULT_EX] = value;
        }
    }

    public PanelResultEx PanelResultUI
    {
        get
        {
            if (PanelResultObject == null)
            {
                PanelResultObject = CreateUI(PANEL_RESULT_EX);
            }
            return PanelResultObject.GetComponent<PanelResultEx>();
        }
    }

    public GameObject PanelLevelUpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_LEVEL_UP))
                return m_UIMap[PANEL_LEVEL_UP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_LEVEL_UP] = value;
        }
    }
    public GameObject PanelEventObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_EVENT))
                return m_UIMap[PANEL_EVENT];
            return null;
        }
        set
        {
            m_UIMap[PANEL_EVENT] = value;
        }
    }
    public PanelEvent PanelEventUI
    {
        get
        {
            if (PanelEventObject == null)
            {
                PanelEventObject = CreateUI(PANEL_EVENT);
            }
            return PanelEventObject.GetComponent<PanelEvent>();
        }
    }

    public GameObject PanelAchievementObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_ACHIEVEMENT))
                return m_UIMap[PANEL_ACHIEVEMENT];
            return null;
        }
        set
        {
            m_UIMap[PANEL_ACHIEVEMENT] = value;
        }
    }



    public GameObject PanelMenuObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_MENU))
                return m_UIMap[PANEL_MENU];
            return null;
        }
        set
        {
            m_UIMap[PANEL_MENU] = value;
        }
    }

    ////////////////////////////////////////////////

    ////////////////////  VentureLoading ////////////////////////
    public GameObject VentureLoadingObject
    {
        get
        {
            if (m_UIMap.ContainsKey(VENTURE_LOADING))
                return m_UIMap[VENTURE_LOADING];
            return null;
        }
        set
        {
            m_UIMap[VENTURE_LOADING] = value;
        }
    }

    public VentureLoading VentureLoadingUI
    {
        get
        {
            if (VentureLoadingObject == null)
            {
                VentureLoadingObject = CreateUI(VENTURE_LOADING);
            }
            return VentureLoadingObject.GetComponent<VentureLoading>();
        }
    }

    /// <summary>
    /// Creates the loading panel if needed and resets its "Loading" child slider to 0. The child
    /// must exist under that name, or this throws.
    /// </summary>
    public void ShowVentureLoading()
    {
        GameObject LoadingUI = VentureLoadingUI.transform.FindChild("Loading").gameObject;
        LoadingUI.GetComponent<UISlider>().sliderValue = 0.0f;
    }

    public void DestroyVentureLoading()
    {
        DestroyUI(VENTURE_LOADING);
    }
    ////////////////////////////////////////////////


    ////////////////////  LoadingImage ////////////////////////
    public GameObject LoadingImageObject
    {
        get
        {
            if (m_UIMap.ContainsKey(LOADING_IMAGE))
                return m_UIMap[LOADING_IMAGE];
            return null;
        }
        set
        {
            m_UIMap[LOADING_IMAGE] = value;
        }
    }

    /// <summary>
    /// Resets the progress to 0 and puts a random tip under a "TIPS:" header each time it is shown.
    /// The "Loading" and "TipText" children must exist by name.
    /// </summary>
    public void ShowLoadingImage()
    {
        if (LoadingImageObject == null)
        {
            LoadingImageObject = CreateUI(LOADING_IMAGE);
        }
		GameObject LoadingUI = LoadingImageObject.transform.FindChild("Loading").gameObject;
		LoadingUI.GetComponent<UISlider>().sliderValue = 0.0f;

		string text = StringMng.GetInstance().SumString( "TIPS:\n", Util.GetGameTipRand() );
		GameObject tipText = LoadingImageObject.transform.FindChild("TipText").gameObject;
		tipText.GetComponent<UILabel>().text = text;
    }

	/// <summary>
	/// Each call makes a new untracked copy of the loading prefab with component T added.
	/// DestroyLoadingImage does not remove these copies; the caller must destroy them itself.
	/// </summary>
	public T AddLoadingPanel<T>() where T : LoadingBehaviour
	{
		GameObject LoadingObject = CreateUI( LOADING_IMAGE, false );
		
		LoadingObject.AddComponent<T>();
		
		return LoadingObject.GetComponent<T>();
	}

    public void DestroyLoadingImage()
    {
        DestroyUI(LOADING_IMAGE);
    }
    ////////////////////////////////////////////////
    
    public GameObject PanelHeroGachaObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_GACHA))
                return m_UIMap[PANEL_HERO_GACHA];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_GACHA] = value;
        }
    }

    /// <summary>
    /// InitControl is called on a component found in children, but the return value is GetComponent
    /// on the root. The two only match when HeroGacha sits on the root object.
    /// </summary>
    public HeroGacha PanelHeroGachaUI
    {
        get
        {
            if (PanelHeroGachaObject == null)
            {
                PanelHeroGachaObject = CreateUI(PANEL_HERO_GACHA);
                PanelHeroGachaObject.GetComponentInChildren<HeroGacha>().InitControl();
            }
            return PanelHeroGachaObject.GetComponent<HeroGacha>();
        }
    }
    public GameObject PanelDialogueObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_DIALOGUE))
                return m_UIMap[PANEL_DIALOGUE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_DIALOGUE] = value;
        }
    }

    public PanelDialogue PanelDialogueUI
    {
        get
        {
            if (PanelDialogueObject == null)
            {
                PanelDialogueObject = CreateUI(PANEL_DIALOGUE);
            }
            return PanelDialogueObject.GetComponent<PanelDialogue>();
        }
    }

    public void ShowDialogue()
    {
        PanelDialogueUI.gameObject.SetActive(true);
    }
    public void DestoryDialogue()
    {
        DestroyUI(PANEL_DIALOGUE);
    }
    public GameObject PanelAttackBatchObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_ATTACK_BATCH))
                return m_UIMap[PANEL_ATTACK_BATCH];
            return null;
        }
        set
        {
            m_UIMap[PANEL_ATTACK_BATCH] = value;
        }
    }

    public PanelAttackBatch PanelAttackBatchUI
    {
        get
        {
            if (PanelAttackBatchObject == null)
            {
                PanelAttackBatchObject = CreateUI(PANEL_ATTACK_BATCH);
                PanelAttackBatchObject.SetActive(true);
            }
            return PanelAttackBatchObject.GetComponent<PanelAttackBatch>();
        }
    }
    public GameObject PanelHeroDeployObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_DEPLOY))
                return m_UIMap[PANEL_HERO_DEPLOY];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_DEPLOY] = value;
        }
    }
    public HeroDeploy PanelHeroDeployUI
    {
        get
        {
            if (PanelHeroDeployObject == null)
            {
                PanelHeroDeployObject = CreateUI(PANEL_HERO_DEPLOY);
                PanelHeroDeployObject.SetActive(true);
            }
            return PanelHeroDeployObject.GetComponent<HeroDeploy>();
        }
    }
    ///////////////////////HEROINVADE///////////////////

    public GameObject PanelHeroCombineResultObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_COMBINE_RESULT))
                return m_UIMap[PANEL_HERO_COMBINE_RESULT];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_COMBINE_RESULT] = value;
        }
    }
    public HeroCombineResult PanelHeroCombineResultUI
    {
        get
        {
            if (PanelHeroCombineResultObject == null)
            {
                PanelHeroCombineResultObject = CreateUI(PANEL_HERO_COMBINE_RESULT);
            }
            return PanelHeroCombineResultObject.GetComponent<HeroCombineResult>();
        }
    }

    public GameObject PanelCristalShopObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_CRISTAL_SHOP))
                return m_UIMap[PANEL_CRISTAL_SHOP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_CRISTAL_SHOP] = value;
        }
    }
    public ShopCristal PanelCristalShopUI
    {
        get
        {
            if (PanelCristalShopObject == null)
            {
                PanelCristalShopObject = CreateUI(PANEL_CRISTAL_SHOP);
                PanelCristalShopObject.SetActive(true);
            }
            return PanelCristalShopObject.GetComponent<ShopCristal>();
        }
    }

    //Inventory.
    public GameObject PanelInventoryObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_INVENTORY))
                return m_UIMap[PANEL_INVENTORY];
            return null;
        }
        set
        {
            m_UIMap[PANEL_INVENTORY] = value;
        }
    }
    public InventoryUI PanelInventoryUI
    {
        get
        {
            if (PanelInventoryObject == null)
            {
                PanelInventoryObject = CreateUI(PANEL_INVENTORY);
                PanelInventoryObject.SetActive(true);
            }
            return PanelInventoryObject.GetComponent<InventoryUI>();
        }
    }


    //Option
    public GameObject PanelOptionObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_OPTION))
                return m_UIMap[PANEL_OPTION];
            return null;
        }
        set
        {
            m_UIMap[PANEL_OPTION] = value;
        }
    }
    public PanelOption PanelOptionUI
    {
        get
        {
            if (PanelOptionObject == null)
            {
                PanelOptionObject = CreateUI(PANEL_OPTION);
                PanelOptionObject.SetActive(true);
            }
            return PanelOptionObject.GetComponent<PanelOption>();
        }
    }

    //INVASION
    public GameObject PanelInvasionObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_INVASION))
                return m_UIMap[PANEL_INVASION];
            return null;
        }
        set
        {
            m_UIMap[PANEL_INVASION] = value;
        }
    }
    public PanelInvade PanelInvasionUI
    {
        get
        {
            if (PanelInvasionObject == null)
            {
                PanelInvasionObject = CreateUI(PANEL_INVASION);
                PanelInvasionObject.SetActive(true);
            }
            return PanelInvasionObject.GetComponent<PanelInvade>();
        }
    }
    //gacha
    public GameObject PanelHeroGachaInfoObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_GACHA_INFO))
                return m_UIMap[PANEL_HERO_GACHA_INFO];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_GACHA_INFO] = value;
        }
    }
    public HeroGachaInfo PanelHeroGachaInfoUI
    {
        get
        {
            if (PanelHeroGachaInfoObject == null)
            {
                PanelHeroGachaInfoObject = CreateUI(PANEL_HERO_GACHA_INFO);
                PanelHeroGachaInfoObject.SetActive(true);
            }
            return PanelHeroGachaInfoObject.GetComponent<HeroGachaInfo>();
        }
    }
    public GameObject PanelFriendObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_FRIEND))
                return m_UIMap[PANEL_FRIEND];
            return null;
        }
        set
        {
            m_UIMap[PANEL_FRIEND] = value;
        }
    }
    public FriendRoot PanelFriendUI
    {
        get
        {
            if (PanelFriendObject == null)
            {
                PanelFriendObject = CreateUI(PANEL_FRIEND);
                PanelFriendObject.SetActive(true);
            }
            return PanelFriendObject.GetComponent<FriendRoot>();
        }
    }

    public GameObject PanelRankingObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_RANKING))
                return m_UIMap[PANEL_RANKING];
            return null;
        }
        set
        {
            m_UIMap[PANEL_RANKING] = value;
        }
    }
    public RankingUI PanelRankingUI
    {
        get
        {
            if (PanelRankingObject == null)
            {
                PanelRankingObject = CreateUI(PANEL_RANKING);
                PanelRankingObject.SetActive(true);
            }
            return PanelRankingObject.GetComponent<RankingUI>();
        }
    }
    public void HidePanelRankingUI()
    {
        DestroyUI(PANEL_RANKING);
        Util.GetInstance().Optimization();
    }

    //Attack.
    public GameObject PanelAttackSupportObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_ATTACK_SUPPORT))
                return m_UIMap[PANEL_ATTACK_SUPPORT];
            return null;
        }
        set
        {
            m_UIMap[PANEL_ATTACK_SUPPORT] = value;
        }
    }

    public AttackSupportUI PanelAttackSupportUI
    {
        get
        {
            if (PanelAttackSupportObject == null)
            {
                PanelAttackSupportObject = CreateUI(PANEL_ATTACK_SUPPORT);
                PanelAttackSupportObject.SetActive(true);
            }
            return PanelAttackSupportObject.GetComponent<AttackSupportUI>();
        }
    }

    public GameObject PanelRentDetailObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_RENT_DETAIL))
                return m_UIMap[PANEL_RENT_DETAIL];
            return null;
        }
        set
        {
            m_UIMap[PANEL_RENT_DETAIL] = value;
        }
    }

    public HeroRentDetail PanelRentDetailUI
    {
        get
        {
            if (PanelRentDetailObject == null)
            {
                PanelRentDetailObject = CreateUI(PANEL_RENT_DETAIL);
                PanelRentDetailObject.SetActive(true);
            }
            return PanelRentDetailObject.GetComponent<HeroRentDetail>();
        }
    }
    
    ///////////////////////////////////////////INVASION



    public GameObject PanelBattleTopObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_BATTLE_TOP))
                return m_UIMap[PANEL_BATTLE_TOP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_BATTLE_TOP] = value;
        }
    }

    //침공탑...을 만들어 준다...
    public void CreateInvadeBattleUI(InvasionPlayer targetPlayer, FloorDataTable EnemyFloors)
    {
        StartCoroutine(CreateInvadeBattleUIInCoroutine(targetPlayer, EnemyFloors));
    }
    /// <summary>
    /// Clears pooled objects, damage numbers and memory, moves the camera, builds the enemy floors,
    /// recalculates hero HP, then starts the battle top panel. AllHeroCalcHP must run after the
    /// floors are set, so their bonuses are included.
    /// </summary>
    IEnumerator CreateInvadeBattleUIInCoroutine(InvasionPlayer targetPlayer, FloorDataTable EnemyFloors)
    {

        PoolManager.Pools["Pool"].DespawnAll();
        DamageNumberMng.GetInstance().Reset();
        Util.GetInstance().Optimization();
        Util.TopFloorCamMove(CamType.INVASION);

        SceneMng.GetInstance().m_FloorGrid.GetComponent<FloorGrid>().SetGuardianFloors(EnemyFloors);

		ObjectMng.GetInstance().AllHeroCalcHP();	// 침공시 바닥층각인 공격력/체력 반영이 이곳에서 이루어짐...
        
        Floor.CheckNameButtons();
        
        if (PanelBattleTopObject == null)
        {
            PanelBattleTopObject = CreateUI(PANEL_BATTLE_TOP);
            PanelBattleTopObject.SetActive(true);
        }
        PanelBattleTop script = PanelBattleTopObject.GetComponent<PanelBattleTop>();
        script.StartInvadeFight(targetPlayer);
        // Everything above runs within the first frame. The single yield only ends the coroutine.
        yield return null;
    }

    /// <summary>
    /// Broadcasts through EventDispatcher instead of calling listeners directly.
    /// </summary>
    public void OnBattleFinish()

    {
		EventDispatcher.SELF.Publish( "ON_BATTLE_FINISHED" );
	}
	
    public PanelBattleTop PanelBattleTopUI
    {
        get
        {
            if (PanelBattleTopObject == null)
            {
                PanelBattleTopObject = CreateUI(PANEL_BATTLE_TOP);
                PanelBattleTopObject.SetActive(true);
            }
            return PanelBattleTopObject.GetComponent<PanelBattleTop>();
        }
    }
    //침공사용
    public void ShowPanelBattleTop(int nType)
    {
        PanelBattleTopUI.InitMode(nType);
        if (nType == 1)
        {
            PanelBattleTopUI.SetAttacker(PlayerData.CURRENTPLAYER.NickName);
			PanelBattleTopUI.SetDefender( PanelInvade.m_nInvasionRevangePlayer.name,
										  PanelInvade.m_nInvasionRevangePlayer.gold, 
										  PanelInvade.m_nInvasionRevangePlayer.food );
        }
    }

    public void HideShowBattleTop()
    {
        DestroyUI(PANEL_BATTLE_TOP);
    }


    ////////////////////////////////////////////INVASION
    //BuildingMode...
    public GameObject PanelBuildingMenuObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_BUILDING_MENU))
                return m_UIMap[PANEL_BUILDING_MENU];
            return null;
        }
        set
        {
            m_UIMap[PANEL_BUILDING_MENU] = value;
        }
    }

    public BuildingMenu PanelBuildingMenuUI
    {
        get
        {
            if (PanelBuildingMenuObject == null)
            {
                PanelBuildingMenuObject = CreateUI(PANEL_BUILDING_MENU);
                PanelBuildingMenuObject.SetActive(true);
            }
            return PanelBuildingMenuObject.GetComponent<BuildingMenu>();
        }
    }
    //실제 층을 짓자는 모드로...
    public void ShowBuildingMenu()
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
        {
            FloorMenu.GetInstance().ResetAllFloorMenu();
            return;
        }
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            return;

        if (GuardMng.IsRunningPack || GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            return;

        // nCurrentFloor is the number of the floor that would be built next, excluding the base
        // floors. Example: 10 floor instances with BASE_FLOOR_COUNT 2 give 9.
        int nCurrentFloor = Floor.instances.Count - Floor.BASE_FLOOR_COUNT + 1;
        int maxFloor = PlayerData.CURRENTPLAYER.GetNextMaxFloor();

        // -1 from GetNextMaxFloor counts as no further floor allowed. At or beyond the table
        // maximum, the max-floor message is shown; otherwise the message names the level that
        // unlocks the next floor.
        if (maxFloor == -1 || nCurrentFloor > maxFloor)
        {
            if (nCurrentFloor >= PlayerTable.CPlayerTable.SELF.GetMaxFloor())
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1224));
            else
                MsgBoxMng.GetInstance().ShowMessageBox_None(
                    StringMng.GetInstance().Get(1973, new string[] { PlayerData.CURRENTPLAYER.GetNextFloorLevel().ToString() }));
            return;
        }
        PanelBuildingMenuUI.InitControl();
    }

    public void HideBuildingMenu()
    {
        DestroyUI(PANEL_BUILDING_MENU);
    }

    public GameObject PanelMasteryObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_MASTERY))
                return m_UIMap[PANEL_MASTERY];
            return null;
        }
        set
        {
            m_UIMap[PANEL_MASTERY] = value;
        }
    }
    public MasteryUI PanelMasteryUI
    {
        get
        {
            if (PanelMasteryObject == null)
            {
                PanelMasteryObject = CreateUI(PANEL_MASTERY);
                PanelMasteryObject.SetActive(true);
            }
            return PanelMasteryObject.GetComponent<MasteryUI>();
        }
    }
	
	public GameObject PanelMiniShopObject
	{
		get
		{
			if (m_UIMap.ContainsKey(PANEL_MINI_SHOP))
				return m_UIMap[PANEL_MINI_SHOP];
			return null;
		}
		set
		{
			m_UIMap[PANEL_MINI_SHOP] = value;
		}
	}

	public MiniItemShopUI PanelMiniShopUI
	{
		get
		{
			if (PanelMiniShopObject == null)
			{
				PanelMiniShopObject = CreateUI(PANEL_MINI_SHOP);
				PanelMiniShopObject.SetActive(true);
			}
			return PanelMiniShopObject.GetComponent<MiniItemShopUI>();
		}
	}

	//*** Gear Rate UI..
	public GameObject PanelGearRateObject
	{
		get
		{
			if (m_UIMap.ContainsKey(PANEL_GEAR_RATE))
				return m_UIMap[PANEL_GEAR_RATE];
			return null;
		}
		set
		{
			m_UIMap[PANEL_GEAR_RATE] = value;
		}
	}
	public GearRateUI PanelGearRateUI
	{
		get
		{
			if (PanelGearRateObject == null)
			{
				PanelGearRateObject = CreateUI(PANEL_GEAR_RATE);
				PanelGearRateObject.SetActive(true);
			}
			return PanelGearRateObject.GetComponent<GearRateUI>();
		}
	}

    ////////////////////////////////HEROINFO////////////////////
    public GameObject PanelHeroInfoObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_INFO))
                return m_UIMap[PANEL_HERO_INFO];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_INFO] = value;
        }
    }

    public PanelHeroInfo PanelHeroInfoUI
    {
        get
        {
            if (PanelHeroInfoObject == null)
            {
                PanelHeroInfoObject = CreateUI(PANEL_HERO_INFO);
                PanelHeroInfoObject.SetActive(true);
            }
            return PanelHeroInfoObject.GetComponent<PanelHeroInfo>();
        }
    }


    public GameObject PanelHeroDetailObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_DETAIL))
                return m_UIMap[PANEL_HERO_DETAIL];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_DETAIL] = value;
        }
    }

    public HeroDetail PanelHeroDetailUI
    {
        get
        {
            if (PanelHeroDetailObject == null)
            {
                PanelHeroDetailObject = CreateUI(PANEL_HERO_DETAIL);
                PanelHeroDetailObject.SetActive(true);
            }
            return PanelHeroDetailObject.GetComponent<HeroDetail>();
        }
    }

    public GameObject PanelHeroManageObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_MANAGE))
                return m_UIMap[PANEL_HERO_MANAGE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_MANAGE] = value;
        }
    }

    public PanelHeroManage PanelHeroManageUI
    {
        get
        {
            if (PanelHeroManageObject == null)
            {
                PanelHeroManageObject = CreateUI(PANEL_HERO_MANAGE);
                PanelHeroManageObject.SetActive(true);
            }
            return PanelHeroManageObject.GetComponent<PanelHeroManage>();
        }

    }
    public GameObject PanelGearInfoObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GEAR_INFO))
                return m_UIMap[PANEL_GEAR_INFO];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GEAR_INFO] = value;
        }
    }

    /// <summary>
    /// Each access writes the trace logs, including the component found.
    /// </summary>
    public PanelGearInfo PanelGearInfoUI
    {
        get
        {
            Util.CustomLog("----PanelGearInfoUI>>>> get ::: -1");
            if (PanelGearInfoObject == null)
            {
                Util.CustomLog("----PanelGearInfoUI>>>> get ::: -2");

                PanelGearInfoObject = CreateUI(PANEL_GEAR_INFO);
                PanelGearInfoObject.SetActive(true);


            }


			PanelGearInfo temp = PanelGearInfoObject.GetComponent<PanelGearInfo>();
			Util.CustomLog("----PanelGearInfoUI>>>> get ::: -3>>> " + temp);
			return temp;
        }
    }

    public GameObject PanelGearDetailObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GEAR_DETAIL))
                return m_UIMap[PANEL_GEAR_DETAIL];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GEAR_DETAIL] = value;
        }
    }

    public PanelGearDetail PanelGearDetailUI
    {
        get
        {
            if (PanelGearDetailObject == null)
            {
                PanelGearDetailObject = CreateUI(PANEL_GEAR_DETAIL);
                PanelGearDetailObject.SetActive(true);
            }
            return PanelGearDetailObject.GetComponent<PanelGearDetail>();
        }
    }

    public GameObject PanelGearDeployObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GEAR_DEPLOY))
                return m_UIMap[PANEL_GEAR_DEPLOY];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GEAR_DEPLOY] = value;
        }
    }
    public GearDeploy PanelGearDeployUI
    {
        get
        {
            if (PanelGearDeployObject == null)
            {
                PanelGearDeployObject = CreateUI(PANEL_GEAR_DEPLOY);
                PanelGearDeployObject.SetActive(true);
            }
            return PanelGearDeployObject.GetComponent<GearDeploy>();
        }
    }

    public GameObject PanelGearManageObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GEAR_MANAGE))
                return m_UIMap[PANEL_GEAR_MANAGE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GEAR_MANAGE] = value;
        }
    }

    public PanelGearManage PanelGearManageUI
    {
        get
        {
            if (PanelGearManageObject == null)
            {
                PanelGearManageObject = CreateUI(PANEL_GEAR_MANAGE);
                PanelGearManageObject.SetActive(true);
            }
            return PanelGearManageObject.GetComponent<PanelGearManage>();
        }
    }

    public GameObject PanelVipObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_VIP))
                return m_UIMap[PANEL_VIP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_VIP] = value;
        }
    }
    public PanelVip PanelVipUI
    {
        get
        {
            if (PanelVipObject == null)
            {
                PanelVipObject = CreateUI(PANEL_VIP);
                PanelVipObject.SetActive(true);
            }
            return PanelVipObject.GetComponent<PanelVip>();
        }
    }

    public GameObject PanelBuyResultObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_BUY_RESULT))
                return m_UIMap[PANEL_BUY_RESULT];
            return null;
        }
        set
        {
            m_UIMap[PANEL_BUY_RESULT] = value;
        }
    }
    public GearBuyResult PanelBuyResultUI
    {
        get
        {
            if (PanelBuyResultObject == null)
            {
                PanelBuyResultObject = CreateUI(PANEL_BUY_RESULT);
                PanelBuyResultObject.SetActive(true);
            }
            return PanelBuyResultObject.GetComponent<GearBuyResult>();
        }
    }

    ////////////////////ResourceBox///////////////////////
    public GameObject PanelBoxWndObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_BOX_WND))
                return m_UIMap[PANEL_BOX_WND];
            return null;
        }
        set
        {
            m_UIMap[PANEL_BOX_WND] = value;
        }
    }
    public PanelBoxUI PanelBoxWndUI
    {
        get
        {
            if (PanelBoxWndObject == null)
            {
                PanelBoxWndObject = CreateUI(PANEL_BOX_WND);
                PanelBoxWndObject.SetActive(true);
            }
            return PanelBoxWndObject.GetComponent<PanelBoxUI>();
        }
    }
    ////////////////////////////////////////////////////
    //ShieldUI
    public GameObject PanelShieldObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_SHIELD))
                return m_UIMap[PANEL_SHIELD];
            return null;
        }
        set
        {
            m_UIMap[PANEL_SHIELD] = value;
        }
    }
    public PanelShield PanelShieldUI
    {
        get
        {
            if (PanelShieldObject == null)
            {
                PanelShieldObject = CreateUI(PANEL_SHIELD);
                PanelShieldObject.SetActive(true);
            }
            return PanelShieldObject.GetComponent<PanelShield>();
        }
    }

    //Help
    public GameObject PanelPlayerInfoHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_PLAYER_INFO_HELP))
                return m_UIMap[PANEL_PLAYER_INFO_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_PLAYER_INFO_HELP] = value;
        }
    }
    public PlayerInfoHelp PanelPlayerInfoHelpUI
    {
        get
        {
            if (PanelPlayerInfoHelpObject == null)
            {
                PanelPlayerInfoHelpObject = CreateUI(PANEL_PLAYER_INFO_HELP);
                PanelPlayerInfoHelpObject.SetActive(true);
            }
            return PanelPlayerInfoHelpObject.GetComponent<PlayerInfoHelp>();
        }
    }
	
	//****Vip Mutiple Rewards Help****
    public GameObject PanelVipRewardsHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_VIP_REWARDS_HELP))
                return m_UIMap[PANEL_VIP_REWARDS_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_VIP_REWARDS_HELP] = value;
        }
    }
    public VipMutipleRewardsHelp PanelVipRewardsHelpUI
    {
        get
        {
            if (PanelVipRewardsHelpObject == null)
            {
                PanelVipRewardsHelpObject = CreateUI(PANEL_VIP_REWARDS_HELP);
                PanelVipRewardsHelpObject.SetActive(true);
            }
            return PanelVipRewardsHelpObject.GetComponent<VipMutipleRewardsHelp>();
        }
    }
	
    public GameObject PanelHeroHelpExObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_HELP_EX))
                return m_UIMap[PANEL_HERO_HELP_EX];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_HELP_EX] = value;
        }
    }
    public HeroHelpEx PanelHeroHelpExUI
    {
        get
        {
            if (PanelHeroHelpExObject == null)
            {
                PanelHeroHelpExObject = CreateUI(PANEL_HERO_HELP_EX);
                PanelHeroHelpExObject.SetActive(true);
            }
            return PanelHeroHelpExObject.GetComponent<HeroHelpEx>();
        }
    }

    public GameObject PanelMenuHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_MENU_HELP))
                return m_UIMap[PANEL_MENU_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_MENU_HELP] = value;
        }
    }
    public MenuHelp PanelMenuHelpUI
    {
        get
        {
            if (PanelMenuHelpObject == null)
            {
                PanelMenuHelpObject = CreateUI(PANEL_MENU_HELP);
                PanelMenuHelpObject.SetActive(true);
            }
            return PanelMenuHelpObject.GetComponent<MenuHelp>();
        }
    }

    public GameObject PanelHeroHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_HERO_HELP))
                return m_UIMap[PANEL_HERO_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_HERO_HELP] = value;
        }
    }
    public HeroHelp PanelHeroHelpUI
    {
        get
        {
            if (PanelHeroHelpObject == null)
            {
                PanelHeroHelpObject = CreateUI(PANEL_HERO_HELP);
                PanelHeroHelpObject.SetActive(true);
            }
            return PanelHeroHelpObject.GetComponent<HeroHelp>();
        }
    }

    public GameObject PanelGearHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GEAR_HELP))
                return m_UIMap[PANEL_GEAR_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GEAR_HELP] = value;
        }
    }
    public GearHelp PanelGearHelpUI
    {
        get
        {
            if (PanelGearHelpObject == null)
            {
                PanelGearHelpObject = CreateUI(PANEL_GEAR_HELP);
                PanelGearHelpObject.SetActive(true);
            }
            return PanelGearHelpObject.GetComponent<GearHelp>();
        }
    }

    public GameObject PanelMainHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_MAIN_HELP))
                return m_UIMap[PANEL_MAIN_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_MAIN_HELP] = value;
        }
    }
    public MainHelp PanelMainHelpUI
    {
        get
        {
            if (PanelMainHelpObject == null)
            {
                PanelMainHelpObject = CreateUI(PANEL_MAIN_HELP);
                PanelMainHelpObject.SetActive(true);
            }
            return PanelMainHelpObject.GetComponent<MainHelp>();
        }
    }

    public GameObject PanelInvadeHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_INVADE_HELP))
                return m_UIMap[PANEL_INVADE_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_INVADE_HELP] = value;
        }
    }


    public InvadeHelp PanelInvadeHelpUI
    {
        get
        {
            if (PanelInvadeHelpObject == null)
            {
                PanelInvadeHelpObject = CreateUI(PANEL_INVADE_HELP);
                PanelInvadeHelpObject.SetActive(true);
            }
            return PanelInvadeHelpObject.GetComponent<InvadeHelp>();
        }
    }

    public GameObject PanelFriendHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_FRIEND_HELP))
                return m_UIMap[PANEL_FRIEND_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_FRIEND_HELP] = value;
        }
    }
    public FriendHelp PanelFriendHelpUI
    {
        get
        {
            if (PanelFriendHelpObject == null)
            {
                PanelFriendHelpObject = CreateUI(PANEL_FRIEND_HELP);
                PanelFriendHelpObject.SetActive(true);
            }
            return PanelFriendHelpObject.GetComponent<FriendHelp>();
        }
    }

    public GameObject PanelGoldHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GOLD_HELP))
                return m_UIMap[PANEL_GOLD_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GOLD_HELP] = value;
        }
    }
    public GoldHelp PanelGoldHelpUI
    {
        get
        {
            if (PanelGoldHelpObject == null)
            {
                PanelGoldHelpObject = CreateUI(PANEL_GOLD_HELP);
                PanelGoldHelpObject.SetActive(true);
            }
            return PanelGoldHelpObject.GetComponent<GoldHelp>();
        }
    }

    public GameObject PanelFoodHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_FOOD_HELP))
                return m_UIMap[PANEL_FOOD_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_FOOD_HELP] = value;
        }
    }
    public FoodHelp PanelFoodHelpUI
    {
        get
        {
            if (PanelFoodHelpObject == null)
            {
                PanelFoodHelpObject = CreateUI(PANEL_FOOD_HELP);
                PanelFoodHelpObject.SetActive(true);
            }
            return PanelFoodHelpObject.GetComponent<FoodHelp>();
        }
    }

    public GameObject PanelAtkSlotHelpObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_ATK_SLOT_HELP))
                return m_UIMap[PANEL_ATK_SLOT_HELP];
            return null;
        }
        set
        {
            m_UIMap[PANEL_ATK_SLOT_HELP] = value;
        }
    }
    public AtkSlotHelp PanelAtkSlotHelpUI
    {
        get
        {
            if (PanelAtkSlotHelpObject == null)
            {
                PanelAtkSlotHelpObject = CreateUI(PANEL_ATK_SLOT_HELP);
                PanelAtkSlotHelpObject.SetActive(true);
            }
            return PanelAtkSlotHelpObject.GetComponent<AtkSlotHelp>();
        }
    }

    public GameObject PanelGiftCodeObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_GIFT_CODE))
                return m_UIMap[PANEL_GIFT_CODE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_GIFT_CODE] = value;
        }
    }

    public PanelGiftCode PanelGiftCodeUI
    {
        get
        {
            if (PanelGiftCodeObject == null)
            {
                PanelGiftCodeObject = CreateUI(PANEL_GIFT_CODE);
                PanelGiftCodeObject.SetActive(true);
            }
            return PanelGiftCodeObject.GetComponent<PanelGiftCode>();
        }
    }

    //WebView
    public GameObject PanelWebViewObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_WEB_VIEW))
                return m_UIMap[PANEL_WEB_VIEW];
            return null;
        }
        set
        {
            m_UIMap[PANEL_WEB_VIEW] = value;
        }
    }
    public PanelWebView PanelWebViewUI
    {
        get
        {
            if (PanelWebViewObject == null)
            {
                PanelWebViewObject = CreateUI(PANEL_WEB_VIEW);
                PanelWebViewObject.SetActive(true);
            }
            return PanelWebViewObject.GetComponent<PanelWebView>();
        }
    }

    public GameObject PanelOverLookObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_OVER_LOOK_WINDOW))
                return m_UIMap[PANEL_OVER_LOOK_WINDOW];
            return null;
        }
        set
        {
            m_UIMap[PANEL_OVER_LOOK_WINDOW] = value;
        }
    }
    public OverLookWindow PanelOverLookUI
    {
        get
        {
            if (PanelOverLookObject == null)
            {
                PanelOverLookObject = CreateUI(PANEL_OVER_LOOK_WINDOW);
                PanelOverLookObject.SetActive(true);
            }
            return PanelOverLookObject.GetComponent<OverLookWindow>();
        }
    }

    public GameObject PanelNoticeObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_NOTICE))
                return m_UIMap[PANEL_NOTICE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_NOTICE] = value;
        }
    }
    public NoticeUI PanelNoticeUI
    {
        get
        {
            if (PanelNoticeObject == null)
            {
                PanelNoticeObject = CreateUI(PANEL_NOTICE);
                PanelNoticeObject.SetActive(true);
            }
            return PanelNoticeObject.GetComponent<NoticeUI>();
        }
    }
    /// <summary>
    /// When the notice closes it calls SceneMng's EventShow.
    /// </summary>
    public void ShowGameNotice(string _str)
    {
        ShowNotice(_str, new NoticeUI.CloseDelegate(SceneMng.GetInstance().EventShow));
    }

    /// <summary>
    /// Hides the waiting overlay first, so the notice is not covered. Returns the notice so the
    /// caller can change it further.
    /// </summary>
    public NoticeUI ShowNotice(string _str, NoticeUI.CloseDelegate __delegate)
    {
        SELF.ShowWaitingStatus(false);
        NoticeUI ui = PanelNoticeUI;
        ui.SetMessage(_str, __delegate);
        return ui;
    }
    public void HideNotice()
    {
        DestroyUI(PANEL_NOTICE);
    }

    public GameObject PanelCalenderObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_CALENDER))
                return m_UIMap[PANEL_CALENDER];
            return null;
        }
        set
        {
            m_UIMap[PANEL_CALENDER] = value;
        }
    }

    /// <summary>
    /// Returns false when blocked by edit mode or when it only closed the floor menu. It returns
    /// true both when the calendar opens and when the level message is shown instead.
    /// </summary>
    public bool ShowCalender()
    {
        if (SELF.IsInFloorEdit())
            return false;
        if (FloorMenu.GetInstance().IsFloorMenuOn())
        {
            FloorMenu.GetInstance().ResetAllFloorMenu();
            return false;
        }
        if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetDailyEventLevel())
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(20008,
                new string[] { ConstValueTable.GetInstance().GetDailyEventLevel().ToString() }));
            return true;
        }
        PanelCalenderUI.InitControl();

        return true;
    }

    public CalenderUI PanelCalenderUI
    {
        get
        {
            if (PanelCalenderObject == null)
            {
                PanelCalenderObject = CreateUI(PANEL_CALENDER);
                PanelCalenderObject.SetActive(true);
            }
            return PanelCalenderObject.GetComponent<CalenderUI>();
        }

    }


    public void HideCalender()
    {
        DestroyUI(PANEL_CALENDER);
    }


    #region PanelUserSkillInfo
    public GameObject PanelUserSkillInfoObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_USER_SKILL_INFO))
                return m_UIMap[PANEL_USER_SKILL_INFO];
            return null;
        }
        set
        {
            m_UIMap[PANEL_USER_SKILL_INFO] = value;
        }
    }

    public PanelUserSkillInfo PanelUserSkillInfoUI
    {
        get
        {
            if (PanelUserSkillInfoObject == null)
            {
                PanelUserSkillInfoObject = CreateUI(PANEL_USER_SKILL_INFO);
                PanelUserSkillInfoObject.SetActive(true);
            }
            return PanelUserSkillInfoObject.GetComponent<PanelUserSkillInfo>();
        }
    }

    public void ShowUserSkillInfo(string skillImage, int skillID, int sklv, int skMaxLv)
    {
        PanelUserSkillInfoUI.Init(skillImage, skillID, sklv, skMaxLv);
    }

    public void HideUserSkillInfo()
    {
        DestroyUI(PANEL_USER_SKILL_INFO);
    }

    /// <summary>
    /// Uses activeSelf, not activeInHierarchy, so a panel whose parent is inactive still counts as
    /// shown.
    /// </summary>
    public bool IsShowSkillInfo()
    {
        if (PanelUserSkillInfoObject == null)
            return false;
        
        return PanelUserSkillInfoObject.activeSelf;
    }
    #endregion

    #region PanelVentureWave
    public GameObject PanelVentureWaveObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_VENTURE_WAVE))
                return m_UIMap[PANEL_VENTURE_WAVE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_VENTURE_WAVE] = value;
        }
    }

    /// <summary>
    /// Init runs only on creation, right after activation.
    /// </summary>
    public PanelVentureWave PanelVentureWaveUI
    {
        get
        {
            if (PanelVentureWaveObject == null)
            {
                PanelVentureWaveObject = CreateUI(PANEL_VENTURE_WAVE);
                PanelVentureWaveObject.SetActive(true);
                PanelVentureWaveObject.GetComponent<PanelVentureWave>().Init();
            }
            return PanelVentureWaveObject.GetComponent<PanelVentureWave>();
        }
    }

    public void ShowVentureWave()
    {
        PanelVentureWaveUI.gameObject.SetActive(true);
    }

    public void HideVentureWave()
    {
        DestroyUI(PANEL_VENTURE_WAVE);
    }
    #endregion

    #region PannelInvasionAlarm
    public GameObject PanelInvasionAlarmObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_INVASION_ALARM))
                return m_UIMap[PANEL_INVASION_ALARM];
            return null;
        }
        set
        {
            m_UIMap[PANEL_INVASION_ALARM] = value;
        }
    }

    public PanelInvasionAlarm PanelInvasionAlarmUI
    {
        get
        {
            if (PanelInvasionAlarmObject == null)
            {
                PanelInvasionAlarmObject = CreateUI(PANEL_INVASION_ALARM);
                PanelInvasionAlarmObject.SetActive(true);
            }
            return PanelInvasionAlarmObject.GetComponent<PanelInvasionAlarm>();
        }
    }

    public void ShowInvasionAlarm()
    {
        PanelInvasionAlarmUI.gameObject.SetActive(true);
    }

    public void HideInvasionAlarm()
    {
        DestroyUI(PANEL_INVASION_ALARM);
    }
    #endregion

    /// <summary>
    /// These overlay getters create the panel on first read and never return null while the prefab
    /// exists. Hiding them uses SetActive(false) and keeps them in the map.
    /// </summary>
    public GameObject PanelDebugObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(PANEL_DEBUG))
                m_UIMap[PANEL_DEBUG] = CreateUI(PANEL_DEBUG);
            return m_UIMap[PANEL_DEBUG];
        }
    }

    public GameObject PanelWaitingObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(PANEL_WAITING))
                m_UIMap[PANEL_WAITING] = CreateUI(PANEL_WAITING);
            return m_UIMap[PANEL_WAITING];
        }
    }

    public void ShowWaitingStatus(bool flag)
    {
        PanelWaitingObject.SetActive(flag);
    }

    public GameObject PanelReconnectObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(PANEL_RECONNECT))
                return null;
            return m_UIMap[PANEL_RECONNECT];
        }
        set
        {
            m_UIMap[PANEL_RECONNECT] = value;
        }
    }

    public void ShowReConnect()
    {
        if (PanelReconnectObject == null)
        {
            PanelReconnectObject = CreateUI(PANEL_RECONNECT);
        }
        PanelReconnectObject.SetActive(true);
    }

    public void HideReConnect()
    {
        DestroyUI(PANEL_RECONNECT);
    }


    public GameObject PanelPurchaseingObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(PANEL_PURCHASEING))
                m_UIMap[PANEL_PURCHASEING] = CreateUI(PANEL_PURCHASEING);
            return m_UIMap[PANEL_PURCHASEING];
        }
    }

    public void ShowPurchaseing(bool flag)
    {
        PanelPurchaseingObject.SetActive(flag);
    }

    public GameObject PanelDisableObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(PANEL_DISABLE))
                m_UIMap[PANEL_DISABLE] = CreateUI(PANEL_DISABLE);
            return m_UIMap[PANEL_DISABLE];
        }
    }

    public void ShowPanelDisable(bool flag)
    {
        PanelDisableObject.SetActive(flag);
    }

    public GameObject PanelPopupTextObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(PANEL_POPUO_TEXT))
                m_UIMap[PANEL_POPUO_TEXT] = CreateUI(PANEL_POPUO_TEXT);
            return m_UIMap[PANEL_POPUO_TEXT];
        }
    }

    public PanelPopupText PanelPopupTextUI
    {
        get
        {
            return PanelPopupTextObject.GetComponent<PanelPopupText>();
        }
    }

    /// <summary>
    /// Created inactive, so reading the property does not show it.
    /// </summary>
    public GameObject ButtonLightingObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(BUTTON_LIGHTING))
            {
                m_UIMap[BUTTON_LIGHTING] = CreateUI(BUTTON_LIGHTING);
                m_UIMap[BUTTON_LIGHTING].SetActive(false);
            }
            return m_UIMap[BUTTON_LIGHTING];
        }
    }

    /// <summary>
    /// Returns the prefab asset itself, not an instance. Callers must instantiate it and must not
    /// change it.
    /// </summary>
    public GameObject HeroCardObject
    {
        get
        {
            GameObject card = LoadUIAsset(HERO_CARD);
            return card;
        }
    }

    public GameObject GearCardObject
    {
        get
        {
            GameObject card = LoadUIAsset(GEAR_CARD);
            return card;
        }
    }

    public GameObject GameStartMessageObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(GAME_START_MESSAGE))
                m_UIMap[GAME_START_MESSAGE] = CreateUI(GAME_START_MESSAGE);
            return m_UIMap[GAME_START_MESSAGE];
        }
    }

    /// <summary>
    /// The delegate is set on every call. With fDestroyTime above 0 the message is removed from the
    /// map now and destroyed after that delay, so a second call within the delay creates a second
    /// message.
    /// </summary>
    public void ShowGameStartMessage( GameStartMessage.TYPE type, float fDestroyTime, GameStartMessage.OnMessageEnd _delegate = null ){
        GameStartMessageObject.SetActive(true);
		GameStartMessageObject.GetComponent<GameStartMessage>().SetDelegate(_delegate);
        if (fDestroyTime > 0f)
            DestroyUI(GAME_START_MESSAGE, false, fDestroyTime);
	}

	/// <summary>
	/// Does nothing once the timed destroy from ShowGameStartMessage has already removed the key.
	/// Neither path unloads assets.
	/// </summary>
	public void DestroyGameStartMessage()
	{
		DestroyUI( GAME_START_MESSAGE, false, 0f );
	}

    public GameObject MessageSystemObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(MESSAGE_SYSTEM))
                m_UIMap[MESSAGE_SYSTEM] = CreateUI(MESSAGE_SYSTEM);
            return m_UIMap[MESSAGE_SYSTEM];
        }
    }

    /// <summary>
    /// The same text as the current message is not set again, though the panel is still activated.
    /// </summary>
    public void ShowSystemMessage(string msg)
    {
        MessageSystemObject.SetActive(true);
        MessageSystem data = MessageSystemObject.GetComponent<MessageSystem>();
        if (data.IsSamemessage(msg))
            return;

        data.SetData(msg);
    }

    public void HideSystemMessage()
    {
        MessageSystemObject.SetActive(false);
    }

    public GameObject MessageFromSeverObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(MESSAGE_FROM_SERVER))
                m_UIMap[MESSAGE_FROM_SERVER] = CreateUI(MESSAGE_FROM_SERVER);
            return m_UIMap[MESSAGE_FROM_SERVER];
        }
    }
    public void ShowMessageFromSever(string msg)
    {
        MessageFromSeverObject.SetActive(true);
        MessageFromSever data = MessageFromSeverObject.GetComponent<MessageFromSever>();
        if (data.IsSamemessage(msg))
            return;

        data.SetData(msg);
    }
    public void HideMessageFromSever()
    {
        MessageFromSeverObject.SetActive(false);
    }

    public GameObject UserSkillMsgBoxObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(USER_SKILL_MESSAGE_BOX))
                m_UIMap[USER_SKILL_MESSAGE_BOX] = CreateUI(USER_SKILL_MESSAGE_BOX);
            return m_UIMap[USER_SKILL_MESSAGE_BOX];
        }
    }

    public GameObject UserSkillPanelObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(USER_SKILL_PANEL))
                m_UIMap[USER_SKILL_PANEL] = CreateUI(USER_SKILL_PANEL);
            return m_UIMap[USER_SKILL_PANEL];
        }
    }

    public UserSkillPanel UserSkillPanelUI
    {
        get
        {
            GameObject go =  UserSkillPanelObject;
            UserSkillPanel panel = go.GetComponent<UserSkillPanel>();
            return panel;
        }
    }

    public GameObject UserSkillRangeObject
    {
        get
        {
            if (!m_UIMap.ContainsKey(USER_SKILL_RANGE))
                m_UIMap[USER_SKILL_RANGE] = CreateUI(USER_SKILL_RANGE);
            return m_UIMap[USER_SKILL_RANGE];
        }
    }

    public UserSkillRange UserSkillRangeUI
    {
        get
        {
            return UserSkillRangeObject.GetComponent<UserSkillRange>();
        }
    }

    public GameObject PanelTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_TUTORIAL))
                return m_UIMap[PANEL_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[PANEL_TUTORIAL] = value;
        }
    }

    public Tutorial PanelTutorialUI
    {
        get
        {
            if (PanelTutorialObject == null)
            {
                PanelTutorialObject = CreateUI(PANEL_TUTORIAL);
            }
            return PanelTutorialObject.GetComponent<Tutorial>();
        }
    }

    /// <summary>
    /// Activates the panel, then passes the target object and method name; the tutorial invokes
    /// them by name.
    /// </summary>
    public void SetTutorialMessage(GameObject target, string funcName, int strIndex)
    {
        PanelTutorialUI.gameObject.SetActive(true);
        PanelTutorialUI.SetTutorialMessage(target, funcName, strIndex);
    }

    /// <summary>
    /// Places the panel at the given transform's local position, copied as a raw value in local
    /// space, with no callback target.
    /// </summary>
    public void SetTutorialMessage(int strIndex, Transform dialogPos)
    {
        PanelTutorialUI.gameObject.SetActive(true);
        PanelTutorialUI.transform.localPosition = dialogPos.localPosition;
        PanelTutorialUI.SetTutorialMessage(null, string.Empty , strIndex);
    }

    public void DisableTutorialMessage()
    {
        DestroyUI(PANEL_TUTORIAL);
    }

    public GameObject PanelTutorialStartObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_TUTORIAL_START))
                return m_UIMap[PANEL_TUTORIAL_START];
            return null;
        }
        set
        {
            m_UIMap[PANEL_TUTORIAL_START] = value;
        }
    }

    public TutorialStart PanelTutorialStartUI
    {
        get
        {
            if (PanelTutorialStartObject == null)
            {
                PanelTutorialStartObject = CreateUI(PANEL_TUTORIAL_START);
            }
            return PanelTutorialStartObject.GetComponent<TutorialStart>();
        }
    }

    public void ShowTutorialStart(int stringIndex)
    {
        PanelTutorialStartUI.InitControl(stringIndex);
    }

    public void HideTutorialStart()
    {
        DestroyUI(PANEL_TUTORIAL_START);
    }

    public GameObject AddGearTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(ADD_GEAR_TUTORIAL))
                return m_UIMap[ADD_GEAR_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[ADD_GEAR_TUTORIAL] = value;
        }
    }

    public AddGearTutorial AddGearTutorialUI
    {
        get
        {
            if (AddGearTutorialObject == null)
            {
                AddGearTutorialObject = CreateUI(ADD_GEAR_TUTORIAL);
            }
            return AddGearTutorialObject.GetComponent<AddGearTutorial>();
        }
    }

    public void ShowAddGearTutorial()
    {
        AddGearTutorialUI.InitControl();
    }

    public void HideAddGearTutorial()
    {
        DestroyUI(ADD_GEAR_TUTORIAL);
    }

    public GameObject VentureTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(VENTURE_TUTORIAL))
                return m_UIMap[VENTURE_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[VENTURE_TUTORIAL] = value;
        }
    }

    public VentureTutorial VentureTutorialUI
    {
        get
        {
            if (VentureTutorialObject == null)
            {
                VentureTutorialObject = CreateUI(VENTURE_TUTORIAL);
            }
            return VentureTutorialObject.GetComponent<VentureTutorial>();
        }
    }

    public void ShowVentureTutorial(int ventureNum)
    {
        VentureTutorialUI.InitControl(ventureNum);
    }

    public void HideVentureTutorial()
    {
        DestroyUI(VENTURE_TUTORIAL);
    }

    /// <summary>
    /// Forwarded only while the venture tutorial is open.
    /// </summary>
    public void StartGetGoldTutorial(Transform goldTrans)
    {
        if (VentureTutorialObject != null)
            VentureTutorialUI.StartGetGold(goldTrans);
    }

    public GameObject GearLevelTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(GEAR_LEVEL_TUTORIAL))
                return m_UIMap[GEAR_LEVEL_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[GEAR_LEVEL_TUTORIAL] = value;
        }
    }

    public GearLevelTutorial GearLevelTutorialUI
    {
        get
        {
            if (GearLevelTutorialObject == null)
            {
                GearLevelTutorialObject = CreateUI(GEAR_LEVEL_TUTORIAL);
            }
            return GearLevelTutorialObject.GetComponent<GearLevelTutorial>();
        }
    }

    public void ShowGearLevelTutorial()
    {
        GearLevelTutorialUI.InitControl();
    }

    public void HideGearLevelTutorial()
    {
        DestroyUI(GEAR_LEVEL_TUTORIAL);
    }

    public GameObject PlayerSkillTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PLAYER_SKILL_TUTORIAL))
                return m_UIMap[PLAYER_SKILL_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[PLAYER_SKILL_TUTORIAL] = value;
        }
    }

    public PlayerSkillTutorial PlayerSkillTutorialUI
    {
        get
        {
            if (PlayerSkillTutorialObject == null)
            {
                PlayerSkillTutorialObject = CreateUI(PLAYER_SKILL_TUTORIAL);
            }
            return PlayerSkillTutorialObject.GetComponent<PlayerSkillTutorial>();
        }
    }

    public void ShowPlayerSkillTutorial()
    {
        PlayerSkillTutorialUI.InitControl();
    }

    public void HidePlayerSkillTutorial()
    {
        DestroyUI(PLAYER_SKILL_TUTORIAL);
    }

    public GameObject HeroGachaTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(HERO_GACHA_TUTORIAL))
                return m_UIMap[HERO_GACHA_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[HERO_GACHA_TUTORIAL] = value;
        }
    }

    public HeroGachaTutorial HeroGachaTutorialUI
    {
        get
        {
            if (HeroGachaTutorialObject == null)
            {
                HeroGachaTutorialObject = CreateUI(HERO_GACHA_TUTORIAL);
            }
            return HeroGachaTutorialObject.GetComponent<HeroGachaTutorial>();
        }
    }

    public void ShowHeroGachaTutorial()
    {
        HeroGachaTutorialUI.InitControl();
    }

    public void HideHeroGachaTutorial()
    {
        DestroyUI(HERO_GACHA_TUTORIAL);
    }

    public GameObject HeroSummonTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(HERO_SUMMON_TUTORIAL))
                return m_UIMap[HERO_SUMMON_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[HERO_SUMMON_TUTORIAL] = value;
        }
    }

    public HeroSummonTutorial HeroSummonTutorialUI
    {
        get
        {
            if (HeroSummonTutorialObject == null)
            {
                HeroSummonTutorialObject = CreateUI(HERO_SUMMON_TUTORIAL);
            }
            return HeroSummonTutorialObject.GetComponent<HeroSummonTutorial>();
        }
    }

    public void ShowHeroSummonTutorial()
    {
        HeroSummonTutorialUI.InitControl();
    }

    public void HideHeroSummonTutorial()
    {
        DestroyUI(HERO_SUMMON_TUTORIAL);
    }

    public GameObject HeroGrowTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(HERO_GROW_TUTORIAL))
                return m_UIMap[HERO_GROW_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[HERO_GROW_TUTORIAL] = value;
        }
    }

    public HeroGrowTutorial HeroGrowTutorialUI
    {
        get
        {
            if (HeroGrowTutorialObject == null)
            {
                HeroGrowTutorialObject = CreateUI(HERO_GROW_TUTORIAL);
            }
            return HeroGrowTutorialObject.GetComponent<HeroGrowTutorial>();
        }
    }

    public void ShowHeroGrowTutorial()
    {
        HeroGrowTutorialUI.InitControl();
    }

    public void HideHeroGrowTutorial()
    {
        DestroyUI(HERO_GROW_TUTORIAL);
    }

    public GameObject AddFloorTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(ADD_FLOOR_TUTORIAL))
                return m_UIMap[ADD_FLOOR_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[ADD_FLOOR_TUTORIAL] = value;
        }
    }

    public AddFloorTutorial AddFloorTutorialUI
    {
        get
        {
            if (AddFloorTutorialObject == null)
            {
                AddFloorTutorialObject = CreateUI(ADD_FLOOR_TUTORIAL);
            }
            return AddFloorTutorialObject.GetComponent<AddFloorTutorial>();
        }
    }

    public void ShowAddFloorTutorial()
    {
        AddFloorTutorialUI.InitControl();
    }

    public void HideAddFloorTutorial()
    {
        DestroyUI(ADD_FLOOR_TUTORIAL);
    }

    public GameObject InvadePVETutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(INVADE_PVE_TUTORAIL))
                return m_UIMap[INVADE_PVE_TUTORAIL];
            return null;
        }
        set
        {
            m_UIMap[INVADE_PVE_TUTORAIL] = value;
        }
    }

    public InvadePVETutorial InvadePVETutorialUI
    {
        get
        {
            if (InvadePVETutorialObject == null)
            {
                InvadePVETutorialObject = CreateUI(INVADE_PVE_TUTORAIL);
            }
            return InvadePVETutorialObject.GetComponent<InvadePVETutorial>();
        }
    }

    public void ShowInvadePVETutorial()
    {
        InvadePVETutorialUI.InitControl();
    }

    public void HideInvadePVETutorial()
    {
        DestroyUI(INVADE_PVE_TUTORAIL);
    }
    public GameObject HeroEnchantTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(HERO_ENCHANT_TUTORIAL))
                return m_UIMap[HERO_ENCHANT_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[HERO_ENCHANT_TUTORIAL] = value;
        }
    }

    public HeroEnchantTutorial HeroEnchantTutorialUI
    {
        get
        {
            if (HeroEnchantTutorialObject == null)
            {
                HeroEnchantTutorialObject = CreateUI(HERO_ENCHANT_TUTORIAL);
            }
            return HeroEnchantTutorialObject.GetComponent<HeroEnchantTutorial>();
        }
    }

    public void ShowHeroEnchantTutorial()
    {
        HeroEnchantTutorialUI.InitControl();
    }

    public void HideHeroEnchantTutorial()
    {
        DestroyUI(HERO_ENCHANT_TUTORIAL);
    }

    public GameObject HeroSkillLevelTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(HERO_SKILL_LEVEL_TUTORIAL))
                return m_UIMap[HERO_SKILL_LEVEL_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[HERO_SKILL_LEVEL_TUTORIAL] = value;
        }
    }

    public HeroSkillLevelTutorial HeroSkillLevelTutorialUI
    {
        get
        {
            if (HeroSkillLevelTutorialObject == null)
            {
                HeroSkillLevelTutorialObject = CreateUI(HERO_SKILL_LEVEL_TUTORIAL);
            }
            return HeroSkillLevelTutorialObject.GetComponent<HeroSkillLevelTutorial>();
        }
    }

    public void ShowHeroSkillLevelTutorial()
    {
        HeroSkillLevelTutorialUI.InitControl();
    }

    public void HideHeroSkillLevelTutorial()
    {
        DestroyUI(HERO_SKILL_LEVEL_TUTORIAL);
    }
    public GameObject HeroEvolTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(HERO_EVOL_TUTORIAL))
                return m_UIMap[HERO_EVOL_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[HERO_EVOL_TUTORIAL] = value;
        }
    }

    public HeroEvolTutorial HeroEvolTutorialUI
    {
        get
        {
            if (HeroEvolTutorialObject == null)
            {
                HeroEvolTutorialObject = CreateUI(HERO_EVOL_TUTORIAL);
            }
            return HeroEvolTutorialObject.GetComponent<HeroEvolTutorial>();
        }
    }

    public void ShowHeroEvolTutorial()
    {
        HeroEvolTutorialUI.InitControl();
    }

    public void HideHeroEvolTutorial()
    {
        DestroyUI(HERO_EVOL_TUTORIAL);
    }

    public GameObject EndlessTutorialObject
    {
        get
        {
            if (m_UIMap.ContainsKey(ENDLESS_TUTORIAL))
                return m_UIMap[ENDLESS_TUTORIAL];
            return null;
        }
        set
        {
            m_UIMap[ENDLESS_TUTORIAL] = value;
        }
    }

    public EndlessTutorial EndlessTutorialUI
    {
        get
        {
            if (EndlessTutorialObject == null)
            {
                EndlessTutorialObject = CreateUI(ENDLESS_TUTORIAL);
            }
            return EndlessTutorialObject.GetComponent<EndlessTutorial>();
        }
    }

    public void ShowEndlessTutorial()
    {
        EndlessTutorialUI.InitControl();
    }

    public void HideEndlessTutorial()
    {
        DestroyUI(ENDLESS_TUTORIAL);
    }

    #region NoItemTips
    /// <summary>
    /// Each call adds a new untracked copy under parentObject; the caller destroys it. Unlike
    /// CreateUI, it does not restore the prefab's transform after AddChild, so the three saved
    /// values are not applied. The prefab needs a child named "Label_NoItem".
    /// </summary>
    public GameObject AddNoItemTips(GameObject parentObject, string tips)
    {
        GameObject prefab = LoadUIAsset(PANEL_NOITEM_TIPS);
        if (prefab == null)
        {
            Debug.LogError("【ERROR】GameObject  AddNoItemTips >>> error(prefab不正确或不存在)：：@AssetUI/NoItemTips");
            return null;
        }

        Vector3 localPos = prefab.transform.localPosition;
        Vector3 localScale = prefab.transform.localScale;
        Quaternion localRot = prefab.transform.localRotation;
        GameObject go = NGUITools.AddChild(parentObject, prefab);

        UILabel itemNoItem = go.transform.FindChild("Label_NoItem").GetComponent<UILabel>();
        itemNoItem.text = tips;

        return go;
    }
    #endregion

    #region FilterFrame
    /// <summary>
    /// Quietly does nothing without a GUI root or a "Filter" child. If "TopGUI" is missing, the
    /// chained FindChild throws.
    /// </summary>
    public void SetFrameFiterVisible(bool beVisible)
    {
        if (GUIROOT == null)
            return;

        Transform frameFilter = GUIROOT.transform.FindChild("TopGUI").FindChild("Filter");
        if (frameFilter != null && frameFilter.gameObject != null)
        {
            frameFilter.gameObject.SetActive(beVisible);
        }
    }
    #endregion

#region UpdateApp
	bool m_needUpdateApp = false;
	string m_appUpdateUrl;
	/// <summary>
	/// An empty or null url keeps any url stored earlier. Choosing the message box calls
	/// UpdateClient by name on this object.
	/// </summary>
	public void ShowAppUpdateTips(string appUpdateUrl)
	{
		if (!System.String.IsNullOrEmpty(appUpdateUrl))
			m_appUpdateUrl = appUpdateUrl;

		MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1052), gameObject, "UpdateClient");
		m_needUpdateApp = true;
        SELF.ShowWaitingStatus(false);
    }
    
	/// <summary>
	/// Opens the store url in the system browser when one is known, then quits the game in any
	/// case.
	/// </summary>
	void UpdateClient()
	{
		if (!System.String.IsNullOrEmpty(m_appUpdateUrl))
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(m_appUpdateUrl);
			DeviceInfo.OpenSystemWebClient(m_appUpdateUrl);
        }

        GameMng.GetInstance().Quit();
    }
    
	public bool IsNeedUpdateApp() { return m_needUpdateApp; }
#endregion
    
    /// <summary>
    /// When a "PanelTitle" child is directly under the GUI root, the title is rebuilt and the
    /// restart object is left alone. Otherwise the restart object is shown. FindChild searches
    /// direct children only.
    /// </summary>
    public void LogoutGameScene(GAME_LOGOUT_REASON reason)
	{
        if (GUIROOT != null)
        {
            Transform titleBg = GUIROOT.transform.FindChild("PanelTitle");
            if (titleBg != null)
            {
                HideTitle();
                ShowTitle();
                return;
            }
        }
        
        SceneMng.GetInstance().m_ReStart.gameObject.SetActive(true);

	}
    
    ////////////////////DontDestroyOnLoad////////////////////////
    
    //PanelShare
    public GameObject PanelShareObject
    {
        get
        {
            if (m_UIMap.ContainsKey(PANEL_SHARE))
                return m_UIMap[PANEL_SHARE];
            return null;
        }
        set
        {
            m_UIMap[PANEL_SHARE] = value;
        }
    }
    
	public PanelShare PanelShareUI
	{
		get
		{
            if (PanelShareObject == null)
			{
                PanelShareObject = CreateUI(PANEL_SHARE);
			}
            return PanelShareObject.GetComponent<PanelShare>();
		}
	}
    
    /// <summary>
    /// A screenshot is taken before the share panel inits, so the capture does not include the
    /// panel. false closes the panel.
    /// </summary>
    public void ShowPanelShare(bool flag, string strText = "")
    {
        if (flag)
        {
            CaptureScreenshot.CaptureScreen();

            PanelShareUI.InitControl(strText);
        }
        else
        {
            DestroyUI(PANEL_SHARE);
        }
    }

    public GameObject ItemInfoTipObject
    {
        get
        {
            if (m_UIMap.ContainsKey(ITEM_INFO_TIP))
                return m_UIMap[ITEM_INFO_TIP];
            return null;
        }

        set
        {
            m_UIMap[ITEM_INFO_TIP] = value;
        }
    }

    public ItemInfoTip ItemInfoTipUI
    {
        get
        {
            if (ItemInfoTipObject == null)
            {
                ItemInfoTipObject = CreateUI(ITEM_INFO_TIP);
            }
            return ItemInfoTipObject.GetComponent<ItemInfoTip>();
        }
    }

    /// <summary>
    /// Package items use the gift box tip and other items use the item tip. GetShopItem must return
    /// an entry for the id.
    /// </summary>
    public void ShowItemInfoTip(int shopItemID)
    {
        ShopTable.ShopItem shopItem = ShopTable.GetInstance().GetShopItem(shopItemID);
       
        if(shopItem.bIsPackage)
        {
            GiftboxTipUI.InitControl(shopItemID);
        }
        else
        {
            ItemInfoTipUI.InitControl(shopItemID);
        }
    }

    /// <summary>
    /// When both tips are open, only the item tip is closed.
    /// </summary>
    public void HideItemInfoTip()
    {
        if (ItemInfoTipObject != null)
        {
            DestroyUI(ITEM_INFO_TIP);
        }
        else if (GiftboxTipObject != null)
        {
            DestroyUI(GIFT_BOX_TIP);
        }
    }

    public GameObject GiftboxTipObject
    {
        get
        {
            if (m_UIMap.ContainsKey(GIFT_BOX_TIP))
                return m_UIMap[GIFT_BOX_TIP];
            return null;
        }

        set
        {
            m_UIMap[GIFT_BOX_TIP] = value;
        }
    }

    public GiftboxTip GiftboxTipUI
    {
        get
        {
            if (GiftboxTipObject == null)
            {
                GiftboxTipObject = CreateUI(GIFT_BOX_TIP);
            }
            return GiftboxTipObject.GetComponent<GiftboxTip>();
        }
    }

    /////////////////////////////////////GAME RESOURCE//////////////////////////////

    private static UIMng instance;

    public FloorGrid m_floorGrid;

    private UIRoot m_GUIRoot;

    /// <summary>
    /// Keyed by asset path. Every managed panel must go through CreateUI or the property setters,
    /// and DestroyUI, so this map and the scene stay in step.
    /// </summary>
    Dictionary<string, GameObject> m_UIMap = new Dictionary<string, GameObject>();
}
