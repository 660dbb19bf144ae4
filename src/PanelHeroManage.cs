/*
 * Runs a hero management screen: a horizontally paged list of the player's heroes above four
 * sub-panels (level, enchant, evolution, skill), and it shows the sub-panel for the current tab
 * for the selected hero. InitControl must be called first: it looks up the child transforms,
 * labels and greys the tab buttons, builds the list and selects a hero, which opens the tab's
 * sub-panel through AblePanel. Tab switches go through ChangePanel, which cancels running effects,
 * hides the old tab and then shows the new one. After an upgrade, UpdatePanel refreshes the active
 * sub-panel, and ShowHeroEffect compares the hero's stats with the static values stored by
 * SaveStat to spawn floating labels. The caller type and the saved stats are static, so every
 * instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelHeroManage : MonoBehaviour
{
    /// <summary>
    /// Chooses what OnClose reopens: DETAIL reopens the hero detail (and hero info when allowed),
    /// LIST reopens the hero list, and NONE reopens nothing.
    /// </summary>
    public enum CALL_TYPE
    {
        NONE = 0,
        DETAIL,
        LIST,
    };
    /// <summary>
    /// DEFAULT is handled exactly like LEVEL by AblePanel and DisablePanel, so a screen opened with
    /// DEFAULT shows the level panel.
    /// </summary>
    public enum MANAGE_TAB
    {
        LEVEL = 0,
        ENCHANT,
        EVOLUTION,
        SKILL,
        DEFAULT,
    };

    /// <summary>
    /// Static, so it keeps its value between openings; only the three-argument InitControl writes
    /// it, and the two-argument overload reuses whatever was stored last.
    /// </summary>
    public static CALL_TYPE m_Call = CALL_TYPE.NONE;
    /// <summary>
    /// These are keys that ShowHeroEffect queues in m_EffectList so EffectStart knows which stat
    /// changed; they are only compared with one another.
    /// </summary>
    private const int CHANGE_ATK = 10000;
    private const int CHANGE_HP = 10001;
    private const int CHANGE_DEF = 10002;
    private const int CHANGE_CRI = 10003;
    private const int CHANGE_MOVE = 10004;
    private const float AUTO_TIME = 1.0f;
    
    /// <summary>
    /// String table ids for the material confirmation text; STR_CONFIRM_BASE starts every message,
    /// and CheckMaterial compares the result with it to tell whether any warning was appended.
    /// </summary>
    private const int STR_CONFIRM_BASE = 2118;
    private const int STR_LVUP_MAT = 2120;
    private const int STR_ENCHANT_MAT = 2121;
    private const int STR_SKILL_MAT = 2122;
    private const int STR_CONFIRM_ENCHANT = 2123;
    private const int STR_CONFIRM_SKILL = 2124;

    /// <summary>
    /// Current tab; DisablePanel and AblePanel both switch on it, so it must hold the old tab while
    /// the old panel is being hidden.
    /// </summary>
    private MANAGE_TAB m_Tab = MANAGE_TAB.DEFAULT;
    private Transform m_PanelLevel;
    private Transform m_PanelEnchant;
    public Transform m_PanelEvolution;
    private Transform m_PanelSkill;
    private Transform m_PanelBack;
    private Transform m_PanelConfirm;
    private Transform m_PanelList;
    private UIDraggablePanel2 m_DragScript;
    private Transform m_Grid;
    private Transform m_Select;
    /// <summary>
    /// -1 means nothing selected yet; OnSelectSlot returns early when asked to select the handle
    /// already stored here.
    /// </summary>
    private int m_SelectHandle = -1;
    /// <summary>
    /// A sorted copy of the hero list; a hero's index here is the item index the drag panel uses,
    /// so removals must be made in both places together.
    /// </summary>
    private List<HeroData> m_SlotList = new List<HeroData>();
    Vector3 m_card_scale = new Vector3(0.7f, 0.7f, 1f);
    /// <summary>
    /// The x value is the selection marker's position over slot 0; each further slot adds one grid
    /// cellWidth.
    /// </summary>
    Vector3 m_select_pos = new Vector3(-205f, -1f, -10f);

    public GameObject m_noHeroPanel;
    private HeroData m_HeroData;
    
    public GameObject EffectLabelPrefab;
    /// <summary>
    /// Stats captured by SaveStat before an upgrade; EffectStart subtracts them from the current
    /// stats to build the label text.
    /// </summary>
    public static float m_fBeforeAP;
    public static float m_fBeforeHP;
    public static float m_fBeforeDEF;
    public static float m_fBeforeCri;
    public static float m_fBeforeSpeed;
    /// <summary>
    /// Path points for the floating stat labels, copied from the active sub-panel's static fields
    /// in UpdatePanel just before ShowHeroEffect runs.
    /// </summary>
    Vector3 m_StartPos;
	Vector3 m_MiddlePos;
	Vector3 m_EndPos;
	/// <summary>
	/// Spot where ShowSfx creates its effect; AblePanel sets it for the level, enchant and skill
	/// tabs, while the evolution tab keeps whatever value was there before.
	/// </summary>
	Vector3 m_FxPos;
	/// <summary>
	/// Drag panel position recorded on press, so OnPressUp can measure how far the list was
	/// dragged.
	/// </summary>
	Vector3 m_PrePos = Vector3.zero;
    List<int> m_EffectList = new List<int>();
    /// <summary>
    /// Labels spawned by EffectStart, kept so DeleteLabel can destroy them.
    /// </summary>
    List<GameObject> m_LabelList = new List<GameObject>();
    private Vector3 m_EffectScale = new Vector3(28, 28, 1);
    /// <summary>
    /// Only the most recent effect from ShowSfx is tracked here; CancelSfx destroys it and clears
    /// the field.
    /// </summary>
    private GameObject m_Sfx = null;
    /// <summary>
    /// Built by CheckMaterial, extended by ShowConfirmMessage and reset by HideConfirm.
    /// </summary>
    private string m_ConfirmMessage = string.Empty;
    
    void Awake()
    {
        UIMng.AddTweenScale(this.gameObject, 0.2f);
    }

    /// <summary>
    /// Looks the component up on every access, so it depends on m_PanelEvolution being set by
    /// InitControl or in the inspector.
    /// </summary>
    public PanelHeroEvolution HeroEvolution
    {
        get { return m_PanelEvolution.GetComponent<PanelHeroEvolution>(); }
    }

    public void InitControl(MANAGE_TAB mType, HeroData table, CALL_TYPE cType)
    {
        m_Call = cType;
        InitControl(mType, table);
    }

    /// <summary>
    /// The child lookups must come first, because SetButton, DisablePanel and AddHeroSlotList all
    /// use the found transforms; a missing child makes the chained FindChild calls throw. All four
    /// sub-panels start hidden, DisablePanel greys the button for the requested tab, and
    /// AddHeroSlotList ends by selecting the hero, which shows the tab's panel.
    /// </summary>
    public void InitControl(MANAGE_TAB mType, HeroData table)
    {
        m_Tab = mType;
        m_HeroData = table;
        m_PanelBack = transform.FindChild("PanelBack");
        m_PanelLevel = transform.FindChild("PanelLevelUp");
        m_PanelEnchant = transform.FindChild("PanelEnchant");
        m_PanelEvolution = transform.FindChild("PanelEvolution");
        m_PanelSkill = transform.FindChild("PanelSkill");
        m_PanelConfirm = transform.FindChild("PanelConfirm");
        // The List node holds the drag panel script, and its children Grid and SelectObject hold
        // the cards and the selection marker.
        m_PanelList = transform.FindChild("PanelHeroList").FindChild("List");
        m_Grid = transform.FindChild("PanelHeroList").FindChild("List").FindChild("Grid");
        m_Select = transform.FindChild("PanelHeroList").FindChild("List").FindChild("SelectObject");
        m_DragScript = transform.FindChild("PanelHeroList").FindChild("List").GetComponent<UIDraggablePanel2>();
        m_PanelLevel.gameObject.SetActive(false);
        m_PanelEnchant.gameObject.SetActive(false);
        m_PanelEvolution.gameObject.SetActive(false);
        m_PanelSkill.gameObject.SetActive(false);

        m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1671);
        m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1672);
        m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1368);
        m_PanelBack.FindChild("Button_Skill").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1673);
        m_noHeroPanel.transform.FindChild("Button_GetBaseHero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(8001);
        m_noHeroPanel.transform.FindChild("Button_GetAdvancedHero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(8002);
        m_noHeroPanel.transform.FindChild("Button_GetEliteHero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(8003);
        
        SetButton();
        DisablePanel();
        AddHeroSlotList();
    }

    /// <summary>
    /// Rebuilds the list from the hero manager, sorts it for this screen, and hands the count and
    /// SetGridData to the drag panel so it can fill items on demand. It then scrolls to the
    /// four-slot page holding the current hero and selects that hero.
    /// </summary>
    void AddHeroSlotList()
    {
        m_SlotList.Clear();
        foreach (HeroData hero in HeroMng.GetInstance().GetHeroList())
        {
            m_SlotList.Add(hero);
        }

        HeroMng.GetInstance().RunSort(HeroMng.SORT_UI.MANAGE, m_SlotList);

        m_DragScript.Init(m_SlotList.Count, SetGridData);
        m_DragScript.onPressDown = OnPressDown;
        m_DragScript.onPressUp = OnPressUp;

        for (int i = 0; i < m_SlotList.Count; i++ )
        {
            if (m_SlotList[i].iHandle == m_HeroData.iHandle)
            {
                // i / 4 is integer division, so Floor changes nothing; for i = 9 the page starts
                // at slot 8 and the list moves to -8 * cellWidth. When the hero is not in the
                // list, no scroll happens.
                float targetPos = -(Mathf.Floor(i / 4) * 4) * m_Grid.GetComponent<UIGrid>().cellWidth;
                m_DragScript.ForceMove(new Vector3(targetPos, 0, 0));
                break;
            }
        }

        OnSelectSlot(m_HeroData.iHandle);
    }

    private void OnPressDown()
    {
        m_PrePos = m_DragScript.transform.localPosition;
    }

    /// <summary>
    /// Turns a drag into a page flip: dragging right more than half a cell shows the previous page,
    /// dragging left more than half a cell shows the next one, and a shorter drag snaps back. With
    /// cellWidth 100, a move of +60 exceeds 50 and calls OnLeft.
    /// </summary>
    private void OnPressUp()
    {
        Vector3 nowPos = m_DragScript.transform.localPosition;
        // Stops any remaining scroll momentum so that only the page move chosen below positions
        // the list.
        m_DragScript.StopScroll();

        if(nowPos.x - m_PrePos.x > m_Grid.GetComponent<UIGrid>().cellWidth / 2f)
        {
            OnLeft();
        }  
        else if(nowPos.x - m_PrePos.x < -(m_Grid.GetComponent<UIGrid>().cellWidth / 2f))
        {
            OnRight();
        }
        else
        {
            m_DragScript.QuickMove(m_PrePos);
        }
    }

    /// <summary>
    /// Names each item after its hero handle; OnSelectSlot, UpdateSelect and UpdateAfterEnchant
    /// find items with FindChild(handle.ToString()).
    /// </summary>
    void SetGridData(UIListItem item, int index)
    {
        item.Target.transform.name = m_SlotList[index].iHandle.ToString();
        item.Target.GetComponent<HeroCard>().SetCardData(m_SlotList[index], CARD_TYPE.HERO_MANAGE);
        item.Target.transform.localScale = m_card_scale;
    }

    /// <summary>
    /// Switches the screen to another hero: it reloads the hero data from the manager, moves the
    /// marker over that hero's card, and rebuilds the current tab's panel.
    /// </summary>
    public void OnSelectSlot(int selectHandle)
    {
        if (m_SelectHandle == selectHandle)
            return;

        m_SelectHandle = selectHandle;

        m_HeroData = HeroMng.GetInstance().GetHeroInfoHandle(selectHandle);

        Transform target = m_Grid.FindChild(selectHandle.ToString());
        Vector3 pos = m_Select.localPosition;
        // If no grid child has that name, the marker stays where it was, but AblePanel still
        // refreshes the panel.
        if ((bool)target)
        {
            // For item index 5 and cellWidth 100, the marker x is -205 + 500 = 295.
            pos.x = m_select_pos.x + (m_Grid.GetComponent<UIGrid>().cellWidth * target.GetComponent<cUIScrollListBase>().ListItem.Index);
            m_Select.localPosition = pos;
        }
        AblePanel();
    }

    /// <summary>
    /// Places the marker from the hero's position in m_SlotList, not from the item. If the handle
    /// is not found, index stays -1 and the marker sits one cell left of slot 0. When the selected
    /// item lies before the first visible item, the list pages left.
    /// </summary>
    public void UpdateSelect()
    {
        Transform target = m_Grid.FindChild(m_SelectHandle.ToString());
        Vector3 pos = m_Select.localPosition;
        int index = -1;
        for (int i = 0; i < m_SlotList.Count; i++)
        {
            if (m_SlotList[i].iHandle == m_SelectHandle)
            {
                index = i;
                break;
            }
        }
        pos.x = m_select_pos.x + (m_Grid.GetComponent<UIGrid>().cellWidth * index);
        m_Select.localPosition = pos;

        if((bool)target && target.GetComponent<cUIScrollListBase>().ListItem.Index < m_DragScript.GetFirstItemIndex())
        {
            OnLeft();
        }
    }

    /// <summary>
    /// Shows the previous four-slot page. For firstIndex 6 and cellWidth 100, the current page
    /// starts at slot 4 (x = -400), and adding four cells gives x = 0, the page that starts at slot
    /// 0. If firstIndex is -1 (no visible item), nothing moves.
    /// </summary>
    private void OnLeft()
    {
        int firstIndex = m_DragScript.GetFirstItemIndex();
        if (firstIndex == -1)
            return;

        float targetPos = -(Mathf.Floor(firstIndex / 4) * 4) *
            m_Grid.GetComponent<UIGrid>().cellWidth;
        Vector3 pos = m_DragScript.transform.localPosition;
        pos.x = targetPos + (m_Grid.GetComponent<UIGrid>().cellWidth * 4);
        m_DragScript.QuickMove(pos);
    }

    /// <summary>
    /// Mirror of OnLeft: with the same numbers, x becomes -400 - 400 = -800, the page that starts
    /// at slot 8.
    /// </summary>
    private void OnRight()
    {
        int firstIndex = m_DragScript.GetFirstItemIndex();
        if(firstIndex == -1)
            return;

        float targetPos = -(Mathf.Floor(firstIndex / 4) * 4) *
            m_Grid.GetComponent<UIGrid>().cellWidth;
        Vector3 pos = m_DragScript.transform.localPosition;
        pos.x = targetPos - (m_Grid.GetComponent<UIGrid>().cellWidth * 4);
        m_DragScript.QuickMove(pos);
    }

    /// <summary>
    /// Sends the back, home and four tab buttons' messages to this object. It greys all four tabs
    /// (AblePanel turns the active one white) and hides any tab whose feature the player has not
    /// unlocked.
    /// </summary>
    void SetButton()
    {
        m_PanelBack.FindChild("Button_Back").GetComponent<UIButtonMessage>().target = gameObject;
        m_PanelBack.FindChild("Button_Enchant").GetComponent<UIButtonMessage>().target = gameObject;
        m_PanelBack.FindChild("Button_Evolution").GetComponent<UIButtonMessage>().target = gameObject;
        m_PanelBack.FindChild("Button_Level").GetComponent<UIButtonMessage>().target = gameObject;
        m_PanelBack.FindChild("Button_Skill").GetComponent<UIButtonMessage>().target = gameObject;
        m_PanelBack.FindChild("Button_Home").GetComponent<UIButtonMessage>().target = gameObject;

        m_PanelBack.FindChild("Button_Level").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
        m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
        m_PanelBack.FindChild("Button_Enchant").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
        m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
        m_PanelBack.FindChild("Button_Evolution").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
        m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
        m_PanelBack.FindChild("Button_Skill").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
        m_PanelBack.FindChild("Button_Skill").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;


        
        if (PlayerData.CURRENTPLAYER.IsSkillUpAble() == false)
            m_PanelBack.FindChild("Button_Skill").gameObject.SetActive(false);
        if (PlayerData.CURRENTPLAYER.IsEnchantAble() == false)
            m_PanelBack.FindChild("Button_Enchant").gameObject.SetActive(false);
        if (PlayerData.CURRENTPLAYER.IsEvolutionAble() == false)
            m_PanelBack.FindChild("Button_Evolution").gameObject.SetActive(false);
        if (PlayerData.CURRENTPLAYER.IsHeroLvUpAble() == false)
            m_PanelBack.FindChild("Button_Level").gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the no-hero panel first; the enchant and evolution panels receive it and can show it
    /// again. The sub-panel is rebuilt for m_HeroData each time.
    /// </summary>
    void AblePanel()
    {
        showNoHeroPanel(false);
        
        switch (m_Tab)
        {
            case MANAGE_TAB.LEVEL: 
            case MANAGE_TAB.DEFAULT:
                m_PanelLevel.gameObject.SetActive(true);
                m_PanelBack.FindChild("Button_Level").FindChild("Background").GetComponent<UISprite>().color = Color.white;
                m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().color = Color.white;
                m_PanelLevel.GetComponent<PanelHeroLevel>().InitControl(m_HeroData);
                m_FxPos = PanelHeroLevel.m_FxPos;
                break;
            case MANAGE_TAB.ENCHANT: 
                m_PanelEnchant.gameObject.SetActive(true);
                m_PanelBack.FindChild("Button_Enchant").FindChild("Background").GetComponent<UISprite>().color = Color.white;
                m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().color = Color.white;
                m_PanelEnchant.GetComponent<PanelHeroEnchant>().Reset();
                m_PanelEnchant.GetComponent<PanelHeroEnchant>().InitControl(m_HeroData, m_noHeroPanel);
                m_FxPos = PanelHeroEnchant.m_FxPos;
                break;
            case MANAGE_TAB.EVOLUTION: 
                m_PanelEvolution.gameObject.SetActive(true);
                m_PanelBack.FindChild("Button_Evolution").FindChild("Background").GetComponent<UISprite>().color = Color.white;
                m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().color = Color.white;
                m_PanelEvolution.GetComponent<PanelHeroEvolution>().ResetPanel();
                m_PanelEvolution.GetComponent<PanelHeroEvolution>().InitControl(m_HeroData, m_noHeroPanel);
                break;
            case MANAGE_TAB.SKILL: 
                m_PanelSkill.gameObject.SetActive(true);
                m_PanelBack.FindChild("Button_Skill").FindChild("Background").GetComponent<UISprite>().color = Color.white;
                m_PanelBack.FindChild("Button_Skill").FindChild("Label").GetComponent<UILabel>().color = Color.white;
                m_PanelSkill.GetComponent<PanelHeroSkill>().InitControl(m_HeroData);
                m_FxPos = PanelHeroSkill.m_FxPos;
                break;
        }
    }


    void showNoHeroPanel(bool beShow)
    {
        m_noHeroPanel.gameObject.SetActive(beShow);    
    }

    /// <summary>
    /// Counterpart of AblePanel for the tab still stored in m_Tab; the enchant and evolution panels
    /// are reset before they are hidden.
    /// </summary>
    void DisablePanel()
    {
        switch (m_Tab)
        {
            case MANAGE_TAB.LEVEL:
            case MANAGE_TAB.DEFAULT:
                m_PanelLevel.gameObject.SetActive(false);
                m_PanelBack.FindChild("Button_Level").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
                m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
                break;
            case MANAGE_TAB.ENCHANT: 
                m_PanelEnchant.GetComponent<PanelHeroEnchant>().ResetPanel();
                m_PanelEnchant.gameObject.SetActive(false);
                m_PanelBack.FindChild("Button_Enchant").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
                m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
                break;
            case MANAGE_TAB.EVOLUTION: 
                m_PanelEvolution.GetComponent<PanelHeroEvolution>().ResetPanel();
                m_PanelEvolution.gameObject.SetActive(false);
                m_PanelBack.FindChild("Button_Evolution").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
                m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
                break;
            case MANAGE_TAB.SKILL: 
                m_PanelSkill.gameObject.SetActive(false);
                m_PanelBack.FindChild("Button_Skill").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
                m_PanelBack.FindChild("Button_Skill").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
                break;
        }
    }

    /// <summary>
    /// Reaching max level only shows a notice and still opens the tab; an unmet unlock level shows
    /// the required level and stops.
    /// </summary>
    void OnLevel()
    {
        if (m_HeroData.IsMaxLevel() == true)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1202));

        if( !PlayerData.CURRENTPLAYER.IsHeroLvUpAble() ) {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1991, ConstValueTable.GetInstance().GetHeroLvUpLevel().ToString()));
            return;
        }

        ChangePanel(MANAGE_TAB.LEVEL);
    }

    /// <summary>
    /// Same pattern as OnLevel: the limit notice does not block, but the unlock check does.
    /// </summary>
    void OnEnchant()
    {
        if (m_HeroData.IsLimitMax() == true)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));

        if( !PlayerData.CURRENTPLAYER.IsEnchantAble() ) {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1992, ConstValueTable.GetInstance().GetEnchantLevel().ToString()));
            return;
        }
        ChangePanel(MANAGE_TAB.ENCHANT);
    }

    void OnEvolution()
    {
        ChangePanel(MANAGE_TAB.EVOLUTION);
    }

    void OnSkill()
    {
        if( !PlayerData.CURRENTPLAYER.IsSkillUpAble() ) {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1994, ConstValueTable.GetInstance().GetHeroSkillOpenLevel().ToString()));
            return;
        }
        ChangePanel(MANAGE_TAB.SKILL);
    }

    /// <summary>
    /// Selecting the active tab does nothing. Effects are cancelled first so that labels and
    /// effects from the old tab do not linger, and DisablePanel must run before m_Tab changes so
    /// that it hides the old tab.
    /// </summary>
    void ChangePanel(MANAGE_TAB cType)
    {
        if (m_Tab == cType)
            return;

        CancelSfx();

        DisablePanel();
        m_Tab = cType;
        AblePanel();
    }

    /// <summary>
    /// Cancels effects, hides this screen, then reopens the caller recorded in m_Call. For DETAIL,
    /// hero info is reopened only when neither floor placement nor attack arrangement is active,
    /// and the detail view always receives the current hero.
    /// </summary>
    void OnClose()
    {
        CancelSfx();

        UIMng.SELF.HideHeroManage();
        switch (m_Call)
        {
            case CALL_TYPE.DETAIL:
                if(!UIMng.SELF.IsFloorBatch() && !UIMng.SELF.IsAttackArrange()) 
                    UIMng.SELF.ShowHeroInfo();
                UIMng.SELF.ShowHeroDetail(m_HeroData);
                break;
            case CALL_TYPE.LIST:
                UIMng.SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.NONE);
                break;
            case CALL_TYPE.NONE:
                break;
        }
    }

    /* 레벨업,강화,스킬강화 이벤트후 UI갱신 */
    public void UpdatePanel(HeroData table)
    {
        // Each active sub-panel is checked on its own. In practice only one is shown at a time,
        // because ChangePanel hides the old one first.
        m_HeroData = table;
        if (m_PanelLevel.gameObject.activeInHierarchy == true)
        {
            if( table.CanLvUp()==false && table.iFloorNum != -1 ) {
                //마지막 레벨업후 버튼 비활성화
                Floor floor = Floor.GetFloorByStair(table.iFloorNum);
                floor.updateHeroButtons();
            }

            if (table.IsMaxLevel() == true)
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
                m_PanelLevel.GetComponent<PanelHeroLevel>().ShowTopLevelNotice(table);
            }
            else
            {
                m_PanelLevel.GetComponent<PanelHeroLevel>().SetHeroInfo(table);
            }

            // Copied before ShowHeroEffect, because EffectStart reads these fields when it spawns
            // the labels.
            m_StartPos = PanelHeroLevel.m_StartPos;
            m_MiddlePos = PanelHeroLevel.m_MiddlePos;
            m_EndPos = PanelHeroLevel.m_EndPos;

            ShowHeroEffect();
        }

        if (m_PanelEnchant.gameObject.activeInHierarchy == true)
        {
            // Runs before the limit check so that a consumed material hero leaves the list even
            // when the early return below is taken. That return also skips the effect labels and
            // the skill block.
            UpdateAfterEnchant();

            if (table.IsLimitMax() == true)
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1126));
                m_PanelEnchant.GetComponent<PanelHeroEnchant>().ShowTopEnchantNotice(table);
                return;
            }
            else
            {
                m_StartPos = PanelHeroEnchant.m_StartPos;
                m_MiddlePos = PanelHeroEnchant.m_MiddlePos;
                m_EndPos = PanelHeroEnchant.m_EndPos;
                ShowHeroEffect();
                m_PanelEnchant.GetComponent<PanelHeroEnchant>().SetHeroInfo(table);
            }
        }

        if (m_PanelSkill.gameObject.activeInHierarchy == true)
        {
            // m_bIsHeroSkill chooses whether the hero skill or the player skill is checked against
            // its own maximum.
            if (m_PanelSkill.GetComponent<PanelHeroSkill>().m_bIsHeroSkill == true)
            {
                if (table.IsHeroSkillMax() == true)
                {
                    MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(5047));
                    m_PanelSkill.GetComponent<PanelHeroSkill>().ShowTopHeroSkillNotice(table);
                }
                else 
                {
                    m_PanelSkill.GetComponent<PanelHeroSkill>().SetHeroInfo(table);
                }
            }
            else
            {
                if (table.IsPlayerSkillMax() == true)
                {
                    MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(5048));
                    m_PanelSkill.GetComponent<PanelHeroSkill>().ShowTopPlayerSkillNotice(table);
                }
                else
                {
                    m_PanelSkill.GetComponent<PanelHeroSkill>().SetHeroInfo(table);
                }
            }
        }
    }

    /// <summary>
    /// GetDeleteHandle returns -1 when no hero was consumed. Otherwise the matching entry leaves
    /// m_SlotList. If its card exists in the grid, the card is removed; if not, the drag panel only
    /// decreases its item count. Afterwards the selected hero's item is redrawn and the marker is
    /// placed again.
    /// </summary>
    void UpdateAfterEnchant()
    {
        int deleteHandle = m_PanelEnchant.GetComponent<PanelHeroEnchant>().GetDeleteHandle();
        if (deleteHandle != -1)
        {
            for (int i = 0; i < m_SlotList.Count; i++)
            {
                if (m_SlotList[i].iHandle == deleteHandle)
                {
                    m_SlotList.Remove(m_SlotList[i]);
                    Transform target = m_DragScript.transform.FindChild("Grid").FindChild(deleteHandle.ToString());
                    if((bool)target)
                    {
                        m_DragScript.RemoveItem(target.GetComponent<cUIScrollListBase>().ListItem);
                    }
                    else
                    {
                        m_DragScript.SubItemCount();
                    }
                }
            }
        }

        for (int i = 0; i < m_SlotList.Count; i++)
        {
            if (m_SlotList[i].iHandle == m_SelectHandle)
            {
                m_DragScript.RefreshData(i);
                break;
            }
        }
        UpdateSelect();

    }

    /// <summary>
    /// These three methods pass recount requests through to the matching sub-panel.
    /// </summary>
    public void EnchantItemRecount()
    {
        m_PanelEnchant.GetComponent<PanelHeroEnchant>().ItemRecount();
    }

    public void SkillItemRecount()
    {
        m_PanelSkill.GetComponent<PanelHeroSkill>().ItemRecount();
    }

    public void EvolutionItemRecount()
    {
        m_PanelEvolution.GetComponent<PanelHeroEvolution>().ItemRecount();
    }

    /// <summary>
    /// Unlike OnClose, it hides the screen without reopening the screen named by m_Call.
    /// </summary>
    void OnHome()
    {
        UIMng.SELF.HideHeroManage();
    }

    /// <summary>
    /// Unity's bool conversion makes this return null both when the field was never set and when
    /// its object has been destroyed.
    /// </summary>
    public Transform GetPanelLvUp()
    {
        if ((bool)m_PanelLevel)
            return m_PanelLevel;
        return null;
    }


    /// <summary>
    /// Must be called before the hero's stats change; the values go into static fields that
    /// ShowHeroEffect compares with later.
    /// </summary>
    public void SaveStat()
    {
        m_fBeforeAP = m_HeroData.fAP;
        m_fBeforeHP = m_HeroData.fMAXHP;
        m_fBeforeDEF = m_HeroData.fDF;
        m_fBeforeCri = m_HeroData.fCriticalrating;
        m_fBeforeSpeed = m_HeroData.fSpeed;
    }

    /// <summary>
    /// Any difference, up or down, queues a label, in the order HP, attack, defence, critical,
    /// speed. The coroutine is started by name so that CancelSfx can stop it with
    /// StopCoroutine("EffectStart").
    /// </summary>
    public void ShowHeroEffect()
    {
        m_EffectList.Clear();

        if (m_HeroData.fMAXHP.CompareTo(m_fBeforeHP) != 0)
            m_EffectList.Add(CHANGE_HP);
        if (m_HeroData.fAP.CompareTo(m_fBeforeAP) != 0)
            m_EffectList.Add(CHANGE_ATK);
        if (m_HeroData.fDF.CompareTo(m_fBeforeDEF) != 0)
            m_EffectList.Add(CHANGE_DEF);
        if (m_HeroData.fCriticalrating.CompareTo(m_fBeforeCri) != 0)
            m_EffectList.Add(CHANGE_CRI);
        if (m_HeroData.fSpeed.CompareTo(m_fBeforeSpeed) != 0)
            m_EffectList.Add(CHANGE_MOVE);

        StartCoroutine("EffectStart");
    }

    /// <summary>
    /// Spawns one label every 0.4 seconds for each queued stat, using the path points and the text
    /// "&lt;stat name&gt; + &lt;difference&gt;". Each label is recorded for DeleteLabel.
    /// Differences truncate each value before subtracting, so attack going from 10.9 to 12.2 shows
    /// 12 - 10 = 2.
    /// </summary>
    IEnumerator EffectStart()
    {
        int i = 0;
        while (i < m_EffectList.Count)
        {
            int stat = 0;
            string str = string.Empty;
            switch (m_EffectList[i])
            {
                case CHANGE_ATK:
                    stat = (int)m_HeroData.fAP - (int)m_fBeforeAP;
                    str = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1681), " + ", stat.ToString());
                    break;
                case CHANGE_HP:
                    stat = (int)m_HeroData.fMAXHP - (int)m_fBeforeHP;
                    str = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1680), " + ", stat.ToString());
                    break;
                case CHANGE_DEF:
                    stat = (int)m_HeroData.fDF - (int)m_fBeforeDEF;
                    str = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1683), " + ", stat.ToString());
                    break;
                case CHANGE_CRI:
                    stat = (int)m_HeroData.fCriticalrating - (int)m_fBeforeCri;
                    str = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1685), " + ", stat.ToString());
                    break;
                case CHANGE_MOVE:
                    // Speed is scaled by 1000 and nudged by 0.0005 before truncation so that float
                    // error does not lose a unit: 1.2 to 1.25 gives 1250 - 1200 = 50.
                    stat = (int)((m_HeroData.fSpeed + 0.0005f) * 1000) - (int)((m_fBeforeSpeed + 0.0005f) * 1000);
                    str = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1687), " + ", stat.ToString());
                    break;
            }

            GameObject go = NGUITools.AddChild(this.gameObject, EffectLabelPrefab);
            go.transform.localScale = m_EffectScale;
            go.GetComponent<LabelEffect>().InitControl(m_StartPos, m_MiddlePos, m_EndPos, str);
            m_LabelList.Add(go);
            yield return new WaitForSeconds(0.4f);
            ++i;
        }
    }

	/* 클라이언트 강화시 이펙트 보여주기 */
    public void ShowSfx(bool success)
    {
        // The effect depends on the first visible panel, checked in the order skill, enchant,
        // level. A failure has effects only for skill and enchant, and the evolution panel gets
        // none (sfx stays 0). The effect is placed at m_FxPos, and only the newest one is kept in
        // m_Sfx.
        int sfx =0;
        if (success == true)
        {
            SoundMng.GetInstance().PlaySound("sys_message");

            if (m_PanelSkill.gameObject.activeInHierarchy == true){
                sfx = 80077;
            }
            else if (m_PanelEnchant.gameObject.activeInHierarchy == true){
                sfx = 80074;
            }
            else if (m_PanelLevel.gameObject.activeInHierarchy == true){
                sfx = 80076;
            }

            if (sfx > 0)
                m_Sfx = ObjectMng.GetInstance().CreateSfx(sfx, m_FxPos);
        }
        else
        {
            if (m_PanelSkill.gameObject.activeInHierarchy == true)
            {
                sfx = 80079;
            }
            else if (m_PanelEnchant.gameObject.activeInHierarchy == true){
                sfx = 80078;
            }

            if (sfx > 0)
                m_Sfx = ObjectMng.GetInstance().CreateSfx(sfx, m_FxPos);
        }
    }

    /// <summary>
    /// Destroys the tracked effect, stops the label sequence, and schedules the existing labels for
    /// removal.
    /// </summary>
    public void CancelSfx()
    {
        if ((bool)m_Sfx)
        {
            m_Sfx.GetComponent<CSfx>().ForceDestroy();
        }
        StopCoroutine("EffectStart");
        StartCoroutine("DeleteLabel");
        m_Sfx = null;
    }

    /// <summary>
    /// Waits one frame, then destroys every spawned label and empties the list.
    /// </summary>
    IEnumerator DeleteLabel()
    {
        yield return null;
        int i = 0;
        while (i < m_LabelList.Count)
        {
            Destroy(m_LabelList[i]);
            ++i;
        }
        m_LabelList.Clear();
    }

	/// <summary>
	/// Starts from the base text and appends one warning for each concern about the material: it
	/// was levelled, it was enchanted, a skill was raised above level 1, its grade is higher than
	/// the target's, or it falls in a grade pairing the code checks. Returns true when anything was
	/// appended. The text stays in m_ConfirmMessage for ShowConfirmMessage.
	/// </summary>
	public bool CheckMaterial(int handle1, int handle2)
	{
        HeroData heroData = HeroMng.GetInstance().GetHeroInfoHandle(handle1); //강화 대상
        HeroData heroMatData = HeroMng.GetInstance().GetHeroInfoHandle(handle2); //소멸용병

        m_ConfirmMessage = StringMng.GetInstance().Get(STR_CONFIRM_BASE);
        if( heroMatData.iLV != 1 )
            m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(STR_LVUP_MAT));
        if (heroMatData.iLimit > 0)
            m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(STR_ENCHANT_MAT));
        if (heroMatData.iSkillID != 0 && heroMatData.iSkillLv != 1 || heroMatData.iUserSkillID != 0 && heroMatData.iUserSkillLv != 1)
            m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(STR_SKILL_MAT));

        if ((int)heroData.m_HeroXML.Hero_Grade < (int)heroMatData.m_HeroXML.Hero_Grade)
            m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(25000));
        // && binds tighter than ||. Material grade 3 with target grade 3 matches the first pair;
        // material 3 with target 4 matches neither pair.
        if ((int)heroMatData.m_HeroXML.Hero_Grade > 2 && (int)heroData.m_HeroXML.Hero_Grade < 4 || (int)heroMatData.m_HeroXML.Hero_Grade > 3 && (int)heroData.m_HeroXML.Hero_Grade < 5)
            m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(2034));

        // An appended warning that is an empty string leaves the text equal to the base, so it
        // counts as no warning.
        if (m_ConfirmMessage.CompareTo(StringMng.GetInstance().Get(STR_CONFIRM_BASE)) == 0)
            return false;
        return true;
	}

    /// <summary>
    /// Expects CheckMaterial to have filled m_ConfirmMessage; it adds the enchant or skill
    /// confirmation line. The OK button sends the message yesFunc to target, while the No button's
    /// routing is left as it is.
    /// </summary>
    public void ShowConfirmMessage(GameObject target, string yesFunc, bool isEnchant)
    {
        m_PanelConfirm.gameObject.SetActive(true);
        m_PanelConfirm.FindChild("Button_No").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1122);
        m_PanelConfirm.FindChild("Button_OK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);
        m_PanelConfirm.FindChild("Button_OK").GetComponent<UIButtonMessage>().target = target;
        m_PanelConfirm.FindChild("Button_OK").GetComponent<UIButtonMessage>().functionName = yesFunc;

        if(isEnchant)
            m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(STR_CONFIRM_ENCHANT));
        else
            m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(STR_CONFIRM_SKILL));
        m_PanelConfirm.FindChild("Label_Message").GetComponent<UILabel>().text = m_ConfirmMessage;
    }

    /// <summary>
    /// Clearing the text means a ShowConfirmMessage called without a new CheckMaterial starts from
    /// empty.
    /// </summary>
    public void HideConfirm()
    {
        m_PanelConfirm.gameObject.SetActive(false);
        m_ConfirmMessage = string.Empty;
    }
}
