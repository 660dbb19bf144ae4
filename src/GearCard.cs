/*
 * Shows one gear record as a card: grade-based frame and background sprites, an atlas and image
 * chosen by grade, stars or a separate frame when quality is 2, an enchant sprite and an optional
 * floor marker. SetCardData(table, call) first sets up click handling for the call type and then
 * fills the visuals. Clicks come back as OnDescription or OnSelectAt handlers. These walk a fixed
 * number of parents up to a panel and pass the card's GameObject name, parsed as an integer slot
 * index.
 */
using UnityEngine;

public class GearCard : MonoBehaviour {
	Transform mTrans = null;
	Transform mGodFrame;
	
	public UILabel		Label_Name;
	public UISprite	 	Sprite_Gear;
	public UISprite 	Sprite_Enchant;
	public UILabel 		mGodRace;
	
	GearMng.GearData	m_GearTable = null;

	public enum CALL_TYPE
	{
		NONE,
		VENTURE,
		SHOP,
		DETAIL2,
		DEPLOY,
		GEAR_MANAGE,
		GEAR_ITEM,
	}
	/// <summary>
	/// Call type set by SetCardData; it picks the click handler target, the detail view in
	/// OnDescription and whether the floor marker is shown.
	/// </summary>
	CALL_TYPE			m_Call;
	
	/// <summary>
	/// Original local position of the star panel; SetStars changes only its x, so y and z come from
	/// here.
	/// </summary>
	private Vector3		m_PanelStarsPos;
	private Transform 	m_PanelStars;

	void Awake()
	{
		mTrans = transform;
		mGodFrame = mTrans.FindChild("GodFrame");
		m_PanelStars = transform.FindChild("Stars");
		m_PanelStarsPos = m_PanelStars.localPosition;
		
		// Removes the card's own UIPanel right away.
		NGUITools.DestroyImmediate( transform.GetComponent<UIPanel>() );
	}
	
	public void SetCardData( GearMng.GearData table, CALL_TYPE call )
	{
		m_Call = call;

		// SHOP and any other type with no branch here keep the collider and message settings the
		// card already has.
		if( m_Call == CALL_TYPE.NONE )
		{
			GetComponent<BoxCollider>().enabled = false;
		}
		else if(  m_Call == CALL_TYPE.VENTURE || m_Call == CALL_TYPE.DETAIL2 )
		{
			GetComponent<UIButtonMessage>().enabled = true;
			GetComponent<BoxCollider>().enabled = true;
		}
		else if( m_Call == CALL_TYPE.DEPLOY )
		{
			GetComponent<UIButtonMessage>().enabled = true;
			GetComponent<BoxCollider>().enabled = true;
			GetComponent<UIButtonMessage>().functionName = "OnSelectAtDeploy";
		}
		else if( m_Call == CALL_TYPE.GEAR_MANAGE )
		{	
			GetComponent<UIButtonMessage>().enabled = true;
			GetComponent<BoxCollider>().enabled = true;
			GetComponent<UIButtonMessage>().functionName = "OnSelectAtManage";
		}
		//겹치는 카드 페이지
		else if( m_Call == CALL_TYPE.GEAR_ITEM )
		{
			// Only enables the components; the function name stays whatever the prefab set.
			GetComponent<UIButtonMessage>().enabled = true; //콜라이더가 필요함
			GetComponent<BoxCollider>().enabled = true;
			
			//Deactivate 자동으로 되서 스프링패널쓸때문제생김
			if( !gameObject.GetComponent<UIDragPanelContents>() )
				gameObject.AddComponent<UIDragPanelContents>();
			
		}
		
		SetCardData( table );
	}
	
	public void SetCardData( GearMng.GearData table )
	{
		m_GearTable = table;
		
		// When quality is 2 the name label and stars are hidden, and strType goes to mGodRace
		// inside GodFrame instead of Label_Name.
		if( table.m_GearXML.quality == 2 )
		{
			Label_Name.gameObject.SetActive( false );
			mGodFrame.gameObject.SetActive( true );
			
			m_PanelStars.gameObject.SetActive( false );
			mGodRace.text = table.m_GearXML.strType;
			transform.FindChild("Frame1").GetComponent<UISprite>().spriteName = GearMng.GetInstance().GetGearGodStarBackgroundSpriteName( table.m_GearXML.GearGrade );
		}
		else
		{
			Label_Name.gameObject.SetActive( true);
			mGodFrame.gameObject.SetActive( false );
			
			m_PanelStars.gameObject.SetActive( true );
			Label_Name.text = table.m_GearXML.strType;
			transform.FindChild("Frame1").GetComponent<UISprite>().spriteName = GearMng.GetInstance().GetGearCardStarBackgroundSpriteName( table.m_GearXML.GearGrade );
			
			SetStars( table.m_GearXML.GearGrade );
		}
		// The atlas and image suffix both use the grade enum value plus one, so the lowest grade
		// maps to 1.
		string Atlas = StringMng.GetInstance().SumString( (int)table.m_GearXML.GearGrade +1, "RankGear" );
		Sprite_Gear.atlas = UnityEngine.Resources.Load( Atlas, typeof( UIAtlas )) as UIAtlas;
		
		transform.FindChild("a").GetComponent<UISprite>().spriteName = GearMng.GetInstance().GetGearCardFrameSpriteName( table.m_GearXML.GearGrade, "a" );
		transform.FindChild("b").GetComponent<UISprite>().spriteName = GearMng.GetInstance().GetGearCardFrameSpriteName( table.m_GearXML.GearGrade, "b" );
		transform.FindChild("c").GetComponent<UISprite>().spriteName = GearMng.GetInstance().GetGearCardFrameSpriteName( table.m_GearXML.GearGrade, "c" );
		transform.FindChild("d").GetComponent<UISprite>().spriteName = GearMng.GetInstance().GetGearCardFrameSpriteName( table.m_GearXML.GearGrade, "d" );
		
		transform.FindChild("Frame2").GetComponent<UISprite>().spriteName = GearMng.GetInstance().GetGearCardStarBackgroundSpriteName( table.m_GearXML.GearGrade );
		
		string pastfix = StringMng.GetInstance().SumString( "_", (int)table.m_GearXML.GearGrade + 1 );
		Sprite_Gear.spriteName = StringMng.GetInstance().SumString( m_GearTable.m_GearXML.strImage, pastfix );
		
		// iLimitShow is used directly as an index into UiString.Enchant and must be within that
		// array.
		Sprite_Enchant.spriteName = UiString.Enchant[ m_GearTable.iLimitShow ];
		
		if( m_Call == CALL_TYPE.DEPLOY || m_Call == CALL_TYPE.GEAR_MANAGE)
		{
			// The floor marker is shown only for DEPLOY and GEAR_MANAGE cards, and only when
			// iFloorIndex is not 255.
			if( m_GearTable.iFloorIndex == 255 )
			{
				transform.FindChild("Deploy").gameObject.SetActive(false);
			}
			else
			{
				transform.FindChild("Deploy").gameObject.SetActive(true);
				
				// Floor number counted from the first floor after the base floors. An index of
				// BASE_FLOOR_COUNT + 3 shows "3", and exactly BASE_FLOOR_COUNT uses string 2043
				// instead.
				int floor = m_GearTable.iFloorIndex - Floor.BASE_FLOOR_COUNT;
				string floorString = floor.ToString();
				
				if( floor == 0 )
				{
					transform.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 2043 );
				}
				else //0 이 아니면 몇층인지 표현
				{
					transform.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 2115, floorString );
				}				
			}
		}
	}
	
	/// <summary>
	/// Shows grade + 1 of the six children Star1 to Star6 and centres them within the collider
	/// width. Grade value 2 shows 3 stars; with width 120 and spacing 20, x = (120 - 60) / 2 = 30.
	/// </summary>
	void SetStars( GearTable.GEARGRADE grade )
	{
		float fNestImageWidth = m_PanelStars.GetComponent<BoxCollider>().size.x;
		// Spacing is read from the placed Star1 and Star2 each call, so moving them in the prefab
		// changes the centring.
		float Star_Spacing = m_PanelStars.FindChild("Star2").localPosition.x - m_PanelStars.FindChild("Star1").localPosition.x; //실시간 받아서 새로 설정
		
		for( int i = 0; i < 6 ; i++ )
		{
			if( i < (int)grade+1)
			{
				m_PanelStars.FindChild("Star"+(i+1).ToString()).gameObject.SetActive(true);
				m_PanelStars.FindChild("Star"+(i+1).ToString()).GetComponent<UISprite>().spriteName = "hero_star_01";
			}
			else
				m_PanelStars.FindChild("Star"+(i+1).ToString()).gameObject.SetActive(false);
		}		
		
		Vector3 starPos = m_PanelStarsPos;
		starPos.x = ( fNestImageWidth - Star_Spacing * ((int)grade+1) ) / 2.0f;
		m_PanelStars.localPosition = starPos;
	}
	
	/// <summary>
	/// Adds a 0.12 s TweenScale starting at x scale 0, so the card opens horizontally; only from is
	/// set here.
	/// </summary>
	public void AddTweenScale()
	{
		TweenScale tween = (TweenScale)gameObject.AddComponent("TweenScale");
		tween.duration = 0.12f;
		tween.from.x = 0;
		tween.from.y = 1.0f;
		tween.from.z = 1.0f;
	}

	public GearMng.GearData GetGearTable()
	{
		return m_GearTable;
	}
	
	public void OnDescription()
	{
		switch( m_Call )
		{
			case CALL_TYPE.VENTURE:
				UIMng.SELF.ShowGearSimpleDetail( m_GearTable );
				break;
			case CALL_TYPE.NONE:
				UIMng.SELF.ShowGearDetail( m_GearTable );
				break;
			case CALL_TYPE.DETAIL2:
				UIMng.SELF.ShowGearSimpleDetail( m_GearTable );
				break;
			case CALL_TYPE.GEAR_ITEM:
				UIMng.SELF.ShowGearDetail( m_GearTable );
				break;
		}
	}
	
	public void OnSelectAtGearEnchant()
	{
		// Four parents up is expected to hold a PanelEnchant child; the card's name must parse as
		// an integer slot index.
		transform.parent.parent.parent.parent.FindChild("PanelEnchant").GetComponent<PanelGearEnchant>().OnSelectSlot( int.Parse(gameObject.name) );
	}
	
	public void OnSelectAtEvolution()
	{
		transform.parent.parent.parent.parent.FindChild("PanelEvolution").GetComponent<PanelGearEvolution>().OnSelectSlot( int.Parse(gameObject.name) );
	}
	
	void OnSelectAtDeploy()
	{
		// Only three parents up here, unlike the other selection handlers.
		transform.parent.parent.parent.GetComponent<GearDeploy>().OnSelectSlot( int.Parse(gameObject.name) );
	}
	
	void OnSelectAtManage()
	{
		transform.parent.parent.parent.parent.GetComponent<PanelGearManage>().OnSelectSlot( int.Parse(gameObject.name) );
	}
}
