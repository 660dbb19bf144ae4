/*
 * Loads the mastery table once from an XML resource into m_dataList, keyed by mastery ID. It then
 * turns server lists of spent points into per-side MasteryInpo objects, one for the local player
 * and one for the enemy. Each list entry takes a copy of its table row, stamped with its point
 * count. That count is summed per mastery type and turned into ability bonuses. The remaining and
 * total point counters are kept separately, and GetMasteryAblilty picks which side's bonuses apply
 * based on the game type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class MasteryMng : MonoBehaviour
{
	/// <summary>
	/// Row count per mastery type; ParsingXml wraps IDs with it to derive UnitID.
	/// </summary>
	public const int MAX_MASTERY = 7;

	private static MasteryMng instance;

	public enum MASTERY_TYPE
	{
		NONE = 0,
		Hero,
		Gear,
		Utillity,
	};

	/// <summary>
	/// One mastery definition as read from the table; iUsePoint is zero in table rows and is only
	/// set on the copies held in a use list.
	/// </summary>
	public class MasteryData
	{
		public int 				id;
		public string 			strName;
		public MASTERY_TYPE 	tType;
		public int				iTier;
		public int				iPoint;
		public int				iCondition;
		public string			strAblilty;

		public float			fAblilty1;
		public float			fAblilty2;

		public int				UnitID;

		public int iUsePoint;

		public string sprite;
		
		public MasteryData() {}

		/// <summary>
		/// Tier 1 masteries get a fixed string. Other tiers format string 1742 with the type's
		/// string and iCondition. A type of NONE passes an empty string into that format.
		/// </summary>
		public string GetNeedString()
		{
			string need = string.Empty;

			if( iTier == 1 ) return StringMng.GetInstance().Get( 1745 );
				
			if( tType == MasteryMng.MASTERY_TYPE.Hero )
			{
				need = StringMng.GetInstance().Get(1739);
			}
			else if( tType == MasteryMng.MASTERY_TYPE.Gear )
			{
				need = StringMng.GetInstance().Get(1740);
			} 
			else if( tType == MasteryMng.MASTERY_TYPE.Utillity)
			{
				need = StringMng.GetInstance().Get(1741);
			}
			else
			{
				need = string.Empty;
			}
			
			need = StringMng.GetInstance().Get( 1742, need, iCondition.ToString() );

			return need;
		}
		
		
		/// <summary>
		/// Copies every field except sprite, so objects built through this method keep a null
		/// sprite.
		/// </summary>
		public void MasteryDataSet( int _id, string _strName, MasteryMng.MASTERY_TYPE _tType, int _iTier, int _iPoint, int _iCondition, string _strAblilty, float _fAblilty1, float _fAblilty2, int _UnitID, int _iUsePoint)
		{
			id = _id;
			strName = _strName;
			tType = _tType;
			iTier = _iTier;
			iPoint = _iPoint;
			iCondition = _iCondition;
			strAblilty = _strAblilty;
			fAblilty1 = _fAblilty1;
			fAblilty2 = _fAblilty2;
			UnitID = _UnitID;
			iUsePoint = _iUsePoint;
		}
	};

	/// <summary>
	/// Points spent per mastery type, summed from the counts in a use list.
	/// </summary>
	public class AccPoint
	{
		public int heroPoint ;
		public int gearPoint ;
		public int utilPoint ;

		public AccPoint() {}

		public void Clear()
		{
			heroPoint = 0;
			gearPoint = 0;
			utilPoint = 0 ;
		}	
	};

	/// <summary>
	/// Flat bonus values. The h_ fields match Hero, g_ Gear and u_ Utillity IDs in SetAblilty; a
	/// value stays zero until a matching mastery is applied.
	/// </summary>
	public class Ablilty
	{
		public float h_PhsicalA ;
		public float h_PhsicalD ;
		public float h_MagicA ;
		public float h_MagicD ;
		public float h_AttakSpeed;
		public float h_Speed;
		public float h_Critical;
		public float h_Hp ;
		public float h_HpRecovery ;
		public float h_Dodge ;
		public float h_Hit;
		
		public float g_PhsicalA ;
		public float g_MagicA ;
		public float g_Critical ;
		public float g_AttackSpeed;
		public float g_Hit;
		
		public float g_LineGear ;
		public float g_SpecialGear ;
		
		public float u_SkillCoolTime ;
		public float u_GearSkillInvokeRate ;
		public float u_EnemySpeed ;
		public float u_DropGold ;
		public float u_DropFood ;
		
		public Ablilty(){}

		public void Reset()
		{
			h_PhsicalA = 0 ;
			h_PhsicalD = 0 ;
			h_MagicA = 0 ;
			h_MagicD = 0 ;
			h_AttakSpeed = 0;
			h_Speed = 0;
			h_Critical = 0;
			h_Hp = 0 ;
			h_HpRecovery = 0 ;
			h_Dodge = 0 ;
			h_Hit = 0;
			
			g_PhsicalA = 0 ;
			g_MagicA = 0 ;
			g_Critical = 0 ;
			g_AttackSpeed = 0;
			g_Hit = 0;
			
			g_LineGear = 0 ;
			g_SpecialGear = 0 ;
			
			u_SkillCoolTime = 0 ;
			u_GearSkillInvokeRate = 0 ;
			u_EnemySpeed = 0 ;
			u_DropGold = 0 ;
			u_DropFood = 0 ;
		}

		/// <summary>
		/// Assigns rather than adds, so each ID owns its fields and applying the same ID twice
		/// keeps the last value. IDs with no case here, such as 15 or 17, change nothing.
		/// </summary>
		public void SetAblilty( MasteryMng.MasteryData data)
		{
			switch( data.id )
			{
			case 1:
				// Worked example: fAblilty1 0.5 with iUsePoint 4 gives h_PhsicalA 2.0.
				h_PhsicalA = data.fAblilty1 * data.iUsePoint;
				h_MagicA = data.fAblilty2 * data.iUsePoint;
				break;
			case 2:
				h_PhsicalD = data.fAblilty1 * data.iUsePoint;
				h_MagicD = data.fAblilty2 * data.iUsePoint;
				break;
			case 3:
				h_AttakSpeed = data.fAblilty1 * data.iUsePoint;
				h_Speed = data.fAblilty2 * data.iUsePoint;
				break;
			case 4:
				h_Critical = data.fAblilty1 * data.iUsePoint;
				break;
			case 5:
				h_Hp = data.fAblilty1 * data.iUsePoint;
				break;
			case 6:
				h_HpRecovery = data.fAblilty1 * data.iUsePoint;
				break;
			case 7:
				h_Dodge = data.fAblilty1 * data.iUsePoint;
				h_Hit = data.fAblilty2 * data.iUsePoint;
				break;
			case 8:
				g_PhsicalA = data.fAblilty1 * data.iUsePoint;
				break;
			case 9:
				g_MagicA = data.fAblilty1 * data.iUsePoint;
				break;
			case 10:
				g_Critical = data.fAblilty1 * data.iUsePoint;
				break;
			case 11:
				g_AttackSpeed = data.fAblilty1 * data.iUsePoint;
				break;
			case 12:
				g_LineGear = data.fAblilty1 * data.iUsePoint;
				break;
			case 13:
				g_SpecialGear = data.fAblilty1 * data.iUsePoint;
				break;
			case 14:
				g_Hit = data.fAblilty1 * data.iUsePoint;
				break;
			case 16:
				u_SkillCoolTime = data.fAblilty1 * data.iUsePoint;
				break;
			case 18:
				u_GearSkillInvokeRate = data.fAblilty1 * data.iUsePoint;
				break;
			case 19:
				u_DropGold = data.fAblilty1 * data.iUsePoint;
				break;
			case 20:
				u_DropFood = data.fAblilty1 * data.iUsePoint;
				break;
			case 21:
				u_EnemySpeed = data.fAblilty1 * data.iUsePoint;
				break;
			}
		}
	};

	/// <summary>
	/// One side's spent masteries: the per-ID entries, their per-type point totals and the bonuses
	/// derived from them.
	/// </summary>
	public class MasteryInpo
	{
		public AccPoint accPoint = new AccPoint();
		private Ablilty ablilty = new Ablilty();

		public Dictionary<int, MasteryData> useList = new Dictionary<int, MasteryData>();

		public MasteryInpo(){}

		/// <summary>
		/// Rebuilds everything from scratch, so calling it with null leaves an empty list, zero
		/// points and zeroed bonuses.
		/// </summary>
		public void SetUseList( ArrayList array )
		{
			useList.Clear();
			accPoint.Clear();
			ablilty.Reset();

			if( array == null ) return ;

			foreach( Hashtable hash in array )
			{
				// Each element must be a Hashtable with ID and COUNT keys whose values parse as
				// integers.
				int id = int.Parse(hash["ID"].ToString());
				// GetMasteryData returns a fresh copy, so setting iUsePoint here leaves the shared
				// table row unchanged.
				MasteryData data = MasteryMng.GetInstance().GetMasteryData(id);
				data.iUsePoint = int.Parse(hash["COUNT"].ToString());

				// Dictionary.Add throws if the same ID appears twice in the array.
				useList.Add(id, data );

				SetAccPoint( id, data.iUsePoint, data.tType);
				ablilty.SetAblilty(data);
			}
		}

		void SetAccPoint( int id, int count, MasteryMng.MASTERY_TYPE type )
		{
			switch(type)
			{
			case MASTERY_TYPE.Gear:		accPoint.gearPoint +=count;	break;
			case MASTERY_TYPE.Hero:		accPoint.heroPoint +=count;	break;
			case MASTERY_TYPE.Utillity:	accPoint.utilPoint +=count; break;
			}
		}
		
		/// <summary>
		/// Adds a single point to the type's counter without touching useList or the bonuses.
		/// </summary>
		public void UsePoint( int id, MASTERY_TYPE type )
		{
			switch(type)
			{
			case MASTERY_TYPE.Gear:		accPoint.gearPoint ++;	break;
			case MASTERY_TYPE.Hero:		accPoint.heroPoint ++;	break;
			case MASTERY_TYPE.Utillity:	accPoint.utilPoint ++;	break;
			}
		}
		
		public Ablilty GetAblity()
		{
			return ablilty;
		}
	}
	
	/// <summary>
	/// myMastery is filled by the SetUseList overloads and enemyMastery by SetEnemyMastery.
	/// </summary>
	MasteryInpo myMastery = new MasteryInpo();
	MasteryInpo enemyMastery = new MasteryInpo();
	
	
	private int m_remainPoint;
	private int m_totalPoint;
	private bool	m_bNewPoint ;
	
	/// <summary>
	/// Overwritten by the four-argument SetUseList.
	/// </summary>
	public int INIT_COST = 10;


	public Dictionary<int, MasteryData> m_dataList = new Dictionary<int, MasteryData>();

	void Awake()
	{
		LoadXmlData();
	}
	
	public static MasteryMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(MasteryMng)) as MasteryMng;
			if (!instance) 
				Debug.LogError ("There needs to be one active MasteryMng script on a GameObject in your scene.");
		}
		return instance;
	}
	
	/// <summary>
	/// In NORMAL games the friendly side gets the local player's bonuses. In any other game type
	/// the sides are swapped, so friendly reads enemyMastery.
	/// </summary>
	public MasteryMng.Ablilty GetMasteryAblilty( bool bFriendly  )
	{
		if( GameMng.GAME_TYPE == GAMETYPE.GameType.NORMAL ) return bFriendly ? myMastery.GetAblity() : enemyMastery.GetAblity();
		else return bFriendly ? enemyMastery.GetAblity() : myMastery.GetAblity();
	}

	/// <summary>
	/// Adds only the change in total to the remaining points. Example: total 20 and remain 5, then
	/// a new total of 23 gives remain 8 and sets m_bNewPoint.
	/// </summary>
	public void SetTotalPoint( int totalPoint )
	{
		m_bNewPoint = totalPoint != m_totalPoint ? true : false ;
		
		int remainPoint = totalPoint - m_totalPoint;
		m_totalPoint = totalPoint;
		
		m_remainPoint += remainPoint;
	}
	
	/// <summary>
	/// Remaining points are total minus used; for example, 30 and 12 give 18.
	/// </summary>
	public void SetUseList( ArrayList list, int totalPoint, int usePoint )
	{
		m_totalPoint = totalPoint ;
		m_remainPoint = totalPoint - usePoint ;

		myMastery.SetUseList(list);
	}

	public void SetUseList( ArrayList list, int totalPoint, int usePoint, int initCost )
	{
		m_totalPoint = totalPoint ;
		m_remainPoint = totalPoint - usePoint ;
		INIT_COST = initCost;

		myMastery.SetUseList(list);
	}


	public void SetEnemyMastery( ArrayList list )
	{
		enemyMastery.SetUseList(list);
	}
	
	/// <summary>
	/// Clears the flag raised by SetTotalPoint when the total changed.
	/// </summary>
	public void ShowMessage()	
	{
		if( m_bNewPoint )
		{
			m_bNewPoint = false ;
		}
	}
	
	public void LoadXmlData()
	{
		Util.LogTimeStart("XML Start: Mastery");
		XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource( XML_TABLE.Mastery, true );
		ParsingXml(xmlDoc);
		// Entries have already been copied into MasteryData objects, so the XML nodes can be
		// dropped.
		xmlDoc.RemoveAll();
		xmlDoc = null;		
		Util.LogTimeEnd("XML End: Mastery");
	}

	private void ParsingXml( XmlDocument data )
	{
		XmlElement root = data.DocumentElement;
		XmlNodeList rows = root.ChildNodes;

		// Column names for the ability text are looked up per language; the second column is
		// appended on a new line unless its text is "0".
		string strLang = StringMng.GetInstance().GetLanguage( "ETC1" ) ;

		string strLang2 = StringMng.GetInstance().GetLanguage( "ETC2" ) ;
		
		foreach( XmlElement row in rows ) 
		{
			MasteryData entry = new MasteryData();

			entry.id 				= int.Parse( row["MasteryID"].InnerText );
			entry.strName			= row["MasteryName"].InnerText ;
			// Enum.Parse matches the cell against enum names and throws on an unknown name.
			entry.tType				= (MASTERY_TYPE)Enum.Parse(typeof(MASTERY_TYPE), row["MasteryType"].InnerXml );
			entry.iTier				= int.Parse( row["Tier"].InnerText );
			entry.iPoint			= int.Parse( row["Point"].InnerText );
			entry.iCondition		= int.Parse( row["ConsumePoint"].InnerText );

			entry.fAblilty1			= float.Parse( row["Ability1Up"].InnerText );
			entry.fAblilty2			= float.Parse( row["Ability2Up"].InnerText );

			entry.strAblilty		= row[strLang].InnerText ; 

			if( !row[strLang2].InnerText.Equals("0") )
				entry.strAblilty 	= StringMng.GetInstance().SumString( entry.strAblilty, "\n", row[strLang2].InnerText );

			// Worked example: IDs 1 to 7 give 0 to 6, and ID 8 wraps back to 0. Together with
			// tType this lets GetMasteryData(type, unitID) find a row.
			entry.UnitID			= ( entry.id - 1 ) % MAX_MASTERY ;
			entry.sprite			= row["Sprite"].InnerText;

			// A repeated MasteryID throws here.
			m_dataList.Add( entry.id, entry );
		}
	}

	/// <summary>
	/// Coroutine that only waits one frame between its two timing logs.
	/// </summary>
	public IEnumerator ParsingXmlAfterLoading()
	{
		Util.LogTimeStart("ParsingXmlAfterLoading Mastery start");
		yield return null;
		Util.LogTimeEnd("ParsingXmlAfterLoading Mastery end");
	}
	
	private void SetRemainPoint( int remainPoint )
	{
		m_remainPoint = remainPoint ;
	}
	
	public int GetRemainPoint()
	{
		return m_remainPoint;
	}
	
	/// <summary>
	/// Loads the table on demand if Awake has not filled it yet. It returns a new copy so callers
	/// can change it freely, or null after logging an error when the ID is unknown.
	/// </summary>
	public MasteryData GetMasteryData( int id )
	{
		if( m_dataList.Count == 0 )
			LoadXmlData();
		if( m_dataList.ContainsKey( id ) )
		{
			MasteryData data = new MasteryData() ;

			data.MasteryDataSet(	m_dataList[ id ].id, 
				m_dataList[ id ].strName, 
				m_dataList[ id ].tType, 
				m_dataList[ id ].iTier, 
				m_dataList[ id ].iPoint, 
				m_dataList[ id ].iCondition,
				m_dataList[ id ].strAblilty ,
				m_dataList[ id ].fAblilty1 ,
				m_dataList[ id ].fAblilty2 ,
				m_dataList[ id ].UnitID ,
				m_dataList[ id ].iUsePoint );

			return data ;
		}
		else
			Debug.LogError("MasteryMng.GetMasteryData id not Fount id = " + id );
		
		return null ;
	}

	/// <summary>
	/// Returns the first matching table row itself, not a copy, so changes made by callers alter
	/// m_dataList.
	/// </summary>
	public MasteryData GetMasteryData( MASTERY_TYPE type, int unitID  )
	{
		foreach (KeyValuePair<int, MasteryMng.MasteryData> data in m_dataList )
		{
			if( data.Value.tType == type && data.Value.UnitID == unitID )
			{		
				return data.Value;
			}
		}


		Debug.LogError("MasteryMng.GetMasteryData id not Fount unitID = " + unitID );


		return null ;

	}

	/// <summary>
	/// Snapshot of the local player's points and entries made of fresh copies. Its bonus object
	/// stays at zero because SetAblilty is never called on it.
	/// </summary>
	public MasteryInpo GetMasteryInfo()
	{
		MasteryInpo data = new MasteryInpo();

		data.accPoint.heroPoint = myMastery.accPoint.heroPoint;
		data.accPoint.gearPoint = myMastery.accPoint.gearPoint;
		data.accPoint.utilPoint = myMastery.accPoint.utilPoint;

		foreach (KeyValuePair<int, MasteryData> info in  myMastery.useList )
		{
			MasteryData newData = new MasteryData() ;

			newData.MasteryDataSet( info.Value.id, info.Value.strName, info.Value.tType, info.Value.iTier, info.Value.iPoint, 
			                       info.Value.iCondition, info.Value.strAblilty, info.Value.fAblilty1,info.Value.fAblilty2,info.Value.UnitID,info.Value.iUsePoint);

			data.useList.Add( info.Key, newData ); 
		}


		return data;
	}
}
