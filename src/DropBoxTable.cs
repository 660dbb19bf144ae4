using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// What a venture's drop box can give, from DropBox.xml: rows of DropBoxID, Type (Hero, Gear or
/// Item) and CardID, in table order.
/// </summary>
public class DropBoxTable
{
	public enum DropBoxType
	{
		Hero,
		Gear,
		Item,
	}

	public class DropBoxData
	{
		public DropBoxType Type;
		public int nCardID;
	}

	private static DropBoxTable instance;

	private Dictionary<int, List<DropBoxData>> m_DropBox = new Dictionary<int, List<DropBoxData>>();

	public static DropBoxTable GetInstance()
	{
		if (instance == null)
		{
			instance = new DropBoxTable();
			instance.LoadXmlData();
		}
		return instance;
	}

	private void LoadXmlData()
	{
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.DropBox, true);
		if (doc == null)
			return;
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement row = node as XmlElement;
			if (row == null)
				continue;
			int boxID = int.Parse(row["DropBoxID"].InnerText);
			DropBoxData data = new DropBoxData();
			data.Type = (DropBoxType)Enum.Parse(typeof(DropBoxType), row["Type"].InnerText);
			data.nCardID = int.Parse(row["CardID"].InnerText);
			if (!m_DropBox.ContainsKey(boxID))
				m_DropBox[boxID] = new List<DropBoxData>();
			m_DropBox[boxID].Add(data);
		}
	}

	/// <summary>
	/// An unknown box gives an empty list.
	/// </summary>
	public List<DropBoxData> GetDropBoxItem(int iDropBoxID)
	{
		List<DropBoxData> list;
		return m_DropBox.TryGetValue(iDropBoxID, out list) ? list : new List<DropBoxData>();
	}

	public static void Clear()
	{
		instance = null;
	}
}
