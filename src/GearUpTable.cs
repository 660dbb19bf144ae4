/*
 * Loads per-ID gear level stats from the GearUpTable XML into a dictionary of LevelTable structs.
 * The dictionary is built once, through the lazily created singleton. ParsingXml fills one struct
 * per row, and GetData hands out copies by ID. Clear drops the instance, so the next GetInstance
 * reloads the XML.
 */
using System;
using System.Xml;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public class GearUpTable {
	
	const int MAX_GRADE = 6;
	
	public enum GearAttribute{
		NOMAL,
		FIRE,
		ICE,
		POISON,
		LIGHT,		
		METAL,		
	}
	
	/// <summary>
	/// Because this is a value type, GetData returns a copy, and changing that copy does not change
	/// the table.
	/// </summary>
	public struct LevelTable
	{
		public float m_fDamage; 	
		public float m_fInterval;
		public float m_fMinDistance;		
		public int m_EnchantStone;
		public int m_ModelID;
		public float m_fHitRate;
		public float m_fCriticalrate;
		public GearAttribute m_attribute;
		public int m_nSkillID;
		public int m_nSkillLV;
		
		//강화 테이블에 들어갈 데미지
		public float m_fDamageLvUP;
		public float m_fDamageEnchantUP;		
	}

	
	static GearUpTable	instance	= null;
	Dictionary<int, LevelTable> m_GearData = new Dictionary<int, LevelTable>();
	
	private GearUpTable() {		
		LoadXmlData();
	}
	
	public static GearUpTable GetInstance()  {  
		if( instance == null ) {  
			instance = new GearUpTable();  
		}
		return instance;  
	}

	public void LoadXmlData() {
        Util.LogTimeStart("XML Start: GearUpTable");
        XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.GearUpTable, true);
        ParsingXml(xmlDoc);
        xmlDoc.RemoveAll();
        xmlDoc = null;
        Util.LogTimeEnd("XML End: GearUpTable");
    }

	
	private void ParsingXml(XmlDocument data) {		
		m_GearData.Clear();
		XmlElement root = data.DocumentElement;
		XmlNodeList tableindex = root.ChildNodes;
		
		foreach (XmlElement tableData in tableindex) {
			int id = int.Parse(tableData["ID"].InnerText);
			
			LevelTable table = new LevelTable();
			// InvariantCulture makes decimals parse with a dot whatever the device locale, e.g.
			// "0.75" reads as 0.75.
			table.m_fInterval = float.Parse(tableData["Interval"].InnerText, CultureInfo.InvariantCulture);
			// Optional columns stay 0 when their element is missing. Interval, Damagelvup,
			// Damageenchantup, Type and Criticalrating are required and throw if absent.
			if(tableData["MinDist"] != null)
				table.m_fMinDistance = float.Parse(tableData["MinDist"].InnerText, CultureInfo.InvariantCulture);
			
			if(tableData["Damage"] != null)
				table.m_fDamage = float.Parse(tableData["Damage"].InnerText, CultureInfo.InvariantCulture);
			
			if(tableData["Enchantstone"] != null)
				table.m_EnchantStone = int.Parse(tableData["Enchantstone"].InnerText);
			
			if(tableData["ModelID"] != null)
				table.m_ModelID = int.Parse(tableData["ModelID"].InnerText);
			
			if(tableData["SkillID"] != null)
				table.m_nSkillID = int.Parse(tableData["SkillID"].InnerText);
			
			if(tableData["SkillLv"] != null)
				table.m_nSkillLV = int.Parse(tableData["SkillLv"].InnerText);
			
			table.m_fDamageLvUP = float.Parse(tableData["Damagelvup"].InnerText, CultureInfo.InvariantCulture);
			table.m_fDamageEnchantUP = float.Parse(tableData["Damageenchantup"].InnerText, CultureInfo.InvariantCulture);

			table.m_attribute = (GearAttribute)System.Enum.Parse(typeof(GearAttribute), tableData["Type"].InnerText );
			table.m_fCriticalrate = float.Parse(tableData["Criticalrating"].InnerText, CultureInfo.InvariantCulture);
            // Only a duplicate ID is caught here: the first row with that ID is kept and the later
            // one is logged and skipped. A parse failure above still aborts the load.
            try
            {
                m_GearData.Add(id, table);
            }
            catch (System.Exception)
            {
                Util.CustomLog("GearUp Table Error ID = " + id);
            }
		}
	}
	
	/// <summary>
	/// An unknown ID is logged and answered with a zeroed struct (attribute NOMAL). Callers never
	/// get null, but they cannot tell this result from real zero stats.
	/// </summary>
	public LevelTable GetData(int id) {
		if (m_GearData.ContainsKey(id)) {
			return m_GearData[id];
		} else {
			Debug.LogError("GearUpTable ID를 찾을 수 없다.!!!!!!" + id);
			return new LevelTable();
		}
	}

    public static void Clear()
    {
        instance = null;
    }
}
