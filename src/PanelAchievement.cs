/*
 * Drives a panel with two top tabs: daily active tasks with up to three reward chests, and
 * achievements split into five sub-tabs. Awake registers event listeners, and InitControl caches
 * every transform the panel uses before selecting a top tab. The first tab selection sends both
 * info requests, and the listeners redraw whichever tab is showing when the replies arrive; later
 * selections redraw straight from DailyActiveMng and AchievementMng. Both lists are rebuilt by
 * destroying and re-adding child objects. Achievement rows are named with a packed number so that
 * a click can be mapped back to its achievement key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelAchievement : GeneralBehaviour
{
    private class GridData
    {
        /// <summary>
        /// Rows are kept here so that ClearList can destroy them and GetKey can map an id back to
        /// its dictionary key.
        /// </summary>
        public GameObject m_Obj;
        public int m_key;
        public int m_id;
    }

    public enum TopTabType
    {
        TAB_ACTIVE = 0,
        TAB_ACHIEVEMENT = 1,
        MAX = 2
    }

    // Achievement
    private Transform mTrans;

    public GameObject achieveItem;
    public GameObject dailyActiveItem;
    /// <summary>
    /// Indexed by (int)AchievementMng.AchieveType in SetButtonState, so slot i must hold the button
    /// for the type whose value is i.
    /// </summary>
    private Transform[] TabButton = new Transform[5];

    /// <summary>
    /// Multiplier that packs the show type and the id into one row name; ids must stay below it to
    /// unpack correctly.
    /// </summary>
    private const int GRIDNAMENUM = 100000;

    private GameObject m_AchieveGrid;
    private List<GridData> m_AchieveGridList;
    /// <summary>
    /// Static, so it is shared by every instance, but InitControl resets it to GRADE each time.
    /// </summary>
    public static AchievementMng.AchieveType m_curTab;

    // DailyActive

    private List<GameObject> m_ActiveItemList = new List<GameObject>();

    /// <summary>
    /// Slot i draws entry i of DailyActiveMng.m_MyRewards, so at most three rewards are shown.
    /// </summary>
    private Transform[] RewardButton = new Transform[3];

    /// <summary>
    /// 1-based index of the reward whose popup was last shown; 0 means none has been shown yet, and
    /// OnGetReward then sends nothing.
    /// </summary>
    private int m_CurActiveReward;

    private Transform[] TopTabButton = new Transform[2];
    private Transform[] ChildPanel = new Transform[2];

    /// <summary>
    /// MAX matches neither tab index, so while it is set both child panels stay hidden and the
    /// refresh listeners draw nothing.
    /// </summary>
    private TopTabType m_TopTab = TopTabType.MAX;

    private void Awake()
    {
        mTrans = transform;

        // The listeners only redraw the tab that is currently showing; a hidden tab is drawn from
        // manager data when it is next selected.
        AddListener("ON_SC_DAILY_ACTIVE_INFO", RefreshDailyActiveInfo);
        AddListener("ON_SC_DAILY_ACTIVE_REWARD", RefreshDailyActiveReward);
        AddListener("ON_SC_AR_INFO", RefreshAchievement);
    }

    /// <summary>
    /// Stays true until the first SelectTopTab, which sends the server requests instead of drawing
    /// cached data.
    /// </summary>
    private bool mRefresh = true;

    /// <summary>
    /// Must run before any other handler, because it fills the transform arrays they index. With
    /// the default MAX, both panels end up hidden, but the first-time requests are still sent.
    /// </summary>
    public void InitControl(TopTabType type = TopTabType.MAX)
    {
        m_TopTab = type;

        Transform BackPanel = transform.FindChild("BackPanel");
        BackPanel.FindChild("Button_Back").GetComponent<UIButtonMessage>().target = gameObject;

        transform.FindChild("Button_Home").GetComponent<UIButtonMessage>().target = gameObject;

        BackPanel.FindChild("Button_Active").GetComponent<UIButtonMessage>().target = gameObject;
        BackPanel.FindChild("Button_Achievement").GetComponent<UIButtonMessage>().target = gameObject;
        TopTabButton[(int)TopTabType.TAB_ACTIVE] = BackPanel.FindChild("Button_Active");
        TopTabButton[(int)TopTabType.TAB_ACHIEVEMENT] = BackPanel.FindChild("Button_Achievement");

        // The top-tab new mark is only switched on here; SetButtonState switches it off once no
        // sub-tab flag is left.
        if (NewMng.SELF.CheckNewAchievement())
            TopTabButton[(int)TopTabType.TAB_ACHIEVEMENT].FindChild("NewImage").gameObject.SetActive(true);

        ChildPanel[(int)TopTabType.TAB_ACTIVE] = transform.FindChild("PanelActive");

        // The reward popup starts hidden; RefreshActiveReward redraws it only while it is active.
        ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("RewardPanel").gameObject.SetActive(false);

        ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("ActiveStatus").FindChild("title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6015);
        RewardButton[0] = ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("ActiveStatus").FindChild("Button1");
        RewardButton[1] = ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("ActiveStatus").FindChild("Button2");
        RewardButton[2] = ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("ActiveStatus").FindChild("Button3");

        Transform TopPanel = transform.FindChild("PanelAchieve");
        ChildPanel[(int)TopTabType.TAB_ACHIEVEMENT] = TopPanel;

        TabButton[0] = TopPanel.FindChild("TabBtns").FindChild("Button_Grade");
        TabButton[1] = TopPanel.FindChild("TabBtns").FindChild("Button_PVE");
        TabButton[2] = TopPanel.FindChild("TabBtns").FindChild("Button_PVP");
        TabButton[3] = TopPanel.FindChild("TabBtns").FindChild("Button_Fight");
        TabButton[4] = TopPanel.FindChild("TabBtns").FindChild("Button_Special");

        TabButton[0].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(12001);
        TabButton[1].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(12002);
        TabButton[2].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(12003);
        TabButton[3].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(12004);
        TabButton[4].FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(12005);

        for (int i = 0; i < 5; i++)
        {
            TabButton[i].GetComponent<UIButtonMessage>().target = gameObject;
        }

        m_AchieveGrid = TopPanel.FindChild("PanelItems").FindChild("Grid").gameObject;
        m_AchieveGridList = new List<GridData>();
        m_curTab = AchievementMng.AchieveType.GRADE;

        // Fills one new flag per sub-tab, reading five consecutive NewMng.Type values that start
        // from the value cast from 7.
        InitAchievementNews();

        SelectTopTab(m_TopTab);
    }

    private List<int> mAchievementNews = new List<int>();

    private void InitAchievementNews()
    {
        for (int i = 0; i <= 4; i++)
        {
            mAchievementNews.Add(NewMng.SELF.GetNew((NewMng.Type)7 + i));
        }
    }

    private void OnActive()
    {
        // Players below the daily-active level get a message, and the tab is not switched.
        if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetDailyActiveLV())
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6018, ConstValueTable.GetInstance().GetDailyActiveLV().ToString()));
            return;
        }

        SelectTopTab(TopTabType.TAB_ACTIVE);
    }

    private void OnAchievement()
    {
        SelectTopTab(TopTabType.TAB_ACHIEVEMENT);
    }

    /// <summary>
    /// Highlights the chosen top button and shows only its panel, greying the other one out.
    /// </summary>
    private void SelectTopTab(TopTabType tab)
    {
        m_TopTab = tab;

        // Button
        for (int i = 0; i < 2; ++i)
        {
            if (i == (int)m_TopTab)
            {
                TopTabButton[i].FindChild("Background").GetComponent<UISprite>().color = Color.white;
                TopTabButton[i].FindChild("Label").GetComponent<UILabel>().color = Color.white;
                ChildPanel[i].gameObject.SetActive(true);
            }
            else
            {
                TopTabButton[i].FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
                TopTabButton[i].FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
                ChildPanel[i].gameObject.SetActive(false);
            }
        }

        // Child Panel
        if (mRefresh)
        {
            mRefresh = false;
            RequestDailyActive();
            RequestAchievement();
        }
        else
        {
            if (m_TopTab == TopTabType.TAB_ACTIVE)
            {
                RefreshActiveList();
                RefreshActiveReward();
            }
            else if (m_TopTab == TopTabType.TAB_ACHIEVEMENT)
            {
                // SelectTab below rebuilds the list and then calls SetButtonState again; this
                // first call fixes the highlight before the rebuild.
                SetButtonState(m_curTab);
                SelectTab(m_curTab);
            }
        }
    }

    private void RequestDailyActive()
    {
        CS_DAILY_ACTIVE_INFO packet = new CS_DAILY_ACTIVE_INFO();
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_DAILY_ACTIVE_INFO" });
    }

    private void RequestAchievement()
    {
        CS_AR_INFO packet = new CS_AR_INFO();
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_AR_INFO" });
    }


    /// <summary>
    /// The next three methods are event callbacks for server replies; each redraws only when its
    /// own tab is showing.
    /// </summary>
    private void RefreshDailyActiveInfo(EventData data)
    {
        if (m_TopTab == TopTabType.TAB_ACTIVE)
        {
            RefreshActiveList();
        }
    }

    private void RefreshDailyActiveReward(EventData data)
    {
        if (m_TopTab == TopTabType.TAB_ACTIVE)
        {
            RefreshActiveReward();
        }
    }

    private void RefreshAchievement(EventData data)
    {
        if (m_TopTab == TopTabType.TAB_ACHIEVEMENT)
        {
            SelectTab(m_curTab);
        }
    }

    private void OnClose()
    {
        AchievementUIMng.SELF.DestroyAchievement();
    }

    /// <summary>
    /// The panel is destroyed before the main menu is shown.
    /// </summary>
    private void OnHome()
    {
        OnClose();
        UIMng.SELF.ShowMenu();
    }

    private void OnGrade()
    {
        SelectTab(AchievementMng.AchieveType.GRADE);
    }

    private void OnPVP()
    {
        SelectTab(AchievementMng.AchieveType.PVP);
    }

    private void OnPVE()
    {
        SelectTab(AchievementMng.AchieveType.PVE);
    }

    private void OnFight()
    {
        SelectTab(AchievementMng.AchieveType.FIGHT);
    }

    private void OnSpecial()
    {
        SelectTab(AchievementMng.AchieveType.SPECIAL);
    }

    /// <summary>
    /// The list is rebuilt before the button state is set, because AddToGrid recomputes this type's
    /// NewMng flag and the buttons read the panel's own flags afterwards.
    /// </summary>
    private void SelectTab(AchievementMng.AchieveType type)
    {
        SetList(type);
        SetButtonState(type);
    }

    private void OnAllFinish()
    {
        // The confirm callback is passed by name as a string, so it must keep matching the method
        // OnAllFinishConfirm.
        MsgBoxMng.GetInstance().ShowMessageBoxNoYes(gameObject, "OnAllFinishConfirm", string.Empty, StringMng.GetInstance().Get(6007, DailyActiveMng.GetInstance().GetAllTaskWithCR().ToString()));
    }

    private void OnActiveReward1()
    {
        GetActiveReward(1);
    }

    private void OnActiveReward2()
    {
        GetActiveReward(2);
    }

    private void OnActiveReward3()
    {
        GetActiveReward(3);
    }

    private void GetActiveReward(int idx)
    {
        Util.CustomLog("---------- getactivereward " + idx);
        // idx is 1-based. With only 2 rewards, pressing the third chest (idx 3) opens no popup.
        if (idx > DailyActiveMng.GetInstance().m_MyRewards.Count)
        {
            return;
        }

        ShowActiveReward(idx);
    }

    private void OnAllFinishConfirm()
    {
        ConnectMng.GetInstance().SendPacket(new CS_DA_CR_ALL(), new string[] { "SC_DAILY_ACTIVE" });
    }

    private bool CheckNewAchievement()
    {
        // True if any sub-tab flag is still 1.
        for (int i = 0; i < mAchievementNews.Count; i++)
        {
            if (mAchievementNews[i] == 1)
                return true;
        }

        return false;
    }

    private void SetButtonState(AchievementMng.AchieveType type)
    {
        // Selecting a tab clears its own flag, so its new mark disappears even if it still has
        // completed entries.
        m_curTab = type;

        for (int i = 0; i < 5; ++i)
        {
            if ((int)type == i)
            {
                mAchievementNews[i] = 0;
                TabButton[i].FindChild("Background").GetComponent<UISprite>().color = Color.white;
                TabButton[i].FindChild("NewImage").gameObject.SetActive(false);

                if (!CheckNewAchievement())
                    TopTabButton[(int)TopTabType.TAB_ACHIEVEMENT].FindChild("NewImage").gameObject.SetActive(false);
            }
            else
            {
                // Unselected tabs get a light grey background and show their new mark only while
                // their flag is 1.
                TabButton[i].FindChild("Background").GetComponent<UISprite>().color = new Color(0.85f, 0.85f, 0.85f);

                if (mAchievementNews[i] == 1)
                    TabButton[i].FindChild("NewImage").gameObject.SetActive(true);
                else
                    TabButton[i].FindChild("NewImage").gameObject.SetActive(false);
            }
        }
    }

    private void SetList(AchievementMng.AchieveType type)
    {
        ClearList();

        Dictionary<int, AchievementMng.AchieveData> dic = AchievementMng.GetInstance().GetAchieveList();
        // With no achievement data the old rows are still cleared, so the list shows empty.
        if (dic == null)
        {
            return;
        }

        AddToGrid(dic, type);

        m_AchieveGrid.GetComponent<UIGrid>().repositionNow = true;
        // A rebuilt list always scrolls back to the top.
        ChildPanel[(int)TopTabType.TAB_ACHIEVEMENT].FindChild("Scroll_Base").GetComponent<UIScrollBar>().scrollValue = 0;
    }

    private void AddToGrid(Dictionary<int, AchievementMng.AchieveData> list, AchievementMng.AchieveType type)
    {
        foreach (KeyValuePair<int, AchievementMng.AchieveData> it in list)
        {
            // Only achievements of the chosen type, and not marked NONE, get a row.
            if (it.Value.m_type != type) continue;
            if (it.Value.m_ShowType == AchievementMng.AchieveShowType.NONE) continue;

            GameObject item = NGUITools.AddChild(m_AchieveGrid, achieveItem);
            // The row's name carries the packed show type and id that OnAchieveGet later unpacks.
            item.name = MakeGirdName(it.Value.m_ShowType, it.Value.m_id);
            item.GetComponent<AchievementItem>().SetAchieveItem(it.Value);

            GridData gridData = new GridData();
            gridData.m_Obj = item;
            gridData.m_key = it.Key;
            gridData.m_id = it.Value.m_id;
            m_AchieveGridList.Add(gridData);
        }

        NewMng.Type window_new = NewMng.SELF.AchievementTypeToNewType(type);

        bool bComplete = false;

        // The NewMng flag for this type is 1 when at least one of its achievements is COMPLETE and
        // 0 otherwise; the rows themselves play no part in this.
        foreach (AchievementMng.AchieveData it in list.Values)
        {
            if (it.m_type != type) continue;
            if (it.m_ShowType != AchievementMng.AchieveShowType.COMPLETE) continue;

            bComplete = true;
            break;
        }

        NewMng.SELF.SetNew(window_new, bComplete ? 1 : 0);

        // The top-level active/achievement new marks are then recomputed from the updated flags.
        NewMng.SELF.UpdateActiveAchieveNew();
    }

    private string MakeGirdName(AchievementMng.AchieveShowType type, int id)
    {
        // For example, show type 2 and id 37 give 2 * 100000 + 37 = "200037".
        return (GRIDNAMENUM * (int)type + id).ToString();
    }

    private int GridnameToID(int gridName)
    {
        // Reverses MakeGirdName: 200037 % 100000 = 37, which drops the show type.
        return gridName % GRIDNAMENUM;
    }

    private void ClearList()
    {
        // Rows are destroyed before the list is cleared, so no stale rows remain under the grid.
        foreach (var it in m_AchieveGridList)
        {
            NGUITools.Destroy(it.m_Obj);
        }

        m_AchieveGridList.Clear();
    }

    /// <summary>
    /// Linear search that returns the key of the first row with this id. If no row matches, it logs
    /// an error and falls back to key 0.
    /// </summary>
    private int GetKey(int id)
    {
        foreach (var it in m_AchieveGridList)
        {
            if (it.m_id == id)
            {
                return it.m_key;
            }
        }

        Debug.LogError("PanelAchievement.GetKey id not found. id = " + id);
        return 0;
    }

    /// <summary>
    /// id is the packed row-name number, not the key. For example, 200037 is unpacked to id 37,
    /// then the visible row with id 37 gives the dictionary key.
    /// </summary>
    public void OnAchieveGet(int id)
    {
        int packedId = GridnameToID(id);

        int key = GetKey(packedId);
        AchievementMng.AchieveData data = AchievementMng.GetInstance().GetAchieveData(key);
        if (data == null)
        {
            Debug.LogError("PanelAchievement.OnAchieveGet key not found. key = " + key);
            return;
        }

        // The request identifies the achievement by its type, group and priority, not by its key.
        CS_AR_GET packet = new CS_AR_GET((int)data.m_type, data.m_group, data.m_priority);
        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_AR_GET" });
    }

    /// <summary>
    /// Sort order: Finished tasks go last, tasks 1021 and 1022 go first in id order, tasks where
    /// both counts are 0 sort by id, and the rest go by descending progress ratio. With Finished on
    /// both sides the tasks sort by id.
    /// </summary>
    private static int ActiveCompare(DailyActiveMng.DailyTask n1, DailyActiveMng.DailyTask n2)
    {
        if (n1.State == DailyActiveMng.DailyTask.STATE_TYPE.Finished)
        {
            if (n2.State == DailyActiveMng.DailyTask.STATE_TYPE.Finished)
            {
                return n1.ID.CompareTo(n2.ID);
            }

            return 1;
        }

        if (n2.State == DailyActiveMng.DailyTask.STATE_TYPE.Finished)
        {
            return -1;
        }

        // When both ids are among these two, they are ordered by id.
        if (n1.ID == 1021 || n1.ID == 1022)
        {
            if (n2.ID == 1021 || n2.ID == 1022)
            {
                return n1.ID.CompareTo(n2.ID);
            }
        }

        if (n1.ID == 1021 || n1.ID == 1022)
        {
            return -1;
        }

        if (n2.ID == 1021 || n2.ID == 1022)
        {
            return 1;
        }

        if (n1.Count == 0 && n2.Count == 0)
        {
            return n1.ID.CompareTo(n2.ID);
        }

        // The progress ratio divides each task's count by the target count that DailyActiveMng
        // holds for its id.
        DailyActiveMng.ActiveData a1 = DailyActiveMng.GetInstance().GetAcitiveData(n1.ID);
        DailyActiveMng.ActiveData a2 = DailyActiveMng.GetInstance().GetAcitiveData(n2.ID);

        // The arguments are swapped to get a descending order. For example, n1 at 3/5 = 0.6 and n2
        // at 1/2 = 0.5 give 0.5.CompareTo(0.6) < 0, so n1 comes first.
        return ((float)n2.Count / a2.Count).CompareTo((float)n1.Count / a1.Count);
    }

    public void RefreshActiveList()
    {
        foreach (GameObject activeItem in m_ActiveItemList)
        {
            NGUITools.Destroy(activeItem);
        }

        m_ActiveItemList.Clear();


        // Stays true only if every task's state is at or past Reward in enum order; an empty task
        // list leaves it true.
        bool activeAllFinish = true;
        List<DailyActiveMng.DailyTask> list = new List<DailyActiveMng.DailyTask>();
        foreach (DailyActiveMng.DailyTask dt in DailyActiveMng.GetInstance().m_MyActives.Values)
        {
            list.Add(dt);

            if (dt.State < DailyActiveMng.DailyTask.STATE_TYPE.Reward)
            {
                activeAllFinish = false;
            }
        }

        // Tasks are copied out of the dictionary so they can be sorted with ActiveCompare before
        // any rows are made.
        list.Sort(ActiveCompare);


        GameObject grid = transform.FindChild("PanelActive").FindChild("PanelItems").FindChild("Grid").gameObject;
        foreach (DailyActiveMng.DailyTask dt in list)
        {
            GameObject item = NGUITools.AddChild(grid, dailyActiveItem);
            item.GetComponent<DailyActiveItem>().SetAchieveItem(dt);

            m_ActiveItemList.Add(item);
        }
        grid.GetComponent<UIGrid>().repositionNow = true;

        ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("Scroll_Base").GetComponent<UIScrollBar>().scrollValue = 0;

        // The all-finish button is disabled when no task is left below Reward.
        ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("Button_All").gameObject.GetComponent<UIButton>().isEnabled = !activeAllFinish;
        // Players whose VIP level is below the configured DailyActiveFinishDirt value have the
        // all-finish button hidden entirely.
        if (VipMng.GetInstance().GetVIPLevel() < GlobalConfig.getInt("DailyActiveFinishDirt"))
        {
            ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("Button_All").gameObject.SetActive(false);
        }
    }

    public void RefreshActiveReward()
    {
        Transform Content = transform.FindChild("PanelActive");
        Content.FindChild("ActiveStatus").FindChild("Total").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(DailyActiveMng.GetInstance().ActiveValue, "/", DailyActiveMng.GetInstance().MaxActiveValue);
        // The slider fraction is ActiveValue / 100, not ActiveValue / MaxActiveValue; for example,
        // 45 gives 0.45.
        Content.FindChild("ActiveStatus").FindChild("Slider_Active").GetComponent<UISlider>().sliderValue = DailyActiveMng.GetInstance().ActiveValue / 100f;

        ArrayList rewards = DailyActiveMng.GetInstance().m_MyRewards;
        for (int i = 0; i < rewards.Count; i++)
        {
            // Rewards beyond the three buttons are ignored, and the popup redraw below is then
            // skipped too.
            if (i >= RewardButton.Length)
            {
                return;
            }

            DailyActiveMng.DailyTaskReward.STATE_TYPE state = ((DailyActiveMng.DailyTaskReward)rewards[i]).State;

            if (state == DailyActiveMng.DailyTaskReward.STATE_TYPE.Finished)
            {
                // Sprite numbers are odd: i = 0, 1, 2 gives 01, 03, 05. Finished adds "_light",
                // Reward adds "_open", and any other state uses the plain sprite.
                RewardButton[i].FindChild("Background").GetComponent<UISprite>().spriteName = string.Format("achievement_box_0{0}_light", i * 2 + 1);
            }
            else if (state == DailyActiveMng.DailyTaskReward.STATE_TYPE.Reward)
            {
                RewardButton[i].FindChild("Background").GetComponent<UISprite>().spriteName = string.Format("achievement_box_0{0}_open", i * 2 + 1);
            }
            else
            {
                RewardButton[i].FindChild("Background").GetComponent<UISprite>().spriteName = string.Format("achievement_box_0{0}", i * 2 + 1);
            }
        }

        // An open popup is redrawn for the same reward so that its button reflects the new state.
        if (Content.FindChild("RewardPanel").gameObject.active)
        {
            ShowActiveReward(m_CurActiveReward);
        }
    }

    private void ShowActiveReward(int idx)
    {
        DailyActiveMng.RewardXML RXML;
        // Reward idx is looked up under key idx + 22000; for example, idx 1 reads 22001. If no
        // entry is found, the method returns before m_CurActiveReward changes.
        DailyActiveMng.GetInstance().m_RewardXMLDict.TryGetValue(idx + 22000, out RXML);
        if (RXML == null)
        {
            return;
        }

        m_CurActiveReward = idx;

        Transform Content = ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("RewardPanel");
        Transform Panel = Content.FindChild("PanelItem");

        Content.gameObject.SetActive(true);
        Content.FindChild("LabelTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6009, RXML.Active.ToString());
        Content.FindChild("RewardDesc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6008);
        Content.FindChild("ButtonPanel").FindChild("ButtonOK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2018);
        Content.FindChild("ButtonPanel").FindChild("ButtonOK").gameObject.SetActive(false);
        Content.FindChild("RewardDesc").gameObject.SetActive(false);
        Content.FindChild("ButtonPanel").FindChild("EndSprite").gameObject.SetActive(false);

        ArrayList rewards = DailyActiveMng.GetInstance().m_MyRewards;
        // rewards is 0-based while idx starts at 1, so idx must not exceed the reward count.
        DailyActiveMng.DailyTaskReward.STATE_TYPE state = ((DailyActiveMng.DailyTaskReward)rewards[idx - 1]).State;

        // Finished shows the OK button, Reward shows the end sprite, and any other state shows the
        // description text.
        if (state == DailyActiveMng.DailyTaskReward.STATE_TYPE.Finished)
        {
            Content.FindChild("ButtonPanel").FindChild("ButtonOK").gameObject.SetActive(true);
        }
        else if (state == DailyActiveMng.DailyTaskReward.STATE_TYPE.Reward)
        {
            Content.FindChild("ButtonPanel").FindChild("EndSprite").gameObject.SetActive(true);
        }
        else
        {
            Content.FindChild("RewardDesc").gameObject.SetActive(true);
        }

        // All six slots are switched on first, so a slot hidden by an earlier, shorter reward can
        // be reused.
        for (int i = 1; i <= 6; i++)
        {
            Panel.FindChild("ItemLabel" + i.ToString()).gameObject.SetActive(true);
            Panel.FindChild("ItemSprite" + i.ToString()).gameObject.SetActive(true);
            Panel.FindChild("Panel" + i.ToString()).gameObject.SetActive(true);
        }


        // Slots fill in order: items, then gold, food and crystal, each only when above zero. The
        // total must not exceed six.
        int iCount = 1;

        foreach (KeyValuePair<int, int> it in RXML.GetItems())
        {
            GameObject nameLabel = Panel.FindChild("ItemLabel" + iCount.ToString()).gameObject;
            GameObject imgSprite = Panel.FindChild("ItemSprite" + iCount.ToString()).gameObject;
            Transform countPanel = Panel.FindChild("Panel" + iCount.ToString());

            nameLabel.GetComponent<UILabel>().text = Util.NewLine(ShopTable.GetInstance().GetItemName(it.Key), '(');
            imgSprite.GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(it.Key);
            imgSprite.GetComponent<UISprite>().MakePixelPerfect();
            // A quantity of 1 shows no count badge.
            if (it.Value > 1)
            {
                countPanel.FindChild("Label").GetComponent<UILabel>().text = it.Value.ToString();
                countPanel.gameObject.SetActive(true);
            }
            else
            {
                countPanel.gameObject.SetActive(false);
            }

            iCount++;
        }

        if (RXML.Gold > 0)
        {
            GameObject imgSprite = Panel.FindChild("ItemSprite" + iCount.ToString()).gameObject;
            imgSprite.GetComponent<UISprite>().spriteName = "icon_gold";
            imgSprite.GetComponent<UISprite>().MakePixelPerfect();

            Panel.FindChild("ItemLabel" + iCount.ToString()).GetComponent<UILabel>().text = RXML.Gold.ToString();
            // Currency slots show their amount in the name label, so the count panel is hidden.
            Panel.FindChild("Panel" + iCount.ToString()).gameObject.SetActive(false);
            iCount++;
        }

        if (RXML.Food > 0)
        {
            GameObject imgSprite = Panel.FindChild("ItemSprite" + iCount.ToString()).gameObject;
            imgSprite.GetComponent<UISprite>().spriteName = "icon_food";
            imgSprite.GetComponent<UISprite>().MakePixelPerfect();

            Panel.FindChild("ItemLabel" + iCount.ToString()).GetComponent<UILabel>().text = RXML.Food.ToString();
            Panel.FindChild("Panel" + iCount.ToString()).gameObject.SetActive(false);
            iCount++;
        }

        if (RXML.Crystal > 0)
        {
            GameObject imgSprite = Panel.FindChild("ItemSprite" + iCount.ToString()).GetComponent<UISprite>().gameObject;
            imgSprite.GetComponent<UISprite>().spriteName = "icon_crystal";
            imgSprite.GetComponent<UISprite>().MakePixelPerfect();

            Panel.FindChild("ItemLabel" + iCount.ToString()).GetComponent<UILabel>().text = RXML.Crystal.ToString();
            Panel.FindChild("Panel" + iCount.ToString()).gameObject.SetActive(false);
            iCount++;
        }

        // For example, two items plus gold fill slots 1–3, and this loop hides slots 4–6.
        for (int i = iCount; i <= 6; i++)
        {
            Panel.FindChild("ItemLabel" + i.ToString()).gameObject.SetActive(false);
            Panel.FindChild("ItemSprite" + i.ToString()).gameObject.SetActive(false);
            Panel.FindChild("Panel" + i.ToString()).gameObject.SetActive(false);
        }

    }

    private void HideReward()
    {
        ChildPanel[(int)TopTabType.TAB_ACTIVE].FindChild("RewardPanel").gameObject.SetActive(false);
    }

    private void OnGetReward()
    {
        if (m_CurActiveReward <= 0)
        {
            return;
        }

        // The reward sent is the entry at m_CurActiveReward - 1, the one shown in the last popup.
        DailyActiveMng.DailyTaskReward rewardData = (DailyActiveMng.DailyTaskReward)DailyActiveMng.GetInstance().m_MyRewards[m_CurActiveReward - 1];

        CS_DAILY_ACTIVE_REWARD packet = new CS_DAILY_ACTIVE_REWARD(rewardData.ID);

        ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_DAILY_ACTIVE_REWARD" });
    }
}
