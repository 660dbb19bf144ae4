/*
 * Drives one row of the gear list. Awake points each button's UIButtonMessage at this object and
 * hides the three button groups. InitControl then fills the title, level, power and card from a
 * GearData and shows the group for the current tab: growth buttons, a sell toggle, or a place
 * button. The sell toggle edits PanelGearInfo's shared m_SellList and reports to the PanelGearInfo
 * three parents up. Placing uses the floor stored in GearDeploy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GearItem : MonoBehaviour {
	
	public UILabel Label_Level;
	public UILabel Label_Title;
	public UILabel Label_Power;
	public UILabel Label_Summon;
		
	public GameObject SummonBtn;

	public UIButton m_BtnGrow;
	public UIButton m_BtnEnchant;
	public UIButton m_BtnEvolution; 

	public UIButton m_BtnBatch;
	
	public UIButtonMessage m_BtnSell;
	public GameObject m_SellCheck;
	public UILabel Label_Price; 

	/// <summary>
	/// Containers for the button groups of each tab. InitControl shows exactly one of them for the
	/// Gear, Sell or Batch tab.
	/// </summary>
	public Transform m_SellButton;
	public Transform m_ListButton;
	public Transform m_BatchButton;

	private GearMng.GearData m_GearTable;
	
	void Awake()
	{		
		SetButton();
	}
	
	/// <summary>
	/// Runs from Awake, so the buttons send to this row's handlers before any click.
	/// </summary>
	void SetButton()
	{
		m_BtnEnchant.GetComponent<UIButtonMessage>().target = this.gameObject;
		m_BtnEvolution.GetComponent<UIButtonMessage>().target = this.gameObject;
		m_BtnGrow.GetComponent<UIButtonMessage>().target	= this.gameObject;
		m_BtnBatch.GetComponent<UIButtonMessage>().target	= this.gameObject;
		m_BtnSell.target = this.gameObject;
		
		m_BtnBatch.transform.FindChild ("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(1886);
		m_BtnEnchant.transform.FindChild ("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(1859);
		m_BtnEvolution.transform.FindChild ("Label").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(1370);
		m_BtnGrow.transform.FindChild ("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(1721);
		
		m_SellButton.FindChild("Label_Sell").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1998);

		m_ListButton.gameObject.SetActive(false);
		m_SellButton.gameObject.SetActive(false);
		m_BatchButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Can run again on a reused row. An existing GearCard child is updated rather than a second
	/// card being added.
	/// </summary>
	public void InitControl( GearMng.GearData table, PanelGearInfo.GEAR_TAB type)
	{
		m_GearTable		= table;
		
		Label_Title.text			= StringMng.GetInstance().SumString(m_GearTable.GetGearGradeColorTag(), m_GearTable.m_GearXML.strName);
		Label_Title.effectColor		= HeroMng.GetInstance().GetOutLineColor((int)m_GearTable.m_GearXML.GearGrade);
		// Shows text such as "Lv. 3/20", built from the shown level and the gear's end level.
		Label_Level.text			= StringMng.GetInstance().SumString ("Lv. ", m_GearTable.iLvShow, "/", m_GearTable.m_GearXML.nEndLv);
		Label_Power.text			= Util.GetInstance().GetNumberFormat( m_GearTable.GetAtkPower () );
		
		string str					= string.Empty;

		// Any floor index other than 255 shows the summon button and a label using the index minus
		// 3, so index 5 shows 2.
		if(table.iFloorIndex != 255)
		{
			str = StringMng.GetInstance().Get(1875, (table.iFloorIndex - 3).ToString());
			SummonBtn.SetActive(true);
		}
		else
		{
			str = string.Empty;
			SummonBtn.SetActive(false);
		}
		
		Label_Summon.text			= str;
		
		str							= StringMng.GetInstance().SumString( ((int)table.m_GearXML.GearGrade + 1).ToString(), "RankGear");
		str							= StringMng.GetInstance().SumString( "_", ((int)table.m_GearXML.GearGrade).ToString());						

		// 기어 카드 붙이기		
		GearCard card = gameObject.GetComponentInChildren<GearCard>();
		
		if(card == null)
		{
			transform.GetComponent<PrefabMaker>().AddGearCard( table, GearCard.CALL_TYPE.GEAR_ITEM); //AddGearCard
		}
		else
		{
			card.transform.GetComponent<GearCard>().SetCardData(table, GearCard.CALL_TYPE.GEAR_ITEM);
		}
		
		// The Gear tab enables each growth button only when the current player's matching check
		// allows it.
		if(type == PanelGearInfo.GEAR_TAB.Gear)
		{
			m_ListButton.gameObject.SetActive(true);
			m_SellButton.gameObject.SetActive(false);
			m_BatchButton.gameObject.SetActive(false);
						
			m_BtnGrow.gameObject.SetActive(PlayerData.CURRENTPLAYER.IsGearLvUpAble());
			m_BtnEnchant.gameObject.SetActive(PlayerData.CURRENTPLAYER.IsEnchantAble());
			m_BtnEvolution.gameObject.SetActive(PlayerData.CURRENTPLAYER.IsEvolutionAble());
		}
		else if(type == PanelGearInfo.GEAR_TAB.Sell)
		{
			m_ListButton.gameObject.SetActive(false);
			m_SellButton.gameObject.SetActive(true);
			m_BatchButton.gameObject.SetActive(false);			
			
			Label_Price.text = Util.GetInstance().GetNumberFormat( m_GearTable.m_GearXML.iSellPrice );
			
			// The check mark follows whether this handle is already in the shared sell list, so it
			// survives a rebuild of the row.
			if( PanelGearInfo.m_SellList.ContainsKey( m_GearTable.iHandle ) )
			{
				m_SellCheck.SetActive( true );
			}
			else
			{
				m_SellCheck.SetActive( false );
			}
		}
		else if(type == PanelGearInfo.GEAR_TAB.Batch)
		{
			m_ListButton.gameObject.SetActive(false);
			m_SellButton.gameObject.SetActive(false);
			m_BatchButton.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Opens gear management on the level tab and records this row's list position: its world y
	/// plus half a grid cell in world units. For example, a cell height of 100 at scale 0.002 adds
	/// 0.1.
	/// </summary>
	void OnLvUp()
	{
		Util.CustomLog("Gear LevelUp");
		UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.LEVEL, m_GearTable, PanelGearManage.CALL_TYPE.LIST);
		UIMng.SELF.SetGearInfoListPos(m_GearTable.iHandle, transform.position.y + (transform.parent.GetComponent<UIGrid>().cellHeight * transform.parent.lossyScale.y/2));
	}
	
	/// <summary>
	/// Same as OnLvUp, but opens the enchant tab.
	/// </summary>
	void OnEnchant()
	{
		UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.ENCHANT, m_GearTable, PanelGearManage.CALL_TYPE.LIST);
		UIMng.SELF.SetGearInfoListPos(m_GearTable.iHandle, transform.position.y + (transform.parent.GetComponent<UIGrid>().cellHeight * transform.parent.lossyScale.y/2));
	}

	/// <summary>
	/// Same as OnLvUp, but opens the evolution tab.
	/// </summary>
	void OnEvolution()
	{
		UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.EVOLUTION, m_GearTable, PanelGearManage.CALL_TYPE.LIST);
		UIMng.SELF.SetGearInfoListPos(m_GearTable.iHandle, transform.position.y + (transform.parent.GetComponent<UIGrid>().cellHeight * transform.parent.lossyScale.y/2));
	}
	
	// 하늘로 쳐보내기
	void PVEPop()
	{
		// Asks the server to move the gear to floor index 255 at x 0, and waits for SC_MOVE_GEAR
		// or SC_MOVE_GEAR_FAILED.
		CS_MOVE_GEAR packet = new CS_MOVE_GEAR( m_GearTable.iHandle, 255, (float)0);
		ConnectMng.GetInstance().SendPacket( packet, new string[] { "SC_MOVE_GEAR", "SC_MOVE_GEAR_FAILED" } );
		
		// On the sell tab, the row's sell entry is also toggled.
		if ( m_SellButton.gameObject.activeInHierarchy == true)
		{
			UpdateSellList();
		}
	}

	void OnSell()
	{
		UpdateSellList();
	}
	
	/// <summary>
	/// Toggles this handle in the shared sell dictionary, which is keyed by handle, so a handle
	/// appears at most once. Then it sends the price and the new check state to PanelGearInfo,
	/// which must be exactly three parents above the row.
	/// </summary>
	void UpdateSellList()
	{
		if( PanelGearInfo.m_SellList.ContainsKey(m_GearTable.iHandle) )
		{
			PanelGearInfo.m_SellList.Remove(m_GearTable.iHandle);
			
			m_SellCheck.SetActive(false);
		}
		else
		{
			PanelGearInfo.m_SellList.Add( m_GearTable.iHandle, m_GearTable);
			
			m_SellCheck.SetActive(true);
		}

		transform.parent.parent.parent.GetComponent<PanelGearInfo>().SellLabelUpdate(m_GearTable.m_GearXML.iSellPrice, m_SellCheck.activeInHierarchy);
	}
	
	/// <summary>
	/// Place button. A gear whose floor index isn't 255 gets a yes/no prompt, whose yes runs
	/// PVEPop, and the method returns without placing. Otherwise the gear is added to
	/// GearDeploy.floor and the placement panel closes.
	/// </summary>
	void OnBatch()
	{
		if(m_GearTable.iFloorIndex != 255)
		{
			MsgBoxMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "PVEPop", string.Empty, 
			                                            StringMng.GetInstance().Get (1989));
			return;
		}
		GearDeploy.floor.AddGear(m_GearTable.iHandle, m_GearTable.iID, m_GearTable.LvLogic, m_GearTable.LimitLogic);
		UIMng.SELF.HideFloorBatch();
	}
}
