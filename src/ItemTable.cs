using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Item rows from Item.xml: ID, the name in the current language and Temp, a per-item number (the
/// rate bonus of a luck item in tenths of a percent, the fragments a soul item needs).
/// </summary>
public class ItemTable
{
	public class Item
	{
		public int id;
		public string strName;
		public int iTemp;
	}

	private static ItemTable instance;

	private Dictionary<int, Item> m_ItemList = new Dictionary<int, Item>();

	public static ItemTable GetInstance()
	{
		if (instance == null)
		{
			instance = new ItemTable();
			instance.LoadXmlData();
		}
		return instance;
	}

	private void LoadXmlData()
	{
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Item, true);
		if (doc == null)
			return;
		string name = StringMng.GetInstance().GetLanguage("Name");
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement row = node as XmlElement;
			if (row == null)
				continue;
			Item item = new Item();
			item.id = int.Parse(row["ID"].InnerText);
			item.strName = row[name] != null ? row[name].InnerText : string.Empty;
			item.iTemp = row["Temp"] != null ? int.Parse(row["Temp"].InnerText) : 0;
			m_ItemList[item.id] = item;
		}
	}

	/// <summary>
	/// An unknown id gives an empty row (no name, Temp 0), so labels still draw.
	/// </summary>
	public Item GetItemByID(int id)
	{
		Item item;
		if (m_ItemList.TryGetValue(id, out item))
			return item;
		Util.CustomLogError("ItemTable unknown item id " + id);
		item = new Item();
		item.id = id;
		item.strName = string.Empty;
		return item;
	}

	public static void Clear()
	{
		instance = null;
	}
}
