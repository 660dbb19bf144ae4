/*
 * Shows a two-tab leaderboard panel for PVP and PVE rankings, built with NGUI. Server rows come in
 * through SetData, which rebuilds that mode's rank dictionary. It then merges hero and reward
 * lists into the rows by rank and creates one table row per entry. SetMyData stores the player's
 * own rank, points and refresh countdown per mode. OnSelectPanel switches tabs, asks for fresh
 * data when the cached list is empty or stale, and updates the labels and the empty-list tip. The
 * selected mode is kept in a static field, so it carries over between panel instances until Clear
 * resets it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RankingUI : MonoBehaviour {

    // Data Structure
	private class Ranking
	{
		public int Rank;
		public int Point;
		public int Level;
		public int AS;
		public int AT;
		public int ItemID;
		public int ItemCount;
		public string Name = string.Empty;
		public HeroInfo heroinfo;

	};
	public enum RANK_TYPE
	{
		PVP,
		PVE,
		WORLD_RANK,
	};
    /// <summary>
    /// Static, so InitControl reopens whichever tab was last selected unless Clear has set it back
    /// to PVP.
    /// </summary>
    public static RANK_TYPE m_RankType = RANK_TYPE.PVP;
	
	/// <summary>
	/// Struct held as a field of the Ranking class, so writes such as data.heroinfo.handle change
	/// the stored row in place.
	/// </summary>
	private struct HeroInfo
	{
		public int handle;
		
		public int heroskill;
		public int playerskill;
		
		public int limit;
	}
	
	/// <summary>
	/// Number of tabs that LeftSelect and RightSelect step through; it matches the SelectRank0 and
	/// SelectRank1 handlers.
	/// </summary>
	const int MAX_RANK_SLOT = 2;

    private Transform mTrans = null;

    /// <summary>
    /// Minutes until the next refresh, set as 60 minus the server's value in SetMyData and compared
    /// against elapsed time in IsPVPUpdate.
    /// </summary>
    private int m_PVPLeftTime = 0;
    private int m_PVELeftTime= 0;
    private int m_MyPVPRank = 0;
    private int m_MyPVERank = 0;
	private int m_MyPVPRankPoint = 0;
	private int m_MyPVERankPoint = 0;

	// prefab
    public GameObject RankPrefab = null;
    public GameObject RankItemBigPrefab = null;
    public GameObject RankItemSmallPrefab = null;
	

    private GameObject m_TablePVP = null;
    private GameObject m_TablePVE= null;
	
	private Dictionary<int,Ranking> m_PVPRankList = new Dictionary<int, RankingUI.Ranking>();
    private Dictionary<int,Ranking> m_PVERankList= new Dictionary<int, RankingUI.Ranking>();
	/// <summary>
	/// Working alias pointed at either the PVP or PVE dictionary by whichever method runs next;
	/// each method reassigns it before use.
	/// </summary>
	private Dictionary<int,Ranking> m_RankList = null;
	
	private List<GameObject> m_PVPItems = new List<GameObject>();
	private List<GameObject> m_PVEItems = new List<GameObject>();
	
	/// <summary>
	/// Last hero and reward lists received, kept so OnSelectPanel can apply them again on a tab
	/// switch.
	/// </summary>
	private ArrayList m_HeroInfo = null;

	private ArrayList m_RewardInfo = null;
	
	/// <summary>
	/// Left at DateTime.MinValue until the first SetData, so IsPVPUpdate reports stale before any
	/// data arrives.
	/// </summary>
	private DateTime m_PVPUpdateTime;
    private DateTime m_PVEUpdateTime;
	
	/// <summary>
	/// Tab index used by the arrow buttons, clamped to 0..MAX_RANK_SLOT-1 and mapped onto RANK_TYPE
	/// values.
	/// </summary>
	private int nSelectRank = 0;
    private GameObject m_noTipsObj = null;

    private void Awake()
    {
        mTrans = transform;
         
        // Both tables are resolved once here, and SetData and OnSelectPanel toggle them without
        // searching again.
        m_TablePVP = transform.FindChild("PanelRankList").FindChild("PVP").FindChild("Table").gameObject;
        m_TablePVE= transform.FindChild("PanelRankList").FindChild("PVE").FindChild("Table").gameObject;
    }

    public void InitControl(RANK_TYPE type = RANK_TYPE.PVP)
	{
        transform.FindChild("Button_Share").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6207);
        // UIButtonMessage sends its function-name message to this target, which is how clicks
        // reach ClosePanel, SelectRank0, LeftSelect and the other handlers here.
        transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = this.gameObject;
		
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1354);
		transform.FindChild("PanelMyRanking").FindChild("ButtonRank1").GetComponent<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("PanelMyRanking").FindChild("ButtonRank0").GetComponent<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("PanelMyRanking").FindChild("ButtonLeft").GetComponent<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("PanelMyRanking").FindChild("ButtonRight").GetComponent<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("Button_Reward").GetComponent<UIButtonMessage>().target = this.gameObject;

		// Labels are blanked first because SetMyData may arrive later; OnSelectPanel then sets the
		// Select highlight that matches m_RankType.
		transform.FindChild("PanelMyRanking").FindChild("ButtonRank0").FindChild("Select").gameObject.SetActive(true);
		transform.FindChild("Label_Ranking").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PanelMyRanking").FindChild("Label_Ranking").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("PanelMyRanking").FindChild("Label_Point").GetComponent<UILabel>().text = string.Empty;
		
		OnSelectPanel(m_RankType);

        AdaptsChannel();
	}

    void AdaptsChannel()
    {
        if (ChannelMng.SELF.IsOpen(ChannelMng.FUNCTION.Share))
        {
            mTrans.FindChild("Button_Share").gameObject.SetActive(true);
        }
        else
        {
            mTrans.FindChild("Button_Share").gameObject.SetActive(false);
        }
    }

	void ShowReward()
	{
		MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(2092));
	}
	
	void SetMyInfo()
	{
		// Only the current mode's cached values are shown, so a SetMyData call for the other mode
		// is stored but not displayed until its tab is selected.
		Transform trans = transform.FindChild("PanelMyRanking");
		if(m_RankType == RANK_TYPE.PVP)
		{
			transform.FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1352, m_PVPLeftTime.ToString());
			trans.FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{StringMng.GetInstance().Get(1348), " ",  Util.GetInstance().GetNumberFormat(m_MyPVPRank)});
			trans.FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{StringMng.GetInstance().Get(1349), " ", this.m_MyPVPRankPoint.ToString()});
		}
		else
		{
			transform.FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1352, m_PVELeftTime.ToString());
			trans.FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{StringMng.GetInstance().Get(1348), " ",  Util.GetInstance().GetNumberFormat(m_MyPVERank)});
			trans.FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{StringMng.GetInstance().Get(1349), " ", this.m_MyPVERankPoint.ToString()});
		}
	}

    public bool IsPVPUpdate()
    {
        // Example: SetMyData with _updateTime 45 gives a left time of 15, so this turns true once
        // more than 15 minutes have passed since the last SetData for PVP.
        if ((DateTime.Now - m_PVPUpdateTime).TotalMinutes > m_PVPLeftTime)
        {
            return true;
        }

        return false;
    }

    public bool IsPVEUpdate()
    {
        if ((DateTime.Now - m_PVEUpdateTime).TotalMinutes > m_PVELeftTime)
        {
            return true;
        }

        return false;
    }

	//랭킹 서버 정보
	public void SetData(ArrayList rankInfo, ArrayList heroInfo, ArrayList rewardInfo, bool isPVP)
	{
		// Both tables are hidden and only the incoming mode's table is shown, so data for a mode
		// other than the selected tab also brings its table to the front.
		m_TablePVP.SetActive(false);
		m_TablePVE.SetActive(false);

        if (isPVP)
        {
            m_TablePVP.SetActive(true);
            m_PVPUpdateTime = DateTime.Now;
            m_PVPRankList.Clear();
        }
        else
        {
            m_TablePVE.SetActive(true);
            m_PVEUpdateTime = DateTime.Now;
            m_PVERankList.Clear();
        }

		// Order matters: the rows must exist before SetHeroInfo and SetReward attach data to them
		// by rank, and SetRankList draws from the completed dictionary.
		foreach(Hashtable info in rankInfo)
		{
			AddRank(info, isPVP);
		}
		
		m_HeroInfo = heroInfo;
		m_RewardInfo = rewardInfo;

		SetHeroInfo(isPVP);
		SetReward(isPVP);
		SetRankList(isPVP);

        // Runs after the rebuild so the empty-list tip reflects the new row count.
        RefreshNoItemTips();
	}

	void SetHeroInfo(bool isPVP)
	{
		if(m_HeroInfo == null)
			return;
		if(isPVP)
			m_RankList = m_PVPRankList;
		else
			m_RankList = m_PVERankList;

		foreach(Hashtable info in m_HeroInfo)
		{
			// Hero entries are matched to rows by RANK; entries whose rank has no row are skipped.
			int rank = int.Parse(info["RANK"].ToString());

			int handle = int.Parse(info["HID"].ToString());
			int heroskill = int.Parse(info["SK"].ToString());
			int playerskill = int.Parse(info["PSK"].ToString());
			int limit = int.Parse(info["EH"].ToString());
			
			if(m_RankList.ContainsKey(rank))
			{
				Ranking data = m_RankList[rank];
				data.heroinfo.handle = handle;
				data.heroinfo.heroskill = heroskill;
				data.heroinfo.playerskill = playerskill;
				data.heroinfo.limit = limit;
			}
		}
	}

	void SetReward(bool isPVP)
	{
		if(m_RewardInfo == null)
			return;
		if(isPVP)
			m_RankList = m_PVPRankList;
		else
			m_RankList = m_PVERankList;


		foreach(Hashtable info in m_RewardInfo)
		{
			int rank = int.Parse(info["RANK"].ToString());
			int maxRank = int.Parse(info["RRANGE"].ToString());
			// Each reward entry covers ranks RANK through RRANGE inclusive. Example: RANK 4 and
			// RRANGE 6 give c = 2 and ranks 4, 5 and 6. With only 5 rows, position 5 exceeds
			// Count-1 = 4, so the loop stops before rank 6.
			int c = maxRank - rank;
			for(int i =0 ; i <= c; i++)
			{
				int id = int.Parse(info["ID"].ToString());
				int count = int.Parse(info["COUNT"].ToString());

				int position = rank - 1 + i;
				if(position > m_RankList.Count -1)
					break;

				if(m_RankList.ContainsKey(rank+i))
				{
					m_RankList[rank+i].ItemID = id;
					m_RankList[rank+i].ItemCount = count;
				}
			}
		}
	}

	public void SetMyData(int _rp, int _RankPoint, int _updateTime, bool isPVP)
	{
        if (isPVP)
        {
			m_MyPVPRank = _rp;
			// Stores the server's update value as minutes remaining in a 60-minute cycle;
			// IsPVPUpdate uses this as its staleness threshold.
			m_PVPLeftTime = 60 - _updateTime;
			m_MyPVPRankPoint = _RankPoint;
        }
        else
        {
            m_PVELeftTime = 60 - _updateTime;
            m_MyPVERank = _rp;
			m_MyPVERankPoint = _RankPoint;
        }

		SetMyInfo();
	}
	
	void SelectRank0()
	{
		if(m_RankType == RANK_TYPE.PVP)
			return;

		// Guarded above so clicking the tab that is already active does not resend the rank
		// requests.
		OnSelectPanel(RANK_TYPE.PVP);
	}
	
	void SelectRank1()
	{
		if(m_RankType == RANK_TYPE.PVE)
			return;
		
		OnSelectPanel(RANK_TYPE.PVE);
	}

	void OnSelectPanel(RANK_TYPE rankType)
	{
		// Must be set first, because SetMyInfo, RefreshNoItemTips and the branch below all read
		// m_RankType.
		m_RankType = rankType;
		
		SetHeroInfo(rankType == RANK_TYPE.PVP);
		SetReward(rankType == RANK_TYPE.PVP);
		
		SetMyInfo();
        RefreshNoItemTips();
		
		transform.FindChild("PanelMyRanking").FindChild("ButtonRank0").FindChild("Select").gameObject.SetActive(false);
		transform.FindChild("PanelMyRanking").FindChild("ButtonRank1").FindChild("Select").gameObject.SetActive(false);
		m_TablePVP.SetActive(false);
		m_TablePVE.SetActive(false);
		
		if(m_RankType == RANK_TYPE.PVP)
		{
            if (IsPVPUpdate())
            {
                CS_PVPRANK protocol = new CS_PVPRANK();
                // The full list is requested only when stale, but the player's own rank is
                // requested on every PVP tab selection.
                ConnectMng.GetInstance().SendPacket(protocol, new string[] { "SC_PVPRANK" });
            }

            CS_PVPRANK_MY protocol2 = new CS_PVPRANK_MY();
            SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, protocol2._ht);

			m_TablePVP.SetActive(true);
			transform.FindChild("PanelMyRanking").FindChild("ButtonRank0").FindChild("Select").gameObject.SetActive(true);
			// A redraw is requested when no rows were built yet or the cache has expired.
			if(m_PVPItems.Count < 1 || IsPVPUpdate())
			{
				RankUIMng.SELF.ShowRank(RANK_TYPE.PVP);
			}
		}
		else
		{
			m_TablePVE.SetActive(true);
			transform.FindChild("PanelMyRanking").FindChild("ButtonRank1").FindChild("Select").gameObject.SetActive(true);
			if(m_PVEItems.Count < 1 || IsPVEUpdate())
			{
				UIMng.SELF.RequestVentureRank();
			}
		}
	}

	void LeftSelect()
	{
		// Clamped at 0, then skipped when the index already matches the current mode. Otherwise
		// SendMessage calls SelectRank0 or SelectRank1 by name.
		nSelectRank--;
		if(nSelectRank < 0)
			nSelectRank = 0;

		if((int)m_RankType == nSelectRank)
			return;

		SendMessage("SelectRank" + nSelectRank.ToString());
	}
	void RightSelect()
	{
		nSelectRank++;
		if(nSelectRank > MAX_RANK_SLOT-1)
			nSelectRank = MAX_RANK_SLOT-1;
		
		if((int)m_RankType == nSelectRank)
			return;
		
		SendMessage("SelectRank" + nSelectRank.ToString());
	}

	void AddRank(Hashtable v, bool isPVP)
	{
		if(isPVP)
			m_RankList = m_PVPRankList;
		else
			m_RankList = m_PVERankList;

		// Dictionary.Add below throws on a repeated RANK within one batch; SetData clears the
		// dictionary first, so a refresh does not collide with old keys.
		int rank = int.Parse(v["RANK"].ToString());

		Ranking data = new Ranking();
		data.Name = v["NAME"].ToString();
		data.Level = 0;
		data.Rank = rank;
		
		// The fields read here depend on isPVP, the mode of the incoming data. PVP rows
		// need RP, AS and AT; PVE rows need SCORE.
		if(isPVP)
		{
			data.Point = int.Parse(v["RP"].ToString());
			data.AS = int.Parse(v["AS"].ToString());
			data.AT = int.Parse(v["AT"].ToString());
		}
		else
		{
			int score = int.Parse(v["SCORE"].ToString());
			data.Point = score;
		}

		m_RankList.Add(rank, data);
	}
	
	void SetRankList(bool isPVP)
	{
		GameObject item = null;
		GameObject table = null;
		List<GameObject> itemList;

		if(isPVP)
		{
			m_RankList = m_PVPRankList;
			table = m_TablePVP;
			itemList = m_PVPItems;
		}
		else
		{
			m_RankList = m_PVERankList;
			table = m_TablePVE;
			itemList = m_PVEItems;
		}
		
		foreach(GameObject row in itemList)
		{
			NGUITools.Destroy(row);
		}
		itemList.Clear();


		// Walks rank keys from 0 up to Count and skips missing keys. With ranks 1..10, key 0 is
		// skipped and ranks 1 to 10 are added in order.
		for(int i = 0; i <= m_RankList.Count; i++)
	    {
			if(!m_RankList.ContainsKey(i))
				continue;
			
			Ranking rank = m_RankList[i];
			// Ranks 1 to 3 use the big prefab with a sprite and hero card; all other ranks use the
			// small prefab with a numeric label.
			if(rank.Rank <= 3)
			{
				item = NGUITools.AddChild(table, RankItemBigPrefab);
				item.transform.FindChild("LabelName").GetComponent<UILabel>().text = rank.Name;
				item.transform.FindChild("LabelPoint").GetComponent<UILabel>().text = rank.Point.ToString();
				
				switch(rank.Rank)
				{
				case 1:
					item.transform.FindChild("RankSprite").GetComponent<UISprite>().spriteName = "Rank03";
					break;
				case 2:
					item.transform.FindChild("RankSprite").GetComponent<UISprite>().spriteName = "Rank04";
					break;
				case 3:
					item.transform.FindChild("RankSprite").GetComponent<UISprite>().spriteName = "Rank05";
					break;
				}

				// When no hero handle was merged in, a HeroData built with true is passed instead,
				// so the card is still filled.
				HeroData hero = (rank.heroinfo.handle > 0) ? HeroMng.GetInstance().GetGuessHero(rank.heroinfo.handle, 1, rank.heroinfo.limit, rank.heroinfo.heroskill, 1) : new HeroData(true);
				item.transform.FindChild("NewHeroCard").GetComponent<HeroCardMaker>().SetActive(true);
				item.transform.FindChild("NewHeroCard").GetComponent<HeroCardMaker>().showCard(hero);
			}
			else
			{
				item = NGUITools.AddChild(table, RankItemSmallPrefab);
				item.transform.FindChild("LabelRank").GetComponent<UILabel>().text = rank.Rank.ToString();
				item.transform.FindChild("LabelName").GetComponent<UILabel>().text = rank.Name;
				item.transform.FindChild("LabelPoint").GetComponent<UILabel>().text = rank.Point.ToString();
			}
			
			// Every row shows the reward item from SetReward. Rows outside every reward range keep
			// ItemID 0 and ItemCount 0.
			item.transform.FindChild("SpriteItem").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(rank.ItemID);
			item.transform.FindChild("Label").GetComponent<UILabel>().text
				= StringMng.GetInstance().SumString(new object[]{ShopTable.GetInstance().GetItemName(rank.ItemID),"x",rank.ItemCount.ToString()});
			item.GetComponent<RankItemInfo>().m_Item = ShopTable.GetInstance().GetShopItem(rank.ItemID);
			
			itemList.Add(item);
	    }
		// Sets UITable's repositionNow flag so the table lays out the newly added rows.
		table.GetComponent<UITable>().repositionNow = true;
	}
	
	void ClosePanel()
	{
        UIMng.SELF.HidePanelRankingUI();
	}
	
	void OnShare()
	{
		string content;

		if(m_RankType == RANK_TYPE.PVP)
		{
			content = StringMng.GetInstance().Get(6217, m_MyPVPRank.ToString());
		}
		else
		{
			content = StringMng.GetInstance().Get(6216, m_MyPVERank.ToString());
		}

		ShareMng.SELF.StartShare(content);
	}

	public static void Clear()
	{
		m_RankType = RankingUI.RANK_TYPE.PVP;
	}

    void RefreshNoItemTips()
    {
        // Hides any tip first, then shows it again only if the selected mode's list is empty.
        ShowNoItemTips(false, string.Empty);
        if (m_RankType == RANK_TYPE.PVP)
        {
            ShowNoItemTips(m_PVPRankList.Count == 0, StringMng.GetInstance().Get(2204));
        }
        else
        {
            ShowNoItemTips(m_PVERankList.Count == 0, StringMng.GetInstance().Get(2205));
        }
    }

    void ShowNoItemTips(bool bShow, string tips)
    {
        if (!bShow)
        {
            if (m_noTipsObj != null)
            {
                m_noTipsObj.SetActive(false);
            }

            return;
        }

        if (bShow)
        {
            if (m_noTipsObj == null)
            {
                // The tip object is created once under PanelRankList and reused; later calls only
                // change its label text.
                m_noTipsObj = UIMng.SELF.AddNoItemTips(transform.FindChild("PanelRankList").gameObject, tips);
            }
            else
            {
                m_noTipsObj.transform.FindChild("Label_NoItem").GetComponent<UILabel>().text = tips;
            }
            m_noTipsObj.SetActive(true);
        }
    }
}
