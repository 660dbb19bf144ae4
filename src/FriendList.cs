/*
 * Drives a friend list screen. It sends a request for the friend list; when SetFriendList receives
 * the entries, it fills a dictionary by key and an ordered key list, then initializes a draggable
 * panel whose callback SetGridData draws row i from the i-th key. The selected friend key m_curKey
 * is shared by the settings panel, the kick confirmation and the info button. Kick, info and
 * greeting requests go out as packets, while SetKick and HelloEnd apply results to the lists and
 * rows. InitControl must run before SetData, since it resolves the transforms the other methods
 * use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendList : MonoBehaviour
{
    /// <summary>
    /// Keys in display order; a panel row index maps through this list to an entry in m_FriendList.
    /// </summary>
    private List<int> m_IndexList = new List<int>();
    private string m_LastSort;
    /// <summary>
    /// Three localized sort labels; a label's position is the index saved in PlayerPrefs and
    /// decides which sort runs.
    /// </summary>
    private string[] strSortName = new string[3];
    private Transform m_SortMenu;
    /// <summary>
    /// Key the settings panel and kick confirmation act on. OnKick and OnSetting set it;
    /// OnKickButton, OnInfoButton and SendKick read it.
    /// </summary>
    private int m_curKey = 0;
    private UIDraggablePanel2 m_DragScript;
    private GameObject m_DragPanel;
    private Transform m_PanelSetting;
    private GameObject m_noTipsObj;
    private Dictionary<int, SocialMng.FriendData> m_FriendList = new Dictionary<int, SocialMng.FriendData>();

    private void ShowNoItemTips(bool bShow)
    {
        if (false == bShow)
        {
            if (m_noTipsObj != null)
            {
                m_noTipsObj.SetActive(false);
            }
        }
        else if (bShow)
        {
            // The tips object is created on the first request to show it and reused after that.
            if (m_noTipsObj == null)
            {
                m_noTipsObj = UIMng.SELF.AddNoItemTips(gameObject, StringMng.GetInstance().Get(1402));
            }
            m_noTipsObj.SetActive(true);
        }
    }
    public void InitControl()
    {
        m_SortMenu = transform.FindChild("PanelTop").FindChild("Button_Combo");

        m_DragPanel = transform.FindChild("PanelItems").gameObject;
        m_DragScript = m_DragPanel.GetComponent<UIDraggablePanel2>();
        m_PanelSetting = transform.FindChild("PanelSetting");

        m_PanelSetting.FindChild("Button_Info").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2154);
        m_PanelSetting.FindChild("Button_Kick").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1291);
        m_PanelSetting.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2153);

        HideSetting();
    }

    public void SetData()
    {
        // Only the request is sent here. Rows are filled when SetFriendList is called, and the
        // no-item tips stay hidden until then.
        CS_ALL_FRIENDSLIST c2s = new CS_ALL_FRIENDSLIST();
        ConnectMng.GetInstance().SendPacket(c2s, new string[] { "SC_ALL_FRIENDSLIST" });

        SetFriendCount();
        InitSortMenu();
        ShowNoItemTips(false);
    }

    public void SetFriendList(List<KeyValuePair<int, SocialMng.FriendData>> list)
    {
        // Dictionary.Add throws on a key that is already present, so both lists are emptied before
        // refilling.
        ClearList();
        foreach (KeyValuePair<int, SocialMng.FriendData> item in list)
        {
            m_FriendList.Add(item.Key, item.Value);
            m_IndexList.Add(item.Key);
        }
        m_DragScript.Init(m_IndexList.Count, SetGridData);
        // Scrolls back to the top so a new list does not open at the old offset.
        transform.FindChild("Scroll Bar").GetComponent<UIScrollBar>().scrollValue = 0f;
        ShowNoItemTips(m_FriendList.Count == 0);
    }

    void SetGridData(UIListItem item, int index)
    {
        bool isNew = false;
        // Only day and month are compared. On 5 March, a friend dated the 5th of March in any year
        // counts as not new.
        if (m_FriendList[m_IndexList[index]].Day == DateTime.Now.Day
            && m_FriendList[m_IndexList[index]].Month == DateTime.Now.Month)
        {
            isNew = false;
        }
        else
        {
            isNew = true;
        }
        // The key, as a string, is passed as the row's first value.
        item.Target.GetComponent<FriendItemData>().SetPrefabData(m_IndexList[index].ToString(),
            isNew,
            StringMng.GetInstance().SumString("Lv", m_FriendList[m_IndexList[index]].Level),
            m_FriendList[m_IndexList[index]].Name,
            m_FriendList[m_IndexList[index]].hTable,
            m_FriendList[m_IndexList[index]].strLogoutTime,
            m_FriendList[m_IndexList[index]].isLogin);
    }

    void ClearList()
    {
        m_FriendList.Clear();
        m_IndexList.Clear();
        m_DragScript.RemoveAll();

        Util.GetInstance().Optimization();
    }

    public void OnKick(int key)
    {
        if (m_FriendList.ContainsKey(key))
        {
            m_curKey = key;
            // Passes this object and the method name SendKick. m_curKey is set first because
            // SendKick reads it.
            MsgBoxMng.GetInstance().ShowMessageBoxYesNo(
                    gameObject, "SendKick", "", StringMng.GetInstance().Get(1301));
        }
        else
        {
            Debug.LogError("FriendList.OnKick Not Found Key : " + key);
        }
    }

    public void OnSetting(int key)
    {
        if (m_FriendList.ContainsKey(key))
        {
            m_curKey = key;
            ShowSetting();
        }
        else
        {
            Debug.LogError("FriendList.OnKick Not Found Key : " + key);
        }
    }

    public void ShowSetting()
    {
        m_PanelSetting.gameObject.SetActive(true);
    }

    public void HideSetting()
    {
        m_PanelSetting.gameObject.SetActive(false);
    }

    public void OnKickButton()
    {
        // Reuses the confirmation path with the key chosen through OnSetting.
        OnKick(m_curKey);
    }

    public void OnInfoButton()
    {
        if (m_FriendList.ContainsKey(m_curKey))
        {
            // Shows details from the local hTable. OnInfo instead sends a request using the hero
            // handle.
            UIMng.SELF.ShowHeroDetail(m_FriendList[m_curKey].hTable, true);
            HideSetting();
        }
    }

    void SendKick()
    {
        // Only sends the request; the local lists change when SetKick is called with the key.
        CS_KICK_FRIEND c2s = new CS_KICK_FRIEND(m_curKey);
        ConnectMng.GetInstance().SendPacket(c2s, new string[] { "SC_KICK_FRIEND" });
        HideSetting();
    }

    public void SetKick(int key)
    {
        if (m_FriendList.ContainsKey(key))
        {
            m_FriendList.Remove(key);
            // Removes the key from the ordered list and re-initializes the panel with the new
            // count. For example, keys [7,3,9] with 3 kicked become [7,9] and Init(2). If the list
            // empties, rows are cleared and the tips are shown.
            for (int i = 0; i < m_IndexList.Count; ++i)
            {
                if (m_IndexList[i] == key)
                {
                    m_IndexList.RemoveAt(i);
                    if (m_IndexList.Count == 0)
                    {
                        m_DragScript.RemoveAll();
                        ShowNoItemTips(true);
                        return;
                    }
                    m_DragScript.Init(m_IndexList.Count, SetGridData);
                }
            }
        }
        else
        {
            Debug.LogError("FriendList.SetKick Not Found Key : " + key);
        }
        // Reached when entries remain or the key was unknown; the tips are shown only if the
        // dictionary is empty.
        ShowNoItemTips(m_FriendList.Count == 0);
    }

    public void OnInfo(int key)
    {
        // Checks SocialMng's list rather than the local m_FriendList. A zero HeroHandle stops here
        // with a message box and no request.
        Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetFriendList();
        if (list.ContainsKey(key))
        {
            if (list[key].HeroHandle == 0)
            {
                MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1300));
                return;
            }
            CS_FRIENDHERO c2s = new CS_FRIENDHERO(list[key].HeroHandle);
            ConnectMng.GetInstance().SendPacket(c2s, new string[] { "SC_FRIENDHERO" });
            HideSetting();
        }
        else
        {
            Debug.LogError("FriendList.OnInfo Not Found Key : " + key);
        }
    }

    public void OnHello(int key)
    {
        // Validates against SocialMng's list before sending the greeting for this key.
        Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetFriendList();
        if (list.ContainsKey(key))
        {
            CS_BPSENDFRIEND c2s = new CS_BPSENDFRIEND(key);
            ConnectMng.GetInstance().SendPacket(c2s, new string[] { "SC_BPSENDFRIEND" });
        }
        else
        {
            Debug.LogError("FriendList.OnHello Not Found Key : " + key);
        }
    }

    public void RefreshAllData()
    {
        // Redraws every row in place without changing the row count.
        for (int i = 0; i < m_IndexList.Count; ++i)
        {
            m_DragScript.RefreshData(i);
        }
    }

    public void HelloEnd(int key, int optCode)
    {
        // optCode 0 shows text 1778 with the friend's name and redraws that friend's row. Code 1
        // returns silently, -1 shows text 28100, and any other code is appended to text 6316; for
        // example, 5 gives text 6316 followed by "5".
        bool isBack = (0 == optCode);
        if (isBack)
        {
            if (m_FriendList.ContainsKey(key))
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1778, SocialMng.GetInstance().GetFriendName(key)));
                for (int i = 0; i < m_IndexList.Count; ++i)
                {
                    if (m_IndexList[i] == key)
                    {
                        m_DragScript.RefreshData(i);
                    }
                }
            }
            else
            {
                Debug.LogError(">>>FriendList.HelloEnd not found key = " + key);
                return;
            }
        }
        else
        {
            if (1 == optCode)
            {
                return;
            }
            if (-1 == optCode)
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28100));
            }
            else
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6316) + optCode);
            }
        }
    }

    public void SetFriendCount()
    {
        int friendCount = SocialMng.GetInstance().GetFriendList().Count;
        int senderCount = 0;
        int serchCount = 0;
        // The sender and search counts are fixed at zero, so cur equals the friend count. With 12
        // friends, a friend amount of 25 and a VIP count of 5, the label reads "12/30".
        int cur = friendCount + senderCount + serchCount;
        int max = PlayerData.CURRENTPLAYER.GetFriendAmount() + VipMng.GetInstance().GetVipFriendCount();

        transform.FindChild("PanelTop").FindChild("Button_Count").FindChild("Label").GetComponent<UILabel>().text
            = StringMng.GetInstance().SumString(cur.ToString(), "/", max.ToString());
    }

    private void InitSortMenu()
    {
        strSortName[0] = StringMng.GetInstance().Get(2129);
        strSortName[1] = StringMng.GetInstance().Get(1315);
        strSortName[2] = StringMng.GetInstance().Get(1316);

        // Items are cleared before adding, so calling SetData again does not duplicate the labels.
        m_SortMenu.GetComponentInChildren<UIPopupList>().items.Clear();
        for (int i = 0; i < strSortName.GetLength(0); i++)
        {
            m_SortMenu.GetComponentInChildren<UIPopupList>().items.Add(strSortName[i]);
        }
        LoadSortState();
    }

    private void LoadSortState()
    {
        // Defaults to 0 when nothing is saved. The stored value indexes strSortName directly, so
        // it must be 0 to 2.
        int mInx = 0;
        if (PlayerPrefs.HasKey("TOO_FRIEND_SORT"))
        {
            mInx = PlayerPrefs.GetInt("TOO_FRIEND_SORT");
        }

        m_SortMenu.GetComponentInChildren<UIPopupList>().selection = strSortName[mInx];
        m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text = strSortName[mInx];
    }

    public void SaveSortState()
    {
        // Maps the shown label back to its index; a label that matches none is saved as 0.
        string sortString = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
        int select = 0;
        for (int i = 0; i < strSortName.Length; ++i)
        {
            if (strSortName[i].CompareTo(sortString) == 0)
            {
                select = i;
                break;
            }
        }

        PlayerPrefs.SetInt("TOO_FRIEND_SORT", select);
    }

    public void OnSelectionChange()
    {
        string sortString = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
        // Picking the same label again does nothing, because m_LastSort holds the label last acted
        // on.
        if (sortString == m_LastSort)
            return;

        m_LastSort = sortString;

        // Sorting only reorders SocialMng's data and does not redraw rows here. An unmatched label
        // falls back to the power sort.
        if (strSortName[0].CompareTo(sortString) == 0)
        {
            SocialMng.GetInstance().SortPowerDescend();
        }
        else if (strSortName[1].CompareTo(sortString) == 0)
        {
            SocialMng.GetInstance().SortNameDescend();
        }
        else if (strSortName[2].CompareTo(sortString) == 0)
        {
            SocialMng.GetInstance().SortLevelDescend();
        }
        else
        {
            SocialMng.GetInstance().SortPowerDescend();
        }
    }
}
