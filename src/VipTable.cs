/*
 * Reads the VIPTable XML once, when the singleton is first created, into a dictionary of per-level
 * VIP settings keyed by VIP level. Parsing rescales some columns: enchant and skill rates are
 * divided by 10 with integer division, and battle power and income columns by 100. GetTable
 * returns a whole row and falls back to level 0 for an unknown level. The single-value getters
 * instead return a fixed default for any level at or above the row count. Clear drops the
 * instance, so the next GetInstance reloads the table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class VipTable
{
    private static VipTable instance  = null;

    /// <summary>
    /// Keyed by VIPLv. The getters compare levels with Count, which matches the keys only when
    /// levels run 0, 1, 2 and onward without gaps.
    /// </summary>
    private Dictionary<int, VipTableItem> m_ItemList = new Dictionary<int, VipTableItem>();

    /// <summary>
    /// One table row after rescaling, so the divided columns hold different numbers from the raw
    /// XML.
    /// </summary>
    public struct VipTableItem
    {
        public int    m_nVIPLv;                //VIP 레벨
        public int    m_nBuyCrystal;           //한번에 구매 가능한 Crystal의 양
        public int    m_nP_SkillRate;          //P_Skill 드랍률
        public int    m_nHeroEnchantRate;      //인첸트시 성공확률 증가량
        public int    m_nGearEnchantRate;
        public int    m_nSkillLvUpRate;
        public int    m_nAPLimit;              //AP 한계치
        public int    m_nSTLimit;              //ST 한계치
        public float  m_fBattlePowerUp;        //전투력증가확률
        public int    m_nAPRecovery;           //AP 회복속도 배율
        public int    m_nSTRecovery;           //ST 회복속도 배율
        public int    m_nItemAutoGain;         //아이템 자동획득 옵션여부
        public int    m_nResourceDropRate;     //재화 드랍률
        public int    m_nDropBoxCount;			//드랍박스 개수
        public float  m_fGoldIncome;           //Gold 획득율
        public float  m_fFoodIncome;           //Food 획득율
        public float  m_fExpIncome;            //Exp 획득율
        public float  m_fBPIncome;             //BP 획득율
        public int    m_nHeroAmount;           //Hero 보유량
        public int    m_nGearAmount;           //Gear 보유량
        public int    m_nFriendAmount;         //Friend 보유량
        public int    m_nGoldOutput;           //Gold 출력율
        public int    m_nFoodOutput;           //Food 출력율
        public float m_HeroLvUpDiscount;          //Hero Lv Up 할인율(Percent)
        public float m_HeroSkillUpDiscount;       //Hero Skill Lv Up 할인율(Percent)
        public float m_GearLvUpDiscount;          //Gear 강화 할인율(Percent)
        public float m_EnchantDiscount;           //Enchant 할인율(Percent)
        public float m_EvolutionDiscount;         //Evolution 할인율(Percent)
        public float m_BuildDiscount;             //POP 건설 할인율(Percent)
        public float m_ApCost;                    //AP cost(Percent)
        public int m_IncomeUp;                   //기본수급계산치 상승율
    }

    private VipTable()
    {
        this.LoadXmlData();
    }

    public static VipTable GetInstance()
    {
        if (instance == null)
        {
            instance = new VipTable();
        }

        return instance;
    }

    /// <summary>
    /// RemoveAll empties the parsed document once its values have been copied into m_ItemList.
    /// </summary>
    public void LoadXmlData()
    {
        Util.LogTimeStart("XML Start: VIPTable");

		XmlDocument data = XmlMng.GetInstance().GetXMLResource(XML_TABLE.VIPTable, true);
        ParsingXml(data);
        data.RemoveAll();
        data = null;
        
        Util.LogTimeEnd("XML End: VIPTable");
    }

    private void ParsingXml(XmlDocument data)
    {
        m_ItemList.Clear();
        
        XmlElement documentElement = data.DocumentElement;
        XmlNodeList childNodes = documentElement.ChildNodes;

        foreach (XmlElement node in childNodes)
        {
            // item is never initialized as a whole, so the compiler requires every field to be
            // assigned below before the Add. Any field added to the struct must be parsed here
            // too.
            VipTableItem item;

            item.m_nVIPLv = int.Parse(node["VIPLv"].InnerText);                
            item.m_nBuyCrystal = int.Parse(node["BuyCrystal"].InnerText);                
            item.m_nP_SkillRate = int.Parse(node["P_SkillRate"].InnerText);       
            // Integer division truncates: 1000 becomes 100 and 15 becomes 1.
            item.m_nHeroEnchantRate = int.Parse(node["HeroEnchantRate"].InnerText) / 10;		//VIP 테이블이 바뀌면서 (1 = 0.1 퍼센트)()(1000 -> 100)로 수정
            item.m_nGearEnchantRate = int.Parse(node["GearEnchantRate"].InnerText) / 10;		//VIP 테이블이 바뀌면서 (1 = 0.1 퍼센트)()(1000 -> 100)로 수정
            item.m_nSkillLvUpRate = int.Parse(node["SkillLvUpRate"].InnerText) / 10;			//VIP 테이블이 바뀌면서 (1 = 0.1 퍼센트)()(1000 -> 100)로 수정            
            item.m_nAPLimit = int.Parse(node["APLimit"].InnerText);                   
            item.m_nSTLimit = int.Parse(node["STLimit"].InnerText);                   
            // Divided as a float, so a raw 250 becomes 2.5.
            item.m_fBattlePowerUp = int.Parse(node["BattlePowerUp"].InnerText) / 100f;
            item.m_nAPRecovery = int.Parse(node["APRecovery"].InnerText);             
            item.m_nSTRecovery = int.Parse(node["STRecovery"].InnerText);             
            item.m_nItemAutoGain = int.Parse(node["ItemAutoGain"].InnerText);         
            item.m_nResourceDropRate = int.Parse(node["ResourceDropRate"].InnerText); 
            item.m_nDropBoxCount = int.Parse(node["DropBoxCount"].InnerText);				//DropBoxCount 추가

            item.m_fGoldIncome = float.Parse(node["GoldIncome"].InnerText) / 100f;	//VIP 테이블이 바뀌면서 (1 = 0.01 퍼센트)(1000 -> 10)로 수정
            item.m_fFoodIncome = float.Parse(node["FoodIncome"].InnerText) / 100f;	//VIP 테이블이 바뀌면서 (1 = 0.01 퍼센트)(1000 -> 10)로 수정
            item.m_fExpIncome = float.Parse(node["ExpIncome"].InnerText) / 100f;	//VIP 테이블이 바뀌면서 (1 = 0.01 퍼센트)(1000 -> 10)로 수정
            item.m_fBPIncome = float.Parse(node["BPIncome"].InnerText) / 100f;		//VIP 테이블이 바뀌면서 (1 = 0.01 퍼센트)(1000 -> 10)로 수정
            
            item.m_nHeroAmount = int.Parse(node["HeroAmount"].InnerText);             
            item.m_nGearAmount = int.Parse(node["GearAmount"].InnerText);             
            item.m_nFriendAmount = int.Parse(node["FriendAmount"].InnerText);         
            item.m_nGoldOutput = int.Parse(node["GoldOutput"].InnerText);             
            item.m_nFoodOutput = int.Parse(node["FoodOutput"].InnerText);   
        
			// These discount columns parse with the invariant culture, so a value such as 0.9
			// reads the same whatever the device locale.
			item.m_HeroLvUpDiscount = float.Parse(node["HeroLvupcost"].InnerText, CultureInfo.InvariantCulture);
            item.m_HeroSkillUpDiscount = float.Parse(node["SkillLevelupCost"].InnerText, CultureInfo.InvariantCulture);
			item.m_GearLvUpDiscount = float.Parse(node["GearLvupcost"].InnerText, CultureInfo.InvariantCulture);
            item.m_EnchantDiscount = float.Parse(node["EnchantCost"].InnerText, CultureInfo.InvariantCulture);
            item.m_EvolutionDiscount = float.Parse(node["EvolutionCost"].InnerText, CultureInfo.InvariantCulture);
			item.m_BuildDiscount = float.Parse(node["Buildcost"].InnerText, CultureInfo.InvariantCulture);
			item.m_ApCost = float.Parse(node["APcost"].InnerText);
			item.m_IncomeUp = int.Parse(node["incomeup"].InnerText);
            
			// A VIPLv repeated in the table makes Add throw ArgumentException, leaving the
			// dictionary partly filled.
			m_ItemList.Add(item.m_nVIPLv, item);
        }
    }

    /// <summary>
    /// An unknown level is logged as an error and answered with the level 0 row. If level 0 is
    /// missing too, the fallback lookup throws out of the catch.
    /// </summary>
    public VipTableItem GetTable(int nVIPLv)
    {
        try
        {
            return m_ItemList[nVIPLv];
        }
        catch (System.Exception)
        {
            Debug.LogError("해당 VIP레벨에 대한 테이블을 읽어올수 없습니다! = " + nVIPLv);
            return m_ItemList[0];
        }
    }

    public int IsAutoGetDropItem(int nVIPLv)
    {
        // Levels at or above the row count return 0. With 16 rows (levels 0 to 15), level 16
        // returns 0 while level 15 reads the table. A negative level passes this check and throws
        // KeyNotFoundException.
        if (nVIPLv >= m_ItemList.Count)
        {
            return 0;
        }
        return m_ItemList[nVIPLv].m_nItemAutoGain;
    }

    public int GetButCrystal(int nVIPLv)
    {
        if (nVIPLv >= m_ItemList.Count)
        {
            return 0;
        }
        return m_ItemList[nVIPLv].m_nBuyCrystal;
    }

    public int GetHeroEnchantRate(int nVIPLv)
    {
        if (nVIPLv >= m_ItemList.Count)
        {
            return 0;
        }
        return m_ItemList[nVIPLv].m_nHeroEnchantRate;
    }

    public int GetGearEnchantRate(int nVIPLv)
    {
        if (nVIPLv >= m_ItemList.Count)
        {
            return 0;
        }
        return m_ItemList[nVIPLv].m_nGearEnchantRate;
    }

    public int GetSkillLvUpRate(int nVIPLv)
    {
		if (nVIPLv >= m_ItemList.Count)
		{
			return 0;
		}
		return m_ItemList[nVIPLv].m_nSkillLvUpRate;
	}

	public float GetHeroLvUpDiscount(int nVIPLv)
	{
		// Discount getters fall back to 1.0f instead of the 0 used by the integer getters.
		if(nVIPLv >= m_ItemList.Count)
		{
			return 1.0f;
		}
		return m_ItemList[nVIPLv].m_HeroLvUpDiscount;
	}

	public float GetHeroSkillUpDiscount(int nVIPLv)
	{
		if(nVIPLv >= m_ItemList.Count)
		{
			return 1.0f;
		}
		return m_ItemList[nVIPLv].m_HeroSkillUpDiscount;
	}

	public float GetGearLvUpDiscount(int nVIPLv)
	{
		if(nVIPLv >= m_ItemList.Count)
		{
			return 1.0f;
		}
		return m_ItemList[nVIPLv].m_GearLvUpDiscount;
	}

	public float GetEnchantDiscount(int nVIPLv)
	{
		if(nVIPLv >= m_ItemList.Count)
		{
			return 1.0f;
		}
		return m_ItemList[nVIPLv].m_EnchantDiscount;
	}

	public float GetEvolutionDiscount(int nVIPLv)
	{
		if(nVIPLv >= m_ItemList.Count)
		{
			return 1.0f;
		}
		return m_ItemList[nVIPLv].m_EvolutionDiscount;
	}

	public float GetBuildDiscount(int nVIPLv)
	{
		if(nVIPLv >= m_ItemList.Count)
		{
			return 1.0f;
		}
		return m_ItemList[nVIPLv].m_BuildDiscount;
	}

	/// <summary>
	/// Assumes levels start at 0 with no gaps: 16 rows give 15, and an empty table gives -1.
	/// </summary>
	public int GetMaxVipLevel()
	{
		return m_ItemList.Count - 1;
	}

	/// <summary>
	/// Unlike the other float getters, an out-of-range level yields 0 here.
	/// </summary>
	public float GetApCost(int nVIPLv)
	{
		if(nVIPLv >= m_ItemList.Count)
		{
			return 0;
		}
		return m_ItemList[nVIPLv].m_ApCost;
	}
	public int GetIncomeUp(int nVIPLv)
	{
		if(nVIPLv >= m_ItemList.Count)
		{
			return 0;
		}
		return m_ItemList[nVIPLv].m_IncomeUp;
	}

    /// <summary>
    /// Only drops the reference. The next GetInstance builds a new instance and parses the XML
    /// again.
    /// </summary>
    public static void Clear()
    {
        instance = null;
    }
}
