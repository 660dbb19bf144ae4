/*
 * Assigns fixed starting values to static fields spread across many UI, manager and gameplay
 * classes, then empties the XML-backed table caches through their own static Clear methods. Reset
 * is the single entry point. It calls one private helper per class in a fixed sequence:
 * script-side statics first, then the table classes, with NewMng and AchievementMng cleared last.
 * Every helper writes straight into another class's public static members, so this class holds no
 * state of its own.
 */
using Assets.Scripts.UI.Main;
using UnityEngine;

// 정적 클래스 리스트
namespace Assets.Scripts.Table
{
	/// <summary>
	/// Only the empty public constructor is an instance member; everything else is static, so
	/// callers use StaticTable.Reset() without creating an object.
	/// </summary>
	class StaticTable
	{
		public StaticTable()
		{
		}


		//---------------------------------------------- reset function

		public static void Reset()
		{
			// Script

			Reset_HeroDeploy();
			// The helpers run strictly in listed order. An exception thrown by any of them ends
			// Reset at that point, except inside the two helpers that wrap Array.Clear in
			// try/catch and log instead.
			Reset_HeroMng();
			Reset_PanelHeroEnchant();
			Reset_PanelHeroInfo();
			Reset_PanelHeroLevel();
			Reset_PanelHeroManage();
			Reset_PanelHeroSkill();
			Reset_PanelInvade();
			Reset_CalenderMng();
			Reset_GearMng();
			Reset_TouchMng();
			Reset_XmlMng();
			Reset_Purchase();
			Reset_SkillBase();
			Reset_AttackSupportUI();
			Reset_NewTutorialMng();
			Reset_AttackSelecUI();
			Reset_InventoryUI();
			Reset_NoticeUI();
			Reset_OptionUI();
			Reset_PanelAchievement();
			Reset_PanelGearEnchant();
			Reset_PanelGearInfo();
			Reset_PanelGearLevel();
			Reset_PanelGearManage();
			Reset_PanelShield();
			Reset_ShopCristal();
			Reset_PanelVentureEx();
			Reset_SuperVentureLoader();
			Reset_SuperVenturePack();
			Reset_VentureLoader();
			Reset_VenturePack();
			Reset_CBaseTree();
			Reset_CombineSkinedMeshes();
			Reset_EncryptedPlayerPrefs();
			Reset_Floor();
			Reset_GameMng();
			Reset_PanelResultEx();
			Reset_ReConnect();
			Reset_SceneMng();
			Reset_SelectServer();
			Reset_SystemOptions();
			Reset_Title();

			// XML

			Reset_BuildingCostData();
			// The calls from here on mostly go to each table or manager's own static Clear. For
			// SkillTable that nulls the singleton, so the next GetInstance parses the XML again in
			// whatever language StringMng reports at that moment.
			Reset_DailyActiveMng();
			Reset_GearTable();
			Reset_GearUpTable();
			Reset_HeroBuyTable();
			Reset_ItemTable();
			Reset_ReferSkill();
			Reset_ShopTable();
			Reset_SkillTable();
			Reset_VipTable();
			Reset_DropBoxTable();
			Reset_OperationLog();
			Reset_PanelBattleFail();
			Reset_PanelChipNotEnough();
			Reset_VentureImageItem();

			// These two managers are cleared after every other script and table entry above.
			Reset_NewMng();
			Reset_AchievementMng();
		}

		private static void Reset_HeroDeploy()
		{
			HeroDeploy.floor = null;
		}

		private static void Reset_HeroMng()
		{
			HeroMng.m_MainHeroType = "AUTO";
			// Array.Clear keeps the same array object and its length and only sets every element
			// to 0. Reading Length means a null array raises NullReferenceException here.
			System.Array.Clear(HeroMng.m_Lv2Exp, 0, HeroMng.m_Lv2Exp.Length);

			// The four correction factors are plain static fields, so any value changed at runtime
			// is overwritten here with the listed constants.
			HeroMng.HP_CORRECTION = 1.0f;
			HeroMng.ATK_CORRECTION = 1.0f;
			HeroMng.DEF_CORRECTION = 1.5f;
			HeroMng.CRI_CORRECTION = 10.0f;
		}

		private static void Reset_PanelHeroEnchant()
		{
			PanelHeroEnchant.m_StartPos = Vector3.zero;
			PanelHeroEnchant.m_MiddlePos = Vector3.zero;
			PanelHeroEnchant.m_EndPos = Vector3.zero;
			PanelHeroEnchant.m_FxPos = Vector3.zero;
		}

		private static void Reset_PanelHeroInfo()
		{
			PanelHeroInfo.m_bHeroListInit = false;
			PanelHeroInfo.m_NowTab = PanelHeroInfo.HERO_TAB.NONE;
			PanelHeroInfo.m_NowHandle = 0;
			PanelHeroInfo.m_NowPos = 0.0f;
			PanelHeroInfo.m_NowViewPos = 0.0f;
			// Clear empties the existing list instead of replacing it, so any other code holding
			// this same list reference also sees it empty.
			PanelHeroInfo.m_SellList.Clear();
		}

		private static void Reset_PanelHeroLevel()
		{
			PanelHeroLevel.m_StartPos = Vector3.zero;
			PanelHeroLevel.m_MiddlePos = Vector3.zero;
			PanelHeroLevel.m_EndPos = Vector3.zero;
			PanelHeroLevel.m_FxPos = Vector3.zero;
			PanelHeroLevel.m_Vec = Vector3.zero;
		}

		private static void Reset_PanelHeroManage()
		{
			PanelHeroManage.m_Call = PanelHeroManage.CALL_TYPE.NONE;
			PanelHeroManage.m_fBeforeAP = 0.0f;
			PanelHeroManage.m_fBeforeHP = 0.0f;
			PanelHeroManage.m_fBeforeDEF = 0.0f;
			PanelHeroManage.m_fBeforeCri = 0.0f;
			PanelHeroManage.m_fBeforeSpeed = 0.0f;
		}

		private static void Reset_PanelHeroSkill()
		{
			PanelHeroSkill.m_StartPos = Vector3.zero;
			PanelHeroSkill.m_MiddlePos = Vector3.zero;
			PanelHeroSkill.m_EndPos = Vector3.zero;
			PanelHeroSkill.m_FxPos = Vector3.zero;
		}

		private static void Reset_PanelInvade()
		{
			PanelInvade.m_NowTab = PanelInvade.INVADE_TAB.NONE;
			PanelInvade.m_nSupportPlayerKey = 0;
			PanelInvade.m_IsInvasionEnd2 = false;
			// The field gets a newly constructed SupportItem rather than null, so code that reads
			// its members after Reset still has an object to read.
			PanelInvade.m_nSupportPlayerItem = new AttackSupportUI.SupportItem();
		}

		private static void Reset_CalenderMng()
		{
			CalenderMng.bShowCalender = false;
		}

		private static void Reset_GearMng()
		{
			System.Array.Clear(GearMng.m_Lv2Exp, 0, GearMng.m_Lv2Exp.Length);
		}

		private static void Reset_TouchMng()
		{
			TouchMng.m_bControl = false;
			TouchMng.m_bGearControl = false;
			TouchMng.m_TouchFloor = null;
		}

		private static void Reset_XmlMng()
		{
			XmlMng.XML_LOADING_STATE = XmlMng.XML_LOADING_STATE_TYPE.NONE;
		}

		private static void Reset_Purchase()
		{
			Purchase.m_Crystal = null;
			Purchase.PS_TYPE = PURCHASE_SERVICE.NORMAL;
		}

		private static void Reset_SkillBase()
		{
			SkillBase.m_nSkillHandle = 0;
		}

		private static void Reset_AttackSupportUI()
		{
			AttackSupportUI.m_curType = AttackSupportUI.Type.NONE;
		}

		private static void Reset_NewTutorialMng()
		{
			NewTutorialMng.bRunning = false;
			NewTutorialMng.m_nTutorialStep = 0;
			NewTutorialMng.bInit = false;
		}

		private static void Reset_AttackSelecUI()
		{
			AttackSelectUI.m_nSupportPlayerKey = 0;
			AttackSelectUI.m_nInvasionPlayerKey = 0;
			AttackSelectUI.m_IsInvasionEnd = false;
			// This mirrors the PanelInvade reset: the key goes to 0 and a new SupportItem object
			// is assigned.
			AttackSelectUI.m_nSupportPlayer = new AttackSupportUI.SupportItem();
		}

		private static void Reset_InventoryUI()
		{
			// Unlike most flags in this class, this one is set to true rather than false after
			// Reset.
			InventoryUI.bRefresh = true;
		}

		private static void Reset_NoticeUI()
		{
			// Both notice strings end up empty: one through string.Empty and the other through a
			// literal "".
			NoticeUI.m_strNotice = string.Empty;
			NoticeUI.m_GameNotice = "";
		}

		private static void Reset_OptionUI()
		{
			// All three alarm options are switched back on.
			OptionUI.bAlramAttack = true;
			OptionUI.bAlramFriend = true;
			OptionUI.bAlramResource = true;
		}

		private static void Reset_PanelAchievement()
		{
			PanelAchievement.m_curTab = AchievementMng.AchieveType.GRADE;
		}

		private static void Reset_PanelGearEnchant()
		{
			PanelGearEnchant.m_StartPos = Vector3.zero;
			PanelGearEnchant.m_MiddlePos = Vector3.zero;
			PanelGearEnchant.m_EndPos = Vector3.zero;
			PanelGearEnchant.m_FxPos = Vector3.zero;
		}

		private static void Reset_PanelGearInfo()
		{
			PanelGearInfo.m_NowTab = PanelGearInfo.GEAR_TAB.NONE;
			PanelGearInfo.m_NowHandle = 0;
			PanelGearInfo.m_NowPos = 0.0f;
			PanelGearInfo.m_NowViewPos = 0.0f;
			PanelGearInfo.m_bGearListInit = false;
			PanelGearInfo.m_SellList.Clear();
		}

		private static void Reset_PanelGearLevel()
		{
			PanelGearLevel.m_StartPos = Vector3.zero;
			PanelGearLevel.m_MiddlePos = Vector3.zero;
			PanelGearLevel.m_EndPos = Vector3.zero;
			PanelGearLevel.m_FxPos = Vector3.zero;
		}

		private static void Reset_PanelGearManage()
		{
			PanelGearManage.m_Call = PanelGearManage.CALL_TYPE.NONE;
			PanelGearManage.m_fBeforeAP = 0.0f;
			PanelGearManage.m_fBeforeCri = 0.0f;
		}

		private static void Reset_PanelShield()
		{
			PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.NOTICE_USER_LV;
		}

		private static void Reset_ShopCristal()
		{
			ShopCristal.m_callType = ShopCristal.CALL_TYPE.NONE;
		}

		private static void Reset_PanelVentureEx()
		{
			// SelectedIndex and the reward box ID go to -1 rather than 0. The m_ClearChapter
			// elements are zeroed in place, keeping the array, and the endless play count returns
			// to 3.
			PanelVentureEx.SelectedIndex = -1;
			PanelVentureEx.m_NowTab = PanelVentureEx.VENTURE_TAB.NONE;
			PanelVentureEx.m_nRewardGiftBoxID = -1;
			System.Array.Clear(PanelVentureEx.m_ClearChapter, 0, PanelVentureEx.m_ClearChapter.Length);
			PanelVentureEx.m_LabelLimitEndless = null;
			PanelVentureEx.m_EndlessPlayCount = 3;
		}

		private static void Reset_SuperVentureLoader()
		{
			// This is the same 10000 value that VentureLoader.REWARDID receives below.
			SuperVentureLoader.REWARDID = 10000;
		}

		private static void Reset_SuperVenturePack()
		{
			// The three mode values are 0, 1 and 2, and the Max field is 3, one past the last
			// mode.
			SuperVenturePack.SuperVentureNormal = 0;
			SuperVenturePack.SuperVentureHard = 1;
			SuperVenturePack.SuperVentureExtreme = 2;
			SuperVenturePack.SuperVentureModeMax = 3;
		}

		private static void Reset_VentureLoader()
		{
			// VentureLoader's own Clear runs first; REWARDID is reassigned only after it returns.
			VentureLoader.Clear();
			VentureLoader.REWARDID = 10000;
		}

		private static void Reset_VenturePack()
		{
			VenturePack.VentureNormal = 0;
			VenturePack.VentureHard = 1;
			VenturePack.VentureExtreme = 2;
			VenturePack.VentureModeMax = 3;
		}

		private static void Reset_CBaseTree()
		{
			CBaseTree.g_BaseTree = null;
			CBaseTree.bLive = false;
		}

		private static void Reset_CombineSkinedMeshes()
		{
			CombineSkinnedMeshes.VERTEX_NUMBER = 24;
			CombineSkinnedMeshes.BONE_NUMBER = 4;
		}

		private static void Reset_EncryptedPlayerPrefs()
		{
			// The keys elements are zeroed in place. Any exception, for example a
			// NullReferenceException when keys is null, is logged through Util.CustomLogError so
			// Reset continues with the next helper.
			try { System.Array.Clear(EncryptedPlayerPrefs.keys, 0, EncryptedPlayerPrefs.keys.Length); }
			catch (System.Exception e) { Util.CustomLogError(e.ToString()); }
		}

		private static void Reset_Floor()
		{
			Floor.AttackFloor = 999;
			Floor.BASE_FLOOR_COUNT = 3;
			// The shared instances list is emptied in place, and MyBaseFloorHeros is dropped to
			// null.
			Floor.instances.Clear();
			Floor.MyBaseFloorHeros = null;
			// A new bool array replaces the old one, with every cell false by default. Its
			// dimensions are rows first, iGridY by iGridX; for a 4-by-6 grid that is new bool[4,
			// 6].
			Floor.m_bOccupyGrid = new bool[Floor.iGridY, Floor.iGridX];
		}

		private static void Reset_GameMng()
		{
			// 清理sdk玩家账号信息
			Util.CustomLog( "------------清理玩家SDK账号信息：Reset_GameMng" );

			GameMng.m_bInGame = false;
			GameMng.m_bAutoSkill = false;
			GameMng.GAME_TYPE = GAMETYPE.GameType.NORMAL;
			GameMng.m_bCullMode = false;
			GameMng.m_bForceDis = false;
			GameMng.m_curChapter = 0;
			// This uses the same guarded pattern as the EncryptedPlayerPrefs keys: a failing Clear
			// is logged and the remaining GameMng assignments below still run.
			try { System.Array.Clear(GameMng.m_venLoadflag, 0, GameMng.m_venLoadflag.Length); }
			catch (System.Exception e) { Util.CustomLogError(e.ToString()); }
			GameMng.m_VentureKEY = 0;
			GameMng.bReconnect = false;
			GameMng.bLogOut = false;
			// bPreLoad is the one GameMng flag set to true; every other flag here goes to false.
			GameMng.bPreLoad = true;
		}

		private static void Reset_PanelResultEx()
		{
			PanelResultEx.m_CurrentExp = 0.0f;
			PanelResultEx.m_CurrentMaxExp = 0.0f;
			PanelResultEx.m_CurrentLv = 0;
			PanelResultEx.m_ClearStar = 0;
		}

		private static void Reset_ReConnect()
		{
			PanelReConnect.m_bReAgainReConnect = false;
		}

		private static void Reset_SceneMng()
		{
			// The loading progress starts over, with the total at the class's default count and
			// the current count at 0.
			SceneMng.m_nTotalLoading = SceneMng.TOTAL_LOADING_DEFAULT_COUNT;
			SceneMng.m_nCurrentLoading = 0;
			SceneMng.m_bSubMenuShow = false;
			SceneMng.m_bLoginSucc = false;
			SceneMng.isTweening = false;
		}

		private static void Reset_SelectServer()
		{
			// This helper hands off to the server manager's own instance Reset on its SELF
			// instance instead of assigning fields here.
			ServerMng.SELF.Reset();
		}

		private static void Reset_SystemOptions()
		{
			// Music volume returns to 0.5 and sound to 0.7, and all three display toggles are
			// switched on.
			SystemOption.fMusicVolume = 0.5f;
			SystemOption.fSoundVolume = 0.7f;
			SystemOption.IsShowSFX = true;
			SystemOption.IsShowDamage = true;
			SystemOption.IsShowGearExpBar = true;
		}

		private static void Reset_Title()
		{
			Title.m_AgreeSelected = true;
		}


		// reset xml

		private static void Reset_BuildingCostData()
		{
			BuildingCostData.Clear();
		}

		private static void Reset_DailyActiveMng()
		{
			DailyActiveMng.Clear();
		}

		private static void Reset_GearTable()
		{
		}

		private static void Reset_GearUpTable()
		{
			GearUpTable.Clear();
		}

		private static void Reset_HeroBuyTable()
		{
			HeroBuyTable.Clear();
		}

		private static void Reset_ItemTable()
		{
			ItemTable.Clear();
		}

		private static void Reset_ReferSkill()
		{
			ReferSkill.Clear();
		}

		private static void Reset_ShopTable()
		{
			ShopTable.Clear();
		}

		private static void Reset_SkillTable()
		{
			// SkillTable.Clear nulls its singleton, so the next SkillTable.GetInstance rebuilds
			// the dictionary from XML.
			SkillTable.Clear();
		}

		private static void Reset_VipTable()
		{
			VipTable.Clear();
		}

		private static void Reset_DropBoxTable()
		{
			DropBoxTable.Clear();
		}

		private static void Reset_OperationLog()
		{
			OperationLog.Clear();
		}

		private static void Reset_PanelBattleFail()
		{
			PanelBattleFail.Clear();
		}

		private static void Reset_PanelChipNotEnough()
		{
			PanelChipNotEnough.Clear();
		}

		private static void Reset_VentureImageItem()
		{
			VentureImageItem.Clear();
		}

		private static void Reset_NewMng()
		{
			NewMng.Clear();
		}

		private static void Reset_AchievementMng()
		{
			AchievementMng.Clear();
		}

	}
}
