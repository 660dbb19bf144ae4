/*
 * Loads per-monster stats from the Mover XML table once, into a dictionary keyed by each row's ID,
 * and serves them by value. GetInstance creates the single instance and runs LoadXmlData.
 * LoadXmlData fetches the document through XmlMng, hands it to ParsingXml and then empties it.
 * After that, GetData and IsBoss only read the dictionary. Because MoverDB is a struct, callers
 * get copies and cannot change the stored rows.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using TooEncryption;

public class MoverTable
{
	private static MoverTable instance;
	
	/// <summary>
	/// Filled only by ParsingXml; a MoverTable made with new instead of through GetInstance never
	/// loads and stays empty.
	/// </summary>
	Dictionary<int, MoverDB> m_MonsterDB = new Dictionary<int, MoverDB>();
	
	public struct MoverDB
	{
		public float			m_fHP;
		public float			m_fAttackPower;
		public float			m_fDefensePower;

		public int				m_iDropGold;
		public int				m_iDropRating;

		public int				m_iDropFood;
		public int				m_iDropFoodRating;		
		
		public int				m_iDropExp;
		
		public float			m_fSpeed;
		public float			m_fScale;
		
		public int				m_iSkillID;
		public int				m_iEffectID;
		public int				m_EffectChance; // 확률
		
		public float			m_fSpellPower;
		public float			m_fSpellDefense;
		
		public float			m_fHitRate;
		public float			m_fDodgeRate;
		
		public float			m_fCriticalrating;

		public float			m_fHpLvUP;
		public float			m_fAttackLvUP;
		public float			m_fDefenseLvUP;

		public HeroMng.HERO_TYPE		m_Type;
		public HeroMng.HERO_DMG_TYPE	m_AttackType;
	}

	public MoverTable()  //자동으로 생성자를 만들어라~!(생성자 : 클래스이름과 동일하며 리턴값이 없음)
	{
		
	}
	//외부에서 인스턴스를 얻을 수 있는 함수
	public static MoverTable GetInstance()
	{
		// Loading happens on the first call, so the XML parsing cost falls on whichever caller
		// asks first.
		if( instance == null )
		{
			instance = new MoverTable();
			instance.LoadXmlData();
		}
		
		return instance;
	}
	
	void LoadXmlData()
	{
		Util.LogTimeStart("XML Start: Mover _FromStreamingAssets");

		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Mover, true);
		ParsingXml(doc);
		// The rows are already copied into m_MonsterDB as structs, so the document's nodes can be
		// dropped.
		doc.RemoveAll();
		doc = null;
		
		Util.LogTimeEnd("XML End: Mover _FromStreamingAssets");
	}

	void ParsingXml(XmlDocument data)
	{		
		XmlElement root = data.DocumentElement;
		XmlNodeList node = root.ChildNodes;
		
		// The foreach casts each child node to XmlElement, and each required element below is read
		// as row[name].InnerText, so a missing element or unparsable number throws and stops the
		// load partway through.
		foreach( XmlElement row in node)
		{
			int iMonsterID;
			iMonsterID = int.Parse(row["ID"].InnerText);
			
			MoverDB	cMonsterDB;

			
			//parsing 
			cMonsterDB = new	MoverDB();
			 
			// A repeated ID is logged and its row skipped, so the first row with that ID is the
			// one kept.
			if(m_MonsterDB.ContainsKey(iMonsterID)==true)
			{
				Debug.LogError("MonsterTable ID error!!!!! = "+iMonsterID);
			}
			else
			{
				
			//기본값 설정
			cMonsterDB.m_Type = HeroMng.HERO_TYPE.Normal;
			cMonsterDB.m_AttackType = HeroMng.HERO_DMG_TYPE.None;
			
			
			cMonsterDB.m_fHP                = float.Parse(row["HP"].InnerText, CultureInfo.InvariantCulture);
			
			cMonsterDB.m_iDropGold          = int.Parse(row["DropGold"].InnerText);
			cMonsterDB.m_iDropRating        = int.Parse(row["Droprating"].InnerText);
			
			cMonsterDB.m_iDropFood          = int.Parse(row["DropFood"].InnerText);
			cMonsterDB.m_iDropFoodRating    = int.Parse(row["DropFoodrating"].InnerText);
			
			// Experience, hit, dodge and spell values are not read from the XML and are always
			// zero.
			cMonsterDB.m_iDropExp = 0;
			
			cMonsterDB.m_fSpeed             = float.Parse(row["Speed"].InnerText, CultureInfo.InvariantCulture);
			cMonsterDB.m_fScale             = float.Parse(row["Scale"].InnerText, CultureInfo.InvariantCulture);

			cMonsterDB.m_fAttackPower       = float.Parse(row["Attackpower"].InnerText, CultureInfo.InvariantCulture);
			cMonsterDB.m_fDefensePower      = float.Parse(row["Defensepower"].InnerText, CultureInfo.InvariantCulture);

			cMonsterDB.m_iSkillID           = int.Parse(row["SkillID"].InnerText);
			cMonsterDB.m_EffectChance       = int.Parse(row["Effectchances"].InnerText);
			
			if(row["Criticalrating"]!= null )
			{
				cMonsterDB.m_fCriticalrating    = float.Parse(row["Criticalrating"].InnerText, CultureInfo.InvariantCulture);				
			}
			else
			{
				cMonsterDB.m_fCriticalrating    = 0.0f;
			}
			
			// When EffectID is absent the field keeps the struct default of 0; Criticalrating
			// above gets the same 0 explicitly.
			if(row["EffectID"] != null)
			{
				cMonsterDB.m_iEffectID = int.Parse(row["EffectID"].InnerText);
			}
			

			cMonsterDB.m_fHpLvUP			= float.Parse(row["hplvup"].InnerText, CultureInfo.InvariantCulture);
			cMonsterDB.m_fAttackLvUP		= float.Parse(row["Attacklvup"].InnerText, CultureInfo.InvariantCulture);
			cMonsterDB.m_fDefenseLvUP		= float.Parse(row["Defenselvup"].InnerText, CultureInfo.InvariantCulture);

			cMonsterDB.m_fHitRate			= 0;
			cMonsterDB.m_fDodgeRate			= 0;
			cMonsterDB.m_fSpellDefense		= 0;
			cMonsterDB.m_fSpellPower		= 0;
		

					
			// If the Type text is not a HERO_TYPE member name or number, Enum.Parse throws, the
			// error is logged and the row keeps Normal.
			try{
			HeroMng.HERO_TYPE value = (HeroMng.HERO_TYPE)Enum.Parse(typeof(HeroMng.HERO_TYPE) , row["Type"].InnerText);
			cMonsterDB.m_Type = value;
			}catch( Exception ){		
				Debug.LogError( row["Type"].InnerText + " Enum을 찾을수 없습니다!");
			}
			
			try{
			// Every row gets Physical; the DamageType element is only read to build the log
			// message.
			cMonsterDB.m_AttackType = HeroMng.HERO_DMG_TYPE.Physical;
			}catch( Exception ){		
				Debug.LogError( row["DamageType"].InnerText + " Enum을 찾을수 없습니다!");
			}
		
		
			m_MonsterDB.Add(iMonsterID, cMonsterDB);			
			}
		
			
		}
	}
	
	public MoverDB GetData(int id)
	{
		if(m_MonsterDB.ContainsKey(id)==true)
		{	
			return m_MonsterDB[id];
		}
		else
		{
			Debug.LogError("MonsterTabel ID를 찾을 수 없다.!!!!!!"+id);			
		}
		
		// An unknown ID is logged and answered with a zeroed MoverDB, so callers get zero HP and
		// speed rather than an exception.
		return new MoverDB();					
	}
	
	public bool IsBoss(int id)
	{
		if(m_MonsterDB.ContainsKey(id)==true)
		{	
			// Unknown IDs are not bosses, and unlike GetData nothing is logged for them.
			if( m_MonsterDB[id].m_Type == HeroMng.HERO_TYPE.Boss )
				return true;
			
			else
				return false;
		}
		
		return false;
	}
}
