/*
 * Shows a popup describing one stage before battle and sends the start-battle request to the
 * server. It handles two flavours: a regular (Guard) stage looked up by id, and an elite
 * (EliteGuard) stage looked up by id and race. SetVentureInfo or SetSuperVentureInfo must run each
 * time the panel opens; they fill mType, m_mode, the cached loader data and the lock icons. Both
 * then hand off to SetModeBtn or SetSuperModeBtn, which refresh the reward labels, the highlighted
 * mode and the reward preview cards. The shared OK button's message target is switched between
 * OnStart and OnSuperVentureStart; those handlers check Mobility and hero and gear room before
 * sending a packet and closing through OnClose, which resets m_mode to -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelVentureInfo : GeneralBehaviour
{
    /// <summary>
    /// Tells which flavour the panel is showing; RefreshMobility branches on it, and each of the
    /// two setup methods assigns it first.
    /// </summary>
    public enum Type
    {
        Guard       = 0,
        EliteGuard  = 1
    };


    private Transform       mTrans                  = null;
    private UILabel			m_LabelName				= null;
    private UILabel			m_LabelGold				= null;
    private UILabel			m_LabelBP				= null;
    private UILabel			m_LabelFood				= null;
    private UILabel			m_LabelExp				= null;
    private UILabel			m_NeedActPoint			= null;
    private Transform        m_BtnStart              = null;     // 一般戰
    private Transform        m_BtnVipStart           = null;     // VIP戰

    // 戰鬥有VIP、SUPER VIP時的相關
    private UILabel         m_VipNeedActPoint       = null;     // VIP所需體力顯示UI
    /// <summary>
    /// X position used for Button_OK, and in elite mode for Panel_Normal_Act, when only the regular
    /// start button is shown. It is public and never assigned here.
    /// </summary>
    public float            m_Vip_0_Button_Pos_X;
    private Vector3         m_Button_Start_Original_Pos;        // 戰鬥按紐的原始位置
    private Vector3         m_Normal_Act_Original_Pos;          // 需要體力原始位置
    /// <summary>
    /// Fixed positions for Panel_Normal_Act. Pos_1 is used when the start button is available (and
    /// in regular mode when there is no VIP button); Pos_2 is used when an elite mode is
    /// level-locked and the level requirement label takes the space.
    /// </summary>
    private Vector3         m_Super_Normal_Act_Pos_1			= new Vector3(0, -372, -11);
	private Vector3         m_Super_Normal_Act_Pos_2			= new Vector3(0, -400, -11);
    // 名將
    public GameObject       m_HeroGetCardPrefab     = null;
    /// <summary>
    /// Owns the preview cards built by the two Show...GetAbleCard methods. Each refresh destroys
    /// every entry before building new ones, so cards never pile up between mode switches.
    /// </summary>
    private List<GameObject> m_GetCardList          = new List<GameObject>();
    // 裝備
    public GameObject       m_GearGetCardPrefab     = null;
    // 道具
    public GameObject       m_ItemCardPrefab        = null;

    /// <summary>
    /// Selected difficulty, used as an index into the stage's data[] and into m_SelectedBtn. -1
    /// means unset: it is the start value, OnClose restores it, and SetSuperVentureInfo falls back
    /// to SuperVentureNormal when it is still -1.
    /// </summary>
    private int             m_mode					= -1;
    /// <summary>
    /// Highlight objects for the Easy, Normal and Hard buttons, assigned at indices 0 to 2 by Awake
    /// and again by SetSuperVentureInfo. InitSelected hides every entry before a mode setter shows
    /// one.
    /// </summary>
    private GameObject[]	m_SelectedBtn			= new GameObject[VenturePack.VentureModeMax];

    /// <summary>
    /// Local positions of the five GetCard slots, read once in Awake. Preview cards are placed at
    /// these, which is why at most five rewards are shown.
    /// </summary>
    private Vector3[]       vCardPos                = new Vector3[5];

    private Type            mType                   = Type.Guard;
    /// <summary>
    /// Regular stage id. The stage at m_id - 1 is treated as the previous stage by the unlock
    /// checks.
    /// </summary>
    private int             m_id                    = 1;
    /// <summary>
    /// Loaded by SetVentureInfo; its iCost is the Mobility price that OnStart and OnVipStart check.
    /// </summary>
    private VentureLoader.Ventures mGuard           = null;
    /// <summary>
    /// Loaded by SetSuperVentureInfo; its iCost is the price that OnSuperVentureStart checks.
    /// </summary>
    private SuperVentureLoader.SuperVentures mEliteGuard = null;

    // 英雄戰
    private SuperVenturePack.SuperVentureInfo m_SuperInfo;
    /// <summary>
    /// Set to false by OnStart and to true by OnVipStart just before StartVenture, which passes it
    /// in the start packet.
    /// </summary>
    private bool            m_bVipStart             = false;        // 按下Vip按鈕戰鬥判斷用


    /// <summary>
    /// Runs once. It reads the original positions of Panel_Normal_Act and Button_OK before any
    /// setter moves them, so SetVentureInfo and SetVipVentureInfo can restore them after an elite
    /// or no-VIP layout has shifted them.
    /// </summary>
    private void Awake()
    {
		mTrans = transform;

        UIMng.AddTweenScale(gameObject, 0.2f);

        vCardPos[0] = transform.Find("PanelCard").Find("GetCard1").localPosition;
        vCardPos[1] = transform.Find("PanelCard").Find("GetCard2").localPosition;
        vCardPos[2] = transform.Find("PanelCard").Find("GetCard3").localPosition;
        vCardPos[3] = transform.Find("PanelCard").Find("GetCard4").localPosition;
        vCardPos[4] = transform.Find("PanelCard").Find("GetCard5").localPosition;

        m_Normal_Act_Original_Pos = transform.Find("Panel_Normal_Act").localPosition;
        m_Button_Start_Original_Pos = transform.Find("Button_OK").localPosition;
        m_BtnStart              = transform.Find("Button_OK");
        m_NeedActPoint          = transform.Find("Panel_Normal_Act").Find("Label_Act").GetComponent<UILabel>();
        m_BtnVipStart           = mTrans.Find("Button_Vip_OK");
        m_VipNeedActPoint       = mTrans.Find("Panel_Vip_Act").Find("Label_Act").GetComponent<UILabel>();

        Transform trfGet        = transform.Find("Panel_Get");
        Transform trfMode       = transform.Find("Panel_Mode");

        
        // Button_Vip_Tips sends its message to the UIMng object, not to this panel.
        mTrans.Find("Button_Vip_Tips").GetComponent<UIButtonMessage>().target = UIMng.SELF.gameObject;

        m_SelectedBtn[0]        = trfMode.Find("Button_Easy").Find("Selected").gameObject;
        m_SelectedBtn[1]        = trfMode.Find("Button_Normal").Find("Selected").gameObject;
        m_SelectedBtn[2]        = trfMode.Find("Button_Hard").Find("Selected").gameObject;


        trfGet.Find("Label_Name").GetComponent<UILabel>().text    = StringMng.GetInstance().Get(2023);
        m_LabelName = transform.Find("Label_Name").GetComponentInChildren<UILabel>();
        m_LabelGold = trfGet.Find("Label_Gold").GetComponentInChildren<UILabel>();
        m_LabelBP = trfGet.Find("Label_BP").GetComponentInChildren<UILabel>();
        m_LabelFood = trfGet.Find("Label_Food").GetComponentInChildren<UILabel>();
        m_LabelExp = trfGet.Find("Label_Exp").GetComponentInChildren<UILabel>();

        mTrans.Find("Label_Notice").GetComponent<UILabel>().text                    = StringMng.GetInstance().Get(2111);

        m_BtnStart.gameObject.SetActive(true);
		m_BtnStart.GetComponentInChildren<UILabel>().text  = StringMng.GetInstance().Get(1067);

        // Keeps the Mobility figures current while the panel is open; UpdateMobility ignores
        // changes to other properties.
        AddListener("PLAYER_PROPERTY_CHANGED", UpdateMobility); 
    }

	/// <summary>
	/// Hides every mode highlight, so that after a mode setter runs only the chosen one is visible.
	/// </summary>
	private void InitSelected()
	{
		for(int i = 0; i < VenturePack.VentureModeMax; i++)
		{
			m_SelectedBtn[i].SetActive(false);
		}
	}

	/// <summary>
	/// Call order matters here. Positions are restored first because SetVipVentureInfo may move
	/// them again. SetStartMode picks m_mode before SetModeBtn reads it. SetVipVentureInfo runs
	/// before SetModeBtn, so on a locked stage the else branch of SetStartBtn can still hide the
	/// VIP button and cost panels that SetVipVentureInfo just showed.
	/// </summary>
	public void SetVentureInfo( int id )
	{
        mType = Type.Guard;
        UIMng.TweenScaleReset(gameObject);
        m_id = id;
        mGuard = VentureLoader.GetInstance().GetVenture(m_id);
        transform.Find("Label_LevelNeed").gameObject.SetActive(false);
        transform.Find("Label_RestTimes").gameObject.SetActive(false);
        transform.Find("Panel_Normal_Act").gameObject.SetActive(true);
        transform.Find("Panel_Normal_Act").localPosition = m_Normal_Act_Original_Pos;
        m_BtnStart.localPosition = m_Button_Start_Original_Pos;

		SetStartMode();
        SetVipVentureInfo();
		SetModeBtn(m_mode);
		// Button_OK is shared with the elite flow, which points it at OnSuperVentureStart, so it
		// has to be pointed back here on every regular setup.
		transform.Find("Button_OK").GetComponent<UIButtonMessage>().functionName = "OnStart";

		Transform trfModeBtn		= transform.Find("Panel_Mode");
		// Each mode's lock icon follows EnablePlay. For example, Hard stays locked until data[1]
		// of this stage is cleared, and Easy stays locked until the previous stage's first mode is
		// cleared, but only when that stage is in the same chapter.
		bool 					bEnable	= EnablePlay(0);
		Transform				trfButton = trfModeBtn.Find("Button_Easy");
		trfButton.Find("Locker").gameObject.SetActive(!bEnable);
		trfButton.Find("LockerBg").gameObject.SetActive(!bEnable);

		bEnable	= EnablePlay(1);
		trfButton = trfModeBtn.Find("Button_Normal");
		trfButton.Find("Locker").gameObject.SetActive(!bEnable);
		trfButton.Find("LockerBg").gameObject.SetActive(!bEnable);

		bEnable	= EnablePlay(2);
		trfButton = trfModeBtn.Find("Button_Hard");
		trfButton.Find("Locker").gameObject.SetActive(!bEnable);
		trfButton.Find("LockerBg").gameObject.SetActive(!bEnable);

        
		// Reads mType and m_id, which were set above.
		RefreshMobility();
	}

    /// <summary>
    /// 新菁英
    /// </summary>
    public void SetSuperVentureInfo(SuperVenturePack.SuperVentureInfo info)
    {
        // Each of the three buttons unlocks when the player's Level reaches that button's
        // data[i].iRestrictLevel. When unlocked, the Easy, Normal and Hard buttons set m_mode to
        // SuperVentureNormal, SuperVentureHard and SuperVentureExtreme respectively, so the last
        // unlocked button wins. Example: restrict levels 10, 20 and 30 with Level 25 unlock Easy
        // and Normal, and m_mode ends as SuperVentureHard.
        mType = Type.EliteGuard;
        SuperVentureLoader.GetInstance().LoadXml();
        UIMng.TweenScaleReset(gameObject);
        m_SuperInfo = info;
        mEliteGuard = SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race);

        Transform trfModeBtn = transform.Find("Panel_Mode");
        Transform trfButton = trfModeBtn.Find("Button_Easy");
        if (PlayerData.CURRENTPLAYER.Level < SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race).data[0].iRestrictLevel)
        {
            trfButton.Find("Locker").gameObject.SetActive(true);
            trfButton.Find("LockerBg").gameObject.SetActive(true);
        }
        else
        {
            trfButton.Find("Locker").gameObject.SetActive(false);
            trfButton.Find("LockerBg").gameObject.SetActive(false);
            m_mode = SuperVenturePack.SuperVentureNormal;
        }

        trfButton = trfModeBtn.Find("Button_Normal");
        if (PlayerData.CURRENTPLAYER.Level < SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race).data[1].iRestrictLevel)
        {
            trfButton.Find("Locker").gameObject.SetActive(true);
            trfButton.Find("LockerBg").gameObject.SetActive(true);
        }
        else
        {
            trfButton.Find("Locker").gameObject.SetActive(false);
            trfButton.Find("LockerBg").gameObject.SetActive(false);
            m_mode = SuperVenturePack.SuperVentureHard;
        }

        trfButton = trfModeBtn.Find("Button_Hard");
        if (PlayerData.CURRENTPLAYER.Level < SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race).data[2].iRestrictLevel)
        {
            trfButton.Find("Locker").gameObject.SetActive(true);
            trfButton.Find("LockerBg").gameObject.SetActive(true);
        }
        else
        {
            trfButton.Find("Locker").gameObject.SetActive(false);
            trfButton.Find("LockerBg").gameObject.SetActive(false);
            m_mode = SuperVenturePack.SuperVentureExtreme;
        }

        // If no button unlocked, m_mode keeps its earlier value; only when that value is still -1
        // does it fall back to SuperVentureNormal.
        m_mode          = m_mode == -1 ? SuperVenturePack.SuperVentureNormal : m_mode;

        Transform trfGet        = transform.Find("Panel_Get");

        // Rebinds the highlights and labels to the same paths Awake used, this time through
        // GetComponent on the named child itself.
        m_SelectedBtn[0]        = trfModeBtn.Find("Button_Easy").Find("Selected").gameObject;
        m_SelectedBtn[1]        = trfModeBtn.Find("Button_Normal").Find("Selected").gameObject;
        m_SelectedBtn[2]        = trfModeBtn.Find("Button_Hard").Find("Selected").gameObject;

        m_LabelName             = transform.Find("Label_Name").GetComponent<UILabel>();
        m_LabelGold             = trfGet.Find("Label_Gold").GetComponent<UILabel>();
        m_LabelBP               = trfGet.Find("Label_BP").GetComponent<UILabel>();
        m_LabelFood             = trfGet.Find("Label_Food").GetComponent<UILabel>();
        m_LabelExp              = trfGet.Find("Label_Exp").GetComponent<UILabel>();
        m_BtnStart              = transform.Find("Button_OK");
        // Elite stages offer no VIP battle, so the VIP button, its cost panel, its notice and its
        // tips are hidden. A later regular setup shows them again through SetVipVentureInfo.
        mTrans.Find("Button_Vip_Tips").gameObject.SetActive(false);
        mTrans.Find("Panel_Vip_Act").gameObject.SetActive(false);
        mTrans.Find("Label_VipNotice").gameObject.SetActive(false);
        mTrans.Find("Button_Vip_OK").gameObject.SetActive(false);

        mTrans.Find("Label_Title").GetComponent<UILabel>().text                     = StringMng.GetInstance().Get(17002);
        mTrans.Find("Label_Name").GetComponent<UILabel>().text                      = SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race).data[0].iName_CH;
        trfGet.Find("Label_Name").GetComponent<UILabel>().text                      = StringMng.GetInstance().Get(2023);
        trfModeBtn.Find("Button_Easy").Find("Label_Title").GetComponent<UILabel>().text     = StringMng.GetInstance().Get(5097);
        trfModeBtn.Find("Button_Normal").Find("Label_Title").GetComponent<UILabel>().text   = StringMng.GetInstance().Get(5002);
        trfModeBtn.Find("Button_Hard").Find("Label_Title").GetComponent<UILabel>().text     = StringMng.GetInstance().Get(5096);

        
        mTrans.Find("Button_OK").Find("Label_YES").GetComponent<UILabel>().text             = StringMng.GetInstance().Get(1067);

        mTrans.Find("Panel_Normal_Act").gameObject.SetActive(true);
        mTrans.Find("Label_RestTimes").gameObject.SetActive(true);
        // The remaining attempt count comes from m_SuperInfo.restTimes, not from the loader data.
        mTrans.Find("Label_RestTimes").GetComponent<UILabel>().text                 = StringMng.GetInstance().Get(7003, m_SuperInfo.restTimes.ToString());
        // With a single start button, Button_OK takes its x from m_Vip_0_Button_Pos_X.
        // SetSuperModeBtn below then replaces the whole position of Panel_Normal_Act with Pos_1 or
        // Pos_2.
        Vector3 vTemp = transform.Find("Button_OK").localPosition;
        vTemp.x = m_Vip_0_Button_Pos_X;
        transform.Find("Button_OK").localPosition = vTemp;
        vTemp = transform.Find("Panel_Normal_Act").localPosition;
        vTemp.x = m_Vip_0_Button_Pos_X;
        mTrans.Find("Panel_Normal_Act").localPosition = vTemp;
        // The shared OK button now starts the elite battle; SetVentureInfo switches it back to
        // OnStart.
        mTrans.Find("Button_OK").GetComponent<UIButtonMessage>().functionName       = "OnSuperVentureStart";
        SetSuperModeBtn(m_mode);


        
        RefreshMobility();
    }

    /// <summary>
    /// Rebuilds the reward preview for the regular stage. The loop only acts when i equals m_mode,
    /// so in practice it reads data[m_mode]. If m_mode is outside 0 to VentureModeMax-1, no cards
    /// are built, but the old cards are still destroyed. Cards are parented to PanelCardPos and use
    /// the slot positions read from PanelCard. Hero and gear cards are built from GetGuessHero and
    /// GetGuessGear, called with 1 and 0 after the card id.
    /// </summary>
    private void ShowGetAbleCard()
    {
        for (int i = 0; i < m_GetCardList.Count; i++)
        {
            Destroy(m_GetCardList[i]);
        }
        m_GetCardList.Clear();

        Transform trfPos = transform.Find("PanelCardPos");
        VentureLoader.Ventures venture = VentureLoader.GetInstance().GetVenture(m_id);
        for (int i = 0; i < VenturePack.VentureModeMax; i++)
        {
            if (m_mode == i)
            {
                List<DropBoxTable.DropBoxData> rewardList = DropBoxTable.GetInstance().GetDropBoxItem(venture.data[i].iDropBoxID);
                // At most five entries are shown. For example, a drop box with 7 entries shows
                // entries 0 to 4 in slots GetCard1 to GetCard5.
                for (int j = 0; j < (rewardList.Count > 5 ? 5 : rewardList.Count); j++)
                {
                    if (j > vCardPos.Length) break;
                    GameObject card = null;
                    if (rewardList[j].Type == DropBoxTable.DropBoxType.Hero)
                    {
                        // 名將
                        card = NGUITools.AddChild(trfPos.gameObject, m_HeroGetCardPrefab);
                        HeroData data = HeroMng.GetInstance().GetGuessHero(rewardList[j].nCardID, 1, 0);
                        card.GetComponent<HeroCard>().SetCardData(data);
                    }
                    else if (rewardList[j].Type == DropBoxTable.DropBoxType.Gear)
                    {
                        // 裝備
                        card = NGUITools.AddChild(trfPos.gameObject, m_GearGetCardPrefab);
                        GearMng.GearData data = GearMng.GetInstance().GetGuessGear(rewardList[j].nCardID, 1, 0);
                        card.GetComponent<GearCard>().SetCardData(data, GearCard.CALL_TYPE.NONE);
                    }
                    else if (rewardList[j].Type == DropBoxTable.DropBoxType.Item)
                    {
                        // 道具
                        card = NGUITools.AddChild(trfPos.gameObject, m_ItemCardPrefab);
                        card.GetComponent<ShopItemCardData>().SetData(rewardList[j].nCardID);
                    }
                    m_GetCardList.Add(card);
                    card.transform.localPosition = vCardPos[j];
                }
                break;
            }
        }
    }


    /// <summary>
    /// 顯示強襲戰取得獎勵
    /// </summary>
    private void ShowSuperVentureGetAbleCard()
    {
        // Same rebuild as ShowGetAbleCard, but it reads the elite stage through m_SuperInfo's id
        // and race and is bounded by SuperVentureModeMax.
        for (int i = 0; i < m_GetCardList.Count; i++)
        {
            Destroy(m_GetCardList[i]);
        }
        m_GetCardList.Clear();

        Transform trfPos = transform.Find("PanelCardPos");
        SuperVentureLoader.SuperVentures venture = SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race);
        for (int i = 0; i < SuperVenturePack.SuperVentureModeMax; i++)
        {
            if (m_mode == i)
            {
                List<DropBoxTable.DropBoxData> rewardList = DropBoxTable.GetInstance().GetDropBoxItem(venture.data[i].iDropBoxID);
                for (int j = 0; j < (rewardList.Count > 5 ? 5 : rewardList.Count); j++)
                {
                    if (j > vCardPos.Length) break;
                    GameObject card = null;
                    if (rewardList[j].Type == DropBoxTable.DropBoxType.Hero)
                    {
                        // 名將
                        card = NGUITools.AddChild(trfPos.gameObject, m_HeroGetCardPrefab);
                        HeroData data = HeroMng.GetInstance().GetGuessHero(rewardList[j].nCardID, 1, 0);
                        card.GetComponent<HeroCard>().SetCardData(data);
                    }
                    else if (rewardList[j].Type == DropBoxTable.DropBoxType.Gear)
                    {
                        // 裝備
                        card = NGUITools.AddChild(trfPos.gameObject, m_GearGetCardPrefab);
                        GearMng.GearData data = GearMng.GetInstance().GetGuessGear(rewardList[j].nCardID, 1, 0);
                        card.GetComponent<GearCard>().SetCardData(data, GearCard.CALL_TYPE.NONE);
                    }
                    else if (rewardList[j].Type == DropBoxTable.DropBoxType.Item)
                    {
                        // 道具
                        card = NGUITools.AddChild(trfPos.gameObject, m_ItemCardPrefab);
                        card.GetComponent<ShopItemCardData>().SetData(rewardList[j].nCardID);
                    }
                    m_GetCardList.Add(card);
                    card.transform.localPosition = vCardPos[j];
                }
                break;
            }
        }
    }


    /// <summary>
    /// 設定起始按鈕
    /// </summary>
    private void SetStartMode()
    {
        // 一般戰起始模式
        m_mode = 0;
        // The loop does not stop at the first uncleared mode, so m_mode ends one past the highest
        // cleared mode. Example: modes 0 and 1 cleared gives 2; only mode 1 cleared also gives 2;
        // nothing cleared leaves 0. With every mode cleared, i+1 reaches VentureModeMax and is
        // clamped to VentureExtreme.
        VentureLoader.Ventures curVenture = VentureLoader.GetInstance().GetVenture(m_id);
        for (int i = 0; i < VenturePack.VentureModeMax; i++)
        {
            if (curVenture.data[i].bIsClear)
            {
                m_mode = (i + 1);
            }
        }
        if (m_mode >= VenturePack.VentureModeMax)
        {
            m_mode = VenturePack.VentureExtreme;
        }
    }


    /// <summary>
    /// 設定一般戰
    /// </summary>
    /// <param name="mode"></param>
    private void SetModeBtn(int mode)
    {
        // Fills the reward labels from data[m_mode], each shown as "+" followed by the formatted
        // number, then decides whether the whole stage can be started.
        m_mode = mode;
        InitSelected();

        VentureLoader.Ventures curVentrue = VentureLoader.GetInstance().GetVenture(m_id);
        // A null result means there is no earlier stage; SetStartBtn and EnablePlay read that as
        // the first stage.
        VentureLoader.Ventures prevVenture = VentureLoader.GetInstance().GetVenture(m_id - 1);

        if (curVentrue != null)
        {
            m_LabelName.text    =  curVentrue.strName;
            m_LabelGold.text    = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iGold));
            m_LabelBP.text      = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iBp));
            m_LabelFood.text    = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iFood));
            m_LabelExp.text     = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iExp));
            SetStartBtn(curVentrue, prevVenture);
        }
        // The clamp runs before m_mode is used to index m_SelectedBtn.
        if (m_mode >= VenturePack.VentureModeMax)
        {
            m_mode = VenturePack.VentureExtreme;
        }
        m_SelectedBtn[m_mode].SetActive(true);

        ShowGetAbleCard();
    }

    /// <summary>
    /// 設定戰鬥按鈕
    /// </summary>
    /// <param name="venture"></param>
    /// <param name="preventure"></param>
    private void SetStartBtn(VentureLoader.Ventures venture, VentureLoader.Ventures preventure)
    {
        // The cases are checked in order. Any one of the first three shows and enables Button_OK.
        // This decides access to the stage as a whole; per-mode locks are checked later by
        // EnablePlay inside OnStart.
        if (preventure == null)                                                                     // 序章(第一關)時必能戰鬥
        {
            transform.Find("Label_Notice").gameObject.SetActive(false);
            m_BtnStart.gameObject.SetActive(true);
            m_BtnStart.GetComponent<UIButton>().isEnabled                   = true;
            m_BtnStart.GetComponentInChildren<BoxCollider>().enabled        = true;
        }
        else if(preventure != null && preventure.data[VenturePack.VentureNormal].bIsClear)          // 關卡解鎖時必能戰鬥
        {
            transform.Find("Label_Notice").gameObject.SetActive(false);
            m_BtnStart.gameObject.SetActive(true);
            m_BtnStart.GetComponent<UIButton>().isEnabled                   = true;
            m_BtnStart.GetComponentInChildren<BoxCollider>().enabled        = true;
        }
        else if (preventure != null && venture != null && preventure.Chapter != venture.Chapter)
        {
            transform.Find("Label_Notice").gameObject.SetActive(false);
            m_BtnStart.gameObject.SetActive(true);
            m_BtnStart.GetComponent<UIButton>().isEnabled                   = true;
            m_BtnStart.GetComponentInChildren<BoxCollider>().enabled        = true;
        }
        else
        {
            // Locked stage: both start buttons and both cost panels are hidden. Label_Notice shows
            // whatever text was last set, which is string 2111 from Awake or 7002 if
            // SetSuperModeBtn ran.
            m_BtnStart.gameObject.SetActive(false);
            m_BtnVipStart.gameObject.SetActive(false);
            transform.Find("Panel_Normal_Act").gameObject.SetActive(false);
            transform.Find("Panel_Vip_Act").gameObject.SetActive(false);
            transform.Find("Label_Notice").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 設定英雄戰切換
    /// </summary>
    /// <param name="mode"></param>
    private void SetSuperModeBtn(int mode)
    {
        // The level check uses the mode argument. Below the required level, Button_OK is hidden,
        // the required level and notice are shown, and the cost panel moves to Pos_2; otherwise
        // the cost panel moves to Pos_1. The name label is not touched here because
        // SetSuperVentureInfo already set it.
        m_mode = mode;
        InitSelected();

        SuperVentureLoader.SuperVentures curVentrue = SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race);
        if (curVentrue != null)
        {
            m_LabelGold.text = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iGold));
            m_LabelBP.text = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iBp));
            m_LabelFood.text = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iFood));
            m_LabelExp.text = StringMng.GetInstance().SumString("+", Util.GetInstance().GetNumberFormat(curVentrue.data[m_mode].iExp));

            if (PlayerData.CURRENTPLAYER.Level < curVentrue.data[mode].iRestrictLevel)
            {
                m_BtnStart.gameObject.SetActive(false);
                transform.Find("Label_LevelNeed").gameObject.SetActive(true);
                transform.Find("Label_LevelNeed").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5094, curVentrue.data[mode].iRestrictLevel.ToString());
                transform.Find("Label_Notice").gameObject.SetActive(true);
                transform.Find("Label_Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(7002);
                transform.Find("Panel_Normal_Act").localPosition = m_Super_Normal_Act_Pos_2;
            }
            else
            {
                m_BtnStart.gameObject.SetActive(true);
                transform.Find("Label_LevelNeed").gameObject.SetActive(false);
                transform.Find("Label_Notice").gameObject.SetActive(false);
                transform.Find("Panel_Normal_Act").localPosition = m_Super_Normal_Act_Pos_1;
            }
        }
        if (m_mode >= SuperVenturePack.SuperVentureModeMax)
        {
            m_mode = SuperVenturePack.SuperVentureExtreme;
        }
        m_SelectedBtn[m_mode].SetActive(true);

        ShowSuperVentureGetAbleCard();
    }

    /// <summary>
    /// SUPER VIP戰相關資訊
    /// </summary>
    private void SetVipVentureInfo()
    {
        // 名稱
        transform.Find("Label_Title").GetComponentInChildren<UILabel>().text            = StringMng.GetInstance().Get(17003);
        // Searches upward for the first VIP level whose GetIncomeUp is strictly higher than the
        // current level's. If none exists, the loop leaves iNextVipLevel at max+1; this also
        // happens when the current level is already the maximum, because the loop never runs.
        // Example: current level 2 with income 2, level 3 with 2, level 4 with 3 and max 5 gives
        // 4, so the notice shows 4 and 3.
        int iCurrentVipLevel = VipMng.GetInstance().GetCurrentVipLevel();
        int iNextVipLevel = iCurrentVipLevel + 1;
        for (; iNextVipLevel <= VipTable.GetInstance().GetMaxVipLevel(); iNextVipLevel++)
        {
            if (VipTable.GetInstance().GetIncomeUp(iCurrentVipLevel) < VipTable.GetInstance().GetIncomeUp(iNextVipLevel))
            {
                break;
            }
        }

        // Reaching max+1 means no higher level improves income, so the upsell notice and tips
        // button are hidden.
        if (iNextVipLevel == VipTable.GetInstance().GetMaxVipLevel() + 1)
        {
            transform.Find("Label_VipNotice").gameObject.SetActive(false);
            transform.Find("Button_Vip_Tips").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Label_VipNotice").gameObject.SetActive(true);
            transform.Find("Button_Vip_Tips").gameObject.SetActive(true);
            transform.Find("Label_VipNotice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5037, iNextVipLevel.ToString(), VipTable.GetInstance().GetIncomeUp(iNextVipLevel).ToString());
        }

        // With only the regular button shown, it moves to the m_Vip_0_Button_Pos_X x and the cost
        // panel moves to Pos_1. With VIP available, both go back to their Awake positions and the
        // VIP button shows the current multiplier.
        if (VipTable.GetInstance().GetIncomeUp(iCurrentVipLevel) <= 1)                           // VIP "無" 時不可進行VIP戰鬥
        {
            m_BtnVipStart.gameObject.SetActive(false);
            transform.Find("Panel_Vip_Act").gameObject.SetActive(false);
            Vector3 vTemp = m_BtnStart.localPosition;
            vTemp.x = m_Vip_0_Button_Pos_X;
            m_BtnStart.localPosition = vTemp;
            transform.Find("Panel_Normal_Act").localPosition = m_Super_Normal_Act_Pos_1;
        }
        else                                                                                    // VIP "有" 時可進行VIP戰鬥   
        {
            m_BtnVipStart.gameObject.SetActive(true);
            transform.Find("Panel_Vip_Act").gameObject.SetActive(true);
            m_BtnStart.localPosition = m_Button_Start_Original_Pos;
            transform.Find("Panel_Normal_Act").localPosition = m_Normal_Act_Original_Pos;
            m_BtnVipStart.FindChild("Label_YES").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5038, VipTable.GetInstance().GetIncomeUp(iCurrentVipLevel).ToString());
        }
    }

    /// <summary>
    /// args[0] carries the changed property's id as an int; only a Mobility change triggers a
    /// refresh.
    /// </summary>
    private void UpdateMobility(EventData data)
    {
        if ((int)data.args[0] != (int)PlayerData.PlayerProperty.Mobility)
            return;
        RefreshMobility();
    }
    

    /// <summary>
    /// Writes "current/cost" into the cost label and turns it red when Mobility is below the cost.
    /// Example: Mobility 8 and cost 10 show "8/10" in red. The VIP label is updated only when the
    /// multiplier is above 1, which matches when SetVipVentureInfo shows it. The elite branch reads
    /// m_SuperInfo, which is only set together with mType EliteGuard.
    /// </summary>
    private void RefreshMobility()
    {
        if (mType == Type.Guard)
        {
            VentureLoader.Ventures venture = VentureLoader.GetInstance().GetVenture(m_id);
            int iMobility = PlayerData.CURRENTPLAYER.Mobility;
            m_NeedActPoint.text = StringMng.GetInstance().SumString(iMobility.ToString(), "/", venture.iCost.ToString());
            if (iMobility < venture.iCost)
            {
                m_NeedActPoint.color = Color.red;
            }
            else
            {
                m_NeedActPoint.color = UIMng.NORMAL_LABEL_COLOR;
            }
            // VIP體力相關資訊
            int iVipLevel = VipMng.GetInstance().GetCurrentVipLevel();
            if (VipTable.GetInstance().GetIncomeUp(iVipLevel) > 1)                                   // 算出目前VIP的額外加成狀態
            {
                int iMobility_Vip = PlayerData.CURRENTPLAYER.Mobility;                              // 顯示剩下的體力
                // The VIP price is GetApCost times the stage cost, passed through FloatToInt. For
                // example, 1.5 and 10 give 15.0 before conversion. OnVipStart uses the same
                // formula.
                int iConsumeAP_Vip = Util.GetInstance().FloatToInt(VipTable.GetInstance().GetApCost(iVipLevel) * venture.iCost);   // 消耗的額外體力計算
                m_VipNeedActPoint.text = StringMng.GetInstance().SumString(iMobility_Vip, "/", iConsumeAP_Vip);
                if (iMobility_Vip < iConsumeAP_Vip)
                {
                    m_VipNeedActPoint.color = Color.red;
                }
                else                                                                                // VIP需求體力文字顯示
                {
                    m_VipNeedActPoint.color = UIMng.NORMAL_LABEL_COLOR;
                }
            }
        }
        else
        {
            SuperVentureLoader.SuperVentures venture = SuperVentureLoader.GetInstance().GetSuperVenture(m_SuperInfo.id, m_SuperInfo.race);
            int iMobility = PlayerData.CURRENTPLAYER.Mobility;
            m_NeedActPoint.text = StringMng.GetInstance().SumString(iMobility.ToString(), "/", venture.iCost.ToString());
            if (iMobility < venture.iCost)
            {
                m_NeedActPoint.color = Color.red;
            }
            else
            {
                m_NeedActPoint.color = UIMng.NORMAL_LABEL_COLOR;
            }
        } 
    }

    /// <summary>
    /// Checks run in order: the mode is unlocked, Mobility covers the cost, there is hero room,
    /// there is gear room. The first check that fails shows its dialog and returns without sending
    /// anything.
    /// </summary>
    public void OnStart()
    {
        bool bEnable = EnablePlay(m_mode);
        if (bEnable == false)
        {
            if (m_mode == 0)
            {
                // EnablePlay fails for mode 0 only when a previous stage exists, so venture is not
                // null here and its name fills message 6318. Mode 1 shows string 13002; any higher
                // mode shows 13003.
                VentureLoader.Ventures venture = VentureLoader.GetInstance().GetVenture(m_id - 1);
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6318, venture.strName));
            }
            else
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get((m_mode == 1) ? 13002 : 13003));
            }
            return;
        }
        if (PlayerData.CURRENTPLAYER.Mobility < mGuard.iCost)
        {
            // The jump callback removes the guard screen and hides this panel. The use-finish
            // callback calls OnStart again, so every check reruns after the player refills
            // Mobility.
            PanelMobilityNotEnough.SetOnJump(() => {

                GuardUIMng.SELF.DestroyGuard();
                UIMng.SELF.HideVentureInfo();
                
            });
            PanelMobilityNotEnough.SetOnUseFinish(() => {

                OnStart();
                
            });
            PanelMobilityNotEnough.SetParams(mGuard.iCost);

			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Mobility);
            return;
        }
        // The battle is blocked when GetHeroAmount() is not greater than HeroMng's GetHeroCount();
        // for example, both at 100 stops it.
        if (PlayerData.CURRENTPLAYER.GetHeroAmount() <= HeroMng.GetInstance().GetHeroCount())
        {
            PanelHeroFullTips.SetOnJump(() => {

                UIMng.SELF.HideVentureInfo();
                GuardUIMng.SELF.DestroyGuard();
                
            });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.HeroNum);
            return;
        }
        if (PlayerData.CURRENTPLAYER.GetGearAmount() <= GearMng.GetInstance().GetGearCount())
        {
            // The gear check reuses PanelHeroFullTips for its jump callback; only the NotEnough
            // kind differs.
            PanelHeroFullTips.SetOnJump(() => {

                UIMng.SELF.HideVentureInfo();
                GuardUIMng.SELF.DestroyGuard();
                
            });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.GearNum);
            return;
        }
        // Both flags are cleared so this regular start is not sent as VIP; StartVenture puts
        // m_bVipStart into the packet.
        VipMng.GetInstance().m_IsVipVenture = false;
        m_bVipStart = false;
        StartVenture();
    }

    /// <summary>
    /// VIP戰鬥專屬判斷
    /// </summary>
    public void OnVipStart()
    {
        // A locked mode goes through OnStart, which shows the unlock message and stops.
        if (EnablePlay(m_mode) == false)
        {
            OnStart();
            return;
        }
        // Same formula as the VIP label in RefreshMobility.
        int iConsumeAP_Vip = Util.GetInstance().FloatToInt(mGuard.iCost * VipTable.GetInstance().GetApCost(VipMng.GetInstance().GetCurrentVipLevel()));
        if (PlayerData.CURRENTPLAYER.Mobility < iConsumeAP_Vip)
        {
            // The retry callback re-enters OnVipStart, so after a refill the check runs again
            // against the VIP price, not the regular one.
            PanelMobilityNotEnough.SetOnJump(() => {

                GuardUIMng.SELF.DestroyGuard();
                UIMng.SELF.HideVentureInfo();
                
            });
            PanelMobilityNotEnough.SetOnUseFinish(() => {

                OnVipStart();

                
            });
            PanelMobilityNotEnough.SetParams(iConsumeAP_Vip);

			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Mobility);
            return;
        }
        if (PlayerData.CURRENTPLAYER.GetHeroAmount() <= HeroMng.GetInstance().GetHeroCount())
        {
            PanelHeroFullTips.SetOnJump(() => {

                UIMng.SELF.HideVentureInfo();
                GuardUIMng.SELF.DestroyGuard();
                
            });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.HeroNum);
            return;
        }
        if (PlayerData.CURRENTPLAYER.GetGearAmount() <= GearMng.GetInstance().GetGearCount())
        {
            PanelHeroFullTips.SetOnJump(() => {

                UIMng.SELF.HideVentureInfo();
                GuardUIMng.SELF.DestroyGuard();
                
            });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.GearNum);
            return;
        }
        // Both VIP flags are set before the packet is sent.
        VipMng.GetInstance().m_IsVipVenture = true;
        m_bVipStart = true;
        StartVenture();
    }

    /// <summary>
    /// Mode 0 depends on the previous stage: it is locked only when that stage exists, its first
    /// mode is not cleared, and it is in the same chapter. Every higher mode depends only on the
    /// mode below it in the current stage.
    /// </summary>
    private bool EnablePlay( int mode )
    {
        VentureLoader.Ventures prevVenture = VentureLoader.GetInstance().GetVenture(m_id - 1);
        VentureLoader.Ventures curVenture = VentureLoader.GetInstance().GetVenture(m_id);

        if (mode == 0)
        {
            if (prevVenture != null && !prevVenture.data[mode].bIsClear && prevVenture.Chapter == curVenture.Chapter)
            {
                return false;
            }
        }
        else
        {
            // Example: mode 2 is playable only if data[1].bIsClear is true for this stage.
            if (!curVenture.data[mode - 1].bIsClear)
            {
                return false;
            }
        }
        return true;
    }

    private void StartVenture()
    {
        // Stores the result star count and stage index in static fields before OnClose resets
        // m_mode to -1. Example: mode 2 stores 3 stars.
        PanelResultEx.m_ClearStar               = m_mode + 1;
        PanelVentureEx.SelectedIndex            = m_id;
		StartVenture(VenturePack.GetInstance().GetVenturePack(m_id), m_mode, m_bVipStart);
		// OnClose runs even when the overload returned early without sending.
		OnClose();
	}

	/// <summary>
	/// Returns without sending while the tutorial is running or when the pack is null. Otherwise it
	/// sends pack id, mode and VIP flag, and tells SendPacket that the reply to expect is
	/// SC_STARTVENTURE.
	/// </summary>
	private void StartVenture(VenturePack.stPackList pack, int mode, bool isVipStart)
	{
		OverLookMng.GetInstance().Reset();	// 讓防平行時空功能可用
		if (NewTutorialMng.bRunning) return;
		if (pack == null) return;

		CS_STARTVENTURE packet = new CS_STARTVENTURE(pack.iPackID, mode, isVipStart);

		ConnectMng.GetInstance().SendPacket(packet, new string[]{ "SC_STARTVENTURE" });
	}

	/// <summary>
	/// 菁英按下開始戰伏
	/// </summary>
	public void OnSuperVentureStart()
	{
		// There is no unlock check here, because SetSuperModeBtn already hides Button_OK for a
		// level-locked mode. The remaining checks match OnStart but use mEliteGuard.iCost, and the
		// refill callback re-enters this method.
		if (PlayerData.CURRENTPLAYER.Mobility < mEliteGuard.iCost)
		{
			PanelMobilityNotEnough.SetOnJump(() => {

                GuardUIMng.SELF.DestroyGuard();
                UIMng.SELF.HideVentureInfo();
                
            });
            PanelMobilityNotEnough.SetOnUseFinish(() => {

                OnSuperVentureStart();
                
            });
            PanelMobilityNotEnough.SetParams(mEliteGuard.iCost);

			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Mobility);
			return;
        }
		if (PlayerData.CURRENTPLAYER.GetHeroAmount() <= HeroMng.GetInstance().GetHeroCount())
		{
			PanelHeroFullTips.SetOnJump(() => {

                UIMng.SELF.HideVentureInfo();
                GuardUIMng.SELF.DestroyGuard();
                
            });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.HeroNum);
			return;
		}
		if (PlayerData.CURRENTPLAYER.GetGearAmount() <= GearMng.GetInstance().GetGearCount())
        {
			PanelHeroFullTips.SetOnJump(() => {

                UIMng.SELF.HideVentureInfo();
                GuardUIMng.SELF.DestroyGuard();
                
            });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.GearNum);
            return;
        }

        PanelResultEx.m_ClearStar = m_mode + 1;
        // Stores the elite id, not m_id, as the selected index.
        PanelVentureEx.SelectedIndex = m_SuperInfo.id;
		StartSuperVenture(SuperVenturePack.GetInstance().GetVenturePack(m_SuperInfo.id, m_SuperInfo.race), m_mode);
        OnClose();
    }

    /// <summary>
    /// 菁英出戰封包處理
    /// </summary>
    /// <param name="pack"></param>
    /// <param name="mode"></param>
    private void StartSuperVenture(SuperVenturePack.stPackList pack, int mode)
    {
        OverLookMng.GetInstance().Reset();	// 讓防平行時空功能可用
        // Unlike the regular overload, there is no tutorial check, and the packet also carries the
        // pack's race.
        if (pack == null) return;

        CS_STARTSUPERVENTURE packet = new CS_STARTSUPERVENTURE(pack.iPackID, pack.iRace, mode);

        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_STARTSUPERVENTURE" });
    }

    public void ShowVipTips()
    {

    }

	/// <summary>
	/// Removes the guard screen first, then closes this panel.
	/// </summary>
	private void OnHome()
	{
		GuardUIMng.SELF.DestroyGuard();
		OnClose();
	}

    /// <summary>
    /// Resetting m_mode to -1 lets the next SetSuperVentureInfo tell whether any mode unlocked.
    /// </summary>
    public void OnClose()
    {
        m_mode                  = -1;
        UIMng.SELF.HideVentureInfo();
    }

    /// <summary>
    /// The setter is chosen by PanelVentureEx.m_NowTab rather than mType, so the current tab
    /// decides which loader data is read.
    /// </summary>
    public void OnSelectNormal()
    {
        if (PanelVentureEx.m_NowTab == (PanelVentureEx.VENTURE_TAB.SUPERVENTURE))
            SetSuperModeBtn(SuperVenturePack.SuperVentureNormal);
        else
            SetModeBtn(VenturePack.VentureNormal);
    }

    /// <summary>
    /// Same routing as OnSelectNormal, for the hard mode constants.
    /// </summary>
    public void OnSelectHard()
    {
        if (PanelVentureEx.m_NowTab == (PanelVentureEx.VENTURE_TAB.SUPERVENTURE))
            SetSuperModeBtn(SuperVenturePack.SuperVentureHard);
        else
            SetModeBtn(VenturePack.VentureHard);
    }

    /// <summary>
    /// Same routing as OnSelectNormal, for the extreme mode constants.
    /// </summary>
    public void OnExtreme()
    {
        if (PanelVentureEx.m_NowTab == (PanelVentureEx.VENTURE_TAB.SUPERVENTURE))
            SetSuperModeBtn(SuperVenturePack.SuperVentureExtreme);
        else
            SetModeBtn(VenturePack.VentureExtreme);
    }
};
