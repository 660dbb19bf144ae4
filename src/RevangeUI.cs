/*
 * Lists revenge entries received as server data and sends a revenge request for a chosen one.
 * InitControls must run first: it points the close button at this panel, finds the grid and sets
 * the title. SetRevange clears the grid and m_SlotList, parses each Hashtable into a RevangeInfo
 * and adds one m_RevangeItem row per entry, named by its RKey. RunRevange maps an RKey back to its
 * key and sends CS_GO_REVENGE, and SetExplain turns the result string into a message box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RevangeUI : MonoBehaviour {

	private Transform m_grid;
    public GameObject m_RevangeItem;

    /// <summary>
    /// Holds the parsed entries in row order; FindKey reads it to turn a row's RKey into its key.
    /// </summary>
    private List<RevangeInfo> m_SlotList = new List<RevangeInfo>();
    private struct RevangeInfo
    {
        public string name;
        public int RKey;
        public int key;
        public int level;
        public long time;
        public int loseGold;
        public int loseFood;
        public int losePoint;
        public bool succ;
        public bool revanged;
    }

	void Awake ()
	{
		
	}
	
	void Start ()
	{
	}

	public void InitControls()
	{
		// The button's own GameObject gets this panel's GameObject as its message target, so the
		// close click is sent here.
		GameObject btn = transform.FindChild("Button-CLOSE").GetComponent<UIButtonMessage>().gameObject;
		btn.GetComponent<UIButtonMessage>().target = gameObject;
	    m_grid = this.transform.FindChild("PanelCategory").transform.FindChild("PanelItems").FindChild("Grid");
		transform.FindChild("Label-Name").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1215);
	}

	public void SetRevange(ArrayList array)
	{
		this.transform.FindChild("Label-Explain").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1216);
        // ClearSlot uses m_grid, so calling SetRevange before InitControls throws
        // NullReferenceException.
        ClearSlot();
        AddRevangeList(array);
        SetRevangeList();
		
		transform.FindChild("Label-Rp").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.RP);
	}

	private void AddRevangeList(ArrayList array)
    {
        // Each element must be a Hashtable with all ten keys. A missing key makes ToString throw
        // on null, and a badly formatted value makes Parse throw. Either way the loop stops with
        // the earlier entries already added.
        foreach (Hashtable etlist in array)
        {
            RevangeInfo inpo;
            inpo = new RevangeInfo();
            inpo.name = etlist["NAME"].ToString();
            inpo.RKey = int.Parse(etlist["RKEY"].ToString());
            inpo.key = int.Parse(etlist["KEY"].ToString());
            inpo.level = int.Parse(etlist["LV"].ToString());
            inpo.time = long.Parse(etlist["TIME"].ToString());
            inpo.loseGold = int.Parse(etlist["GOLD"].ToString());
            inpo.loseFood = int.Parse(etlist["FOOD"].ToString());
            inpo.losePoint = int.Parse(etlist["RP"].ToString());
            inpo.succ = bool.Parse(etlist["SUCC"].ToString());
            inpo.revanged = bool.Parse(etlist["REVENGE"].ToString());
            m_SlotList.Add(inpo);
        }
    }

    public void ClearSlot()
    {
        // Destroy takes effect only at the end of the frame, so the old rows are still children
        // when the new ones are added.
        foreach (Transform child in m_grid)
        {
            Destroy(child.gameObject);
        }
        m_SlotList.Clear();
    }

    private void SetRevangeList()
    {
        foreach (RevangeInfo inpo in m_SlotList)
        {
            Transform prefab = NGUITools.AddChild(m_grid.gameObject, m_RevangeItem).transform;
            SetRevangeSlot(prefab, inpo);
        }
        m_grid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void SetRevangeSlot(Transform prefab, RevangeInfo inpo)
    {
        prefab.name = inpo.RKey.ToString();
        // SumString builds the name label from the name, three spaces, the colour tag [00D7FF],
        // "Lv." and the level.
        string explainLv = StringMng.GetInstance().SumString("[00D7FF]", "Lv.");
        explainLv = StringMng.GetInstance().SumString(explainLv, inpo.level);
        string exPlain = StringMng.GetInstance().SumString(inpo.name, "   ");
        exPlain = StringMng.GetInstance().SumString(exPlain, explainLv);
        prefab.FindChild("Label_Name").GetComponentInChildren<UILabel>().text = exPlain;
        // A zero loss shows as "0", and any other amount gets "-" joined in front of its formatted
        // value.
        if (inpo.loseGold == 0)
        {
            prefab.FindChild("Label_LostGold").GetComponentInChildren<UILabel>().text = inpo.loseGold.ToString();
        }
        else
        {
            prefab.FindChild("Label_LostGold").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("-", Util.GetInstance().GetNumberFormat(inpo.loseGold));
        }
        if (inpo.loseFood == 0)
        {
            prefab.FindChild("Label_LostFood").GetComponentInChildren<UILabel>().text = inpo.loseFood.ToString();
        }
        else
        {
            prefab.FindChild("Label_LostFood").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("-", Util.GetInstance().GetNumberFormat(inpo.loseFood));
        }

        // TIME is read as DateTime ticks and compared with local now. The label shows whole days
        // plus the 0–23 hour and 0–59 minute parts, so a gap of 27 hours 5 minutes shows as "1d 3h
        // 5m ago".
        DateTime postDt = new DateTime(inpo.time);
        TimeSpan timeDiff = DateTime.Now - postDt;
        prefab.FindChild("Label_Ago").GetComponent<UILabel>().text = timeDiff.Days.ToString() + "d " + timeDiff.Hours.ToString() + "h " + timeDiff.Minutes + "m ago";
        // When succ is false, the RP shows with a yellow "+" prefix and text 1217; otherwise it
        // shows the plain number and text 1218.
        if (!inpo.succ)
        {
            prefab.FindChild("Label_LostRP").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("[ffff00]+", inpo.losePoint);
            prefab.FindChild("Label_Succ").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1217);
        }
        else
        {
            prefab.FindChild("Label_LostRP").GetComponentInChildren<UILabel>().text = inpo.losePoint.ToString();
            prefab.FindChild("Label_Succ").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1218);
        }
        // Already-revanged entries lose the button's collider, so the button can't be clicked, and
        // get caption 1327 instead of 1055.
        prefab.FindChild("Button").GetComponent<BoxCollider>().enabled = !inpo.revanged;
        prefab.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = inpo.revanged ? StringMng.GetInstance().Get(1327) : StringMng.GetInstance().Get(1055);
    }

    public void RunRevange(int RKey)
    {
        // FindKey returns -1 for an unknown RKey, and the packet is still sent with it.
        CS_GO_REVENGE pakcet = new CS_GO_REVENGE(RKey, FindKey(RKey));
        ConnectMng.GetInstance().SendPacket(pakcet, new string[] { "SC_GO_REVENGE" });
    }

    public int FindKey(int RKey)
    {
        // With duplicate RKey values, the first matching entry wins.
        foreach (RevangeInfo item in m_SlotList)
        {
            if (item.RKey == RKey)
            {
                return item.key;
            }
        }
        Debug.LogError("RevangeUI.FindeRKey key Error");
        return -1;
    }

    public void SetExplain(int key, string str)
    {
        // Only these exact spellings match. "Already", "LogIn" and "SHIELD" each show their own
        // message, passing UIMng.SELF's GameObject and "ShowInvasion". Any other string is logged,
        // and a null str throws NullReferenceException.
        if (str.CompareTo("Succ") == 0)
        {
            HidePanel();
        }
        else if (str.CompareTo("Already") == 0)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1219), UIMng.SELF.gameObject, "ShowInvasion");
        }
        else if (str.CompareTo("LogIn") == 0)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1220), UIMng.SELF.gameObject, "ShowInvasion");
        }
        else if (str.CompareTo("SHIELD") == 0)
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1628), UIMng.SELF.gameObject, "ShowInvasion");
        }
        else
        {
            Debug.LogError("RevangeUI.SetExplain Error" + str);
        }
    }

    public void HidePanel()
    {
    }
}
