/*
 * Runs a tabbed hero screen with three views: a hero list, a sell list and a grid of soul items.
 * InitControl wires the buttons and picks the first tab. Each tab handler calls DisablePanel and
 * then ChangePanel, which moves the shared vertical list and scroll bar into place using the
 * vectors from SetVector, then rebuilds, sorts or only redraws the hero rows. Rows are copied from
 * HeroMng into m_SlotList and drawn by UIDraggablePanel2 through the SetGridData callback. Selling
 * works on the static m_SellList and the m_iFoodCount total; CheckSellStat gathers warnings before
 * SendSell sends the delete packet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake must run before InitControl, because InitSortMenu reads strSortName. InitControl must run
/// before any tab or list method, because it resolves every Transform field these methods use.
/// </summary>
public class PanelHeroInfo : MonoBehaviour
{
    /// <summary>
    /// NONE is a sentinel: InitControl replaces it with HERO, and Clear sets it back.
    /// </summary>
    public enum HERO_TAB
    {
        HERO,
        SELL,
        FLOOR,
        SOUL,
        NONE
    }

    /// <summary>
    /// These values are stored as ints in m_SellStat and sorted by their underlying numbers (FLOOR
    /// 1 up to MAIN_HERO 6), so warning text appears in this declaration order.
    /// </summary>
    public enum SELL_STATUS
    {
        NONE,
        FLOOR,
        ATK_SLOT,
        GRADE_4,
        ENCHANT,
        SKILL,
        MAIN_HERO
    }

    private const int     INVADE_LEVEL        = 7;
    /// <summary>
    /// Sizes strSortName and bounds the label search in SaveSortState, so it must match the four
    /// labels filled in Awake.
    /// </summary>
    private const int     SORTMAX             = 4;

    /// <summary>
    /// Set true at the end of InitControl; no method in this class sets it back to false.
    /// </summary>
    public  static bool   m_bHeroListInit     = false;

    /// <summary>
    /// Localized sort labels. Sort maps index 0 to grade, 1 to time, 2 to level and 3 to enchant.
    /// The popup and the PlayerPrefs lookup both compare by label text, not by index.
    /// </summary>
    private string[]      strSortName;

    /// <summary>
    /// References from HeroMng's list, kept in the order it had at the last reload; entry i is
    /// drawn as row i by SetGridData.
    /// </summary>
    private List<HeroData>  m_SlotList          = new List<HeroData>();
    /// <summary>
    /// Distinct SELL_STATUS values as ints; AddSellStatus removes duplicates, and SendSell or
    /// CancelSell empties the list.
    /// </summary>
    private List<int>     m_SellStat          = new List<int>();

    /// <summary>
    /// One cell of the soul grid; prefab is the instantiated child that ClearItemList destroys.
    /// </summary>
    public class InventoryItem
    {
        public GameObject prefab;
        public GameObject selectedSprite;
        public int id;
        public int count;
    }

    private Transform     m_PanelBack, m_PanelHero, m_PanelSell, m_PanelSoul, m_PanelVert, m_SortMenu;

    /// <summary>
    /// Static, so it outlives this instance; InitControl, ChangePanel, OnClose and Clear overwrite
    /// it.
    /// </summary>
    public  static HERO_TAB             m_NowTab = HERO_TAB.NONE;
    /// <summary>
    /// Static pending-sale set; SendSell sends its keys, converted to strings, as the packet list.
    /// </summary>
    public  static Dictionary<int, HeroData> m_SellList        = new Dictionary<int, HeroData>();
    /// <summary>
    /// Written by SetListPosInfo and read by RefreshTab to scroll back to the same hero; Awake
    /// zeroes all three.
    /// </summary>
    public  static int                  m_NowHandle     = 0;
    public  static float                m_NowPos        = 0;
    public  static float                m_NowViewPos    = 0;

    private UILabel               Label_Food            = null;
    /// <summary>
    /// Running value of the pending sale; OnSellHero does nothing while it is zero.
    /// </summary>
    private int                   m_iFoodCount          = 0;
    /// <summary>
    /// Null until the first OnSelectionChange. String.CompareTo(null) returns a positive number, so
    /// Sort(null) from RefreshTab falls through to the TIME sort.
    /// </summary>
    private string                m_LastSort            = null;
    // 소울 관련 변수
    private Dictionary<int , InventoryItem>  m_MyItemList  = new Dictionary<int, InventoryItem>();
    private GameObject                  m_Grid             = null;
    /// <summary>
    /// Instantiated under m_Grid once per soul item in RefreshItemList.
    /// </summary>
    public  GameObject                  m_ItemPrefab;
                                    
    /// <summary>
    /// Set by RefreshOneItem. The next HERO or SELL ChangePanel then rebuilds the rows instead of
    /// sorting or redrawing, and ReloadHeroList clears it.
    /// </summary>
    private bool bHeroReload = false;

    /// <summary>
    /// The same list and scroll bar serve both the HERO and SELL tabs, with the layouts switched in
    /// ChangePanel.
    /// </summary>
    private UIDraggablePanel2 m_DragScript;
    private UIScrollBar m_BaseScroll;

    // Set scroll vector values
    private Vector4 m_vBaseAlphaClip    = Vector3.zero;
    private Vector4 m_vSellAlphaClip    = Vector3.zero;
    
    private Vector3 m_vBasePanelPos     = Vector3.zero;
    private Vector3 m_vSellPanelPos     = Vector3.zero;
    
	Vector3 m_vBaseGridPos = Vector4.zero;
	Vector3 m_vSellGridPos = Vector4.zero;

    private Vector3 m_vBaseScrollSize   = Vector3.zero;
    private Vector3 m_vSellScrollSize   = Vector3.zero;

    private Vector3 m_vBaseScrollPos    = Vector3.zero;
    private Vector3 m_vSellScrollPos    = Vector3.zero;

    /// <summary>
    /// Fixed layouts for HERO and SELL. They differ only in panel y (-72 vs -21), grid y (410 vs
    /// 359), clip height (1040 vs 938) and scroll-bar height (1000 vs 900). The 51-unit panel shift
    /// equals the grid shift, and the clip shrinks by 102, twice that.
    /// </summary>
    private void SetVector()
    {
        // Panel position values
        this.m_vBasePanelPos.x = 0;
        this.m_vBasePanelPos.y = -72;
        this.m_vBasePanelPos.z = -50;

        this.m_vSellPanelPos.x = 0;
        this.m_vSellPanelPos.y = -21;
        this.m_vSellPanelPos.z = -50;
            
        // Alpha clip values

        this.m_vBaseAlphaClip.x = 0;
        this.m_vBaseAlphaClip.y = 0;
        this.m_vBaseAlphaClip.z = 720;
        this.m_vBaseAlphaClip.w = 1040;
        
        this.m_vSellAlphaClip.x = 0;
        this.m_vSellAlphaClip.y = 0;
        this.m_vSellAlphaClip.z = 720;
        this.m_vSellAlphaClip.w = 938;
            
        this.m_vBaseGridPos.x   = 0;
        this.m_vBaseGridPos.y   = 410;
        this.m_vBaseGridPos.z   = 0;
            
        this.m_vSellGridPos.x   = 0;
        this.m_vSellGridPos.y   = 359;
        this.m_vSellGridPos.z   = 0;

        this.m_vBaseScrollPos.x = 350;
        this.m_vBaseScrollPos.y = 430;
        this.m_vBaseScrollPos.z = -70;

        this.m_vBaseScrollSize.x= 12;
        this.m_vBaseScrollSize.y= 1000;
        this.m_vBaseScrollSize.z= 1;
            
        this.m_vSellScrollPos.x = 350;
        this.m_vSellScrollPos.y = 430;
        this.m_vSellScrollPos.z = -70;

        this.m_vSellScrollSize.x= 12;
        this.m_vSellScrollSize.y= 900;
        this.m_vSellScrollSize.z= 1;
    }

    /// <summary>
    /// Records the touched hero's handle and the distance from the frame's top edge down to the
    /// item's top, converted into grid-local units. The frame top is taken as position.y plus half
    /// of lossyScale.y. Example: frame y 0 with scale 2 gives a top of 1; an item top of 0.5 and a
    /// grid scale of 0.0025 give (1-0.5)/0.0025 = 200.
    /// </summary>
    public void SetListPosInfo(int handle, float itemTopPos)
    {
        PanelHeroInfo.m_NowHandle   = handle;
        PanelHeroInfo.m_NowPos      = this.m_BaseScroll.scrollValue;

        PanelHeroInfo.m_NowViewPos = (this.m_PanelHero.FindChild("Background_Frame").position.y + this.m_PanelHero.FindChild("Background_Frame").lossyScale.y * 0.5f - itemTopPos)
            / this.m_PanelVert.FindChild("Grid").lossyScale.y;
    }

    /// <summary>
    /// Fills strSortName before InitControl needs it and zeroes the scroll-restore statics, so a
    /// new panel starts at the top.
    /// </summary>
    void Awake()
    {
        UIMng.AddTweenScale(this.gameObject, 0.2f);

        this.strSortName   = new string[PanelHeroInfo.SORTMAX];
        // Label order sets the meaning of each index in Sort; index 1 is also the label
        // InitControl shows first.
        this.strSortName[0] = StringMng.GetInstance().Get(1149);  //등급순
        this.strSortName[1] = StringMng.GetInstance().Get(1148);  //최신순
        this.strSortName[2] = StringMng.GetInstance().Get(1316);  //레벨순
        this.strSortName[3] = StringMng.GetInstance().Get(1858);  //초월순
        
        PanelHeroInfo.m_NowHandle  = 0;
        PanelHeroInfo.m_NowPos     = 0;
        PanelHeroInfo.m_NowViewPos = 0;
    }

    public void InitControl(HERO_TAB tab = HERO_TAB.NONE)
    {
        this.SetVector();
        
        this.m_PanelBack        = this.transform.FindChild("BackPanel");
        this.m_PanelHero        = this.transform.FindChild("HeroPanel");
        this.m_PanelSell        = this.transform.FindChild("PanelSell");
        this.m_PanelSoul        = this.transform.FindChild("PanelSoul");
        this.m_PanelVert        = this.transform.FindChild("HeroVertList");

        // Resolved here because ChangePanel(SOUL) calls RefreshItemList, which adds children under
        // this grid.
        this.m_Grid      = m_PanelSoul.FindChild("SoulList").FindChild("Grid").gameObject;

        this.Label_Food             = m_PanelSell.FindChild("Label_Food").GetComponent<UILabel>();
        this.transform.FindChild("Button_Home").GetComponent<UIButtonMessage>().target = gameObject;

        this.m_BaseScroll           = this.transform.FindChild("Scroll_Base").GetComponent<UIScrollBar>();
        
        m_PanelBack.FindChild("Button_Hero").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
        UILabel heroLabel       = m_PanelBack.FindChild("Button_Hero").FindChild("Label").GetComponent<UILabel>();
        heroLabel.text = StringMng.GetInstance().Get(1842);
        UILabel soulLabel              = m_PanelBack.FindChild("Button_Soul").FindChild("Label").GetComponent<UILabel>();
        soulLabel.text = StringMng.GetInstance().Get(6003);  //"융화의 룬"
        UILabel sellHeroLabel          = m_PanelBack.FindChild("Button_Sell").FindChild("Label").GetComponent<UILabel>();
        sellHeroLabel.text              = StringMng.GetInstance().Get(1777);
        m_PanelBack.FindChild("Button_Sell").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
        
        m_PanelBack.FindChild("Button_Back").GetComponent<UIButtonMessage>().target   = gameObject;
        m_PanelBack.FindChild("Button_Hero").GetComponent<UIButtonMessage>().target   = gameObject;
        m_PanelBack.FindChild("Button_Sell").GetComponent<UIButtonMessage>().target   = gameObject;
        m_PanelBack.FindChild("Button_Soul").GetComponent<UIButtonMessage>().target   = gameObject;

        m_PanelHero.FindChild("Button_Gacha").GetComponent<UIButtonMessage>().target    = gameObject;
        m_PanelHero.FindChild("Button_Count").GetComponent<UIButtonMessage>().target    = gameObject;
        m_PanelHero.FindChild("Button_Count").GetComponent<UIButtonMessage>().target    = gameObject;
        
        m_PanelSell.FindChild("Button_Sell").GetComponent<UIButtonMessage>().target    = gameObject;
        m_PanelSell.FindChild("Button_Count").GetComponent<UIButtonMessage>().target    = gameObject;
        m_PanelSell.FindChild("Button_Gacha").GetComponent<UIButtonMessage>().target    = gameObject;
        
        m_PanelSoul.FindChild("Button_Count").GetComponent<UIButtonMessage>().target    = gameObject;
        m_PanelSoul.FindChild("Button_Gacha").GetComponent<UIButtonMessage>().target    = gameObject;
        
        this.m_SortMenu = this.transform.FindChild("PanelHeroSort").FindChild("Button_Combo");
        // This label equals strSortName[1], so the first ChangePanel for HERO or SELL takes the
        // RefreshHero branch instead of calling Sort.
        this.m_SortMenu.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1148);

        m_PanelSell.FindChild("Button_Sell").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1777);
		m_PanelHero.FindChild("Button_Gacha").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1165);
		m_PanelSell.FindChild("Button_Gacha").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1165);
		m_PanelSoul.FindChild("Button_Gacha").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1165);
		
        this.m_DragScript = this.transform.FindChild("HeroVertList").GetComponent<UIDraggablePanel2>();
        
        this.m_PanelSell.gameObject.SetActive(false);
        this.m_PanelHero.gameObject.SetActive(false);

        // Without an explicit tab, the screen opens on HERO.
        PanelHeroInfo.m_NowTab = tab;
        if (PanelHeroInfo.m_NowTab == HERO_TAB.NONE)
        {
            PanelHeroInfo.m_NowTab = HERO_TAB.HERO;
        }

        this.DisablePanel();
        this.ChangePanel(PanelHeroInfo.m_NowTab);

        this.InitSortMenu();
           
        PanelHeroInfo.m_bHeroListInit = true;
    }

    /// <summary>
    /// Re-enters the current tab. On HERO it also re-sorts by m_LastSort, which also rebuilds the
    /// rows and resets the scroll, and then maps the saved handle to a scroll value. If the handle
    /// is no longer present, the scroll stays at the 0 left by that rebuild.
    /// </summary>
    public void RefreshTab()
    {
        this.ChangePanel(PanelHeroInfo.m_NowTab);

        if (PanelHeroInfo.m_NowTab == HERO_TAB.HERO)
        {
            var itemHeight  = this.m_PanelVert.FindChild("Grid").GetComponent<UIGrid>().cellHeight;
            this.Sort(this.m_LastSort);

            for (int i = 0; i < this.m_SlotList.Count; ++i)
            {
                if (PanelHeroInfo.m_NowHandle == this.m_SlotList[i].iHandle)
                {

                    // Gives the scroll fraction that puts row i at its saved offset. The
                    // denominator is the total list height minus the frame height in grid units.
                    // Example: row height 100, i 10, saved offset 200, 30 rows and a frame 1000
                    // units tall give (1000-200)/(3000-1000) = 0.4.
                    this.m_BaseScroll.scrollValue = ((i * itemHeight) - PanelHeroInfo.m_NowViewPos) / ((this.m_SlotList.Count) * itemHeight - this.m_PanelHero.FindChild("Background_Frame").lossyScale.y / this.m_PanelVert.FindChild("Grid").lossyScale.y);

                    break;
                }
            }

        }
        // Runs for every tab, after any scroll change above, so the draggable list matches the
        // scroll bar.
        this.m_DragScript.UpdatePosition();
    }

    IEnumerator test(float d)
    {
        yield return new WaitForSeconds(d);
        this.StopCoroutine("test");
        this.m_DragScript.UpdatePosition();
    }

    /// <summary>
    /// Saves the sort choice before hiding. Unlike OnClose, it does not reset m_NowTab.
    /// </summary>
    void OnHome()
    {
        this.SaveSortState();
        UIMng.SELF.HideHeroInfo();
    }

    /// <summary>
    /// Appends rather than replaces, so callers clear first, as ReloadHeroList does. It copies
    /// HeroMng's list in its current order, which is why Sort calls RunSort before reloading.
    /// </summary>
    private void AddHeroSlotList()
    {
        List<HeroData> heroList = HeroMng.GetInstance().GetHeroList();
        for (int i = 0; i < heroList.Count; ++i)
        {
            this.m_SlotList.Add(heroList[i]);
        }

        // Gives the draggable list the row count and the callback that fills each row.
        this.m_DragScript.Init(this.m_SlotList.Count, SetGridData);

        this.m_BaseScroll.scrollValue = 0.0f;
    }

    private void ClearSlot()
    {
        this.m_SlotList.Clear();
    }

    /// <summary>
    /// Callback for each row the draggable list draws. An index past the end returns and leaves the
    /// row unchanged. Passing m_NowTab lets HeroItem render differently for the hero and sell tabs.
    /// </summary>
    private void SetGridData(UIListItem item, int index)
    {
        if (index >= this.m_SlotList.Count)
            return;

        item.Target.GetComponent<HeroItem>().InitControl(this.m_SlotList[index], m_NowTab);
        // Names the row object after its index.
        item.Target.name = index.ToString();
    }

    /// <summary>
    /// Rebuilds the popup options from strSortName, then applies the saved choice.
    /// </summary>
    private void InitSortMenu()
    {
        m_SortMenu.GetComponentInChildren<UIPopupList>().items.Clear();

        for (int i = 0; i < strSortName.GetLength(0); ++i)
        {
            m_SortMenu.GetComponentInChildren<UIPopupList>().items.Add(strSortName[i]);
        }

        LoadSortState();
    }

    private void LoadSortState()
    {
        // Defaults to index 0, the grade label, when nothing is saved.
        int index = 0;
        if (PlayerPrefs.HasKey("HERO_SORT") == true)
        {
            index = PlayerPrefs.GetInt("HERO_SORT");
        }

        // Sets both the selection and the label text, because the rest of this class reads
        // textLabel.text.
        m_SortMenu.GetComponentInChildren<UIPopupList>().selection = strSortName[index];
        m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text = strSortName[index];
    }

    /// <summary>
    /// Writes the index of the current label to PlayerPrefs; if the sort menu object is inactive,
    /// it returns without writing.
    /// </summary>
    public void SaveSortState()
    {
        if (!this.m_SortMenu.gameObject.active)
            return;

        string sortName = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;

        int index = 0;

        // Looks up the label's position. Example: a label equal to strSortName[2] stores 2, and a
        // label matching none of the four stores 0.
        for (int i = 0; i < PanelHeroInfo.SORTMAX; ++i)
        {
            if (strSortName[i].CompareTo(sortName) == 0)
            {
                index = i;
                break;
            }
        }

        PlayerPrefs.SetInt("HERO_SORT", index);
    }

    /// <summary>
    /// Skips a repeat of the last label, so choosing the same option again does not re-sort and
    /// reset the scroll.
    /// </summary>
    public void OnSelectionChange()
    {
        string sortName = this.m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;

        if (sortName == m_LastSort)
            return;

        this.m_LastSort = sortName;

        Sort(sortName);
    }

    /// <summary>
    /// Maps a label to a HeroMng sort; any unmatched label, including null, falls back to TIME.
    /// bUseList is false only on the SELL tab and is passed to RunSort as is. The method always
    /// ends with ReloadHeroList.
    /// </summary>
    void Sort(string sortName)
    {
        bool bUseList       = true;
        if (m_NowTab == HERO_TAB.SELL)
            bUseList = false;
            
        if (strSortName[0].CompareTo(sortName) == 0)
        {
            HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.GRADE, HeroMng.GetInstance().GetHeroList(), bUseList);
        }
        else if (strSortName[1].CompareTo(sortName) == 0)
        {
            HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.TIME, HeroMng.GetInstance().GetHeroList(), bUseList);
        }
        else if (strSortName[2].CompareTo(sortName) == 0)
        {
            HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.LEVEL_D, HeroMng.GetInstance().GetHeroList(), bUseList);
        }
        else if (strSortName[3].CompareTo(sortName) == 0)
        {
            HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.ENCHANT_D, HeroMng.GetInstance().GetHeroList(), bUseList);
        }
        else
        {
            HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.TIME, HeroMng.GetInstance().GetHeroList(), bUseList);
        }

        // Runs after the normal sort, so during the tutorial its ordering wins. The HERO_EVOL step
        // uses EVOL_TURO; every other step forces the grade sort.
        if (NewTutorialMng.bRunning == true)
        {
            if (NewTutorialMng.m_nTutorialStep == (int)NewTutorialMng.TUTORIAL_STEP.HERO_EVOL)
            {
                HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.EVOL_TURO, HeroMng.GetInstance().GetHeroList(), true);
            }
            else
            {
                this.m_SortMenu.GetComponent<UIPopupList>().selection = strSortName[0];
                HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.GRADE, HeroMng.GetInstance().GetHeroList(), bUseList);
            }
        }

        this.ReloadHeroList();
    }

    /// <summary>
    /// Like OnHome, but also sets m_NowTab back to HERO.
    /// </summary>
    void OnClose()
    {
        this.SaveSortState();
        PanelHeroInfo.m_NowTab = HERO_TAB.HERO;
        UIMng.SELF.HideHeroInfo();
    }

    /// <summary>
    /// Returns early on the current tab, so pressing its button again does not reload the list or
    /// reset the scroll.
    /// </summary>
    void OnHeroTab()
    {
        if (PanelHeroInfo.m_NowTab == HERO_TAB.HERO)
        {
            return;
        }

        this.DisablePanel();
        this.ChangePanel(HERO_TAB.HERO);
    }

    void OnSellTab()
    {
        if (PanelHeroInfo.m_NowTab == HERO_TAB.SELL)
        {
            return;
        }

        this.DisablePanel();
        this.ChangePanel(HERO_TAB.SELL);
    }

    /// <summary>
    /// Saves the sort choice first, while the sort menu is still shown; ChangePanel(SOUL) hides
    /// PanelHeroSort.
    /// </summary>
    void OnSoulTab()
    {
        if (PanelHeroInfo.m_NowTab == HERO_TAB.SOUL)
        {
            return;
        }
        SaveSortState();
        this.DisablePanel();
        this.ChangePanel(HERO_TAB.SOUL);
    }

    /// <summary>
    /// Hides the three tab panels and greys all three tab buttons. It leaves the vertical list and
    /// scroll bar alone, because ChangePanel sets those per tab.
    /// </summary>
    void DisablePanel()
    {
        this.m_PanelHero.gameObject.SetActive(false);
        this.m_PanelSell.gameObject.SetActive(false);
        this.m_PanelSoul.gameObject.SetActive(false);

        ArrayList list = new ArrayList();
        
        list.Add("Button_Hero");
        list.Add("Button_Sell");
        list.Add("Button_Soul");
        var iter    = list.GetEnumerator();

        while (iter.MoveNext())
        {
            var btnName = (string)iter.Current;

            this.m_PanelBack.FindChild(btnName).FindChild("Background").GetComponent<UISprite>().color  = UIMng.DISABLE_COLOR;
            this.m_PanelBack.FindChild(btnName).FindChild("Label").GetComponent<UILabel>().color        = UIMng.DISABLE_COLOR;
        }

    }

    /// <summary>
    /// Records the tab and turns the sort panel and vertical list on by default, so only the SOUL
    /// case has to hide them. HERO and SELL apply their layout vectors, then take one of three
    /// paths: a full reload when bHeroReload is set, a plain redraw when the label is the time
    /// label, or a Sort by the current label.
    /// </summary>
    void ChangePanel(HERO_TAB tab)
    {
        PanelHeroInfo.m_NowTab = tab;

        this.transform.FindChild("PanelHeroSort").gameObject.SetActive(true);
        this.m_PanelVert.gameObject.SetActive(true);

        switch(PanelHeroInfo.m_NowTab)
        {
            case HERO_TAB.HERO:
            {
                // Fills string 1361 with HeroMng's hero count and the player's hero amount.
                this.m_PanelHero.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text  = StringMng.GetInstance().Get(1361, HeroMng.GetInstance().GetHeroCount().ToString(), PlayerData.CURRENTPLAYER.GetHeroAmount().ToString());
                this.m_PanelBack.FindChild("Button_Hero").FindChild("Background").GetComponent<UISprite>().color  = Color.white;
                this.m_PanelBack.FindChild("Button_Hero").FindChild("Label").GetComponent<UILabel>().color        = Color.white;
                m_PanelHero.gameObject.SetActive(true);
                
                this.m_PanelVert.localPosition = this.m_vBasePanelPos;
                this.m_PanelVert.GetComponent<UIPanel>().clipRange = this.m_vBaseAlphaClip;
				this.m_PanelVert.FindChild("Grid").localPosition = this.m_vBaseGridPos;

                this.m_BaseScroll.gameObject.SetActive(true);
                this.m_BaseScroll.transform.localPosition           = this.m_vBaseScrollPos;
                this.m_BaseScroll.background.transform.localScale   = this.m_vBaseScrollSize;
                
                if (bHeroReload == true)
                {
                    ReloadHeroList();
                }
                else
                {
                    // The time label only redraws the existing rows, with no reorder and no scroll
                    // reset.
                    if (this.m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text == this.strSortName[1])
                    {
                        this.RefreshHero();
                    }
                    else
                    {
                        this.Sort(this.m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text);
                    }
                }
                
            }break;
            // Soul has no hero list or sort menu, so both are hidden and the item grid is rebuilt
            // on every entry.
            case HERO_TAB.SOUL:
            {
                this.m_BaseScroll.gameObject.SetActive(false);
                this.m_PanelVert.gameObject.SetActive(false);
                this.m_PanelSoul.gameObject.SetActive(true);
                this.transform.FindChild("PanelHeroSort").gameObject.SetActive(false);

                this.m_PanelBack.FindChild("Button_Soul").FindChild("Background").GetComponent<UISprite>().color   = Color.white;
                this.m_PanelBack.FindChild("Button_Soul").FindChild("Label").GetComponent<UILabel>().color         = Color.white;
                this.m_PanelSoul.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text         = StringMng.GetInstance().Get(1361, HeroMng.GetInstance().GetHeroCount().ToString(), PlayerData.CURRENTPLAYER.GetHeroAmount().ToString());
               
                this.RefreshItemList();
            }break;
            case HERO_TAB.SELL:
            {
                // Runs first, so leaving and re-entering the sell tab drops any pending sale and
                // its total.
                this.ResetSell();
                this.m_PanelSell.gameObject.SetActive(true);
                this.m_PanelSell.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text      = StringMng.GetInstance().Get(1361, HeroMng.GetInstance().GetHeroCount().ToString(), PlayerData.CURRENTPLAYER.GetHeroAmount().ToString());
                this.m_PanelBack.FindChild("Button_Sell").FindChild("Background").GetComponent<UISprite>().color  = Color.white;
                this.m_PanelBack.FindChild("Button_Sell").FindChild("Label").GetComponent<UILabel>().color        = Color.white;
                
                // Hides a confirm panel left open by an earlier OnSellHero.
                this.m_PanelSell.FindChild("PanelConfirm").gameObject.SetActive(false);

                this.m_PanelVert.localPosition = this.m_vSellPanelPos;
                this.m_PanelVert.GetComponent<UIPanel>().clipRange  = this.m_vSellAlphaClip;
				this.m_PanelVert.FindChild("Grid").localPosition = this.m_vSellGridPos;

                this.m_BaseScroll.gameObject.SetActive(true);
                this.m_BaseScroll.transform.localPosition           = this.m_vSellScrollPos;
                this.m_BaseScroll.background.transform.localScale   = this.m_vSellScrollSize;
                
                if (bHeroReload == true)
                {
                    ReloadHeroList();
                }
                else
                {
                    if (this.m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text == this.strSortName[1])
                    {
                        this.RefreshHero();
                    }
                    else
                    {
                        this.Sort(this.m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text);
                    }
                }
                
            }break;
        }
    }

    /// <summary>
    /// Hides this panel before opening the hero store.
    /// </summary>
    void OnBuy()
    {
        UIMng.SELF.HideHeroInfo();
        UIMng.SELF.ShowStorePanel(PanelNewShopUI.CALL_TYPE.HERO, -1);
    }

    public void RefreshHero()
    {
        this.m_DragScript.RefreshItem();
    }

    /// <summary>
    /// Empties the static sale list, zeroes the total and disables the sell button until
    /// SellLabelUpdate sees entries.
    /// </summary>
    public void ResetSell()
    {
        this.m_iFoodCount   = 0;
        m_SellList.Clear();

        this.Label_Food.text = Util.GetInstance().GetNumberFormat(this.m_iFoodCount);
        this.m_PanelSell.FindChild("Button_Sell").GetComponent<UIButton>().isEnabled = false;        
    }

    /// <summary>
    /// Swaps in fresh HeroData for every slot holding this handle. There is no break, so each match
    /// is replaced and triggers its own RefreshItem.
    /// </summary>
    public void UpdateHeroData(int handle)
    {
        for (int i = 0; i < this.m_SlotList.Count; ++i)
        {
            if (this.m_SlotList[i].iHandle == handle)
            {
                this.m_SlotList[i] = HeroMng.GetInstance().GetHeroInfoHandle(handle);
                this.m_DragScript.RefreshItem();
            }
        }
    }

    /// <summary>
    /// Rebuilds the rows from HeroMng, resets the scroll to the top and clears the reload flag set
    /// by RefreshOneItem.
    /// </summary>
    public void ReloadHeroList()
    {
        this.ClearSlot();
        this.AddHeroSlotList();
        m_BaseScroll.scrollValue = 0.0f;
        this.bHeroReload = false;
    }

    /// <summary>
    /// Builds the message from m_SellList.Count and m_iFoodCount before ResetSell clears both, so
    /// this order must be kept.
    /// </summary>
    public void ShowSellResult()
    {
        string msg      = StringMng.GetInstance().Get(1879, m_SellList.Count.ToString(), m_iFoodCount.ToString());
        MsgBoxMng.GetInstance().ShowMessageBox(msg);
        ResetSell();
        ReloadHeroList();
        
        this.m_PanelSell.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text  = StringMng.GetInstance().Get(1361, HeroMng.GetInstance().GetHeroCount().ToString(), PlayerData.CURRENTPLAYER.GetHeroAmount().ToString());
    }

    /// <summary>
    /// Enables the sell button from m_SellList.Count, so callers must update m_SellList before
    /// calling. bCheck adds the value and false subtracts it. Example: adding 150, adding 80 and
    /// then removing 150 leaves 80.
    /// </summary>
    public void SellLabelUpdate(int sell, bool bCheck)
    {
        if (m_SellList.Count <= 0)
        {
            this.m_PanelSell.FindChild("Button_Sell").GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            this.m_PanelSell.FindChild("Button_Sell").GetComponent<UIButton>().isEnabled = true;
        }

        if (bCheck == true)
        {
            m_iFoodCount    += sell;
        }
        else
        {
            m_iFoodCount    -= sell;
        }
        this.Label_Food.text = Util.GetInstance().GetNumberFormat(m_iFoodCount);
    }

    public void ShowHeroHelp()
    {
        UIMng.SELF.ShowHeroHelp();
    }

    /// <summary>
    /// Always returns one item for each id from STARTID to LASTID, four in all, with highest id
    /// first. Owned counts are used, and a missing id gets a zero-count placeholder. Example:
    /// owning only 50199 with count 3 gives 50201:0, 50200:0, 50199:3, 50198:0.
    /// </summary>
    private List<ShopTable.Item> GetMyItemList()
    {
        const int STARTID   = 50198;
        const int LASTID    = 50201;
                
        List<ShopTable.Item> itemList   = ShopTable.GetInstance().GetMyItemList();
        ShopTable.Item[] tempItemList   = new ShopTable.Item[LASTID-STARTID+1];
    
        
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i].id >= STARTID && itemList[i].id <= LASTID) 
            {
                // Slot = id - STARTID; if an id appears twice in the source list, the later entry
                // overwrites the earlier.
                tempItemList[itemList[i].id - STARTID] = itemList[i];
            }
        }
        
        for (int i = 0; i < LASTID-STARTID+1; ++i)
        {
            if (tempItemList[i] == null)
            {
                ShopTable.Item myItem   = new ShopTable.Item();
                myItem.id      = i + STARTID;
                myItem.count   = 0;
                tempItemList[i] = myItem;
            }
        }
        
        List<ShopTable.Item> tempItemList2  = new List<ShopTable.Item>(tempItemList);
        
        // Reversed so the grid lists the highest id first.
        tempItemList2.Reverse();
        
        return tempItemList2;
    }
    
    private void OnCount()
    {
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1988));
    }
    
    /// <summary>
    /// Does nothing while the total is zero. Any warning from CheckSellStat opens the custom
    /// confirm panel; with none, a yes/no box calls SendSell by name on this object.
    /// </summary>
    private void OnSellHero()
    {
        if (this.m_iFoodCount == 0)
        {
            return;
        }

        CheckSellStat();

        if (m_SellStat.Count != 0)
        {
            this.InitConfirmPanel();
        }
        else
        {
            MsgBoxMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "SendSell", string.Empty, StringMng.GetInstance().Get(1908, m_SellList.Count.ToString()));
        }

    }

    /// <summary>
    /// Checks every pending hero and records each condition at most once, then sorts ascending.
    /// Example: one hero with grade value 3 and iLimit 2 yields GRADE_4 (3) then ENCHANT (4).
    /// </summary>
    private void CheckSellStat()
    {
        IEnumerator ie  = m_SellList.GetEnumerator();
        while (ie.MoveNext() == true)
        {
            var data        = (KeyValuePair<int, HeroData>)ie.Current;
            HeroData hero   = data.Value;

            if (hero.iFloorNum != -1)
            {
                this.AddSellStatus(SELL_STATUS.FLOOR);
            }
			
            if (hero.iAtkslot != -1)
            {
                this.AddSellStatus(SELL_STATUS.ATK_SLOT);
            }

			if (hero.bMainHero)
			{
				this.AddSellStatus(SELL_STATUS.MAIN_HERO);
			}

            // Grade values of 3 or more are recorded under GRADE_4.
            if ((int)hero.m_HeroXML.Hero_Grade >= 3)
            {
                this.AddSellStatus(SELL_STATUS.GRADE_4);
            }

            if (hero.iLimit > 0)
            {
                this.AddSellStatus(SELL_STATUS.ENCHANT);
            }

            // Skill is flagged when iSkillLv is above 1 or iUserSkillLv is above 2.
            if (hero.iSkillLv > 1 || hero.iUserSkillLv > 2)
            {
                this.AddSellStatus(SELL_STATUS.SKILL);
            }
        }
        
        this.m_SellStat.Sort((n1, n2) =>
        {
            return n1.CompareTo(n2);
        });
    }

    /// <summary>
    /// Clears the warnings, then sends every pending handle key as a string, naming SC_DELETE_HEROS
    /// as the expected reply.
    /// </summary>
    private void SendSell()
    {
        m_SellStat.Clear();

        ArrayList list      = new ArrayList();
        IEnumerator ie      = m_SellList.GetEnumerator();

        while (ie.MoveNext() == true)
        {
            var data        = (KeyValuePair<int, HeroData>)ie.Current;

            list.Add(data.Key.ToString());
        }

        CS_DELETE_HEROS packet = new CS_DELETE_HEROS(list);
        ConnectMng.GetInstance().SendPacket(packet, "SC_DELETE_HEROS");
    }

    /// <summary>
    /// Keeps m_SellStat free of duplicates, so each warning appears once however many heroes
    /// trigger it.
    /// </summary>
    private void AddSellStatus(SELL_STATUS stat)
    {
        if (this.m_SellStat.Contains((int)stat) == true)
        {
            return;
        }
     
        this.m_SellStat.Add((int)stat);
    }

    /// <summary>
    /// Joins one string per warning with SumString, in m_SellStat's sorted order, and passes the
    /// result through Get for the description. MAIN_HERO has no branch here, so it adds no text but
    /// still makes this panel appear.
    /// </summary>
    private void InitConfirmPanel()
    {
        this.m_PanelSell.FindChild("PanelConfirm").gameObject.SetActive(true);
        
        this.m_PanelSell.FindChild("PanelConfirm").FindChild("Label_Title").GetComponent<UILabel>().text        = StringMng.GetInstance().Get(2033);

        string msg  = string.Empty;
        for (int i = 0; i < m_SellStat.Count; ++i)
        {
            if ((SELL_STATUS)m_SellStat[i] == SELL_STATUS.FLOOR)
            {
                msg = StringMng.GetInstance().SumString(msg, StringMng.GetInstance().Get(2037));
            }

            if ((SELL_STATUS)m_SellStat[i] == SELL_STATUS.ATK_SLOT)
            {
                msg = StringMng.GetInstance().SumString(msg, StringMng.GetInstance().Get(2038));
            }

            if ((SELL_STATUS)m_SellStat[i] == SELL_STATUS.GRADE_4)
            {
                msg = StringMng.GetInstance().SumString(msg, StringMng.GetInstance().Get(2034));
            }

            if ((SELL_STATUS)m_SellStat[i] == SELL_STATUS.ENCHANT)
            {
                msg = StringMng.GetInstance().SumString(msg, StringMng.GetInstance().Get(2035));
            }

            if ((SELL_STATUS)m_SellStat[i] == SELL_STATUS.SKILL)
            {
                msg = StringMng.GetInstance().SumString(msg, StringMng.GetInstance().Get(2036));
            }

		
        }
        this.m_PanelSell.FindChild("PanelConfirm").FindChild("Label_Desc").GetComponent<UILabel>().text           = StringMng.GetInstance().Get(msg);

        this.m_PanelSell.FindChild("PanelConfirm").FindChild("Button_OK").FindChild("Label").GetComponent<UILabel>().text    = StringMng.GetInstance().Get(1777);
        this.m_PanelSell.FindChild("PanelConfirm").FindChild("Button_NO").FindChild("Label").GetComponent<UILabel>().text    = StringMng.GetInstance().Get(1122);

    }
    
    /// <summary>
    /// Hides the confirm panel before sending the sale.
    /// </summary>
    private void ConfirmSell()
    {
        this.m_PanelSell.FindChild("PanelConfirm").gameObject.SetActive(false);
        this.SendSell();
    }
    
    /// <summary>
    /// Clears the warnings, so the next OnSellHero recomputes them from the current selection.
    /// </summary>
    private void CancelSell()
    {
        this.m_PanelSell.Find("PanelConfirm").gameObject.SetActive(false);
        
        this.m_SellStat.Clear();
    }
    

    /// <summary>
    /// Destroys and rebuilds every soul cell. SoulItemData receives only the id, and the count is
    /// kept on InventoryItem.
    /// </summary>
    private void RefreshItemList()
    {
        ClearItemList();

        List<ShopTable.Item> itemList   = GetMyItemList();

        for (int i = 0; i < itemList.Count; ++i)
        {
            InventoryItem item          = new InventoryItem();
            item.id     = itemList[i].id;
            item.count  = itemList[i].count;

            item.prefab = NGUITools.AddChild(m_Grid, m_ItemPrefab);
            item.prefab.GetComponent<SoulItemData>().InitControl(item.id);

            m_MyItemList.Add(itemList[i].id, item);
        }

        // Asks UIGrid to lay out the new children.
        this.m_Grid.GetComponent<UIGrid>().repositionNow = true;
        this.m_PanelSoul.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text         = StringMng.GetInstance().Get(1361, HeroMng.GetInstance().GetHeroCount().ToString(), PlayerData.CURRENTPLAYER.GetHeroAmount().ToString());
    }
    
    /// <summary>
    /// Must empty the dictionary before RefreshItemList adds again, because Dictionary.Add throws
    /// on a duplicate key.
    /// </summary>
    private void ClearItemList()
    {
        IEnumerator ie  = m_MyItemList.GetEnumerator();
        
        while (ie.MoveNext() == true)
        {
            var data        = (KeyValuePair<int, InventoryItem>)ie.Current;
                        
            NGUITools.Destroy(data.Value.prefab);    
        }
        
        m_MyItemList.Clear();

        Util.GetInstance().Optimization();
    }
    
    /// <summary>
    /// Marks the hero list for a full reload on the next HERO or SELL entry. A nonzero count
    /// updates the existing cell in place, and a count of zero rebuilds the whole grid.
    /// </summary>
    public void RefreshOneItem(int itemID)
    {
        bHeroReload = true;
        
        bool bOneChanged    = false;  //전체아이템중 하나 변화될때만 검사.
        List<ShopTable.Item> itemList   = GetMyItemList();
        
        for (int i = 0;  i < itemList.Count; ++i)
        {
            if (itemList[i].id  == itemID)
            {
                if (m_MyItemList.ContainsKey(itemID) == true)
                {
                    if (itemList[i].count != 0)
                    {
                        m_MyItemList[itemID].count  = itemList[i].count;
                        m_MyItemList[itemID].prefab.GetComponent<SoulItemData>().InitControl(itemID);
                    }
                    else
                    {
                        RefreshItemList();
                    }
                }
            }
        } 
        
        if (bOneChanged == false)
        {
            if (m_MyItemList.ContainsKey(itemID) == true)
            {
                RefreshItemList();
            }
        }
        
        this.m_Grid.GetComponent<UIGrid>().repositionNow = true;
        this.m_PanelSoul.FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text         = StringMng.GetInstance().Get(1361, HeroMng.GetInstance().GetHeroCount().ToString(), PlayerData.CURRENTPLAYER.GetHeroAmount().ToString());
    }
    
    /// <summary>
    /// With NONE stored, the next InitControl called without a tab opens HERO.
    /// </summary>
    public static void Clear()
    {
        PanelHeroInfo.m_NowTab      = HERO_TAB.NONE;
    }
}
