/*
 * Loads skill rows from an XML table into a dictionary keyed by skill ID and answers lookups for
 * names, types, icons, groups and descriptions. A single instance is created lazily by
 * GetInstance, and its constructor parses the XML immediately. Name and description columns are
 * chosen through StringMng's current language suffix. GetSkillDesc fills %x, %y and %z in the
 * description with level-scaled values taken from ReferSkill rows and the skill duration. Clear
 * drops the instance, so the next GetInstance reloads everything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

// 데이타 테이블
public class SkillTable
{
	/// <summary>
	/// This is null until the first GetInstance call and again after Clear.
	/// </summary>
	private static SkillTable instance;

	/// <summary>
	/// This is filled once per instance by ParsingXml; when two rows share an ID, only the first
	/// row is kept.
	/// </summary>
	private Dictionary<int, SkillDB> m_SkillDB = new Dictionary<int, SkillDB>();

	// 생성자
	private SkillTable()
	{
		// Because the constructor parses at once, the first GetInstance call carries the full XML
		// load cost.
		LoadXmlData();
	}

	// 하나의 인스턴스
	public static SkillTable GetInstance()
	{
		if (instance == null)
		{
			instance = new SkillTable();
		}

		return instance;
	}

	// XML테이터 읽기
	public void LoadXmlData()
	{
		Util.LogTimeStart("XML Start: SkillTable");

		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.SkillTable, true);

		ParsingXml(doc);
		// The parsed data has been copied into SkillDB structs by this point, so the document's
		// nodes can be discarded; the dictionary keeps no reference to them.
		doc.RemoveAll();
		doc = null;

		Util.LogTimeEnd("XML End: SkillTable");
	}

	// 파싱하기
	private void ParsingXml(XmlDocument data)
	{
		// Emptying first means calling LoadXmlData again rebuilds the table, instead of logging
		// every existing ID as a duplicate.
		m_SkillDB.Clear();

		XmlElement root = data.DocumentElement;

		XmlNodeList nodes = root.ChildNodes;

		// The column names come from StringMng's language suffix; with the CH language these
		// become "Name_CH" and "Desc_CH".
		string strLanguage = StringMng.GetInstance().GetLanguage("Name");
		string strLanguageDesc = StringMng.GetInstance().GetLanguage("Desc");

		foreach (XmlElement node in nodes)
		{
			// The ID, Type, CoolTime, SFX_*, FightingIndex and FightingIndexUp columns are read
			// without null checks. A row missing one of them raises an exception, and a
			// non-numeric value fails in Parse; either case ends the whole parse.
			int id = int.Parse(node["ID"].InnerText);
			SkillDB db = new SkillDB();

			// A duplicate ID is logged and the later row is skipped.
			if (m_SkillDB.ContainsKey(id))
			{
				Debug.LogError("m_ReferSkillDB ID error!!!!! = " + id);
			}
			else
			{
				db.m_iID = id;
				// When the language name column is missing, the error is logged and m_strName
				// keeps the struct default of null.
				try { db.m_strName = node[strLanguage].InnerText; }
				catch (System.Exception) { Debug.LogError("SkillTable Read Error = " + db.m_iID); }
				db.m_SkillType = (SkillType)System.Enum.Parse(typeof(SkillType), node["Type"].InnerText);

				if (node["InvokeType"] != null) db.m_fInvokeType = float.Parse(node["InvokeType"].InnerText);
				else db.m_fInvokeType = 0.0f;

				// Absent optional reference ID columns default to -1, which GetSkillDesc treats as no
				// reference; absent reference value columns default to 0.
				if (node["ReferID1"] != null) db.m_iReferID1 = int.Parse(node["ReferID1"].InnerText);
				else db.m_iReferID1 = -1;

				if (node["ReferID2"] != null) db.m_iReferID2 = int.Parse(node["ReferID2"].InnerText);
				else db.m_iReferID2 = -1;

				if (node["ReferValue1"] != null) db.m_iReferValue1 = int.Parse(node["ReferValue1"].InnerText);
				else db.m_iReferValue1 = 0;

				if (node["ReferValue2"] != null) db.m_iReferValue2 = int.Parse(node["ReferValue2"].InnerText);
				else db.m_iReferValue2 = 0;

				// Time is parsed with InvariantCulture, so "1.5" reads as one and a half
				// regardless of the device locale.
				if (node["Time"] != null) db.m_fTime = float.Parse(node["Time"].InnerText, CultureInfo.InvariantCulture);
				else db.m_fTime = 0.0f;

				db.m_iCollTime = int.Parse(node["CoolTime"].InnerText);
				db.m_iSFX_Caster = int.Parse(node["SFX_Caster"].InnerText);
				db.m_iSFX_Target = int.Parse(node["SFX_Target"].InnerText);
				db.m_isDirection = int.Parse(node["SFX_Direction"].InnerText);

				if (node["ICon"] != null) db.m_strIcon = node["ICon"].InnerText;
				else db.m_strIcon = string.Empty;

				if (node[strLanguageDesc] != null) db.m_strDesc = node[strLanguageDesc].InnerText;
				else db.m_strDesc = string.Empty;


				// 스킬업글 DB
				if (node["Timechange"] != null) db.m_fTimeChange = float.Parse(node["Timechange"].InnerText);
				else db.m_fTimeChange = 0.0f;

				// Absent CoolTimechange and SkillGroup columns default to -1, while an absent
				// Timechange defaults to 0.
				if (node["CoolTimechange"] != null) db.m_iCollTimeChange = int.Parse(node["CoolTimechange"].InnerText);
				else db.m_iCollTimeChange = -1;

				if (node["SkillGroup"] != null) db.m_iSkillGroup = int.Parse(node["SkillGroup"].InnerText);
				else db.m_iSkillGroup = -1;

				// InvokeRating is not read from XML; every loaded row starts at 0.
				db.m_InvokeRating = 0;

				db.m_iSkillPower = int.Parse(node["FightingIndex"].InnerText);
				db.m_iSkillPowerUp = int.Parse(node["FightingIndexUp"].InnerText);

				m_SkillDB.Add(id, db);
			}
		}
	}

	/// <summary>
	/// Returns the ReferSkill target of the skill's first reference as text, or an empty string
	/// when ReferSkill returns null for that ID.
	/// </summary>
	public static string GetRefer1TargetEnumString(SkillDB skilldb)
	{
		ReferSkill.ReferSkillDB db = ReferSkill.GetInstance().GetData(skilldb.m_iReferID1);

		if (db != null)
		{
			return db.m_iTarget.ToString();
		}

		return string.Empty;
	}

	/// <summary>
	/// skillLv is 1-based and is decremented first, so level 1 adds no per-level increment. USER
	/// skills scale m_iSkillValue and other skill types scale m_iHeroValue. For example, a base of
	/// 20 with ReferValue1 5 at level 3 gives 20 + 5*2 = 30, shown as "30%" when the type is RATE
	/// and the destination is not CRIT. Math.Abs drops the sign, so -30 also shows as 30. An
	/// unknown ID returns an empty string.
	/// </summary>
	public string GetSkillDesc(int id, int skillLv)
	{
		string desc = string.Empty;
		string col4 = string.Empty;
		string col5 = string.Empty;
		string duration = string.Empty;

		--skillLv;
		if (m_SkillDB.ContainsKey(id) == true)
		{
			desc = m_SkillDB[id].m_strDesc;

			int tempValue;
			int index;
			ReferSkill.ReferSkillDB referSkill;

			if (m_SkillDB[id].m_iReferID1 != -1)
			{
				referSkill = ReferSkill.GetInstance().GetData(m_SkillDB[id].m_iReferID1);

				// When the selected base value is 0, col4 stays empty, and the %x tag is then left
				// in the text unreplaced.
				if (m_SkillDB[id].m_SkillType == SkillType.USER && referSkill.m_iSkillValue != 0)
				{
					tempValue = referSkill.m_iSkillValue + m_SkillDB[id].m_iReferValue1 * skillLv;
					col4 = Util.GetInstance().GetNumberFormat(Math.Abs(tempValue));

					if (referSkill.m_SkillValueType == REFERSKILL.VALUE_TYPE.RATE
						&& referSkill.m_iDest != REFERSKILL.DEST.CRIT)
					{
						col4 += "%";
					}
				}
				else if (m_SkillDB[id].m_SkillType != SkillType.USER && referSkill.m_iHeroValue != 0)
				{
					tempValue = referSkill.m_iHeroValue + m_SkillDB[id].m_iReferValue1 * skillLv;
					col4 = Util.GetInstance().GetNumberFormat(Math.Abs(tempValue));

					if (referSkill.m_SkillValueType == REFERSKILL.VALUE_TYPE.RATE
						&& referSkill.m_iDest != REFERSKILL.DEST.CRIT)
					{
						col4 += "%";
					}
				}
			}

			if (m_SkillDB[id].m_iReferID2 != -1)
			{
				referSkill = ReferSkill.GetInstance().GetData(m_SkillDB[id].m_iReferID2);

				if ( m_SkillDB[id].m_SkillType == SkillType.USER && referSkill.m_iSkillValue != 0)
				{
					tempValue = referSkill.m_iSkillValue + m_SkillDB[id].m_iReferValue2 * skillLv;
					col5 = Util.GetInstance().GetNumberFormat(Math.Abs(tempValue));

					if (referSkill.m_SkillValueType == REFERSKILL.VALUE_TYPE.RATE && referSkill.m_iDest != REFERSKILL.DEST.CRIT)
					{
						col5 += "%";
					}
				}
				else if (m_SkillDB[id].m_SkillType != SkillType.USER && referSkill.m_iHeroValue != 0)
				{
					tempValue = referSkill.m_iHeroValue + m_SkillDB[id].m_iReferValue2 * skillLv;
					col5 = Util.GetInstance().GetNumberFormat(Math.Abs(tempValue));

					if (referSkill.m_SkillValueType == REFERSKILL.VALUE_TYPE.RATE && referSkill.m_iDest != REFERSKILL.DEST.CRIT)
					{
						col5 += "%";
					}
				}
			}

			SkillDB skillDB = m_SkillDB[id];
			// A Time of exactly 0 leaves the duration empty, so %z is not filled in.
			if (skillDB.m_fTime.CompareTo(0.0f) != 0)
			{
				// Duration grows the same way: Time 4.0, Timechange 0.5, level 3 gives 4 + 0.5*2 =
				// 5. An absent Timechange is stored as 0, so the duration stays constant per level.
				duration = Math.Abs(m_SkillDB[id].m_fTime + m_SkillDB[id].m_fTimeChange * skillLv).ToString();
			}

			// IndexOf finds only the first occurrence of each tag, so a second %x in the same
			// description stays literal.
			index = desc.IndexOf("%x");
			if (index != -1 && col4 != string.Empty)
			{
				desc = desc.Remove(index, 2);
				desc = desc.Insert(index, col4);
			}

			index = desc.IndexOf("%y");
			if (index != -1 && col5 != string.Empty)
			{
				desc = desc.Remove(index, 2);
				desc = desc.Insert(index, col5);
			}

			index = desc.IndexOf("%z");
			if (index != -1 && duration != string.Empty)
			{
				desc = desc.Remove(index, 2);
				desc = desc.Insert(index, duration);
			}
		}

		return desc;
	}

	// 하나의 데이타를 리턴
	public SkillDB GetData(int id)
	{
		// A missing ID returns a zeroed struct with null strings and ReferIDs of 0, not -1;
		// callers can detect this by comparing against default(SkillDB).
		if (m_SkillDB.ContainsKey(id))
		{
			return m_SkillDB[id];
		}

		return default(SkillDB);
	}

	public void GetReferSkillData(int id, out ReferSkill.ReferSkillDB refer1, out ReferSkill.ReferSkillDB refer2)
	{

		SkillDB db = GetData(id);
		// ValueType.Equals compares every field with the zeroed struct that GetData returns for an
		// unknown ID.
		bool isnull = db.Equals(default(SkillDB));

		if (isnull == false)
		{
			refer1 = ReferSkill.GetInstance().GetData(db.m_iReferID1);
			refer2 = ReferSkill.GetInstance().GetData(db.m_iReferID2);
		}
		else
		{
			refer1 = null;
			refer2 = null;
		}
	}

	// 스킬 이름 반환
	public string GetSkillName(int id)
	{
		if (m_SkillDB.ContainsKey(id))
		{
			return m_SkillDB[id].m_strName;
		}

		// SumString joins its arguments with no separator, so ID 42 gives "ID Error42".
		return StringMng.GetInstance().SumString("ID Error", id);
	}

	// 스킬 타입 반환
	public SkillType GetSkillType(int id)
	{
		if (m_SkillDB.ContainsKey(id))
		{
			return m_SkillDB[id].m_SkillType;
		}
		Debug.LogError("Not In SkillDB");
		// NONE is returned after the error is logged, so callers get a value rather than an
		// exception.
		return SkillType.NONE;
	}

	// 줄바꿈 임시 추가
	public string GetSkillNameForCard(int id)
	{
		string str = GetSkillName(id);

		int index = str.IndexOf("[");
		if (index > 0)
		{
			// The insertion point moves one character before '['. "Fire [2]" has '[' at index 5,
			// so the newline goes in at 4 and the result is "Fire\n [2]". A name that starts with
			// '[' (index 0) is returned unchanged.
			str = str.Insert(index -= 1, "\n");
		}

		return str;
	}

	// 아이콘 반환
	public string GetSkillIcon(int id)
	{
		if (m_SkillDB.ContainsKey(id))
		{
			return m_SkillDB[id].m_strIcon;
		}

		return string.Empty;
	}

	// 그룹반환
	public int GetGroup(int id)
	{
		if (m_SkillDB.ContainsKey(id))
		{
			return m_SkillDB[id].m_iSkillGroup;
		}

		Debug.LogError("SkillTable.GetGroup id not found. id = " + id);
		// -1 is also the stored value for rows without a SkillGroup column, so the return value
		// alone cannot tell an unknown ID from a row without a group.
		return -1;
	}

	public int GetBeforeSkillID(int evolutionId)
	{
		return 0;
	}

	public static void Clear()
	{
		// The next GetInstance constructs a new table and parses the XML again.
		instance = null;
	}

	// 스킬 DB
	public struct SkillDB
	{
		public SkillType	m_SkillType;					// 스킬 타입
		public float		m_fInvokeType;
		public string		m_strName;						// 스킬 이름
		public int			m_iID;							// 스킬 아이디
		public int			m_iReferID1;					// 스킬 결과
		public int			m_iReferID2;
		public int			m_iReferValue1;					// 스킬 결과 값1
		public int			m_iReferValue2;					// 스킬 결과 값2
		public float		m_fTime;						// 지속시간
		public float		m_fTimeChange;					//변할 지속시간 
		public int			m_iCollTime;					// 쿨타임
		public int			m_iCollTimeChange;				//변할 쿨타임 
		public int			m_iSFX_Caster;					// 캐스팅 파티클 이름
		public int			m_iSFX_Target;					// 본인에게 적용되는 파티클 이름
		public int			m_isDirection;					// 본인에게 적용되는 파티클 회전값
		public string		m_strIcon;						// 스킬 아이콘 이름
		public string		m_strDesc;						// 스킬 설명
		public int			m_iSkillGroup;					// 스킬 그룹 값
		public int			m_InvokeRating;
		public int			m_iSkillPower;					// 스킬 전투력
		public int			m_iSkillPowerUp;				// 스킬 전투력 증가 수치
	}
}
