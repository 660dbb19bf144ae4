/*
 * Drives the gear level-up panel: it fills name, level, stat and gold-cost labels for a gear item
 * and sends the level-up request to the server. InitControl caches the child and sibling
 * transforms and must run before any other method, since they all read those cached fields. It
 * then branches: a gear at max level goes to ShowTopLevelNotice, any other to SetGearInfo, which
 * builds a preview of the next level. OnConfirm sends the request at once, while OnAuto first runs
 * a repeating progress bar and LoadingAdd sends the request when the bar is full. Both paths pass
 * CheckGearLvUp first.
 */
using UnityEngine;

public class PanelGearLevel : MonoBehaviour {

	/// <summary>
	/// Gear currently shown; CheckGearLvUp and both send paths read its level and handle.
	/// </summary>
	GearMng.GearData	m_GearTable;
	/// <summary>
	/// Preview of the same gear one logical level higher, used only for the "after" labels.
	/// </summary>
	GearMng.GearData	m_GuessTable;
	Transform			m_PanelStat;
	Transform			m_PanelInfo;
	Transform			m_LevelInfo;
	Transform			m_PanelResource;
	Transform			m_ButtonLevel;
	Transform			m_LevelUpLoading;
	int					m_GoldCost;
	/// <summary>
	/// Cost after the current VIP discount; this value, not m_GoldCost, is checked against the
	/// player's gold and sent by OnConfirm.
	/// </summary>
	int					m_VipGoldCost;
	Vector3				m_info_pos = new Vector3( 0.0f, -23.0f, -60.0f );
	/// <summary>
	/// Positions read from marker children in InitControl. They are static, so the latest panel to
	/// initialise sets them for every reader.
	/// </summary>
	public	static	Vector3				m_StartPos;
	public	static	Vector3				m_MiddlePos;
	public  static	Vector3				m_EndPos;
	public	static	Vector3				m_FxPos;

	static	PanelResourceNotEnough.OnJump	nd = null;

	public void InitControl( GearMng.GearData table )
	{
		m_FxPos			= transform.FindChild( "FxPos"			).position;
		m_StartPos		= transform.FindChild( "StartVec"		).localPosition;
		m_MiddlePos		= transform.FindChild( "MiddleVec"		).localPosition;
		m_EndPos		= transform.FindChild( "EndVec"			).localPosition;
		m_PanelStat		= transform.parent.FindChild( "PanelInfo" ).FindChild( "PanelStat" );
		m_PanelInfo		= transform.parent.FindChild( "PanelInfo" );
		m_LevelInfo		= transform.FindChild( "LevelInfo" );
		m_PanelResource	= transform.parent.FindChild( "PanelResource" );
		m_ButtonLevel	= transform.parent.FindChild( "PanelButton" ).FindChild( "ButtonLevel" );
		// The slider sits under AutoLvUpLoading. That container is hidden right away, so the bar
		// shows only during an auto level-up.
		m_LevelUpLoading= transform.FindChild( "AutoLvUpLoading"	).FindChild( "Slider" );		
		transform.FindChild( "AutoLvUpLoading"	).gameObject.SetActive( false );		
		m_LevelUpLoading.FindChild( "Label" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 3001 );
		m_PanelInfo.localPosition = m_info_pos;
		m_PanelStat.FindChild( "Arrow").FindChild( "Sprite_Arrow0" ).gameObject.SetActive( true );
		m_PanelStat.FindChild( "Arrow").FindChild( "Sprite_Arrow2" ).gameObject.SetActive( true );
		m_PanelStat.FindChild( "AValue" ).gameObject.SetActive( true );
		// A max-level gear skips SetStaticLabel here because ShowTopLevelNotice calls it itself.
		if( table.IsMaxLv() == true )
		{
			ShowTopLevelNotice( table );
		}
		else
		{
			SetGearInfo( table );
			SetStaticLabel();
		}
	}

	/// <summary>
	/// Sets localized captions on the buttons and stat rows. It also points the Confirm button's
	/// UIButtonMessage at this object, so that button's message reaches this component.
	/// </summary>
	void SetStaticLabel()
	{
		transform.parent.FindChild( "PanelButton").FindChild( "ButtonLevel").FindChild( "Button_Auto").FindChild( "Label" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 2102 );
		m_PanelStat.FindChild( "Stat").FindChild( "Label_Stat0" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 1006 );
		m_PanelStat.FindChild( "Stat").FindChild( "Label_Stat1" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 1869 );
		m_PanelStat.FindChild( "Stat").FindChild( "Label_Stat2" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 1685 );
		transform.parent.FindChild( "PanelButton").FindChild( "ButtonLevel").FindChild( "Button_Confirm").FindChild( "Label" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 1121 );
		transform.parent.FindChild( "PanelButton").FindChild( "ButtonLevel").FindChild( "Button_Confirm").GetComponent< UIButtonMessage >().target = gameObject;
	}
	
	public void	SetGearInfo( GearMng.GearData table )
	{
		// Re-enables the arrows that ShowTopLevelNotice hides, so a panel reused after a max-level
		// gear shows the before/after layout again.
		m_LevelInfo.FindChild("Sprite_Arrow").gameObject.SetActive( true );
		m_PanelStat.FindChild( "Arrow" ).gameObject.SetActive( true );
		m_GearTable								= table;
		// The preview keeps the same ID and limit and asks for LvLogic + 1.
		m_GuessTable							= GearMng.GetInstance().GetGuessGear( m_GearTable.iID, m_GearTable.LvLogic + 1, m_GearTable.LimitLogic );
		m_PanelInfo.FindChild( "PanelBeforeCard" ).GetComponent< PrefabMaker >().AddUI( UIMng.SELF.GearCardObject ).GetComponent< GearCard >().SetCardData( table );

		int currentVipLevel = VipMng.GetInstance().GetCurrentVipLevel();
		int nextVipLevel = VipMng.GetInstance().GetNextVipLevel( VipMng.PRIVILEGE.GEAR_LV );
        m_GoldCost = m_GearTable.iNextExp;
        // Discounted cost is the base cost times the multiplier for the current VIP level. For
        // example, 1000 × 0.9 gives 900.
        m_VipGoldCost = Util.GetInstance().FloatToInt(m_GearTable.iNextExp * VipTable.GetInstance().GetGearLvUpDiscount(currentVipLevel));
		m_PanelResource.FindChild( "Gold" ).FindChild( "Label" ).GetComponent< UILabel >().text = StringMng.GetInstance().SumString( Util.GetInstance().GetNumberFormat( PlayerData.CURRENTPLAYER.Gold ), "/" , Util.GetInstance().GetNumberFormat( m_VipGoldCost ) );
		
		// During the tutorial the label shows a cost of 0 and the VIP hint is hidden.
		// m_VipGoldCost keeps its computed value.
		if( NewTutorialMng.bRunning == true )
		{
			m_PanelResource.FindChild( "VipDiscount_Gold" ).gameObject.SetActive( false );
            m_PanelResource.FindChild("Gold").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/0");
        }
		else if( nextVipLevel == -1 )
		{
			m_PanelResource.FindChild( "VipDiscount_Gold" ).gameObject.SetActive( false );
		}
		else
		{
			m_PanelResource.FindChild( "VipDiscount_Gold" ).gameObject.SetActive( true );
			m_PanelResource.FindChild( "VipDiscount_Gold" ).FindChild( "Label_VipLevel" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 5034, nextVipLevel.ToString() );
			// Shows what the base cost would be at the next VIP level, so the player can compare
			// it with the current price.
			m_PanelResource.FindChild( "VipDiscount_Gold" ).FindChild( "Label_VipGoldCost" ).GetComponent< UILabel >().text = Util.GetInstance().GetNumberFormat( Util.GetInstance().FloatToInt( m_GoldCost * VipTable.GetInstance().GetGearLvUpDiscount( nextVipLevel ) ) );
		}
		
		                                                                                   
		m_LevelInfo.FindChild("Label_Name").GetComponent<UILabel>().text							= m_GearTable.m_GearXML.strName;
		m_LevelInfo.FindChild("Label_BLevel").GetComponent<UILabel>().text							= "Lv."  + m_GearTable.iLvShow;
															   
		m_LevelInfo.FindChild("Label_ALevel").GetComponent<UILabel>().text							= "Lv." + m_GuessTable.iLvShow;

		// Red marks a cost the player can't pay. The same comparison makes CheckGearLvUp refuse
		// the request.
		if( m_VipGoldCost > PlayerData.CURRENTPLAYER.Gold )
		{
			m_PanelResource.FindChild( "Gold" ).FindChild( "Label" ).GetComponent< UILabel >().color = Color.red;
		}
		else
		{
			m_PanelResource.FindChild( "Gold" ).FindChild( "Label" ).GetComponent< UILabel >().color = UIMng.NORMAL_LABEL_COLOR;
		}

		// Rows read "current level / end level", damage and critical. The float stats are cast to
		// int, which truncates them, e.g. 12.9 shows as 12.
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text		= StringMng.GetInstance().SumString(m_GearTable.iLvShow, "/", m_GearTable.m_GearXML.nEndLv);
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text 		= ((int)m_GearTable.fDamageShow).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text 		= ((int)m_GearTable.fCriticalShow).ToString();

		m_PanelInfo.FindChild( "PanelBeforeCard" ).FindChild( "Label_AtkPower" ).GetComponent< UILabel >().text = Util.GetInstance().GetNumberFormat( m_GearTable.GetAtkPower() );
		
		// The "after" column uses the preview gear, so it shows the stats the next level would
		// give.
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text		= StringMng.GetInstance().SumString(m_GuessTable.iLvShow, "/", m_GuessTable.m_GearXML.nEndLv);
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text 		= ((int)m_GuessTable.fDamageShow).ToString(); 
		m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text 		= ((int)m_GuessTable.fCriticalShow).ToString();								
	}

	/// <summary>
	/// Shows only the current stats, hides the arrow and "after" column, and replaces the
	/// next-level label with a localized notice. m_GuessTable and the cost fields are left
	/// unchanged here.
	/// </summary>
	public	void ShowTopLevelNotice( GearMng.GearData table )
	{
		m_GearTable											= table;
		m_PanelInfo.FindChild( "PanelBeforeCard" ).GetComponent< PrefabMaker >().AddUI( UIMng.SELF.GearCardObject ).GetComponent< GearCard >().SetCardData( table );
        m_PanelResource.FindChild("Gold").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/0");
        m_LevelInfo.FindChild("Label_Name").GetComponent<UILabel>().text					= m_GearTable.m_GearXML.strName;
		m_LevelInfo.FindChild("Label_BLevel").GetComponent<UILabel>().text					= "Lv."			+ m_GearTable.iLvShow;
		m_LevelInfo.FindChild("Label_ALevel").GetComponent<UILabel>().text					= StringMng.GetInstance().Get( 5041 );


		m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text 			= StringMng.GetInstance().SumString( m_GearTable.iLvShow, "/", m_GearTable.m_GearXML.nEndLv);
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text 			= ((int)m_GearTable.fDamageShow).ToString();
		m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text 			= ((int)m_GearTable.fCriticalShow).ToString();

		m_PanelInfo.FindChild( "PanelBeforeCard" ).FindChild( "Label_AtkPower" ).GetComponent< UILabel >().text = Util.GetInstance().GetNumberFormat( m_GearTable.GetAtkPower() );
		
		m_LevelInfo.FindChild("Sprite_Arrow").gameObject.SetActive( false );
		m_PanelStat.FindChild( "Arrow" ).gameObject.SetActive( false );
		m_PanelStat.FindChild( "AValue" ).gameObject.SetActive( false );
		// The Confirm button stays enabled, so a press still reaches CheckGearLvUp, which shows
		// the max-level message.
		m_ButtonLevel.FindChild( "Button_Confirm" ).GetComponent< UIButton >().isEnabled = true;
		SetStaticLabel();
		m_PanelResource.FindChild( "VipDiscount_Gold" ).gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Checks run in a set order: max level, then gold, then the player's gear level cap. Each
	/// failure shows its own dialog and returns false, and only the first failure found is
	/// reported.
	/// </summary>
	private bool CheckGearLvUp()
	{
		if( m_GearTable.IsMaxLv() == true )
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get( 1124 ) );
			return false;
		}
		else if( PlayerData.CURRENTPLAYER.Gold < m_VipGoldCost )
		{
			// The callback hides the hero management and hero info UI before the not-enough-gold
			// panel jumps elsewhere.
			PanelResourceNotEnough.SetOnJump( delegate()
			                                 {
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			} );
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
			return false;
		}
		else if( m_GearTable.LvLogic >= PlayerData.CURRENTPLAYER.GetMaxGearLv() )
		{
			MsgBoxMng.GetInstance().ShowMessageBox( StringMng.GetInstance().Get( 2070 ) );
			return false;
		}
		return true;
	}
	
	void OnConfirm()
	{
		if( CheckGearLvUp() == false )
		{
			return;
		}
		
		// SaveStat runs before the request is sent, presumably so PanelGearManage has the
		// pre-level stats when the SC_GEARLV reply comes back.
		transform.parent.GetComponent< PanelGearManage >().SaveStat();
		CS_GEARLV		p = new CS_GEARLV( m_GearTable.iHandle,m_VipGoldCost);
		ConnectMng.GetInstance().SendPacket( p, new string[]{ "SC_GEARLV" } );
	}

	void OnAuto()
	{
		if( CheckGearLvUp() == false )
		{
			return;
		}
		// The progress bar restarts from 0 on every auto run.
		transform.FindChild( "AutoLvUpLoading"	).gameObject.SetActive( true );		
		m_LevelUpLoading.GetComponent< UISlider >().sliderValue = 0.0f;
		// The first tick comes after 0.1 s and then repeats every 0.01 s. At 0.01 per tick the bar
		// needs about 100 ticks to fill.
		InvokeRepeating( "LoadingAdd", 0.1f, 0.01f );
	}

	void LoadingAdd()
	{
		// A full bar sends the request. Unlike OnConfirm, this path passes -1 as the cost
		// argument.
		if( m_LevelUpLoading.GetComponent< UISlider >().sliderValue >= 1.0f )
		{
			transform.parent.GetComponent< PanelGearManage >().SaveStat();
			CS_GEARLV		p = new CS_GEARLV( m_GearTable.iHandle, -1);
			ConnectMng.GetInstance().SendPacket( p, new string[]{ "SC_GEARLV" } );
			// Cancelling stops the repeat, so only one request goes out per auto run. Hiding the
			// bar then ends the run.
			CancelInvoke( "LoadingAdd" );
			transform.FindChild( "AutoLvUpLoading"	).gameObject.SetActive( false );		
		}
		else
		{
			m_LevelUpLoading.GetComponent< UISlider >().sliderValue		+= 0.01f;
		}
	}
}
