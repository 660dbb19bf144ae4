/*
 * Loads resource upgrade rows from an XML table into a dictionary keyed by resource level. The
 * load happens once, on the first read of SELF. Lookups of output, keep amount and upgrade cost by
 * level return -1 when the level has no row. Each row's five costs come from the columns
 * UpgradeCost1 to UpgradeCost5 and go into array slots 0 to 4.
 */
using System.Collections.Generic;
using System.Xml;

public class ResourceUpgradeTable
{
	/// <summary>
	/// Matches the length of UpgradeCost and the number of cost columns read per row.
	/// </summary>
	public const int MAX_COUNT = 5;

	public static ResourceUpgradeTable SELF
	{
		get
		{
			if (ResourceUpgradeTable._table == null)
			{
				ResourceUpgradeTable._table = new ResourceUpgradeTable();
			}
			return ResourceUpgradeTable._table;
		}
	}

	public int GetResourceOutput(int boxLevel)
	{
		if (this.m_ResourceUpCost.ContainsKey(boxLevel))
		{
			return this.m_ResourceUpCost[boxLevel].resourceOutput;
		}
		// Unlike the other getters, a missing level here also logs an error before returning -1.
		Util.CustomLogError("!!!!頃措嫻霠堧波鞚椷ResourceUpgrdaeCost鞚椷" + boxLevel + " ResourceOutput 臁挫灛 頃橃? 鞎婌潓!!!!");
		return -1;
	}

	public int GetUpgradeCost(int boxNum, int boxLevel)
	{
		if (this.m_ResourceUpCost.ContainsKey(boxLevel))
		{
			// boxNum indexes the five-slot array directly, so a value outside 0 to 4 throws
			// IndexOutOfRangeException; for example, (2, 3) returns the UpgradeCost3 value of the
			// level-3 row.
			return this.m_ResourceUpCost[boxLevel].UpgradeCost[boxNum];
		}
		return -1;
	}

	public int GetBoxCost(int boxCount)
	{
		if (this.m_ResourceUpCost.ContainsKey(1))
		{
			// Reads only the level-1 row, and boxCount must be 0 to 4.
			return this.m_ResourceUpCost[1].UpgradeCost[boxCount];
		}
		return -1;
	}

	public int GetResourceKeep(int boxLevel)
	{
		if (this.m_ResourceUpCost.ContainsKey(boxLevel))
		{
			return this.m_ResourceUpCost[boxLevel].ResourceKeep;
		}
		return -1;
	}

	private ResourceUpgradeTable()
	{
		this.LoadXmlData();
	}

	private void LoadXmlData()
	{
		Util.LogTimeStart("XML Start: ResourceUpgradeCost");
		XmlDocument xmlResource = XmlMng.GetInstance().GetXMLResource(XML_TABLE.ResourceUpgradeCost, true);
		XmlElement documentElement = xmlResource.DocumentElement;
		XmlNodeList childNodes = documentElement.ChildNodes;
		// Each child must be an element, or the cast throws. A missing column makes the indexer
		// return null, so InnerText throws, and a non-number makes int.Parse throw.
		foreach (XmlElement row in childNodes)
		{
			ResourceUpgradeCost resourceUpgradeCost = new ResourceUpgradeCost();
			resourceUpgradeCost.resourceLevel = int.Parse(row["ResourceLevel"].InnerText);
			resourceUpgradeCost.resourceOutput = int.Parse(row["ResourceOutput"].InnerText);
			resourceUpgradeCost.ResourceKeep = int.Parse(row["ResourceKeep"].InnerText);
			for (int i = 0; i < 5; i++)
			{
				string columnName = StringMng.GetInstance().SumString(new object[]
				{
					"UpgradeCost",
					(i + 1).ToString()
				});
				resourceUpgradeCost.UpgradeCost[i] = int.Parse(row[columnName].InnerText);
			}
			// A repeated ResourceLevel is logged and skipped, so the first row for a level wins.
			if (this.m_ResourceUpCost.ContainsKey(resourceUpgradeCost.resourceLevel))
			{
				Util.CustomLogError("毽?唽鞀＿鞐呹犯霠堨澊霌涍雿办澊韯?韨＿欷戨车!!!!");
			}
			else
			{
				this.m_ResourceUpCost.Add(resourceUpgradeCost.resourceLevel, resourceUpgradeCost);
			}
		}
		// Clears the document's nodes once every row has been copied into the dictionary.
		xmlResource.RemoveAll();
		Util.LogTimeEnd("XML End: ResourceUpgradeCost");
	}

	private static ResourceUpgradeTable _table;

	private Dictionary<int, ResourceUpgradeCost> m_ResourceUpCost = new Dictionary<int, ResourceUpgradeCost>();
}
