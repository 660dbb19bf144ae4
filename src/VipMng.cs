/*
 * Caches the player's VIP state from server data and answers privilege queries from VIP table
 * rows. Init stores the crystal total, purchased item indexes and the current level's row.
 * InitDefence stores a second row, which is used only for floor heroes in attack games. Payment
 * counts, the month-card list and the daily reward are replaced wholesale by their refresh
 * methods, which then update the UI or publish an event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VipMng : MonoBehaviour {
	
	private static VipMng instance = null;
	public bool m_IsVipVenture = false;

	public enum MonthCardResult
	{
		MonthCardResult_SYNC = 0,
		MonthCardResult_OK, 
		MonthCardResult_DateOut,
		MonthCardResult_HadGet,
	}
	
	public enum PRIVILEGE
	{
		HERO_LV = 0,
		HERO_SKILL,		
		GEAR_LV,		
		ENCHANT,
		EVOLUTION,		
		BUILD,
		INCOME_UP,
	}
	
	public struct EventCristalReward
	{
		public int mItemID;			//ItemID
		public int mItemID_Count;	//ItemID Count
	}
	
	/// <summary>
	/// The reward array is sized from this value once, during static initialization; changing it
	/// later does not resize the array.
	/// </summary>
	public static int MAX_REWARDCOUNT = 5;
	public static EventCristalReward[] m_EventCristalReward	= new EventCristalReward[MAX_REWARDCOUNT];
	
	public static int	m_RewardID			= 0;
	public static int	m_TodayNowCR		= 0;		//현재 요청한 다이아량.
	public static int	m_NextDayPay		= 0;		//남은 수령액.
	public static int	m_PacketNum			= 0;
	
	public struct VIPINFO
	{
		public int m_nTotalCristal;
		public int m_nVIPLevel;
		public List<int> m_BuyItemIndex;
		public VipTable.VipTableItem m_CurrentTable;
	}

	private VIPINFO m_VIPInfo;
	private VipTable.VipTableItem m_DefenceTable;
	private StringMng stringMng;
	private Dictionary<int, int> m_FirstPayCount = new Dictionary<int, int>();
	public ArrayList m_MoonCardList = new ArrayList();
	
	public static VipMng GetInstance()
	{
		// Finds the component in the scene on first use; if there is none, the error is logged and
		// null is returned until one exists.
		if(!instance)
		{
			instance = FindObjectOfType(typeof(VipMng)) as VipMng;
			
			if(!instance)
				Debug.LogError ("There needs to be one active VipMng script on a GameObject in your scene.");
		}
		
		return instance;
	}

	// Use this for initialization
	void Awake () 
	{
		stringMng = StringMng.GetInstance ();
		// Init clears this list, so Awake must run before the first Init call.
		m_VIPInfo.m_BuyItemIndex = new List<int>();
	}

	public void Init(int nTotal, int nLevel, ArrayList itemlist )
	{

		// The old level is read before it is overwritten, so only a rise (for example 3 to 4, not
		// 4 to 4 or 4 to 2) triggers the VIP UI refresh.
		bool bLvup = false;
		if(m_VIPInfo.m_nVIPLevel < nLevel)
			bLvup = true;

		m_VIPInfo.m_nTotalCristal = nTotal;
		m_VIPInfo.m_nVIPLevel = nLevel;
		
		// Each call replaces the purchased list; every entry needs a numeric VITEM value, or
		// int.Parse throws partway and leaves the list partly filled.
		m_VIPInfo.m_BuyItemIndex.Clear();
		foreach(Hashtable item in itemlist)
		{
			m_VIPInfo.m_BuyItemIndex.Add( int.Parse(item["VITEM"].ToString()) );
		}

		PlayerData.CURRENTPLAYER.VIPLevel = nLevel;
		// The table getters below read this row, so they reflect the level passed to the latest
		// Init.
		m_VIPInfo.m_CurrentTable = VipTable.GetInstance().GetTable(nLevel);

		// ui refresh
		if(bLvup)
			UIMng.SELF.UpdateVipFeelings();
	}

	public void InitDefence(int nLevel)
	{
		m_DefenceTable = VipTable.GetInstance().GetTable(nLevel);
	}



	public int GetCurrentVipLevel()
	{
		return m_VIPInfo.m_nVIPLevel;
	}

	public int GetResourceDropAdd()
    {
        return m_VIPInfo.m_CurrentTable.m_nResourceDropRate;
    }

    public float GetVipBonusDropGoldRate()
    {
        return m_VIPInfo.m_CurrentTable.m_fGoldIncome;
    }

    public float GetVipBonusDropFoodRate()
    {
        return m_VIPInfo.m_CurrentTable.m_fFoodIncome;
    }
	

	public int GetVIPLevel()
	{
		return m_VIPInfo.m_nVIPLevel;
	}
	
	public int GetTotalCristal()
	{
		return m_VIPInfo.m_nTotalCristal;
	}
	
	public List<int>GetBuyItemIndex()
	{
		return m_VIPInfo.m_BuyItemIndex;
	}
	
	public int GetVipHeroAmount()
	{
		return m_VIPInfo.m_CurrentTable.m_nHeroAmount;		
	}
	
	public int GetVipGearAmount()
	{
		return m_VIPInfo.m_CurrentTable.m_nGearAmount;		
	}
	
	public int GetVipHeroEnchantRate()
	{
		return m_VIPInfo.m_CurrentTable.m_nHeroEnchantRate;
	}
	
	public int GetVipHeroSkillUpRate()
	{
		return m_VIPInfo.m_CurrentTable.m_nSkillLvUpRate;
	}
	
	public int GetVipGearEnchantRate()
	{
		return m_VIPInfo.m_CurrentTable.m_nGearEnchantRate;
	}
	
	public int GetVipFriendCount()
	{
		return m_VIPInfo.m_CurrentTable.m_nFriendAmount;
	}
	
	public Hashtable GetMoonCard(int itemID)
	{
		// Returns the first card whose itemID maps, through ItemToMoonCardID, to the given ID
		// compared as strings, or null if none matches.
		foreach(Hashtable data in m_MoonCardList)
		{
			if(ItemToMoonCardID(data["itemID"].ToString()).Equals( itemID.ToString() ))
			{
				return data;
			}
		}
		
		return null;
	}

	public string ItemToMoonCardID(string itemID)
	{
		string[] splitUnit = itemID.Split('.');
		// An ID without a dot is returned unchanged. A dotted ID maps by its last segment:
		// a.b.sj250 gives 10008, a.b.sj2880 gives 10009, and any other last segment gives 0.
		if (splitUnit.Length < 2)
		{
			return itemID;
		}

		string strKey = splitUnit[splitUnit.Length-1];
		string strMoonCardID = "0";
		if (strKey.Equals ("sj250"))
			strMoonCardID = "10008";
		else if (strKey.Equals ("sj2880"))
			strMoonCardID = "10009";
		
		return strMoonCardID;
	}

	public float GetVipHeroStatusUp(bool bFloorBatchHeros)
	{
		// In an attack game, heroes placed on floors use the row set by InitDefence; every other
		// case uses the player's own current row.
		if((GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK))
		{
			if(bFloorBatchHeros == true)
			{
				return m_DefenceTable.m_fBattlePowerUp;
			}
			else
			{
				return m_VIPInfo.m_CurrentTable.m_fBattlePowerUp;
			}
		}
		return	m_VIPInfo.m_CurrentTable.m_fBattlePowerUp;		
	}


	//현재 vip 레벨에서 특권 하나라도 더 높은 경우가 존재하면
	//더 높은 vip 레벨중 가장 낮은 것을 리턴해준다.
	//없으면 -1 리턴.
	public int GetNextVipLevel(PRIVILEGE type)
	{
		int nVipLevel = GetCurrentVipLevel();				
		int nNextVipLevel = nVipLevel;

		bool bHigh = false;

		// The scan starts at the current level, which never passes its own comparison, and
		// includes the maximum level. For the six discount types, a level qualifies when its value
		// is lower than the current level's; for INCOME_UP, when it is higher. Example: at level
		// 2, hero level-up values of 100, 100 and 90 at levels 2, 3 and 4 return 4.
		for(; nNextVipLevel <= VipTable.GetInstance().GetMaxVipLevel(); ++nNextVipLevel)
		{
			if(type == PRIVILEGE.HERO_LV)
			{
				if(VipTable.GetInstance().GetHeroLvUpDiscount(nVipLevel)
				   > VipTable.GetInstance().GetHeroLvUpDiscount(nNextVipLevel))
				{
					bHigh = true;
					break;
				}
			}
			else if(type == PRIVILEGE.HERO_SKILL)
			{
				if(VipTable.GetInstance().GetHeroSkillUpDiscount(nVipLevel)
				   > VipTable.GetInstance().GetHeroSkillUpDiscount(nNextVipLevel))
				{
					bHigh = true;
					break;
				}
			}
			else if(type == PRIVILEGE.GEAR_LV)
			{
				if(VipTable.GetInstance().GetGearLvUpDiscount(nVipLevel)
				   > VipTable.GetInstance().GetGearLvUpDiscount(nNextVipLevel))
				{
					bHigh = true;
					break;
				}
			}
			else if(type == PRIVILEGE.ENCHANT)
			{
				if(VipTable.GetInstance().GetEnchantDiscount(nVipLevel)
				   > VipTable.GetInstance().GetEnchantDiscount(nNextVipLevel))
				{
					bHigh = true;
					break;
				}
			}
			else if(type == PRIVILEGE.EVOLUTION)
			{
				if(VipTable.GetInstance().GetEvolutionDiscount(nVipLevel)
				   > VipTable.GetInstance().GetEvolutionDiscount(nNextVipLevel))
				{
					bHigh = true;
					break;
				}
			}
			else if(type == PRIVILEGE.BUILD)
			{
				if(VipTable.GetInstance().GetBuildDiscount(nVipLevel)
				   > VipTable.GetInstance().GetBuildDiscount(nNextVipLevel))
				{
					bHigh = true;
					break;
				}
			}
			else if(type == PRIVILEGE.INCOME_UP)
			{
				if(VipTable.GetInstance().GetIncomeUp(nVipLevel)
				   < VipTable.GetInstance().GetIncomeUp(nNextVipLevel))
				{
					bHigh = true;
					break;
				}
			}
		}

		// When no level qualifies, the loop ends at the maximum level plus one, and that value is
		// replaced by -1.
		if(bHigh == false)
		{
			nNextVipLevel = -1;
		}

		return nNextVipLevel;
	}

	public int GetFirstPayFlag(int crystal)
	{
		// Every stored pair is logged on each call; a crystal amount with no entry counts as 0.
		foreach(KeyValuePair<int, int> kv in m_FirstPayCount)
		{
			Debug.Log ("---- GetFirstPayFlag " + kv.Key + "  " + kv.Value);
		}
		if(m_FirstPayCount.ContainsKey(crystal))
			return m_FirstPayCount[crystal];
		else
			return 0;
	}

	public void RefreshPaymentCount(ArrayList payList)
	{
		// The map is rebuilt from scratch. A CR value repeated in the list makes Dictionary.Add
		// throw, which leaves the map partly filled and skips the shop refresh.
		m_FirstPayCount.Clear();
		foreach(Hashtable item in payList)
		{
			m_FirstPayCount.Add(int.Parse(item["CR"].ToString()), int.Parse(item["Count"].ToString()));
		}
		UIMng.SELF.UpdateShopCrystal();
	}

	public void RefreshMoonCard(ArrayList cardList)
	{
		// The caller's list object itself is kept, so later changes to it are seen by GetMoonCard.
		m_MoonCardList = cardList;
		UIMng.SELF.RefreshMoonCard( m_MoonCardList );
	}
	
	public void SetDailyReward(Hashtable packet)
	{
		m_RewardID = int.Parse(packet["PID"].ToString());
		
		// Slots 0 to 4 are filled from keys B1..B5 and B1C..B5C regardless of MAX_REWARDCOUNT.
		// Every key must be present and numeric, or an exception stops the method before the event
		// is published.
		m_EventCristalReward[0].mItemID			= int.Parse(packet["B1"].ToString());
		m_EventCristalReward[0].mItemID_Count	= int.Parse(packet["B1C"].ToString());
		m_EventCristalReward[1].mItemID			= int.Parse(packet["B2"].ToString());
		m_EventCristalReward[1].mItemID_Count	= int.Parse(packet["B2C"].ToString());
		m_EventCristalReward[2].mItemID			= int.Parse(packet["B3"].ToString());
		m_EventCristalReward[2].mItemID_Count	= int.Parse(packet["B3C"].ToString());
		m_EventCristalReward[3].mItemID			= int.Parse(packet["B4"].ToString());
		m_EventCristalReward[3].mItemID_Count	= int.Parse(packet["B4C"].ToString());
		m_EventCristalReward[4].mItemID			= int.Parse(packet["B5"].ToString());
		m_EventCristalReward[4].mItemID_Count	= int.Parse(packet["B5C"].ToString());
		
		// The event is published last so that listeners reading m_RewardID and
		// m_EventCristalReward see the new values.
		EventDispatcher.SELF.Publish("ON_DAILY_REWARD");
	}
}
