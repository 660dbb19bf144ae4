/*
 * Loads the Venture XML table into a dictionary of stages keyed by ID as soon as the singleton is
 * created, and answers queries about stages, chapters and clear state. Rows sharing an ID fill
 * different mode slots of one Ventures entry. Parsing also records the highest stage ID per
 * chapter in VentureEndID. Clear flags are set later through SetClearList, chapter reward status
 * is kept in its own dictionary, and chapter names come from a second table loaded on first
 * request. Clear drops the instance, so the next GetInstance reparses and starts with no clear
 * flags, statuses or names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class VentureLoader
{
	private static VentureLoader instance = null;

    public string path = null;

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

    public Dictionary<int, string> m_chapterNameDict;

	/// <summary>
	/// Highest stage ID seen per chapter, indexed by chapter number. ParsingXml raises these values
	/// but never resets them.
	/// </summary>
	public int[] VentureEndID = new int[(int)VentureLoader.VentureType.MAX];

	public class Ventures
	{
		public string strName;

		public string strImage;

		public VentureLoader.VentureType Chapter;

		public int iCost;

		public int index;

		public int iRestrictLevel;
        public int iGrade;
		public VentureLoader.VentureData[] data = new VentureLoader.VentureData[VenturePack.VentureModeMax];
	}

	public struct VentureData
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
	}

    private System.Collections.Generic.Dictionary<int, VentureLoader.Ventures> mVentureDictionary = new System.Collections.Generic.Dictionary<int, VentureLoader.Ventures>();

	private List<VentureLoader.Ventures> VentureListType;

	public bool m_GotoNewVenture = true;

	public bool m_NewVentureConfirm = true;

	public static int REWARDID = 10000;

	private Dictionary<int, ChapterStatus> m_ChapterStatusArray = new Dictionary<int, ChapterStatus>();

	/// <summary>
	/// Parses the stage table here, so any instance returned by GetInstance is already filled.
	/// </summary>
	private VentureLoader()
    {
		this.VentureListType = new List<VentureLoader.Ventures>();
		this.LoadXmlData();
	}

	public static VentureLoader GetInstance()
    {
		if (VentureLoader.instance == null)
        {
			VentureLoader.instance = new VentureLoader();
		}
		return VentureLoader.instance;
	}

	public ChapterStatus getChapterStatus(int chapter)
    {
		ChapterStatus value = null;
		this.m_ChapterStatusArray.TryGetValue(chapter, out value);
		return value;
	}

	/// <summary>
	/// Each element is parsed from its text form as an int and stored under its position as the
	/// step, so a list of 1, 2, 0 sets steps 0, 1 and 2.
	/// </summary>
	public void setChapterStatus(int chapter, ArrayList statusList)
    {
		for (int i = 0; i < statusList.Count; i++)
        {
			this.setChapterStatus(chapter, i, int.Parse(statusList[i].ToString()));
		}
	}

	/// <summary>
	/// The chapter entry is created on first use even for a step outside 0 to 2, which then changes
	/// no field.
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

	public Dictionary<int, VentureLoader.Ventures> GetVentureList()
    {
		return this.mVentureDictionary;
	}

	/// <summary>
	/// Reuses one list and clears it on every call, so a list returned earlier is overwritten by
	/// the next call. Order follows dictionary enumeration.
	/// </summary>
	public List<VentureLoader.Ventures> GetVentureList(VentureLoader.VentureType type)
    {
		this.VentureListType.Clear();
        foreach(VentureLoader.Ventures venture in this.mVentureDictionary.Values)
        {
			if (venture.Chapter == type)
			{
				this.VentureListType.Add(venture);
			}
        }
		return this.VentureListType;
	}

	public VentureLoader.Ventures GetVenture(int findIndex)
    {
        if(!this.mVentureDictionary.ContainsKey(findIndex))
        {
            return null;
        }
		return this.mVentureDictionary[findIndex];
	}

    public void LoadXmlData()
    {
        Util.LogTimeStart("XML Start: Venture");
        XmlDocument data = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Venture, true);

        this.ParsingXml(data);
        data.RemoveAll();
        data = null;

        Util.LogTimeEnd("XML End: Venture");
    }

    private void ParsingXml(XmlDocument data)
    {
        this.mVentureDictionary.Clear();

        XmlElement documentElement = data.DocumentElement;
        XmlNodeList childNodes = documentElement.ChildNodes;

        string language = StringMng.GetInstance().GetLanguage("Name");
        foreach (XmlElement row in childNodes)
        {
            int id = int.Parse(row["ID"].InnerText);
            Ventures venture = this.GetVenture(id);
            // Stage fields come from the first row for an ID; later rows with that ID only fill
            // their own mode slot.
            if (venture == null)
            {
				venture = new Ventures();
                venture.index = id;
                venture.strName = row[language].InnerText;
                venture.strImage = row["Image"].InnerText;
                venture.iGrade = int.Parse(row["Grade"].InnerText);
                venture.Chapter = (VentureLoader.VentureType)int.Parse(row["Chapter"].InnerText);
                venture.iCost = int.Parse(row["Cost"].InnerText);
                venture.iRestrictLevel = int.Parse(row["Level"].InnerText);
				this.mVentureDictionary.Add(id, venture);
				// Chapter must be 0 to 8, the VentureEndID range, or this throws. For example,
				// chapter 2 rows with IDs 201, 205 and 203 leave VentureEndID[2] at 205.
				if (this.VentureEndID[(int)venture.Chapter] < id)
				{
					this.VentureEndID[(int)venture.Chapter] = id;
				}
            }

            // Mode here is already zero-based and indexes data directly. A value at or above
            // VenturePack.VentureModeMax throws IndexOutOfRangeException.
            int mode = int.Parse(row["Mode"].InnerText);
			venture.data[mode] = default(VentureLoader.VentureData);
			venture.data[mode].iVentureLv = int.Parse(row["VentureLv"].InnerText);
			venture.data[mode].iExp = int.Parse(row["Exp"].InnerText);
			venture.data[mode].iFood = int.Parse(row["Food"].InnerText);
			venture.data[mode].iGold = int.Parse(row["Gold"].InnerText);
			venture.data[mode].iBp = int.Parse(row["BP"].InnerText);
			venture.data[mode].iDropMin = int.Parse(row["Min"].InnerText);
			venture.data[mode].iDropMax = int.Parse(row["Max"].InnerText);
			venture.data[mode].iDropBoxID = int.Parse(row["DropBoxID"].InnerText);
			venture.data[mode].iHpLv = int.Parse(row["hplv"].InnerText);
			venture.data[mode].iAttackLv = int.Parse(row["Attacklv"].InnerText);
			venture.data[mode].iDefenseLv = int.Parse(row["Defenselv"].InnerText);
			venture.data[mode].bIsClear = false;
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
            this.SetClearFlag(int.Parse(entry["ID"].ToString()), int.Parse(entry["MODE"].ToString()));
        }
    }

    /// <summary>
    /// An ID missing from the dictionary throws KeyNotFoundException, since SetClearList passes
    /// every entry through unfiltered.
    /// </summary>
    public void SetClearFlag(int id, int mode)
    {
		this.mVentureDictionary[id].data[mode].bIsClear = true;
    }

    /// <summary>
    /// Returns the lowest stage ID whose first mode slot is not cleared, or 0 when every stage is
    /// cleared.
    /// </summary>
    public int GetLastChapterId()
    {
		int id = 0;
		foreach(VentureLoader.Ventures venture in this.mVentureDictionary.Values)
        {
			if (!venture.data[0].bIsClear)
			{
				// An id of 0 means nothing has been found yet, so the smallest uncleared ID wins.
				// With 101 cleared and 102 and 103 not, the result is 102.
				if (id == 0 || venture.index < id)
				{
					id = venture.index;
				}
			}
		}
		return id;
	}

	/// <summary>
	/// Returns false at the first stage in chapter before whose normal-mode slot is not cleared. It
	/// returns true when all of them are cleared or the chapter has no stages.
	/// </summary>
	public bool BeforeClear(VentureLoader.VentureType before)
	{
        foreach (VentureLoader.Ventures venture in this.mVentureDictionary.Values)
        {
			if (venture.Chapter == before)
            {
                bool result = Nullable.Equals<VentureLoader.VentureData>(venture.data[VenturePack.VentureNormal], null);
				if (!result)
                {
					if (!venture.data[VenturePack.VentureNormal].bIsClear)
                    {
						return false;
					}
				}
			}
		}
		return true;
	}

    /// <summary>
    /// A chapter number that appears twice in the Venturechapter table makes Add throw
    /// ArgumentException.
    /// </summary>
    private void LoadChapterNames()
    {
		m_chapterNameDict = new Dictionary<int, string>();
		XmlDocument data = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Venturechapter, true);
        XmlElement documentElement = data.DocumentElement;
        XmlNodeList childNodes = documentElement.ChildNodes;

		foreach (XmlElement row in childNodes)
        {
			 m_chapterNameDict.Add(int.Parse(row["Chapter"].InnerText), row["Name"].InnerText);
		}

		data.RemoveAll();
		data = null;
	}

    /// <summary>
    /// Loads chapter names on the first call only; an unknown chapter yields string.Empty rather
    /// than null.
    /// </summary>
    public string GetChapterName(int chapter)
    {
        if (m_chapterNameDict == null)
        {
			LoadChapterNames();
        }

        string ret = null;
		return m_chapterNameDict.TryGetValue(chapter, out ret)? ret : string.Empty;
    }

    public static void Clear()
    {
        instance = null;
    }
}
