/*
 * A lazily created singleton that turns a WhatCanDo choice into the screen, shop tab, ranking or
 * camera position serving it, and shows or destroys three prefab panels through UIMng. The panel
 * properties hold no reference of their own: each read asks UIMng.SELF.GetUI for the panel by its
 * asset path, so a panel counts as present exactly while UIMng holds it. Each Show method either
 * creates and initialises its panel, or, if it already exists, only reactivates it. After a
 * Destroy call, the next Show builds and initialises a fresh panel.
 */
using UnityEngine;

public class WhatCanDoUIMng
{
    private const string PANEL_WHAT_CAN_DO = "@AssetUI/WhatCanDo/PanelWhatCanDo";
    private const string PANEL_BATTLE_FAIL = "@AssetUI/WhatCanDo/PanelBattleFail";
    private const string PANEL_FUNCTION_OPEN = "@AssetUI/WhatCanDo/PanelFunctionOpen";
    // Singleton instance
    private static WhatCanDoUIMng instance = null;
    /// <summary>
    /// Builds the instance on the first read and returns that same object on every later read.
    /// </summary>
    public static WhatCanDoUIMng SELF
    {
        get
        {
            if(instance == null)
            {
                instance = new WhatCanDoUIMng ();
            }
            return instance;
        }
    }
    /// <summary>
    /// Jump has a case for every value here; since its switch has no default, a value added without
    /// a case would make Jump do nothing.
    /// </summary>
    public enum WhatCanDo
    {
        HeroList,
        GearList,
        BuildFloor,
        Guard,
		EndlessGuard,
        EliteGuard,
		PVE,
        PVP,
        ResourceBox,
        FirstBuy,
        VipGift,
        DailyReturn,
        DailyReward,
        DailyActive,
        Achievement,
        FriendMobility,
        Rank,
		EndlessRank,
        AttackSupport,
        HeroShop,
        ItemShop,
        WantResource,
        Inventory,
		SellHero,
		SellGear,
    };

    #region ---- method ----
    /// <summary>
    /// Looked up on every read. The `!` checks in the Show methods use Unity's GameObject bool
    /// conversion, which is false for null and for destroyed objects.
    /// </summary>
    GameObject mWhatCanDo
    {
        get
        {
            return UIMng.SELF.GetUI(PANEL_WHAT_CAN_DO);
        }
    }
    GameObject mBattleFail
    {
        get
        {
            return UIMng.SELF.GetUI(PANEL_BATTLE_FAIL);
        }
    }
    GameObject mFunctionOpen
    {
        get
        {
            return UIMng.SELF.GetUI (PANEL_FUNCTION_OPEN);
        }
    }

    /// <summary>
    /// Dispatches a WhatCanDo value to the UI or camera call that serves it; most cases open a
    /// panel through another manager's singleton.
    /// </summary>
    public void Jump(WhatCanDoUIMng.WhatCanDo type)
    {
        switch(type)
        {
            case WhatCanDoUIMng.WhatCanDo.HeroList:
            UIMng.SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.NONE);
                break;
            case WhatCanDoUIMng.WhatCanDo.GearList:
            UIMng.SELF.ShowGearList(PanelGearInfo.GEAR_TAB.NONE);
                break;
            case WhatCanDoUIMng.WhatCanDo.BuildFloor:
                // Moves the camera to a fixed vertical position rather than opening any panel.
                SceneMng.GetInstance().SetCameraPos(-642f, true);
                break;
            case WhatCanDoUIMng.WhatCanDo.Guard:
                GuardUIMng.SELF.ShowVenture();
                break;
			case WhatCanDoUIMng.WhatCanDo.EndlessGuard:
				GuardUIMng.SELF.ShowEndlessGuard();
				break;
            case WhatCanDoUIMng.WhatCanDo.EliteGuard:
                GuardUIMng.SELF.ShowSuperVentureUI();
                break;
            case WhatCanDoUIMng.WhatCanDo.ResourceBox:
                // Places the camera below the top floor by the height of all counted floors; for
                // example, a floor height of 100 with 5 floors gives -(642 + 500) = -1142.
                SceneMng.GetInstance().SetCameraPos(-(642f + Floor.GetTopFloor().GetFloorHeight() * Floor.GetTotalFloor(true)), true);
                break;
            case WhatCanDoUIMng.WhatCanDo.FirstBuy:
                UIMng.SELF.ShowCrystal(1);
                break;
            case WhatCanDoUIMng.WhatCanDo.VipGift:
                UIMng.SELF.ShowShop(PanelNewShopUI.SELL_TAB.VIP);
                break;
            case WhatCanDoUIMng.WhatCanDo.DailyReturn:
                UIMng.SELF.ShowCrystal(2);
                break;
            case WhatCanDoUIMng.WhatCanDo.DailyReward:
                UIMng.SELF.ShowCalender();
                break;
            case WhatCanDoUIMng.WhatCanDo.DailyActive:
                AchievementUIMng.SELF.ShowAchievement(PanelAchievement.TopTabType.TAB_ACTIVE);
                break;
            case WhatCanDoUIMng.WhatCanDo.Achievement:
                AchievementUIMng.SELF.ShowAchievement(PanelAchievement.TopTabType.TAB_ACHIEVEMENT);
                break;
            case WhatCanDoUIMng.WhatCanDo.AttackSupport:
                UIMng.SELF.ShowGiftBox(GiftUI.Tab.Friend);
                break;
            case WhatCanDoUIMng.WhatCanDo.PVE:
                UIMng.SELF.ShowPVE();
                break;
            case WhatCanDoUIMng.WhatCanDo.PVP:
                UIMng.SELF.ShowPVP();
                break;
            // Shares its target with AttackSupport: both open the gift box on the Friend tab.
            case WhatCanDoUIMng.WhatCanDo.FriendMobility:
                UIMng.SELF.ShowGiftBox(GiftUI.Tab.Friend);
                break;
            case WhatCanDoUIMng.WhatCanDo.Rank:
                RankUIMng.SELF.ShowRank(RankingUI.RANK_TYPE.PVP);
                break;
			case WhatCanDoUIMng.WhatCanDo.EndlessRank:
				RankUIMng.SELF.ShowRank(RankingUI.RANK_TYPE.PVE);
				break;
            case WhatCanDoUIMng.WhatCanDo.HeroShop:
                UIMng.SELF.ShowShop(PanelNewShopUI.SELL_TAB.HERO);
                break;
            case WhatCanDoUIMng.WhatCanDo.ItemShop:
                UIMng.SELF.ShowShop(PanelNewShopUI.SELL_TAB.ITEM);
                break;
            case WhatCanDoUIMng.WhatCanDo.WantResource:
                // Reopens this class's own panel on the Resource tab. If the panel already exists,
                // the tab is not applied, because ShowWhatCanDo only reactivates it.
                SELF.ShowWhatCanDo(PanelWhatCanDo.Tab.Resource);
                break;
            case WhatCanDoUIMng.WhatCanDo.Inventory:
                UIMng.SELF.ShowInventory();
                break;
            case WhatCanDoUIMng.WhatCanDo.SellHero:
                UIMng.SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.SELL);
                break;
            case WhatCanDoUIMng.WhatCanDo.SellGear:
                UIMng.SELF.ShowGearList(PanelGearInfo.GEAR_TAB.Sell);
            break;
        }
    }

    #region ---- what can do ui ----
    /// <summary>
    /// The tab reaches Init only when the panel is first created; reactivating an existing panel
    /// keeps whatever tab it already had.
    /// </summary>
    public void ShowWhatCanDo(PanelWhatCanDo.Tab tab = PanelWhatCanDo.Tab.None)
    {
        if (!mWhatCanDo)
        {
            // CreateUI must run first so that the next mWhatCanDo read finds the new panel instead
            // of null.
            UIMng.SELF.CreateUI(PANEL_WHAT_CAN_DO);
            mWhatCanDo.GetComponent<PanelWhatCanDo>().Init(tab);
        }
        else
        {
            mWhatCanDo.SetActive(true);
        }
    }

    public void DestroyWhatCanDo()
    {
        UIMng.SELF.DestroyUI(PANEL_WHAT_CAN_DO);
    }
    #endregion

    #region ---- battle fail ui ---
    /// <summary>
    /// Call type and message are set before Init so Init can see them. If the panel already exists,
    /// go, functionName and type are all ignored.
    /// </summary>
    public void ShowBattleFail(GameObject go, string functionName, PanelBattleFail.CALL_TYPE type)
    {
        if(!mBattleFail)
        {
            UIMng.SELF.CreateUI(PANEL_BATTLE_FAIL);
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
	/// The close delegate is set after both branches, so a reused panel still gets the new
	/// delegate. On reuse, type is ignored, and no message is set on either path.
	/// </summary>
	public void ShowBattleFail(PanelBattleFail.CloseDelegate _delegate, PanelBattleFail.CALL_TYPE type)
	{
		if(!mBattleFail)
		{
			UIMng.SELF.CreateUI(PANEL_BATTLE_FAIL);
			mBattleFail.GetComponent<PanelBattleFail>().SetCallType(type);
			mBattleFail.GetComponent<PanelBattleFail>().Init();
		}
		else
		{
			mBattleFail.SetActive(true);
		}
		mBattleFail.GetComponent<PanelBattleFail> ().SetCloseDelegate (_delegate);
	}
    public void DestroyBattleFail()
    {
        UIMng.SELF.DestroyUI(PANEL_BATTLE_FAIL);
    }
    #endregion

    /// <summary>
    /// Init runs only when the panel is created; an existing panel is only reactivated.
    /// </summary>
    public void ShowFunctionOpen()
    {
        if(!mFunctionOpen)
        {
            UIMng.SELF.CreateUI(PANEL_FUNCTION_OPEN);
            mFunctionOpen.GetComponent<PanelFunctionOpen>().Init();
        }
        else
        {
            mFunctionOpen.SetActive(true);
        }
    }

    public void DestroyFunctionOpen()
    {
        UIMng.SELF.DestroyUI(PANEL_FUNCTION_OPEN);
    }
    #endregion
}
