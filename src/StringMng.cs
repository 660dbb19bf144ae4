/*
 * Holds one ID-to-text dictionary built from two XML tables, StringTable and then EventString,
 * reading the column named by the current language. A lazily created singleton serves it.
 * SetNeedReload only sets a flag; the rebuild happens inside the next GetInstance call. Lookup
 * helpers fill each "%s" tag in order with the given arguments, and SumString concatenates values
 * through one reused StringBuilder.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;


public class StringMng
{
	#region signleton
	/// <summary>
	/// The instance is created on the first GetInstance call and kept for the life of the process.
	/// </summary>
	private static StringMng ___instance = null;

	public static StringMng GetInstance()
	{
		if (___instance == null)
		{
			___instance = new StringMng();
		}

		//GameMng 의 알림 다른언어 추가에 따른 언어 리스트 재생성 필요 처리
		if (___instance.m_bNeedReload)
		{
			// The flag is cleared before reloading. LoadDatas builds a new dictionary, so lookups
			// made after this call see only freshly parsed strings.
			___instance.m_bNeedReload = false;
			___instance.LoadDatas();
		}

		return ___instance;
	}

	#endregion

	// 언어 설정
	public enum LANGUAGE
	{
		KOR,	// 한국어
		ENG,	// 영어
		JPN,	// 일본어
		CH,		// 중국어
		TW,		// 대만
	};

	// string 태그
	private string m_Tag = "%s";
	/// <summary>
	/// This must equal the length of m_Tag ("%s" is 2), because Remove uses it to cut out exactly
	/// the tag.
	/// </summary>
	private int m_TagLength = 2;
	private bool m_bNeedReload;

	// 언어 설정
	private LANGUAGE m_language = LANGUAGE.CH;

	// string
	private Dictionary<int, string> m_StrList = null;

	// string 조합
	private StringBuilder m_sb = null;

	/// <summary>
	/// This holds the enum name, such as "CH". It stays null until SetLanguage first runs, which
	/// GetLanguage(string) forces on demand.
	/// </summary>
	private string m_strType = null;

	// Constructer
	private StringMng()
	{
		m_sb = new StringBuilder();
		LoadDatas();
	}

	public void SetNeedReload()
	{
		m_bNeedReload = true;
	}

	public LANGUAGE GetLanguage()
	{
		return m_language;
	}

	/// <summary>
	/// Appends the language suffix to a base column name; "Name" becomes "Name_CH" when the
	/// language is CH.
	/// </summary>
	public string GetLanguage(string str)
	{
		if (m_strType == null)
		{
			SetLanguage(m_language);
		}

		switch (m_strType)
		{
			case "ENG":
				return str + "_ENG";

			case "KOR":
				return str + "_KOR";

			case "JPN":
				return str + "_JPN";

			case "CH":
				return str + "_CH";

			case "TW":
				return str + "_TW";
		}

		return null;
	}

	private void LoadDatas()
	{
		// A fresh dictionary replaces the old one on every load, so strings from an earlier load
		// never mix with new ones.
		m_StrList = new Dictionary<int, string>();

		SetLanguage(m_language);

		// StringTable is parsed before EventString. An EventString ID that already exists is
		// logged and skipped, so StringTable text wins on collisions.
		LoadXmlDataStringTable();
		LoadXmlDataEventString();
	}

	// XML 읽기
	public void LoadXmlDataStringTable()
	{
		Util.CustomLog( "XML Start: StringTable" );

		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.StringTable, true);

		ParsingXml(doc);
		doc.RemoveAll();
		doc = null;

		Util.CustomLog( "XML End: StringTable" );
	}

	// XML 읽기
	public void LoadXmlDataEventString()
	{
		Util.LogTimeStart("XML Start: EventString");

		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.EventString, true);

		ParsingXml(doc);
		doc.RemoveAll();
		doc = null;

		Util.LogTimeEnd("XML End: EventString");
	}

	private void SetLanguage(LANGUAGE type)
	{
		m_strType = type.ToString();
	}

	private void ParsingXml(XmlDocument data)
	{
		XmlElement root = data.DocumentElement;

		XmlNodeList nodes = root.ChildNodes;
		int id = 0;
		string ch = string.Empty;

		foreach (XmlElement node in nodes)
		{
			// Rows with no ID element are skipped entirely.
			if(node["ID"]==null){
				continue;
			} 

			try
			{
				id = int.Parse(node["ID"].InnerText);
				ch = node[m_strType].InnerText;
			} catch ( System.Exception )
			{
				Util.CustomLog("ParsingXml Exception ID = ("+id+")");
			}

			if (m_StrList.ContainsKey(id) == false)
			{
				m_StrList.Add(id, ch);
			}
			else
			{
				Util.CustomLog("id : "+id+" is already in");
			}
		}
		
	}

	/// <summary>
	///  String 찾기
	/// </summary>
	/// <param name="id">String 번호</param>
	/// <returns></returns>
	public string Get(int id)
	{
		// This overload returns null before any load has run; the params overloads have no such
		// check.
		if (m_StrList == null) return null;

		string str;
		if (m_StrList.TryGetValue(id, out str) == true)
		{
			return str;
		}

		// A missing ID yields the ID followed by " not fount", for example "42 not fount".
		str = " not fount";
		str = str.Insert(0, id.ToString());
		return str;
	}


	// 문장을 조각낸다. 이후 문장 조각 사이에 해당 문구를 집어 넣어준다.
	// list 갯수 만큼!
	public string Get(int id, params string[] list)
	{
		string str;
		if (m_StrList.TryGetValue(id, out str) == false)
		{
			str = " not fount";
			str = str.Insert(0, id.ToString());
		}
		else
		{
			foreach (string s in list)
			{
				int index = str.IndexOf(m_Tag);
				if (index == -1) break;

				str = str.Remove(index, m_TagLength);
				str = str.Insert(index, s);
			}
		}

		return str;
	}

	// 문장을 조각낸다. 이후 문장 조각 사이에 해당 문구를 집어 넣어준다.
	// list 갯수 만큼!
	public string Get(string strOrigin, params string[] list)
	{
		// This applies the same left-to-right "%s" filling to a caller-supplied string instead of
		// a looked-up one.
		string str = strOrigin;

		foreach (string s in list)
		{
			int index = str.IndexOf(m_Tag);
			if (index == -1) break;

			str = str.Remove(index, m_TagLength);
			str = str.Insert(index, s);
		}

		return str;
	}


	// 숫자와 문자를 합친다.
	public string SumString(params object[] list)
	{
		// The shared builder is emptied on each call, and ToString returns a new string, so an
		// earlier result is not changed by later calls.
		m_sb.Remove(0, m_sb.Length);

		foreach (object o in list)
		{
			m_sb.Append(o);
		}

		return m_sb.ToString();
	}
	

	/// <summary>
	/// 언어에 따른 금액 스트링 표시
	/// </summary>
	/// <param name="sMoney">금액</param>
	/// <returns></returns>
	public string GetMoneyString(string sMoney)
	{
		// JPN, CH and TW append 元 and ENG prefixes "$", so with CH "1200" becomes "1200元". KOR
		// formats the number through int.Parse and prefixes "$" on iPhone and a single backslash
		// character elsewhere.
		switch (m_language)
		{
			case LANGUAGE.JPN:
			case LANGUAGE.CH:
			case LANGUAGE.TW:
				return SumString(sMoney, "元");

			case LANGUAGE.ENG:
				return SumString("$", sMoney);

			case LANGUAGE.KOR:
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					return SumString("$", Util.GetInstance().GetNumberFormat(int.Parse(sMoney)));
				}

				return SumString("\\", Util.GetInstance().GetNumberFormat(int.Parse(sMoney)));
		}

		return sMoney;
	}
}
