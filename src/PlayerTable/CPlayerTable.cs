/*
 * Loads a per-level player table from an XML resource once, keeps each row as a Table value keyed
 * by its Level, and answers lookups by level. The static SELF property creates the single instance
 * on first access and runs LoadXmlData before returning it, so callers see a filled table. The
 * plain getters return -1 for a level that has no row. The Next... searches and the max-level
 * helpers assume the levels run from 1 to N without gaps, because they index the dictionary by
 * loop counter or by Count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

namespace PlayerTable
{
	public class CPlayerTable//단일 파일로 만든 것은 SELF로 시작
	{
		#region MemberVariable
		/// <summary>
		/// One parsed XML row. Reading it through the dictionary indexer yields a copy of the
		/// struct, so changing a returned Table leaves the stored row untouched.
		/// </summary>
		public struct Table
		{
			public int Lv;
		    public int Exp;
		    public int MaxFloor;
		    public int MaxResourceLv;
		    public int MaxResourceBox;
		    public int MaxGearAmount;
		    public int MaxHeroAmount;
		    public int MaxFriendAmount;
		    public int MaxActingpower;
		    public int MaxStamina;
		    public int InvasionGold;
		    public int InvasionFood;
		    /// <summary>
		    /// GiftID1, GiftID2 and GiftID3 are filled from the CrystalCount, GoldCount and
		    /// FoodCount columns, in that order.
		    /// </summary>
		    public int GiftID1;
		    public int GiftID2;
		    public int GiftID3;
		    public int MaxHeroLv;
		    public int MaxGearLv;
		};
		/// <summary>
		/// Keyed by the Level column. The searches below read keys 1 to Count-1 and the max helpers
		/// read key Count, so they rely on the keys being exactly 1..N.
		/// </summary>
		private Dictionary<int, Table> tableList = new Dictionary<int, Table>();
		private static CPlayerTable instance;
		#endregion
		#region Constructor
		/// <summary>
		/// Private so that SELF is the only way to obtain the table.
		/// </summary>
		private CPlayerTable()
		{
		}
		#endregion
		#region GetterSetter
		public static CPlayerTable SELF
		{
			get
			{
				if( instance == null ) 
				{
					// The instance is stored before LoadXmlData runs. If loading throws, later
					// SELF calls return this same instance without loading again, holding whatever
					// rows were added before the failure.
					instance = new CPlayerTable();
					instance.LoadXmlData();
				}
				return instance;
			}
		}
		#endregion

		#region UserDefined Functions
		/// <summary>
		/// Public, but the table is filled with Dictionary.Add, so calling this again on the loaded
		/// instance throws at the first level that is already present. The XmlDocument is emptied
		/// once parsed, which leaves the dictionary as the only copy of the data.
		/// </summary>
		public void LoadXmlData()
		{
			Util.LogTimeStart("XML Start: PlayerTable");		

			XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.PlayerTable, true);
			ParsingXml(xmlDoc);

			xmlDoc.RemoveAll();
			xmlDoc = null;

			Util.LogTimeEnd("XML End: PlayerTable");		
		}
		
		private void ParsingXml(XmlDocument data)
		{
			XmlElement root = data.DocumentElement;
			XmlNodeList idList = root.ChildNodes;
			// The foreach casts each child of the root to XmlElement, so any child node that is
			// not an element makes the loop throw InvalidCastException.
			foreach( XmlElement row in idList )
			{
				// Every column read below must exist in the row. A missing child element makes the
				// indexer return null and InnerText throw, and a value that is not an integer
				// makes int.Parse throw FormatException.
				Table node = new Table();

				// 기본 정보
                node.Lv = int.Parse(row["Level"].InnerText);		//레벨
                node.Exp = int.Parse(row["Exp"].InnerText);		//플레이어 레벨업에 필요한 경험치
                node.MaxFloor = int.Parse(row["MaxFloor"].InnerText);		//최대 건설 가능한 바닥 수
                node.MaxGearAmount = int.Parse(row["GearAmount"].InnerText);	//최대 보유할 수 있는 기어 수
                node.MaxResourceLv = int.Parse(row["MaxResourceLv"].InnerText);		//최대 생산가능한 자원의 레벨
                node.MaxHeroAmount = int.Parse(row["HeroAmount"].InnerText);	//최대로 보유할 수 있는 영웅 수
                node.MaxFriendAmount = int.Parse(row["FriendAmount"].InnerText);	//최대로 가질 수 있는 친구 수
                node.MaxResourceBox = int.Parse(row["MaxResourceBox"].InnerText);		//최대로 설치할 수 있는 자원 상자 갯수
                node.MaxActingpower = int.Parse(row["Actingpower"].InnerText); //활동력
                node.InvasionFood = int.Parse(row["InvasionRefreshFood"].InnerText);      //침공 갱신 food
                node.InvasionGold = int.Parse(row["InvasionRefreshGold"].InnerText);      //침공 갱신 gold
                node.GiftID1 = int.Parse(row["CrystalCount"].InnerText);
                node.GiftID2 = int.Parse(row["GoldCount"].InnerText);
                node.GiftID3 = int.Parse(row["FoodCount"].InnerText);
                node.MaxHeroLv = int.Parse(row["MaxHeroLv"].InnerText);      //최대 영웅 Level
                node.MaxGearLv = int.Parse(row["MaxGearLv"].InnerText);      //최대 기어 Level
                node.MaxStamina = int.Parse(row["Stamina"].InnerText);	//던전 행동력

				// Add throws ArgumentException when two rows share a Level, which stops the load
				// at the second of them.
				tableList.Add(node.Lv, node);
			}
		}

        public int GetInvasionCostGold(int curLevel)
        {
            // Like every plain getter below, this returns -1 when the level has no row, so a -1
            // result means the level is not in the table rather than a real cost.
            if (tableList.ContainsKey(curLevel))
            {
                return tableList[curLevel].InvasionGold;
            }
            return -1;
        }

        public int GetInvasionCostFood(int curLevel)
        {
            if (tableList.ContainsKey(curLevel))
            {
                return tableList[curLevel].InvasionFood;
            }
            return -1;
        }

        public int GetGiftID1(int curLevel)
        {
            if (tableList.ContainsKey(curLevel))
            {
                return tableList[curLevel].GiftID1;
            }

            return -1;
        }

        public int GetGiftID2(int curLevel)
        {
            if (tableList.ContainsKey(curLevel))
            {
                return tableList[curLevel].GiftID2;
            }

            return -1;
        }

        public int GetGiftID3(int curLevel)
        {
            if (tableList.ContainsKey(curLevel))
            {
                return tableList[curLevel].GiftID3;
            }

            return -1;
        }

		// /////////////////////////////////////////////////////////////////////
		// Player Status XMLTable Interface
		// /////////////////////////////////////////////////////////////////////

        public int GetNextMaxActingpower(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
                return tableList[curLevel].MaxActingpower;
			}

            return -1;
		}

        public int GetNextMaxStamina(int curLevel)
        {
            if (tableList.ContainsKey(curLevel))
            {
                return tableList[curLevel].MaxStamina;
            }

            return -1;
        }

		public int GetNextExp(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].Exp;
			}

			return -1;
		}

        public int GetNextMaxFloor(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxFloor;
			}

			return -1;
		}

        public int GetNextFloorLevel(int curLevel)
		{
			// Finds the lowest level whose MaxFloor is exactly one above the current level's.
			// Example: level 5 has MaxFloor 3 and levels 7 and 8 have MaxFloor 4, so the search
			// targets 4 and returns 7. An unknown curLevel starts from -1 and so targets MaxFloor
			// 0. When no row matches, the starting value 61 is returned unchanged.
			int NextMaxFloor = -1;
			if(tableList.ContainsKey(curLevel))
			{
				NextMaxFloor = tableList[curLevel].MaxFloor;
			}

			NextMaxFloor++;

			List<int> NextLvValue = new List<int>();
			// Walks keys 1 to Count-1, so the row at key Count is never examined. A gap in the
			// level numbering makes the indexer throw KeyNotFoundException.
			for(int i = 1; i < tableList.Count; i++)
			{
				if( tableList[i].MaxFloor == NextMaxFloor)
				{
					NextLvValue.Add(tableList[i].Lv);
				}
			}

			int MinValue = 61;
			// Starts at index 0 and keeps the smallest matched level. The >= test only differs
			// from > for equal values, which give the same result.
			for(int i = 0; i < NextLvValue.Count; i++)
			{
				if( MinValue >= NextLvValue[i])
				{
					MinValue = NextLvValue[i];
				}
			}

			return MinValue;
		}

        public int GetMaxHeroAmount(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxHeroAmount;
			}

			return -1;
		}

        public int GetMaxGearAmount(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxGearAmount;
			}

			return -1;
		}

        public int GetMaxResourceLv(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxResourceLv;
			}

			return -1;
		}

        public int GetMaxFriendAmount(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxFriendAmount;
			}

			return -1;
		}

        public int GetMaxBox(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxResourceBox;
			}

			return -1;
		}

        public int GetNextBoxCount(int curLevel)
        {
            // Same search as GetNextFloorLevel, over MaxResourceBox. Here the minimum loop starts
            // at index 1, so the first matched level is not compared, and one is subtracted from
            // the result. Example: matches [10, 11, 12] give a minimum of 11 and a return of 10. A
            // single match, or none, returns 61 - 1 = 60.
            int NextBox = -1;
            if (tableList.ContainsKey(curLevel))
            {
                NextBox = tableList[curLevel].MaxResourceBox;
            }

            NextBox++;

            List<int> NextLvValue = new List<int>();
            for (int i = 1; i < tableList.Count; i++)
            {
                if (tableList[i].MaxResourceBox == NextBox)
                {
                    NextLvValue.Add(tableList[i].Lv);
                }
            }

            int MinValue = 61;
            for (int i = 1; i < NextLvValue.Count; i++)
            {
                if (MinValue >= NextLvValue[i])
                {
                    MinValue = NextLvValue[i];
                }
            }

            return MinValue - 1;
        }

        public int GetNextBoxLevel(int curLevel)
		{
			// Same pattern over MaxResourceLv. Matches are again compared from index 1, and the
			// minimum minus one is returned.
			int NextBoxMaxLevel = -1;
			if(tableList.ContainsKey(curLevel))
			{
				NextBoxMaxLevel = tableList[curLevel].MaxResourceLv;
			}

			NextBoxMaxLevel++;

			List<int> NextLvValue = new List<int>();
			for(int i = 1; i < tableList.Count; i++)
			{
				if( tableList[i].MaxResourceLv == NextBoxMaxLevel )
				{
					NextLvValue.Add(tableList[i].Lv);
				}
			}

			int MinValue = 61;
			for(int i = 1; i < NextLvValue.Count; i++)
			{
				if( MinValue >= NextLvValue[i])
				{
					MinValue = NextLvValue[i];
				}
			}

            return MinValue - 1;
		}

		public int GetPlayerMaxLevel()
		{
            // Reads the row keyed by Count, which is the highest level only when levels are
            // numbered 1..N. An empty table throws KeyNotFoundException.
            return tableList[tableList.Count].Lv;
		}

		public int GetHeroMaxLv(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxHeroLv;
			}
			return -1;
		}

		public int GetGearMaxLv(int curLevel)
		{
			if(tableList.ContainsKey(curLevel))
			{
				return tableList[curLevel].MaxGearLv;
			}
			return -1;
		}

		/// <summary>
		/// This method and the one-line methods after it forward to the getters above and share
		/// their -1 result for an unknown level.
		/// </summary>
		public int GetMaxActingpower(int level)
		{
			return GetNextMaxActingpower(level);
		}
		
		public int GetMaxStamina(int level)
		{
			return GetNextMaxStamina(level);
		}

		public int GetFriendCount(int level)
		{
			return GetMaxFriendAmount(level);
		}

		public int GetMaxFloor(int level)
		{
			return GetNextMaxFloor(level);
		}

		public int GetMaxBoxCount(int level)
		{
			return GetMaxBox(level);
		}

		public int InvasionNeedGold(int level)
		{
			return GetInvasionCostGold(level);
		}

		public int InvasionNeedFood(int level)
		{
			return GetInvasionCostFood(level);
		}

		// /////////////////////////////////////////////////////////////////////

		public int GetMaxFloor()
		{
			// LEVEL 60의 데이터를 리턴
            return GetNextMaxFloor(tableList.Count);
		}

		/// <summary>
		/// Indexes key Count directly, so it throws when that key is absent.
		/// GetNextMaxFloor(tableList.Count), by contrast, returns -1 in that case.
		/// </summary>
		public int GetMaxBoxLv()
		{
            return tableList[tableList.Count].MaxResourceLv;
		}
        #endregion
    }
}
