/*
 * Loads the gear table from the Gears XML resource into a dictionary keyed by gear ID and serves
 * lookups from it. GetInstance creates the single instance on first use, and the private
 * constructor runs LoadXmlData, which hands the document to ParsingXml and then empties it. Each
 * XML row becomes one Gears object. Several of its fields are read from elements whose names
 * StringMng.GetLanguage supplies, and some are set to fixed values instead of being read. Clear
 * drops the instance, so the next GetInstance builds a new one and reads the XML again.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;


public class GearTable {
	
	public const int BAG_EMPTY = 50000;
	public const int BAG_LOCK = 50001;
	
	public const int USE_ITEM_ID = 50028;
	public const int BAG_MAX = 50;
	
	#region INNER_CLASS
	public enum GearType
	{
        MA, //MAIN ATTACK
        SA, //SUB ATTACK
        HA, //HEAL ATTACK
        HB, //HEAL BUFF SUPPORT
        HC, //HEAL CURE SUPPORT
	}

	public enum GearAddDmgType
	{
		NONE,
		DEMIGOT,
		FAIRY,
		DRAGON,
        HUMAN,
        GOLEM
    }
				
	public enum GEARGRADE {
		N,
		R,
		SR,
		HSR,
		UR,
		HUR,
		MAX
	}
	/// <summary>
	/// Record for one XML row; after parsing, index and id hold the same value.
	/// </summary>
	public class Gears
	{
        public int index;

		public GearType 		nType;
		public string			nStrType;
		public string				strName;
		public string				strImage;
		public int					nEndLv;	  
		public int					iExp;
		public int					id;  
		public int 					iSizeH;
		public int					iSizeV;
		public string				strDefault;
		public string				strAdvance;
		public string				strSkilll;
		public GearAddDmgType		AddDamageType;
		public string				sortData;
		public int					iEvolutionID;
		public int					iSellPrice;
		public bool					bStrongType;
		public GEARGRADE			GearGrade;
		public HeroMng.HERO_DMG_TYPE dmgType;
		public int					iAtkType; //0근거리,1원거리,2메이지
		public string				strType; //pah 주기위한 타입

		public string voice_pick { get; set; }
		public int quality { get; set; }

        /// <summary>
        /// Maps iAtkType 0, 1 and 2 to three StringMng entries; any other value falls back to the
        /// same entry as 0.
        /// </summary>
        public string GetTypeString()
        {
            if (iAtkType == 0)
                return StringMng.GetInstance().Get(1725);
            else if (iAtkType == 1)
                return StringMng.GetInstance().Get(1726);
            else if (iAtkType == 2)
                return StringMng.GetInstance().Get(1727);
            else
                return StringMng.GetInstance().Get(1725);
        }
	}
	/// <summary>
	/// 아이템 진화 데이터
	/// </summary>
	public class GearEvolutionCost  
	{
		public int			gold;
		public int			cristal;
	}
	#endregion

	static GearTable	instance	= null;
	Dictionary<int, Gears> GearList = new Dictionary<int, Gears>();
	private int			index		= 0;

	private GearTable() {		
		LoadXmlData();
	}

	public static GearTable GetInstance()  {  
		if( instance == null ) {  
			instance = new GearTable();  
		}
		return instance;  
	}

    public Dictionary<int, Gears> GetGearList()
    {
        return GearList;
    }

	/// <summary>
	/// Returns null for an unknown ID, so callers must check the result before using it.
	/// </summary>
	public Gears GetGear(int id) {
		if (GearList.ContainsKey(id)) {
			return GearList[id];
		}

		return null;
	}

	public void LoadXmlData() {
        Util.LogTimeStart("XML Start: Gears");
        XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Gears, true);
        ParsingXml(xmlDoc);
        // RemoveAll releases the document's nodes once the data sits in GearList.
        xmlDoc.RemoveAll();
        xmlDoc = null;
        Util.LogTimeEnd("XML End: Gears");
    }


	private void ParsingXml(XmlDocument data) {		
		// Clearing first lets LoadXmlData run again without Add failing on IDs that are already
		// loaded.
		GearList.Clear();
		XmlElement root = data.DocumentElement;
		XmlNodeList tableindex = root.ChildNodes;

		// These five element names come from StringMng.GetLanguage, so which child elements supply
		// the name, role, default, advance and skill text depends on what it returns.
		string strName	= StringMng.GetInstance().GetLanguage("Name");
		string strType	= StringMng.GetInstance().GetLanguage("Role");
		string strDefault = StringMng.GetInstance().GetLanguage("STDstr");
		string strAv	= StringMng.GetInstance().GetLanguage("ADVANCEstr");		
		string strSk	= StringMng.GetInstance().GetLanguage("SKILLstr");
		
		
		foreach (XmlElement table in tableindex) {
			Gears gear			= new Gears();
			// Required elements (this one, Image, Type, EndLv, GridH, GridW, ID, Grade, Voice_Pick
			// and Quality) are read without a null check, so a row lacking any of them throws and
			// stops the whole load.
			gear.strName		= table[strName].InnerText;
			gear.strImage		= table["Image"].InnerText;
			gear.nStrType		= table["Type"].InnerText;
			// Enum.Parse needs the Type text to match a GearType name exactly, e.g. "SA"; any
			// other text throws ArgumentException.
			gear.nType			= (GearType)Enum.Parse(typeof(GearType), gear.nStrType);
			gear.strType		= table[strType].InnerText;
			gear.strDefault		= table[strDefault].InnerText;
			
			// A missing advance element leaves strAdvance null, while a missing skill element
			// gives an empty string.
			if(table[strAv] != null)
				gear.strAdvance = table[strAv].InnerText;
			
			if(table[strSk] != null)
				gear.strSkilll	= table[strSk].InnerText;
            else
                gear.strSkilll = string.Empty;
			gear.nEndLv			= int.Parse(table["EndLv"].InnerText);                   
			// Horizontal size is read from GridH and vertical size from GridW.
			gear.iSizeH			= int.Parse(table["GridH"].InnerText);   
			gear.iSizeV			= int.Parse(table["GridW"].InnerText);  
			gear.id				= int.Parse(table["ID"].InnerText);
			
			// Optional numeric columns default to 0 when the element is absent.
			if (table["EvolutionGearID"] != null)
				gear.iEvolutionID	= int.Parse(table["EvolutionGearID"].InnerText);
			else
				gear.iEvolutionID	= 0;

            if (table["SellPrice"] != null)
                gear.iSellPrice = int.Parse(table["SellPrice"].InnerText);
            else
                gear.iSellPrice = 0;
            gear.GearGrade = (GEARGRADE)Enum.Parse(typeof(GEARGRADE), table["Grade"].InnerText);
			gear.sortData		= StringMng.GetInstance().SumString(gear.strName, 1);
			
			// These four fields get the same fixed values for every row and are not taken from the
			// XML.
			gear.dmgType		= HeroMng.HERO_DMG_TYPE.Physical;
			gear.iAtkType		= 2;
			gear.bStrongType	= false;
			gear.AddDamageType	= GearAddDmgType.NONE;
            gear.index          = gear.id;
			gear.voice_pick		= table["Voice_Pick"].InnerText;
			gear.quality		= int.Parse(table["Quality"].InnerText);
			// Add throws on a repeated ID, which aborts parsing of the remaining rows.
			GearList.Add(gear.id, gear);
			index += 1;
		}
	}
	
	/// <summary>
	/// Takes the persistent data path, cuts it at its last '/' to drop the final folder, and joins
	/// the file name onto the parent; e.g. "/a/b/c" with "x.dat" gives "/a/b/x.dat". A path with no
	/// '/' makes Substring throw.
	/// </summary>
	private string pathForDocumentsFile(string filename)
    {
		
        string path = Application.persistentDataPath;        
        path = path.Substring(0, path.LastIndexOf( "/" ));  

        return System.IO.Path.Combine(path, filename);
    }
	
	/// <summary>
	/// Returns the matching enum for the five known race names, e.g. "Demigod" gives DEMIGOT; any
	/// other text logs an error with the gear id and returns NONE.
	/// </summary>
	private GearAddDmgType GetAddDmgType(int id,string str) {
		if (str.CompareTo("Demigod") == 0) {
			return GearAddDmgType.DEMIGOT;
		} else if (str.CompareTo("Fairy") == 0) {
			return GearAddDmgType.FAIRY;			
		} else if (str.CompareTo("Dragon") == 0) {
			return GearAddDmgType.DRAGON;			
		} else if (str.CompareTo("Human") == 0) {
			return GearAddDmgType.HUMAN;	
		} else if (str.CompareTo("Golem") == 0) {
			return GearAddDmgType.GOLEM;			
		} else {
			Debug.LogError("XmlLoader.GetAddDmgType id Error = "+id);
			return GearAddDmgType.NONE;	
		}
	}

	/// <summary>
	/// Unlike GetGear, an unknown ID does not give null; it gives a readable text built by
	/// SumString from a not-found message and the ID.
	/// </summary>
	public string GetGearName(int id) {	
		if (GearList.ContainsKey(id)) {
			return GearList[id].strName;
		} else {
			return StringMng.GetInstance().SumString("Not Found Gear id ", id);	
		}
	}

    public static void Clear()
    {
        instance = null;
    }
}
