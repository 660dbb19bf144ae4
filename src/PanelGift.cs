/*
 * Keeps the gift-box list in a scrolling list that creates rows on demand. InitControl first finds
 * the scroll panel and grid, then either asks the server for the list or builds it from what
 * GiftTable already holds. AddGiftList moves GiftTable's pending entries into m_GiftList, skips
 * duplicates, sorts newest first and saves the keys to PlayerPrefs. The list panel then calls
 * SetData for each visible row. RemoveItem and RemoveAllGift shrink the list and rebuild the view,
 * and the empty-list tip and the claim-all button follow the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PanelGift : GeneralBehaviour
{
    /// <summary>
    /// One gift row. itemID is looked up from giftID, and a gift whose itemID comes back as -1 is
    /// never added.
    /// </summary>
    private class GiftData
    {
        public int        giftKey;
        public int        giftID;
        public int        itemID;
        public int        itemCount;
        public long       lMakeTime;
        public string     strMail;
        public string     strFrom;
        public string     strName;
    }

    private Transform mTrans;

    private UIDraggablePanel2 m_DragScript = null;
    private UIGrid m_Grid = null;
    private GameObject ListBackGround = null;

    private List<GiftData>     m_GiftList   = new List<GiftData>();

    private GameObject m_noTipsObj = null;

	void Awake()
	{
		mTrans = transform;
	}

    /// <summary>
    /// Must run before AddGiftList, RemoveItem or RemoveAllGift, because it assigns m_DragScript.
    /// When request is true, the list arrives through the SC_GIFTBOX_LIST reply; when false, the
    /// rows are built at once from GiftTable.
    /// </summary>
    public void InitControl(bool request = true)
    {
        m_DragScript = transform.FindChild("PanelItems").GetComponent<UIDraggablePanel2>();
        m_Grid = m_DragScript.transform.FindChild("Grid").GetComponent<UIGrid>();

        ListBackGround = transform.FindChild("BackGround").gameObject;
        transform.FindChild("Button_All").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1978);

        if (request)
        {
            CS_GIFTBOX_LIST csPacket = new CS_GIFTBOX_LIST();
            ConnectMng.GetInstance().SendPacket(csPacket, new string[] { "SC_GIFTBOX_LIST" });
        }
        else
        {
            AddGiftList();
        }

        // Scrolls back to the top on every open.
        transform.FindChild("Scroll Bar").GetComponent<UIScrollBar>().scrollValue = 0f;
    }

    /// <summary>
    /// m_GiftList is not cleared here, so repeated calls add to the existing rows, and keys already
    /// present are skipped. When GiftTable has nothing pending, the list keeps its rows and is
    /// still rebound.
    /// </summary>
    public void AddGiftList()
    {
        List<GiftTable.GetGiftBox> getGiftList = GiftTable.GetInstance().GetGiftList();
        if (getGiftList.Count > 0)
        {
            m_DragScript.RemoveAll();

            foreach (GiftTable.GetGiftBox giftBox in getGiftList)
            {
                AddGiftBox(giftBox.key, giftBox.strFrom, giftBox.giftID, giftBox.strMail, giftBox.lMakeTime);
            }

            // Sorts in descending order of make time. For example, times 100, 300 and 200 become
            // 300, 200, 100.
            m_GiftList.Sort(delegate(GiftData n1, GiftData n2) { return n2.lMakeTime.CompareTo(n1.lMakeTime); });
            // Clears GiftTable's pending list after it is used, so the next call adds only entries
            // that arrive later.
            GiftTable.GetInstance().RemoveGetGiftList();
            SaveBoxList();
        }

        SetNoImage();
        m_DragScript.Init(m_GiftList.Count, SetData);
    }

    /// <summary>
    /// Creates the tip object the first time it is needed, then only shows or hides it.
    /// </summary>
    private void ShowNoItemTips(bool bShow)
    {
        if(bShow == false)
        {
            if (m_noTipsObj != null)
                m_noTipsObj.SetActive(false);
            return;
        }
        else if(bShow == true)
        {
            if (m_noTipsObj == null)
                m_noTipsObj = UIMng.SELF.AddNoItemTips(this.gameObject, StringMng.GetInstance().Get(2097));

            m_noTipsObj.SetActive(true);
        }
    }

    private void SetNoImage()
    {
        bool bShow = m_GiftList.Count > 0;
        ShowNoItemTips(!bShow);
        // The claim-all button is visible only while at least one gift is listed.
        transform.FindChild("Button_All").gameObject.SetActive(bShow);
    }

    private void AddGiftBox(int _GiftKey, string _From, int _nItemId, string _Mail, long mTime)
    {
        GiftData giftData = new GiftData();
        giftData.lMakeTime = mTime;
        giftData.giftKey = _GiftKey;
        giftData.strFrom = _From;
        giftData.giftID = _nItemId;
        giftData.strMail = _Mail;
        giftData.itemID = GiftTable.GetInstance().GetItemID(giftData.giftID);
        // The function returns before the count and name lookups and before the duplicate check,
        // so an unknown gift costs no further table calls.
        if (giftData.itemID == -1)
        {
            return;
        }

        giftData.itemCount = GiftTable.GetInstance().GetItemCount(giftData.giftID);
        giftData.strName = ShopTable.GetInstance().GetItemName(giftData.itemID);

        // A linear scan by giftKey keeps a gift from appearing twice when the same entry is
        // delivered again.
        for (int i = 0; i < m_GiftList.Count; i++)
        {
            if (m_GiftList[i].giftKey == giftData.giftKey)
                return;
        }

        m_GiftList.Add(giftData);
    }

    /// <summary>
    /// Called by the list panel with the row index into m_GiftList. The sender shows as "From"
    /// alone when the mail is empty or equal to the sender, and otherwise as "From(Mail)". The
    /// title reads "Name x Count".
    /// </summary>
    public void SetData(UIListItem item, int index)
    {
        string from;
        if (m_GiftList[index].strMail.Equals(string.Empty) || m_GiftList[index].strFrom.Equals(m_GiftList[index].strMail))
            from = m_GiftList[index].strFrom;
        else
            from = StringMng.GetInstance().SumString(m_GiftList[index].strFrom, "(", m_GiftList[index].strMail, ")");

        item.Target.GetComponent<InventorySlotData>().SetPrefabData(
            m_GiftList[index].giftKey.ToString(),
            StringMng.GetInstance().SumString(m_GiftList[index].strName, "x", m_GiftList[index].itemCount),
            from,
            StringMng.GetInstance().Get(1330),
            m_GiftList[index].itemID,
            m_GiftList[index].giftID
            );
    }

    /// <summary>
    /// Removes only the first entry with a matching key. The view is rebuilt on the next frame
    /// through InitDragList. The "new" badge is cleared whenever the list ends up empty, even when
    /// no key matched.
    /// </summary>
    public void RemoveItem(int giftKey)
    {
        for (int i = 0; i < m_GiftList.Count; i++)
        {
            if (m_GiftList[i].giftKey == giftKey)
            {
                m_GiftList.Remove(m_GiftList[i]);
                m_DragScript.RemoveAll();
                StartCoroutine("InitDragList");

                break;
            }
        }

        if (m_GiftList.Count == 0)
        {
            NewMng.SELF.SetNew(NewMng.Type.Gift, 0);
            NewMng.SELF.SetMenuNewImage();
        }
    }

    /// <summary>
    /// Waits one frame after the RemoveAll in RemoveItem, then rebinds the list to the new count
    /// and updates the empty tip.
    /// </summary>
    private IEnumerator InitDragList()
    {
        yield return null;

        m_DragScript.Init(m_GiftList.Count, SetData);
        SetNoImage();
    }

    /// <summary>
    /// Joins the keys with commas and no trailing comma. For example, keys 5, 9 and 2 give "5,9,2".
    /// </summary>
    private void SaveBoxList()
    {
        string giftKeys = string.Empty;

        int count = 0;
        foreach (GiftData giftData in m_GiftList)
        {
            if (m_GiftList.Count - 1 == count)
                giftKeys = StringMng.GetInstance().SumString(giftKeys, giftData.giftKey);
            else
                giftKeys = StringMng.GetInstance().SumString(giftKeys, giftData.giftKey, ',');

            ++count;
        }

        PlayerPrefs.SetString("TOO_NEW_GIFTLIST", giftKeys);
    }

    /// <summary>
    /// An empty list shows a message and sends no packet.
    /// </summary>
    private void OnGetAll()
    {
        if (m_GiftList.Count == 0)
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1320));
            return;
        }

        CS_GET_GIFTBOX_ALL csPacket = new CS_GET_GIFTBOX_ALL();
        ConnectMng.GetInstance().SendPacket(csPacket, new string[] { "SC_GET_GIFTBOX_ALL" });
    }

    /// <summary>
    /// Unlike RemoveItem, this rebinds in the same frame.
    /// </summary>
    public void RemoveAllGift()
    {
        m_GiftList.Clear();
        m_DragScript.RemoveAll();

        m_DragScript.Init(m_GiftList.Count, SetData);

        SetNoImage();
    }
}
