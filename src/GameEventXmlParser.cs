/*
 * Lazily loaded lookup tables for the two spend activities, read from the consumptionrebate and
 * consumptionlottery XML resources through XmlMng. Each property loads its table on first access
 * while the table is empty. A resource with no rows is therefore read again on every access.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

class GameEventXmlParser
{
	private static GameEventXmlParser instance;
	/// <summary>
	/// Maps each spend threshold (Cost) to its reward item id.
	/// </summary>
	private Dictionary<int, int> mSpendReturnXml = new Dictionary<int, int>();
	/// <summary>
	/// Maps each lottery type to its item ids in file order; PanelSpendGacha reads keys 1 and 2 and
	/// lays the list out on its wheel.
	/// </summary>
	private Dictionary<int, List<int>> mSpendGachaXml = new Dictionary<int, List<int>>();

	public static GameEventXmlParser SELF
	{
		get
		{
			if (instance == null)
			{
				instance = new GameEventXmlParser();
			}
			return instance;
		}
	}

	public Dictionary<int, int> SpendReturnXml
	{
		get
		{
			if (mSpendReturnXml.Count == 0)
			{
				LoadSpendReturnXml();
			}
			return mSpendReturnXml;
		}
	}

	public Dictionary<int, List<int>> SpendGachaXml
	{
		get
		{
			if (mSpendGachaXml.Count == 0)
			{
				LoadSpendGachaXml();
			}
			return mSpendGachaXml;
		}
	}

	private void LoadSpendReturnXml()
	{
		Util.LogTimeStart("Xml Start: consumptionrebate.xml");
		XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.consumptionrebate, true);
		XmlElement rootNode = xmlDoc.DocumentElement;
		XmlNodeList childNodeList = rootNode.ChildNodes;
		// Every child of the root is cast to XmlElement and must contain the named elements; a
		// missing one gives null and throws at InnerText.
		foreach (XmlElement childNodeEl in childNodeList)
		{
			int cost = int.Parse(childNodeEl["Cost"].InnerText);
			// When a Cost repeats, the first row wins and later rows are only logged.
			if (!mSpendReturnXml.ContainsKey(cost))
			{
				mSpendReturnXml.Add(cost, int.Parse(childNodeEl["ItemID"].InnerText));
			}
			else
			{
				Debug.LogError("consumptionrebate.xml Same Key = "+cost);
			}
		}
		// The document is emptied once its rows have been copied into the dictionary.
		xmlDoc.RemoveAll();
		xmlDoc = null;
		Util.LogTimeEnd("Xml End: consumptionrebate.xml");
	}

	private void LoadSpendGachaXml()
	{
		Util.LogTimeStart("Xml Start: consumptionlottery.xml");
		XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.consumptionlottery, true);
		XmlElement rootNode = xmlDoc.DocumentElement;
		XmlNodeList childNodeList = rootNode.ChildNodes;
		foreach (XmlElement childNodeEl in childNodeList)
		{
			int type = int.Parse(childNodeEl["Type"].InnerText);
			int itemId = int.Parse(childNodeEl["ItemID"].InnerText);
			if (!mSpendGachaXml.ContainsKey(type))
			{
				mSpendGachaXml.Add(type, new List<int>());
			}
			// Duplicates are checked per type, so the same item may appear under both types.
			if (mSpendGachaXml[type].Contains(itemId))
			{
				Debug.LogError("consumptionlottery.xml Same id = " + itemId);
			}
			else
			{
				mSpendGachaXml[type].Add(itemId);
			}
		}
		xmlDoc.RemoveAll();
		xmlDoc = null;
		Util.LogTimeEnd("Xml Start: consumptionlottery.xml");
	}

}
