/*
 * Loads the ReferSkill XML table into a dictionary of ReferSkillDB objects keyed by ReferID. The
 * private constructor runs LoadXmlData, so GetInstance returns a filled table on first use. Clear
 * drops the instance, so the next GetInstance reads the XML again. GetData hands out the stored
 * objects themselves, so a caller that edits one changes it for every later reader.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class ReferSkill
{
	private static ReferSkill instance;
	
	Dictionary<int,ReferSkillDB> m_ReferSkillDB = new Dictionary<int,ReferSkillDB>();

	public class ReferSkillDB
	{	
		public int m_iReferID		= -1;
		
		public REFERSKILL.DEST m_iDest;
		
		public int m_iHeroValue;
		public int m_iSkillValue;
		
		public REFERSKILL.TARGET m_iTarget;
		
		public int m_iTransID		= -1;			// MonsterID or SkillID
		
		public REFERSKILL.VALUE_TYPE	m_HeroValueType;
		public REFERSKILL.VALUE_TYPE	m_SkillValueType;
		
		public string mBuffSprite						= string.Empty;
		public string mTargetBuffSprite					= string.Empty;
		
		public REFERSKILL.BUFF_TYPE mBuffType;
		public REFERSKILL.BUFF_TYPE mTargetBuffType;
	}
	
	private ReferSkill()
	{
		LoadXmlData();	
	}
	
	public static ReferSkill GetInstance()
	{
		if( instance == null )	instance = new ReferSkill();
		
		return instance;
	}
	
	public void LoadXmlData()
	{
		Util.LogTimeStart("XML Start: ReferSkill");

		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.ReferSkill, true);
		ParsingXml(doc);
		doc.RemoveAll();
		doc = null;
		Util.LogTimeEnd("XML End: ReferSkill");
	
	}
	
	void ParsingXml(XmlDocument data )
	{
		// Clearing first lets LoadXmlData be called again on the same instance without Add
		// throwing on IDs already loaded.
		m_ReferSkillDB.Clear();
		
			
			XmlElement root = data.DocumentElement;
			XmlNodeList node = root.ChildNodes;
			
			foreach( XmlElement row in node)
			{
				int iID = int.Parse(row["ReferID"].InnerText);
				
				ReferSkillDB cReferSkillDB = new	ReferSkillDB();
				 
				// A repeated ReferID is logged and its row skipped; the first row with that ID
				// wins.
				if(m_ReferSkillDB.ContainsKey(iID)==true)
				{
					Debug.LogError("m_ReferSkillDB ID error!!!!! = "+iID);
				}
				else
				{
				
				cReferSkillDB.m_iReferID = iID;    
				
				
				try{
				// Each enum is parsed against its own field's type; text that is not a member is
				// logged with the ID, and the field keeps its default value 0.
				REFERSKILL.DEST value = (REFERSKILL.DEST)Enum.Parse(cReferSkillDB.m_iDest.GetType() , row["Dest"].InnerText);
				cReferSkillDB.m_iDest = value;
				}catch( Exception ){						
					Debug.LogError( row["Dest"].InnerText + " Enum을 찾을수 없습니다! = "+iID);
				}
				
				// These two values are required; a missing element or non-integer text throws and
				// ends the load.
				cReferSkillDB.m_iHeroValue    = int.Parse(row["HeroValue"].InnerText);
				cReferSkillDB.m_iSkillValue    = int.Parse(row["SkillValue"].InnerText);
				
				try{
				REFERSKILL.VALUE_TYPE value = (REFERSKILL.VALUE_TYPE)Enum.Parse(cReferSkillDB.m_HeroValueType.GetType() , row["HeroValueType"].InnerText);
				cReferSkillDB.m_HeroValueType = value;
				}catch( Exception ){										
					Debug.LogError( row["HeroValueType"].InnerText + " Enum을 찾을수 없습니다! "+iID);
				}
				 
				try{
				REFERSKILL.VALUE_TYPE value = (REFERSKILL.VALUE_TYPE)Enum.Parse(cReferSkillDB.m_SkillValueType.GetType() , row["SkillValueType"].InnerText);
				cReferSkillDB.m_SkillValueType = value;
				}catch( Exception ){										
					Debug.LogError( row["SkillValueType"].InnerText + " Enum을 찾을수 없습니다! "+iID);
				}
				
				try{
				REFERSKILL.TARGET value = (REFERSKILL.TARGET)Enum.Parse(cReferSkillDB.m_iTarget.GetType() , row["Target"].InnerText);
				cReferSkillDB.m_iTarget = value;
				}catch( Exception ){						
					Debug.LogError( row["Target"].InnerText + " Enum을 찾을수 없습니다! "+iID);
				}


				//--- Trans 요소 추가 ---------------
				if(row["TransID"]!= null)
				{
					// Reached only when TransID exists; otherwise m_iTransID keeps -1, and the
					// buff sprites below keep the empty string when their elements are absent.
					cReferSkillDB.m_iTransID = int.Parse(row["TransID"].InnerText);
				}	

				if(row["MyBuff"]!= null)
				{
					cReferSkillDB.mBuffSprite = row["MyBuff"].InnerText;
				}	

				if(row["TargetBuff"]!= null)
				{
					cReferSkillDB.mTargetBuffSprite = row["TargetBuff"].InnerText;
				}

				if(row["MyBuffType"]!= null)
				{
					// Buff types are stored as integers and cast without a range check, so a
					// number outside BUFF_TYPE's members is kept as is.
					cReferSkillDB.mBuffType = (REFERSKILL.BUFF_TYPE)int.Parse(row["MyBuffType"].InnerText);
				}	

				if(row["TargetBuffType"]!= null)
				{
					cReferSkillDB.mTargetBuffType = (REFERSKILL.BUFF_TYPE)int.Parse(row["TargetBuffType"].InnerText);
				}
				
				m_ReferSkillDB.Add(iID, cReferSkillDB);
			}
		}
	}
	
	
	public ReferSkillDB GetData(int id)
	{
		if(m_ReferSkillDB.ContainsKey(id)==true)
		{
			return m_ReferSkillDB[id];
		}
		// Unknown IDs give null, so callers must check the result before use.
		return null;
	}

	public static void Clear()
	{
		// This also discards the loaded rows; the next GetInstance rebuilds them from the XML.
		instance = null;
	}
}
