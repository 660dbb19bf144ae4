/*
 * Holds two collections: the shop catalogue, parsed once from the Shoptable XML into ShopItem
 * entries keyed by item ID, and the player's owned items, a list of Item records filled from
 * Hashtable packets. The private constructor loads the catalogue, so GetInstance returns it
 * filled, while the owned list starts empty. SetItem and AddItem set InventoryUI.bRefresh on every
 * call. Clear drops the instance, which also discards the owned items.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using System.Collections.Generic;

public class ShopTable
{
	/// <summary>
	/// Size of the per-rank arrays in ShopItem; a row's ItemGroup values 1 to MAXCOUNT map to
	/// indices 0 to MAXCOUNT-1.
	/// </summary>
	public const int	MAXCOUNT = 4;
	
	public enum ITEM_TYPE
	{
		NONE = 0,
		GEAR_INVENTORY	,	
		USE_INVENTORY	,
		USE_GEAR ,  
		USE_FRIEND,
		USE_ENCHANT,
		USE_SKILLENCHANT,
		NOT_BUY,
		USE_EVOLUTION,
		BOX,
		AUTO,
		USE_HEROINFO,
		USE_GEARSOUL,
		USE_HERO,
	}
	
	public enum SELL_TYPE
	{
		NONE = 0,
		HERO,
		GEAR,
		VIP,
		OTHER,
		SHIELD,
	};
	
	public class ShopItem
	{
		public string		strName;
		public string		strExplain;
		public string		strSprite;
		
		/// <summary>
		/// Each per-rank array is indexed by the row's ItemGroup minus one; ranks without a row
		/// stay 0.
		/// </summary>
		public int[]			goldPrice;
		public int[]			foodPrice;
		
		public int			id;
		public int[]			count; //다단계 업그레이드가 필요한 아이템중 종류에 상관없이 이름이 같은 아이템이 있다
		public int[]			price;
		public int			iVipLv;
		
		
		public ITEM_TYPE	type;
		public SELL_TYPE	selltype;
		
		public bool		bInventoryType;
		public bool		bHeroCachaType;		
		
		public bool		bIsPackage;
		public int		sortUseType;
		
		/// <summary>
		/// Parallel lists built from the Packages element: packageCount[i], kept as text, is the
		/// count for packageID[i]. Both are null when the last row for this item has no Packages.
		/// </summary>
		public List<string>	packageID;
		public List<string>	packageCount;
		public long			lMakeTime;
	};
	public class Item
	{
		public int id;
		public int count;
		public long time;
	};
		
	private static ShopTable instance;
	
	//Key Id , 값
	Dictionary<int ,ShopItem>	 m_ItemList = new Dictionary<int ,ShopItem>();  
	
	List<Item> m_MyItemList = new List<Item>();
	
	
	private ShopTable()  //자동으로 생성자를 만들어라~!(생성자 : 클래스이름과 동일하며 리턴값이 없음)
	{
		LoadXmlData();
	}

	public static ShopTable GetInstance()
	{
		if( instance == null )	instance = new ShopTable();
		
		return instance;

	}

	public void LoadXmlData()
	{
		Util.LogTimeStart("XML Start: Shoptable");
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Shoptable, true);
		ParsingXml(doc);
		doc.RemoveAll();
		doc = null;
		Util.LogTimeEnd("XML End: Shoptable");
	}

	void ParsingXml(XmlDocument data )
	{
		// Cleared first so that a second LoadXmlData call rebuilds the catalogue instead of
		// merging into it.
		m_ItemList.Clear();
		
			
			XmlElement root = data.DocumentElement;
			XmlNodeList node = root.ChildNodes;
			
			// Element names for the localized name and description are looked up through
			// StringMng, so which text is read depends on what it returns for these keys.
			string strLanguage = StringMng.GetInstance().GetLanguage("Name");
			string stdStr = StringMng.GetInstance().GetLanguage("STDstr0");
			foreach( XmlElement row in node)
			{
				int iItemID = int.Parse(row["ItemID"].InnerText);
				// ItemGroup is one-based in the XML: a value of 3 writes index 2 of each per-rank
				// array, and a value outside 1..MAXCOUNT throws IndexOutOfRangeException further
				// down.
				int iItemRank = int.Parse(row["ItemGroup"].InnerText) -1;
				
				ShopItem itemData;
				
				// Several rows can share an ItemID, one per rank. Only the first creates the entry
				// and fixes its type, sell type, package flag and sprite; later rows fill their
				// own rank and update the fields below.
				if(m_ItemList.ContainsKey(iItemID))
				{
					itemData =  m_ItemList[iItemID];
				}
				else
				{
					itemData = new ShopItem();
					
					itemData.goldPrice = new int[MAXCOUNT];
					itemData.foodPrice = new int[MAXCOUNT];	
					itemData.count = new int[MAXCOUNT];
					itemData.price = new int[MAXCOUNT];
					
					
					itemData.bInventoryType = true;
					itemData.bHeroCachaType= false;
					itemData.bIsPackage= false;
					
					
					itemData.id = iItemID;
					itemData.type =  (ITEM_TYPE)Enum.Parse(typeof(ITEM_TYPE),row["ItemType"].InnerText);
					itemData.selltype = (SELL_TYPE)Enum.Parse(typeof(SELL_TYPE),row["SellType"].InnerText);
					itemData.bIsPackage = bool.Parse(row["PackageType"].InnerText);
					itemData.strSprite = (row["Sprite"] != null) ?row["Sprite"].InnerText:null;
					itemData.sortUseType = 10;
										
					m_ItemList.Add(iItemID,itemData);
				}
				
				if(row[strLanguage] != null)
					itemData.strName	= row[strLanguage].InnerText;
				
				if(row[stdStr] != null)
					itemData.strExplain	= row[stdStr].InnerText;
			
				// The comparison is exact and case-sensitive: only FALSE clears the inventory flag
				// and drops sortUseType from 10 to 0, and once any row clears them neither is set
				// back.
				if(row["InventoryType"] != null && row["InventoryType"].InnerText.CompareTo("FALSE")==0)
				{
					itemData.bInventoryType = false;
					itemData.sortUseType = 0;
				}
				
				if(row["HeroGacha"] != null && row["HeroGacha"].InnerText.CompareTo("TRUE")==0)
				{
					itemData.bHeroCachaType = true;
				}
				
				if(row["VIPLV"] != null)
				{
					itemData.iVipLv = int.Parse(row["VIPLV"].InnerText);
				}
				
				itemData.count[iItemRank] = int.Parse(row["Stack"].InnerText);
				itemData.price[iItemRank] = int.Parse(row["Buyprice"].InnerText);
				itemData.goldPrice[iItemRank] = int.Parse(row["Goldprice"].InnerText);
				itemData.foodPrice[iItemRank] = int.Parse(row["Foodprice"].InnerText);
				
				//추가된 부분
				if(row["Packages"] != null)
				{
					itemData.packageID = new List<string>();
					itemData.packageCount = new List<string>();
						
					// With a colon the text is id:count pairs, so "101:2,102:5" gives IDs 101 and
					// 102 with counts 2 and 5. Without a colon, "101,102" gives both IDs a count
					// of 1.
					if( row["Packages"].InnerText.IndexOf(":") > 0 )
					{
						String[] id1 = row["Packages"].InnerText.Split(',');
		
						for(int i = 0; i < id1.Length; i++ )
						{
							String[] id2 = id1[i].Split(':');
							
							itemData.packageID.Add(id2[0]);
							itemData.packageCount.Add(id2[1]);						
						}					
					}
					else
					{
						String[] id1 = row["Packages"].InnerText.Split(',');
						
						for(int i = 0; i < id1.Length; i++ )
						{
							itemData.packageID.Add(id1[i]);
							itemData.packageCount.Add("1");	
						}
					}				
				}
				else
				{
					itemData.packageID = null;
					itemData.packageCount = null;
				}
			}
	}
	
	public IEnumerator ParsingXmlAfterLoading()
	{
		Util.LogTimeStart("ParsingXmlAfterLoading Shoptable start");
				
		// Waits one frame between the two timing logs and does no parsing of its own.
		yield return null;		

		Util.LogTimeEnd("ParsingXmlAfterLoading Shoptable end");
	}
	
	/// <summary>
	/// Maps a type name to ITEM_TYPE; names not listed, such as BOX or USE_HERO, fall through to an
	/// error log and NONE.
	/// </summary>
	ITEM_TYPE GetItemType(string strType)
	{
		switch(strType)
		{
		case "USE_INVENTORY":				
			return ITEM_TYPE.USE_INVENTORY;
		case "USE_ENCHANT":					
			return ITEM_TYPE.USE_ENCHANT;
		case "USE_SKILLENCHANT":			
			return ITEM_TYPE.USE_SKILLENCHANT;
		case "USE_GEAR":	
			return ITEM_TYPE.USE_GEAR;
		case "USE_FRIEND":
			return ITEM_TYPE.USE_FRIEND;
		case "NOT_BUY":
			return ITEM_TYPE.NOT_BUY;
		case "AUTO":
			return ITEM_TYPE.AUTO;
		case "USE_HEROINFO":
			return ITEM_TYPE.USE_HEROINFO;
		case "USE_GEARSOUL":
			return ITEM_TYPE.USE_GEARSOUL;
		}
		
		
		Debug.LogError("ShopTable.cs GetItemType error!!!");		
		
		return ITEM_TYPE.NONE;
	}
	

	
	public Dictionary<int,ShopItem> GetItemList()
	{
		return m_ItemList;
	}
	
	public Item GetMyStaminaItem()
	{
		// Checks items 50217, 50074 and 50004 in that order and returns the first one owned with a
		// positive count.
		Item item = GetMyItem(50217);
				
		if( item != null && item.count > 0 )		//찌그러진 전투식량
			return item;
		
		Item item2 = GetMyItem(50074);
				
		if( item2 != null && item2.count > 0 )		//쩜쩜쩜 군 보급품
			return item2;
		
		item2 = GetMyItem(50004);
				
		if( item2 != null && item2.count > 0 )		//전투식량
			return item2;
		
		// When none of them has stock this returns the 50217 entry, which is null if not owned or
		// an Item with count 0 or less.
		return item;
	}
	
	public Item GetMyItem(int id)
	{
		for(int i = 0 ;i < m_MyItemList.Count;i ++)
		{
			if(m_MyItemList[i].id == id)
				return m_MyItemList[i];
		}
		
		return null;
	}

	public List<Item> GetMyItemList()
	{
		return m_MyItemList;
	}

	public List<string> GetPackageID(int id)
	{
		// Uses the indexer, so an ID absent from the catalogue throws KeyNotFoundException; a
		// known item without packages gives null.
		return m_ItemList[id].packageID;
	}
	
	public List<string> GetPackageCount(int id)
	{
		return m_ItemList[id].packageCount;
	}


	/// <summary>
	/// Each Hashtable needs ID, COUNT and GETTIME entries; the counts are absolute and go through
	/// SetItem.
	/// </summary>
	public void SetItemList(ArrayList array)
	{	
		foreach(Hashtable item in array)
		{				
       			SetItem(
					int.Parse(item["ID"].ToString()),
					int.Parse(item["COUNT"].ToString()),
					long.Parse(item["GETTIME"].ToString())
					);
		}
	}
	
	public void AddItemList(ArrayList array)
	{	
		foreach(Hashtable item in array)
		{				
       			AddItem(
					int.Parse(item["ID"].ToString()),
					int.Parse(item["COUNT"].ToString()),
					long.Parse(item["GETTIME"].ToString())
					);
		}
	}
	public void SetItem(Hashtable packet)
	{
		int id = int.Parse(packet["ID"].ToString());
		int totalCount = int.Parse(packet["COUNT"].ToString());
		
		// This single-item packet carries its time under TIME, not GETTIME.
		long time = long.Parse(packet["TIME"].ToString());
		
		SetItem(id,totalCount,time);		
		
	}
	
	/// <summary>
	/// Sets the item.
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='totalCount'>
	/// Total count.
	/// </param>
	public void SetItem(int id,int totalCount,long time)
	{
		// Stores totalCount as the new owned amount, not as a delta. A time of -1 leaves the
		// stored time unchanged, or 0 for a new entry.
		for(int i = 0 ;i < m_MyItemList.Count;i ++)
		{
			if(m_MyItemList[i].id == id)
			{
				if(totalCount == 0 )
				{
					m_MyItemList.Remove(m_MyItemList[i]);					
				}
				else
				{
					m_MyItemList[i].count = totalCount;					
					
					if( time != -1 )
					{
						m_MyItemList[i].time = time;					
					}		
				}
				
				InventoryUI.bRefresh = true;
				return ;
			}
		}
		
		// A count of 0 for an item that is not owned is logged, and nothing is added.
		if(totalCount != 0)
		{
			Item item = new Item();
			
			item.id = id;
			item.count = totalCount;		
			
			if( time != -1 )
			{
				item.time = time;			
			}
			
			
			
			m_MyItemList.Add(item);
		}else
		{
			Debug.LogError("ShopTable.AddItem SetItem totalCount 0, id = "+id);
		}
		
		InventoryUI.bRefresh = true;
	}
	
	public int GetSortValue(int id)
	{
		if( m_ItemList.ContainsKey(id) )
		{
			return m_ItemList[id].sortUseType;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Adds the item.
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='count'>
	/// Count.
	/// </param>
	/// <param name="time">
	/// 기본 Item : 초
	/// GEAR    : Millisecond
	/// </param>
	public void AddItem(int id,int count,long time)
	{
		for(int i = 0 ;i < m_MyItemList.Count;i ++)
		{
			if(m_MyItemList[i].id == id)
			{
				// For an existing entry the count is a delta, so 5 owned plus -2 gives 3. The time
				// is always overwritten, and an entry whose total reaches 0 or below stays in the
				// list.
				m_MyItemList[i].count += count;
				m_MyItemList[i].time = time;
				
				InventoryUI.bRefresh = true;
				return ;
			}
		}

		Item item = new Item();

		item.id = id;
		item.count = count;		
		item.time = time;
		
		if(count != 0)
		{
			m_MyItemList.Add(item);
		}else
		{
			Debug.LogError("ShopTable.AddItem count is 0, id = "+id);			
		}
		
		InventoryUI.bRefresh = true;
	}
	
	/// <summary>
	/// Gets the itemname.
	/// </summary>
	/// <returns>
	/// The itemname.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public string GetItemName(int id)
	{
		if(m_ItemList.ContainsKey(id))
		{
			return m_ItemList[id].strName;
		}		
		// Unknown IDs give the text "ID Error" rather than null.
		return "ID Error";
	}
	
	public string GetSpriteName(int id)
	{
		if(m_ItemList.ContainsKey(id))
		{
			return m_ItemList[id].strSprite;
		}		
		return "ID Error";
	}
	
	public ITEM_TYPE GetItemType(int id)
	{
		if(m_ItemList.ContainsKey(id))
		{
			return m_ItemList[id].type;
		}
		return ITEM_TYPE.NONE;
	}

	public int GetItemCount(int ID)
	{
		for(int i = 0 ;i < m_MyItemList.Count;i ++)
		{
			if(m_MyItemList[i].id == ID)
				return m_MyItemList[i].count;
		}
		
		
		return 0;

	}
	
	public long GetItemTime(int ID)
	{
		for(int i = 0 ;i < m_MyItemList.Count;i ++)
		{
			if(m_MyItemList[i].id == ID)
				return m_MyItemList[i].time;
		}
		
		
		return 0;

	}
	
	public bool IsInventoryType(int id)
	{
		if(m_ItemList.ContainsKey(id))
		{
			return m_ItemList[id].bInventoryType;
		}		
		return false;
	}
	
	public bool IsHeroGachaType(int id)
	{
		if(m_ItemList.ContainsKey(id))
		{
			return m_ItemList[id].bHeroCachaType;
		}		
		return false;
	}


	
	public ShopItem GetShopItem(int id)
	{
		if(m_ItemList.ContainsKey(id))
		{
			return m_ItemList[id];
		}	
		return null;
	}
	
	public List<ShopItem> GetShopItemList(SELL_TYPE type)
	{
		// Builds a new list on each call, holding only the catalogue items whose sell type
		// matches.
		List<ShopItem> list = new List<ShopItem>();
		
		foreach(KeyValuePair<int,ShopItem> item in m_ItemList)
		{
			if(item.Value.selltype == type)
				list.Add(item.Value);
		}
		
		return list;
	}

	
	
	public static void Clear()
	{
		instance = null;
	}
}
