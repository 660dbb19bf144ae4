/*
 * Shows and manages a button menu anchored to one selected Floor, with buttons for adding gear,
 * summoning heroes and one-key deployment, plus a selection sprite and two black strips.
 * SetFloorMenu binds a floor, moves the menu onto the floor panel, scrolls the camera if needed
 * and then enables or hides each button from the floor's hero and gear counts and the idle heroes
 * and gears. LateUpdate re-projects the menu onto the bound floor every frame. Button callbacks go
 * through ButtonProcess, which records m_mode. Reset, SetModeInit and OnComplete unbind the floor
 * and hide the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorMenu : MonoBehaviour
{
	/// <summary>
	/// Cached scene instance, filled lazily by GetInstance; IsInstance only checks this cache and
	/// never searches the scene.
	/// </summary>
	static FloorMenu instance;
	
	Transform m_BtnBuy;
	Transform m_BtnHero;
	Transform m_BtnDeploy;
	Transform m_BlackTop;
	Transform m_BlackBottom;
	Transform m_SelectFloor;
	
	public enum MenuMode
	{
		NONE,
		BUY,
		CONTROL,
		SUMMON_HERO,
		HERO_CONTROL,
		HOLD,
		ONE_KEY_DEPLOY,
	}
	/// <summary>
	/// Current menu state; CONTROL and HOLD count as edit mode and make Reset return without doing
	/// anything.
	/// </summary>
	MenuMode			m_mode;
	Floor				m_floor;
	
	public Color colorDisableButton = new Color( 0.29f, 0.29f, 0.29f, 1.0f );
	public Color colorDisableLable = new Color( 0.46f, 0.36f, 0.36f, 1.0f );
	public Color colorEnable = Color.white;
	
	/// <summary>
	/// Searches the scene with FindObjectOfType only while the cache is empty, and logs an error
	/// but still returns null when none is found.
	/// </summary>
	public static FloorMenu GetInstance()
	{
		if( !instance )
		{
			instance = FindObjectOfType( typeof( FloorMenu ) ) as FloorMenu;
			if( !instance )
				Debug.LogError( "There needs to be one active FloorMenu script on a GameObject in your scene." );
		}
		return instance;
	}
	
	public static bool IsInstance()
	{
		return instance != null;
	}
	
	/// <summary>
	/// Routes each button's UIButtonMessage to this GameObject so OnBuyBtn, OnSummonHero and
	/// similar handlers here receive the clicks, then hides everything until a floor is bound.
	/// </summary>
	void Awake()
	{
		m_BtnBuy = transform.FindChild("Button_Buy").transform;
		m_BtnHero = transform.FindChild("Button_Hero").transform;
		m_BtnDeploy = transform.FindChild("Button_Deploy").transform;
		m_BlackTop = transform.FindChild("Black_Top");
		m_BlackBottom = transform.FindChild("Black_Bottom");
		m_SelectFloor = transform.FindChild("Sprite_Select");
		
		m_BtnBuy.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnHero.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnDeploy.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		
		ButtonShow( false );
		SetStaticLabel();
	}
	
	/// <summary>
	/// Fills the labels with "-" as the count argument until SetFloorMenu writes the real counts.
	/// </summary>
	void SetStaticLabel()
	{
		m_BtnBuy.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 2109, "-" );
		m_BtnHero.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 2110, "-" );
		m_BtnDeploy.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 24000 );
	}
	
	/// <summary>
	/// True when the floor is the bound one or the menu is in HOLD, whatever floor is passed.
	/// </summary>
	public bool IsFloorHoldMode( Floor floor )
	{
		if( m_floor != floor && m_mode != MenuMode.HOLD )
			return false;
		return true;
	}
	
	/// <summary>
	/// Same test as IsFloorHoldMode, but CONTROL mode also counts as on.
	/// </summary>
	public bool IsFloorMenuOn( Floor floor )
	{
		if( m_floor != floor && m_mode != MenuMode.HOLD && m_mode != MenuMode.CONTROL )
			return false;
		return true;
	}
	
	/// <summary>
	/// The previous floor's grid restriction is cleared before the new floor replaces m_floor.
	/// </summary>
	public void SetFloorMenu( Floor floor )
	{
		if( m_floor != null )
			BeforeFloorInit();
		
		m_floor = floor;
		// SetPosition calls ButtonShow(true), so it must run before the checks below, which may
		// then hide the buy and deploy buttons again.
		SetPosition();
		m_mode = MenuMode.NONE;
		
		if( m_floor.m_FloorType == Floor.FloorType.BASE )
			m_BtnBuy.gameObject.SetActive( false );
		else
			m_BtnBuy.gameObject.SetActive( true );
		
		int heroCount = floor.GetSummonHeroCount();
		m_BtnBuy.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 2109, floor.GetGearCount().ToString() );
		m_BtnHero.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 2110, heroCount.ToString() );
		m_BtnDeploy.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 24000 );
		
		// A floor holds at most two summoned heroes here, so the hero button greys out at a count
		// of two.
		if( heroCount >= 2 )
			DisableHeroButton();
		else
			EnableHeroButton();
		
		if( floor.IsFloorType( Floor.FloorType.BASE ) || !floor.GearAddAble() )
			DisableGearButton();
		else
			EnableGearButton();
		
		// Deploy is hidden only when both the hero slots and the gear slots are full.
		if( heroCount >= 2 && ( floor.IsFloorType( Floor.FloorType.BASE ) || !floor.GearAddAble() ) )
			DisableDeployButton();
		else
			EnableDeployButton();
		
		bool noIdleHero = true;
		bool noIdleGear = true;
		List<HeroData> heroList = HeroMng.GetInstance().GetHeroList();
		List<GearMng.GearData> gearList = GearMng.GetInstance().GetGearList();
		
		for( int i = 0; i < heroList.Count; i++ )
		{
			// A hero whose iFloorNum is -1 clears noIdleHero.
			if( heroList[i].iFloorNum == -1 )
			{
				noIdleHero = false;
				break;
			}
		}
		
		for( int i = 0; i < gearList.Count; i++ )
		{
			// A gear whose iFloorIndex is 255 clears noIdleGear; the same test hides the floor
			// marker in GearCard.
			if( gearList[i].iFloorIndex == 255 )
			{
				noIdleGear = false;
				break;
			}
		}
		
		// Hides deploy when nothing can be placed, e.g. 1 hero, no hero with floor -1 and no room
		// for gear gives the first case. On a BASE floor it also hides deploy when the idle
		// user-skill hero list is empty.
		if( ( heroCount < 2 && noIdleHero && !floor.GearAddAble() )
			|| ( floor.GearAddAble() && noIdleGear && heroCount >= 2 )
			|| ( heroCount < 2 && floor.GearAddAble() && noIdleHero && noIdleGear )
			|| ( floor.IsFloorType( Floor.FloorType.BASE ) && HeroMng.GetInstance().GetIdleUserSkillHeroList().Count <= 0 ) )
		{
			DisableDeployButton();
		}
		
		if( m_floor.GetFloorToolBar() )
			m_floor.GetFloorToolBar().CheckLvUp();
	}
	
	/// <summary>
	/// Turns off the scale, message and sound components so taps do nothing, and greys the sprite
	/// and label while the button stays visible.
	/// </summary>
	void DisableGearButton()
	{
		m_BtnBuy.GetComponent<UIButtonScale>().enabled = false;
		m_BtnBuy.GetComponent<UIButtonMessage>().enabled = false;
		m_BtnBuy.GetComponent<UIButtonSound>().enabled = false;
		m_BtnBuy.FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_BtnBuy.FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
	}
	
	void EnableGearButton()
	{
		m_BtnBuy.GetComponent<UIButtonScale>().enabled = true;
		m_BtnBuy.GetComponent<UIButtonMessage>().enabled = true;
		m_BtnBuy.GetComponent<UIButtonSound>().enabled = true;
		m_BtnBuy.FindChild("Background").GetComponent<UISprite>().color = Color.white;
		m_BtnBuy.FindChild("Label").GetComponent<UILabel>().color = Color.white;
	}
	
	void DisableHeroButton()
	{
		m_BtnHero.GetComponent<UIButtonScale>().enabled = false;
		m_BtnHero.GetComponent<UIButtonMessage>().enabled = false;
		m_BtnHero.GetComponent<UIButtonSound>().enabled = false;
		m_BtnHero.FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_BtnHero.FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
	}
	
	void EnableHeroButton()
	{
		m_BtnHero.GetComponent<UIButtonScale>().enabled = true;
		m_BtnHero.GetComponent<UIButtonMessage>().enabled = true;
		m_BtnHero.GetComponent<UIButtonSound>().enabled = true;
		m_BtnHero.FindChild("Background").GetComponent<UISprite>().color = Color.white;
		m_BtnHero.FindChild("Label").GetComponent<UILabel>().color = Color.white;
	}
	
	/// <summary>
	/// Deploy is switched off by deactivating its GameObject, unlike the greyed hero and gear
	/// buttons.
	/// </summary>
	void DisableDeployButton()
	{
		m_BtnDeploy.gameObject.SetActive( false );
	}
	
	void EnableDeployButton()
	{
		m_BtnDeploy.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Reads Floor from m_floor's own children, so it needs m_floor to be non-null.
	/// </summary>
	void BeforeFloorInit()
	{
		m_floor.GetComponentInChildren<Floor>().SetRestricGridBone( false );
	}
	
	public bool IsEditMode()
	{
		return m_mode == MenuMode.CONTROL || m_mode == MenuMode.HOLD;
	}
	
	public bool IsControlMode()
	{
		return m_mode == MenuMode.CONTROL;
	}
	
	/// <summary>
	/// Uses the hero button's active state, which ButtonShow turns on and off.
	/// </summary>
	public bool IsFloorMenuOn()
	{
		return m_BtnHero.gameObject.activeInHierarchy;
	}
	
	/// <summary>
	/// Returns -1 when no floor is bound.
	/// </summary>
	public int GetControlFloorIndex()
	{
		if( m_floor == null )
			return -1;
		return m_floor.GetFloorIndex();
	}
	
	public void SetModeInit()
	{
		m_mode = MenuMode.NONE;
		if( m_floor != null )
		{
			m_floor.ResetBarButton();
			m_floor = null;
		}
	}
	
	/// <summary>
	/// Puts the menu back under the GUI root, unbinds the floor and hides all parts. In CONTROL or
	/// HOLD it returns at once.
	/// </summary>
	public void Reset()
	{
		if( m_mode == MenuMode.CONTROL || m_mode == MenuMode.HOLD )
			return;
		
		transform.parent = UIMng.SELF.GUIROOT.transform;
		SetModeInit();
		ButtonShow( false );
	}
	
	void SetPosition()
	{
		transform.parent = SceneMng.m_FloorPanel.transform;
		UpdatePosition();
		
		// Scrolls the camera when the menu lands more than 50 units from the panel centre. At
		// local y 80 the camera goes to floor y - 50; at -80 it goes to floor y + 225.
		if( transform.localPosition.y > 50.0f )
			SceneMng.GetInstance().SetCameraPos( m_floor.transform.localPosition.y - 50.0f, true );
		else if( transform.localPosition.y < -50.0f )
			SceneMng.GetInstance().SetCameraPos( m_floor.transform.localPosition.y + 225.0f, true );
		
		ButtonShow( true );
	}
	
	/// <summary>
	/// Projects the floor's world position, with x forced to 0, through the scroll camera to the
	/// screen and back through the GUI camera. The selection sprite sits on that point, the menu
	/// 0.4 above it at z -4, and the strips 0.3 above and below it at z -3.5.
	/// </summary>
	void UpdatePosition()
	{
		if( !SceneMng.ScrollCamera || !SceneMng.m_GUICamera )
			return;
		
		Vector3 floorPos = m_floor.transform.position;
		floorPos.x = 0.0f;
		Vector3 screenPos = SceneMng.ScrollCamera.WorldToScreenPoint( floorPos );
		Vector3 guiPos = SceneMng.m_GUICamera.ScreenToWorldPoint( screenPos );
		
		Vector3 topPos = guiPos;
		Vector3 bottomPos = guiPos;
		Vector3 menuPos = guiPos;
		
		m_SelectFloor.position = menuPos;
		
		menuPos.y += 0.4f;
		menuPos.z = -4.0f;
		transform.position = menuPos;
		
		topPos.y += 0.3f;
		topPos.z = -3.5f;
		m_BlackTop.position = topPos;
		
		bottomPos.y -= 0.3f;
		bottomPos.z = -3.5f;
		m_BlackBottom.position = bottomPos;
	}
	
	/// <summary>
	/// Keeps the menu on the floor every frame while the camera scrolls.
	/// </summary>
	void LateUpdate()
	{
		if( m_floor != null )
			UpdatePosition();
	}
	
	void ButtonShow( bool bShow )
	{
		m_BtnBuy.gameObject.SetActive( bShow );
		m_BtnHero.gameObject.SetActive( bShow );
		m_BtnDeploy.gameObject.SetActive( bShow );
		m_BlackTop.gameObject.SetActive( bShow );
		m_BlackBottom.gameObject.SetActive( bShow );
		m_SelectFloor.gameObject.SetActive( bShow );
	}
	
	public void DisableButtons()
	{
		DisableHeroButton();
		DisableGearButton();
		DisableDeployButton();
	}
	
	public void OnBuyBtn()
	{
		ButtonProcess( MenuMode.BUY );
	}
	
	public void OnSummonHero()
	{
		ButtonProcess( MenuMode.SUMMON_HERO );
	}
	
	public void OnOneKeyDeploy()
	{
		ButtonProcess( MenuMode.ONE_KEY_DEPLOY );
	}
	
	public void OnComplete()
	{
		BeforeFloorInit();
		SetModeInit();
	}
	
	/// <summary>
	/// m_mode is set after the switch. For ONE_KEY_DEPLOY, SetModeInit first sets it to NONE and
	/// clears m_floor, but the mode still ends as ONE_KEY_DEPLOY. HERO_CONTROL only records the
	/// mode.
	/// </summary>
	void ButtonProcess( MenuMode mode )
	{
		switch( mode )
		{
			case MenuMode.BUY:
				UIMng.SELF.ShowGearDeploy( m_floor, null );
				TouchMng.GetInstance().Reset();
				// Sets the "TOO_NEW_GEAR" preference to 0 whenever the gear deploy screen is
				// opened from here.
				PlayerPrefs.SetInt( "TOO_NEW_GEAR", 0 );
				break;
			case MenuMode.SUMMON_HERO:
				if( !m_floor.IsSummonHeroMaxCount() )
					UIMng.SELF.ShowHeroDeploy( m_floor, null );
				if( ObjectArrangeControl.GetInstance().IsObjectArrangeing() )
					ObjectArrangeControl.GetInstance().OnOK();
				TouchMng.GetInstance().Reset();
				break;
			case MenuMode.ONE_KEY_DEPLOY:
				ObjectArrangeControl.GetInstance().OneKeyDeploy();
				SetModeInit();
				TouchMng.GetInstance().Reset();
				break;
		}
		m_mode = mode;
	}
	
	/// <summary>
	/// Looks up the hero's current floor, sends the pop request and waits for SC_HERO_FLOOR_POP,
	/// then closes the menu.
	/// </summary>
	public void SendHeroPop( int nHeroHandle )
	{
		int floorNum = HeroMng.GetInstance().GetHeroInfoHandle( nHeroHandle ).iFloorNum;
		CS_HERO_FLOOR_POP packet = new CS_HERO_FLOOR_POP( floorNum, nHeroHandle );
		ConnectMng.GetInstance().SendPacket( packet, new string[] { "SC_HERO_FLOOR_POP" } );
		Reset();
	}
	
	public void OnHeroControl()
	{
		ButtonProcess( MenuMode.HERO_CONTROL );
	}
	
	/// <summary>
	/// SetModeInit runs before Reset so the mode is NONE, which stops Reset from returning early in
	/// CONTROL or HOLD.
	/// </summary>
	public void ResetAllFloorMenu()
	{
		if( m_floor != null )
			m_floor.OnPressUI();
		SetModeInit();
		Reset();
		TouchMng.GetInstance().Reset();
	}
}
