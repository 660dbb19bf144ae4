/*
 * Loads hero purchase prices from the Herobuycost XML into a dictionary keyed by the Count column.
 * The dictionary is built once by the lazily created singleton. The getters return the crystal,
 * discount or BP price for a count, or -1 when no row exists. Get also checks the event data to
 * choose between the normal and the discounted crystal price.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class HeroBuyTable {
	public struct HeroBuyData
	{
		public int iCount;
		public int iCrystalCost;
		public int discountCost;
		public int iBpCost;
	}
	
	static HeroBuyTable	instance	= null;
	Dictionary<int, HeroBuyData> m_HeroBuyData = new Dictionary<int, HeroBuyData>();
		
	private HeroBuyTable() {
		LoadXmlData();
	}
	
	public static HeroBuyTable GetInstance()  {  
		if( instance == null ) {  
			instance = new HeroBuyTable();  
		}
		return instance;  
	}

	public void LoadXmlData() {
        Util.LogTimeStart("XML Start: Herobuycost");
        XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Herobuycost, true);
        ParsingXml(xmlDoc);
        xmlDoc.RemoveAll();
        xmlDoc = null;
        Util.LogTimeEnd("XML End: Herobuycost");
    }

	
	private void ParsingXml(XmlDocument data) {		
		m_HeroBuyData.Clear();
		XmlElement root = data.DocumentElement;
		XmlNodeList tableindex = root.ChildNodes;
		HeroBuyData costData;  //id값
		costData.iCount = 0;
		costData.iCrystalCost = 0;

		foreach (XmlElement table in tableindex) {	
			// Rows without a Count element are skipped.
			if(table["Count"] == null) continue;
			
			costData.iCount					= int.Parse(table["Count"].InnerText);
			costData.iCrystalCost			= int.Parse(table["CrystalCost_CH"].InnerText);
			costData.discountCost			= int.Parse(table["Discount_CH"].InnerText);
			costData.iBpCost				= int.Parse(table["BPCost_CH"].InnerText);
	
			// HeroBuyData is a struct, so Add stores a copy, and reusing costData for every row
			// does not overwrite earlier entries. A repeated Count is logged and the first row is
			// kept.
			if (m_HeroBuyData.ContainsKey(costData.iCount) ) {
				Debug.LogError("BuildCost CostData Index is Exist");
			} else {
				m_HeroBuyData.Add(costData.iCount, costData);
			}			
		}			
	}
	
	public int Get(int _count)
	{
        int price = 0;
		// -1 signals that no row exists for this count.
		if (!m_HeroBuyData.ContainsKey(_count)) {
			return -1;
		}
        // Example: with CrystalCost 100 and Discount 80 for a count, this returns 80 while the
        // TIMERDISCOUNT activity equals 1, and 100 otherwise.
        bool isDiscount = GameEventMng.SELF.EventData.Activities[GameEventData.ACTIVITYTYPE.TIMERDISCOUNT] == 1;
        price = isDiscount ? m_HeroBuyData[_count].discountCost : m_HeroBuyData[_count].iCrystalCost;
        return price;
	}

	public int GetCpCost(int _count)
	{
		int price = 0;
		if (!m_HeroBuyData.ContainsKey(_count)) {
			return -1;
		}
		
		// This is always the undiscounted crystal price, whatever the event state.
		price = m_HeroBuyData[_count].iCrystalCost;
		return price;
	}
	
	public int GetCpDiscountCost(int _count)
	{
		int price = 0;
		if (!m_HeroBuyData.ContainsKey(_count)) {
			return -1;
		}
		
		price = m_HeroBuyData[_count].discountCost;
		return price;
	}

	public int GetBpCost(int _count)
	{
		int price = 0;
		if (!m_HeroBuyData.ContainsKey(_count)) {
			return -1;
		}
		
		price = m_HeroBuyData[_count].iBpCost;
		return price;
	}

    public static void Clear()
    {
        instance = null;
    }
}
