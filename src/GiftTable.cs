/*
 * Holds gift data of two kinds: static tables read from XML when the instance is built, and
 * runtime mailbox lists filled from ArrayLists of Hashtables. The Giftboxtable XML maps a gift ID
 * to an item ID and a count, and the GiftboxString XML maps a string ID to a gift ID.
 * GetGiftStringName chains both maps and asks ShopTable for the item name. Received gifts go into
 * one list and BpGiftBox entries into another; each BpGiftBox carries the HelloTable config that
 * ResourceMng returns for its system. The add methods append to the lists, the remove methods
 * empty them, and some add paths call UIMng.SELF.AddGiftList after a batch.
 */
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class GiftTable {

	#region INNER_CLASS
	/// <summary>
	/// Catalog entry; the XML parse sets GiftID, ItemID and Count but not lMakeTime.
	/// </summary>
	public class GiftBox
	{
		public int 			GiftID;
		public int 			ItemID;
		public int			Count;
		public long			lMakeTime;
	 
		/// <summary>
		/// The sprite name comes from ShopTable by the item ID, not by the gift ID.
		/// </summary>
		public string GetItemSprite()
		{
			return ShopTable.GetInstance().GetSpriteName(ItemID);
		}
	}
	
	//from에서 온 것
	public class GetGiftBox
	{
		public int 			key;
		public string 		strFrom;
		public int 			giftID;
		public string 		strMail;
		public long			lMakeTime;
	}
	
	public class BpGiftBox
	{
		public int key;
		public string playerID; //보낸이
		public int giftID;
		public int itemCount;
		public string strTime;
		public int heroID;
		public int heroSkill;
		public int heroSkLv;
		public int playerSkill;
		public int playerSkLv;
		public int limit;
		public int heroLevel;
		public long			lMakeTime;

		/// <summary>
		/// Config for the gift's system, looked up once when the entry is added.
		/// </summary>
		public HelloTable config;
	}
	#endregion

	static GiftTable instance = null;
	
	Dictionary<int, GiftBox> m_GiftList = new Dictionary<int, GiftBox>();
	Dictionary<int, int> m_GiftBoxString = new Dictionary<int, int>();
	
	List<GetGiftBox>		m_GetGiftList = new List<GetGiftBox>();
	List<BpGiftBox>			m_BpGiftList = new List<BpGiftBox>();
	
	/// <summary>
	/// The constructor is public, so a caller can build a separate instance besides the one
	/// GetInstance keeps.
	/// </summary>
	public GiftTable() {
		LoadXmlDataGiftboxtable();
		LoadXmlDataGiftboxString();
	}
	
	public static GiftTable GetInstance()  {  
		if( instance == null ) {  
			instance = new GiftTable();  
		}
		return instance;  
	}

	
	#region Giftboxtable Xml
	public void LoadXmlDataGiftboxtable() {
        Util.LogTimeStart("XML Start: Giftboxtable");
        XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Giftboxtable, true);
        ParsingXmlGiftboxtable(xmlDoc);
        xmlDoc.RemoveAll();
        xmlDoc = null;
        Util.LogTimeEnd("XML End: Giftboxtable");
    }


	
	private void ParsingXmlGiftboxtable(XmlDocument data) {		
		
		XmlElement root = data.DocumentElement;
		XmlNodeList tableindex = root.ChildNodes;
		
		foreach (XmlElement table in tableindex) {
			GiftBox gi = new GiftBox();
			gi.GiftID 				= int.Parse(table["GiftID"].InnerText);
			gi.Count					= int.Parse(table["Count"].InnerText);
			gi.ItemID				= int.Parse(table["ItemID"].InnerText);
			
			// A repeated GiftID is logged and skipped, so the first row wins.
			if(!m_GiftList.ContainsKey(gi.GiftID)) 
				m_GiftList.Add(gi.GiftID, gi);
			else
				Debug.LogError("GiftTable 테이블 오류: "+gi.GiftID);
		}
	}
	#endregion

	#region GiftboxString xml
	public void LoadXmlDataGiftboxString() {
        Util.LogTimeStart("XML Start: GiftBoxString");
        XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.GiftboxString, true);
        ParsingGiftBoxStringXml(xmlDoc);
        xmlDoc.RemoveAll();
        xmlDoc = null;
        Util.LogTimeEnd("XML End: GiftBoxString");
    }

	private void ParsingGiftBoxStringXml(XmlDocument data) {
		XmlElement root = data.DocumentElement;
		XmlNodeList tableindex = root.ChildNodes;
		
		foreach (XmlElement table in tableindex) {
			// Plain Add here throws on a repeated ID, unlike the gift table parse.
			m_GiftBoxString.Add(int.Parse(table["ID"].InnerText), int.Parse(table["GiftBoxID"].InnerText));
		}
	}
	#endregion
	
	/// <summary>
	/// Example: string ID 10 mapped to gift 5, whose item is 200, gives ShopTable's name for item
	/// 200. An ID missing from the string map throws KeyNotFoundException, and a missing gift
	/// passes -1 to ShopTable.
	/// </summary>
	public string GetGiftStringName(int id)
	{
		int itemID = GetItemID(m_GiftBoxString[id]);		
		return ShopTable.GetInstance().GetItemName(itemID);
	}
	
	//Giftboxtable xml
	public int GetItemID(int giftID)
	{
		// Unknown gift IDs are logged and give -1, which callers must treat as not found.
		if (m_GiftList.ContainsKey(giftID)) {
			return m_GiftList[giftID].ItemID;
		} else {
			Debug.LogError("GiftTable.GetItemID not Found giftID = "+giftID);
			return -1;
		}
	}
	
	public int GetItemCount(int giftID)
	{
		if (m_GiftList.ContainsKey(giftID)) {
			return m_GiftList[giftID].Count;		
		} else {
			Debug.LogError("GiftTable.GetItemCount not Found giftID = "+giftID);
			return -1;
		}
	}

	#region AddBp ADd
	public void AddBpGiftBox(HelloTable.HELLO_SYETEM system, int key, string pId, int giftId, int itemCount, string strTime, int heroId, int heroSkill, int heroSkLv, int pSkill, int pSkillLv, int limit, int heroLevel, long makeTime)
	{
		BpGiftBox gift		= new BpGiftBox();
		gift.key             = key;
		gift.giftID        = giftId;
		gift.itemCount       = itemCount;
		gift.playerID      = pId;
		gift.strTime         = strTime;
		gift.heroID        = heroId;
		gift.heroSkill     = heroSkill;
		gift.heroSkLv      = heroSkLv;
		gift.playerSkill   = pSkill;
		gift.playerSkLv    = pSkillLv;
		gift.limit        = limit;
		gift.heroLevel    = heroLevel;
		gift.lMakeTime		= makeTime;
		gift.config = ResourceMng.GetInstance().GetHelloConifg(system);
		m_BpGiftList.Add(gift);
	}

	/// <summary>
	/// For each entry, parses SYS into a system enum. When ResourceMng has a config for it and
	/// CANGET is present, m_canGetCount is overwritten; entries with no config are skipped without
	/// a log.
	/// </summary>
	public void UpdateHelloSystemStatus(ArrayList array)
	{
		foreach (Hashtable item in array) 
		{
			HelloTable.HELLO_SYETEM system = (HelloTable.HELLO_SYETEM)int.Parse(item["SYS"].ToString());
			HelloTable config = ResourceMng.GetInstance().GetHelloConifg(system);

			if(config!= null)
			{
				Util.CustomLog(string.Format("----------->UpdateHelloSystemStatus:: {0}", config.m_system));
				if(item["CANGET"] != null)
				{
					config.m_canGetCount = int.Parse(item["CANGET"].ToString());
				}
			}
		}
	}
	
	public void AddBpGiftBoxList(ArrayList array, bool isFinish)
	{
		foreach (Hashtable item in array) 
		{
			// Every listed key must be present: a missing key makes ToString throw on null, and
			// non-numeric text makes Parse throw. Either way, the batch's earlier entries stay
			// added.
			AddBpGiftBox(
					(HelloTable.HELLO_SYETEM)int.Parse(item["SYS"].ToString()),
					int.Parse(item["KEY"].ToString()),
					item["SNAME"].ToString(),
					int.Parse(item["ITEMID"].ToString()),
					int.Parse(item["COUNT"].ToString()),
					item["Time"].ToString(),
					int.Parse(item["HID"].ToString()),
					int.Parse(item["SKID"].ToString()),
					int.Parse(item["SKLV"].ToString()),
					int.Parse(item["PSKID"].ToString()),
					int.Parse(item["PSKLV"].ToString()),
					int.Parse(item["LIMIT"].ToString()),
					int.Parse(item["HLV"].ToString()),
					long.Parse(item["TICK"].ToString())
				);
		}
				
		// The UI is told only when isFinish is set, so several batches can be added before one
		// refresh.
		if (isFinish) 
		{
			UIMng.SELF.AddGiftList();
		}
				
	}
	
	public void RemoveBpGiftList()
	{
		m_BpGiftList.Clear();
	}
	
	public List<BpGiftBox> GetBpGiftList()
	{
		// Returns the live list, so changes made by the caller show up in this table.
		return m_BpGiftList;
	}	
	#endregion
	
	#region Get 받은 선물 사서함
	public void AddGetGiftBox(int key, string strFrom, int giftID, string strMail, long makeTime)
	{
		GetGiftBox gift		= new GetGiftBox();
		gift.key  			= key;
		gift.strFrom		= strFrom;
		gift.giftID 		= giftID;
		gift.strMail 		= strMail;
		gift.lMakeTime		= makeTime;
		
		// Entries are appended with no check on key, so adding the same data twice yields
		// duplicates until RemoveGetGiftList runs.
		m_GetGiftList.Add(gift);
	}

	public void AddGetGiftBoxList(ArrayList array)
	{
		foreach (Hashtable item in array) {
			AddGetGiftBox(int.Parse(item["GIFT"].ToString()), 				item["FROM"].ToString(), int.Parse(item["BOX"].ToString()),
							item["MAIL"].ToString(),       long.Parse(item["TIME"].ToString()));
		}
		
		// Unlike AddBpGiftBoxList, this notifies the UI after every batch.
		UIMng.SELF.AddGiftList();
	}
	
	public int GetGiftCount()
	{
		return m_GetGiftList.Count;	
	}
	
	public List<GetGiftBox> GetGiftList()
	{
		return m_GetGiftList;	
	}
	
	public void RemoveGetGiftList()
	{
		m_GetGiftList.Clear();	
	}
	#endregion
}
