/*
 * Keeps one lazily created table of super-venture stages read from the Superventureresource XML,
 * with per-chapter reward status alongside. LoadXml parses only while the stage list is empty and
 * ReleaseXml empties it, so the next LoadXml parses again. Several rows build one SuperVentures
 * entry: the ID and race pick the entry, and each row fills one mode slot. Clear flags start false
 * and are set later from a list of ID and MODE entries through SetClearList. Reward status sits in
 * its own dictionary, which parsing never touches.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SuperVentureLoader
{
    private static SuperVentureLoader instance = null;

    public string path = null;

	/// <summary>
	/// One slot per VentureType value from NONE to VIII: MAX is 9, so valid indexes are 0 to 8.
	/// </summary>
	public int[] VentureEndID = new int[(int)SuperVentureLoader.VentureType.MAX];

	private List<SuperVentureLoader.SuperVentures> SuperVentureList;

	private List<SuperVentureLoader.SuperVentures> SuperVentureListType;

    public enum VentureType
	{
		NONE = 0,
		I,
		II,
		III,
		IV,
		V,
		VI,
		VII,
		VIII,
		MAX
	}

    public enum VentureRewardType
    {
        NOTCLEAR = 0,
        CLEAR,
        GET
    }

	public static int REWARDID = 10000;

	private Dictionary<int, ChapterStatus> m_ChapterStatusArray = new Dictionary<int, ChapterStatus>();

	public class SuperVentures
	{
		public string strName;

		public string strImage;

		public int iCost;

		public int index;

		public int iRace;

		public SuperVentureLoader.SuperVentureData[] data = new SuperVentureLoader.SuperVentureData[SuperVenturePack.SuperVentureModeMax];
	}

	public struct SuperVentureData
	{
		public int iVentureLv;

		public int iExp;

		public int iGold;

		public int iFood;

		public int iBp;

		public bool bIsClear;

		public int iDropMin;

		public int iDropMax;

		public int iDropBoxID;

		public int iHpLv;

		public int iAttackLv;

		public int iDefenseLv;

		public string iName_CH;

		public int iRestrictLevel;
	}

	private SuperVentureLoader()
    {
		this.SuperVentureList = new List<SuperVentureLoader.SuperVentures>();
	}

	/// <summary>
	/// Creates the instance on first call without parsing anything, so the stage list stays empty
	/// until LoadXml runs.
	/// </summary>
	public static SuperVentureLoader GetInstance()
    {
		if (instance == null)
        {
			instance = new SuperVentureLoader();
		}
		return instance;
	}

	public ChapterStatus getChapterStatus(int chapter)
    {
		ChapterStatus value = null;
		this.m_ChapterStatusArray.TryGetValue(chapter, out value);
		return value;
	}

	/// <summary>
	/// Each element is turned into text and parsed as an int, and its position becomes the step. A
	/// list of 1, 2, 0 sets reward steps 0, 1 and 2 of the chapter, and a non-numeric element
	/// throws FormatException.
	/// </summary>
	public void setChapterStatus(int chapter, ArrayList statusList)
    {
		for (int i = 0; i < statusList.Count; i++)
        {
			this.setChapterStatus(chapter, i, int.Parse(statusList[i].ToString()));
		}
	}

	/// <summary>
	/// Creates and stores the chapter entry on first use even when step is outside 0 to 2; such a
	/// step then changes no field.
	/// </summary>
	public void setChapterStatus(int chapter, int step, int status)
    {
		Util.CustomLog("--------------------->setChapterStatus:" + chapter + ";" + step + ";" + status);
        ChapterStatus chapterStatus = this.getChapterStatus(chapter);
		if (chapterStatus == null)
        {
            chapterStatus = new ChapterStatus();
			chapterStatus.iChapter = chapter;
			this.m_ChapterStatusArray.Add(chapter, chapterStatus);
		}

		if (step == 0)
        {
			chapterStatus.iReward0Status = status;
		}
        else if (step == 1)
        {
			chapterStatus.iReward1Status = status;
		}
        else if (step == 2)
        {
			chapterStatus.iReward2Status = status;
		}
	}

	/// <summary>
	/// Returns the loader's own list, so ReleaseXml empties what callers hold, and any change a
	/// caller makes reaches the loader.
	/// </summary>
	public List<SuperVentureLoader.SuperVentures> GetVentureList()
    {
		return this.SuperVentureList;
	}

	/// <summary>
	/// Linear search on both ID and race. A row whose race text is not recognized is stored with
	/// race -1, so only -1 finds it.
	/// </summary>
	public SuperVentureLoader.SuperVentures GetSuperVenture(int id, int race)
    {
        foreach (SuperVentures item in this.SuperVentureList)
        {
			if (item.index == id && item.iRace == race)
			{
				return item;
			}
        }
		return null;
	}

	/// <summary>
	/// Once any stage exists, further calls do nothing until ReleaseXml empties the list, so the
	/// table is not parsed twice.
	/// </summary>
	public void LoadXml()
    {
		if (this.SuperVentureList.Count == 0)
        {
			this.LoadXmlData();
		}
	}

	public void LoadXmlData()
    {
		Util.LogTimeStart("XML Start: Superventureresource");
		XmlDocument data = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Superventureresource, true);

		this.ParsingXml(data);
		data.RemoveAll();
		data = null;

		Util.LogTimeEnd("XML End: Superventureresource");
	}

	private void ParsingXml(XmlDocument data)
	{
		XmlElement documentElement = data.DocumentElement;
		XmlNodeList childNodes = documentElement.ChildNodes;
		string language = StringMng.GetInstance().GetLanguage("Name");
		foreach (XmlElement row in childNodes)
		{
			int id = int.Parse(row["ID"].InnerText);
			int race = -1;
			// Race text maps to 0 through 5 in the order Fairy, Golem, Human, Demigod, Dragon,
			// All; any other text leaves -1.
			if (row["Race"].InnerText == HeroMng.HERO_TYPE.Fairy.ToString())
			{
				race = 0;
			}
			else if (row["Race"].InnerText == HeroMng.HERO_TYPE.Golem.ToString())
			{
				race = 1;
			}
			else if (row["Race"].InnerText == HeroMng.HERO_TYPE.Human.ToString())
			{
				race = 2;
			}
			else if (row["Race"].InnerText == HeroMng.HERO_TYPE.Demigod.ToString())
			{
				race = 3;
			}
			else if (row["Race"].InnerText == HeroMng.HERO_TYPE.Dragon.ToString())
			{
				race = 4;
			}
			else if (row["Race"].InnerText == "All")
			{
				race = 5;
			}
			
			SuperVentureLoader.SuperVentures superVenture = this.GetSuperVenture(id, race);

			// Name, image and cost come only from the first row seen for an ID and race. Later
			// rows for the same pair reuse this entry.
			if (superVenture == null)
			{
				superVenture = new SuperVentures();
				superVenture.index = id;
				superVenture.iRace = race;
				superVenture.strName = row[language].InnerText;
				superVenture.strImage = row["Image"].InnerText;
				superVenture.iCost = int.Parse(row["Cost"].InnerText);

				this.SuperVentureList.Add(superVenture);
			}			

			// Mode in the table is one-based: Mode 1 fills slot 0 and Mode 3 fills slot 2. Mode 0
			// gives -1 and throws, as does a value above SuperVentureModeMax.
			int modeIndex = int.Parse(row["Mode"].InnerText) - 1;
			// Fields are assigned through the array element itself, which works because array
			// elements of a struct type are variables. A repeated row for the same slot replaces
			// it wholly.
			superVenture.data[modeIndex] = default(SuperVentureLoader.SuperVentureData);
			superVenture.data[modeIndex].iVentureLv = int.Parse(row["Lv"].InnerText);
			superVenture.data[modeIndex].iExp = int.Parse(row["Exp"].InnerText);
			superVenture.data[modeIndex].iFood = int.Parse(row["Food"].InnerText);
			superVenture.data[modeIndex].iGold = int.Parse(row["Gold"].InnerText);
			superVenture.data[modeIndex].iBp = int.Parse(row["BP"].InnerText);
			superVenture.data[modeIndex].iDropMin = int.Parse(row["Min"].InnerText);
			superVenture.data[modeIndex].iDropMax = int.Parse(row["Max"].InnerText);
			superVenture.data[modeIndex].iDropBoxID = int.Parse(row["DropBoxID"].InnerText);
			superVenture.data[modeIndex].iHpLv = int.Parse(row["hplv"].InnerText);
			superVenture.data[modeIndex].iAttackLv = int.Parse(row["Attacklv"].InnerText);
			superVenture.data[modeIndex].iDefenseLv = int.Parse(row["Defenselv"].InnerText);
            superVenture.data[modeIndex].iName_CH = row["Name_CH"].InnerText;
            superVenture.data[modeIndex].iRestrictLevel = int.Parse(row["Lvlimit"].InnerText);
			superVenture.data[modeIndex].bIsClear = false;
		}
	}

	public void ReleaseXml()
    {
        if (this.SuperVentureList != null)
        {
            this.SuperVentureList.Clear();
        }
    }

    public void SetClearList(ArrayList list, int chapter)
	{
		if (list == null)
		{
			return;
		}

        foreach (Hashtable entry in list)
        {
            this.SetClearFlag(int.Parse(entry["ID"].ToString()), int.Parse(entry["MODE"].ToString()), false);
        }

        if (chapter == 1)
		{
			this.SendVentureRewardState();
		}
	}

	private void SendVentureRewardState()
	{
	}

	/// <summary>
	/// Marks only the first stage whose ID matches, whatever its race, and uses mode as the
	/// zero-based slot index. An unknown ID changes nothing.
	/// </summary>
	public void SetClearFlag(int id, int mode, bool bSetClearArray)
    {
		foreach (SuperVentures item in this.SuperVentureList)
        {
			if (item.index == id)
			{
				item.data[mode].bIsClear = true;
                break;
			}
		}
	}
}
