/*
 * Runs a two-tab gift window that switches between the gift panel and the friend panel, coloring
 * the chosen button white and the other with UIMng.DISABLE_COLOR. InitControl must run first,
 * since it caches both panel objects that the other methods use. A tab click lets the panel
 * request its own data. The REFRESH_GIFT_BOX and REFRESH_GIFT_FRIEND events instead store the
 * delivered list in GiftTable and open the tab without a request.
 */
using UnityEngine;
using System.Collections;
using System;

public class GiftUI : GeneralBehaviour 
{
	public enum Tab
	{
		None,
		Gift,
		Friend,
	}

	/// <summary>
	/// Stays None until ChangePanel runs and is reset by OnClose; the tab click handlers compare
	/// against it to skip reopening the open tab.
	/// </summary>
	Tab mNowTab = Tab.None;
	Transform mTrans;
	/// <summary>
	/// Both panel references are null until InitControl runs, so calls and events that reach them
	/// earlier throw.
	/// </summary>
	private GameObject m_FriendTab;
	private GameObject m_GiftTab;

	void Awake()	
	{
		mTrans = transform;

		// Listeners are added in Awake, before InitControl, so both handlers rely on InitControl
		// having run before either event arrives.
		AddListener(EventDefine.REFRESH_GIFT_BOX, ChangeToGift);

		AddListener(EventDefine.REFRESH_GIFT_FRIEND, ChangeToFriend);

	}

	public void InitControl()
	{
		m_GiftTab = transform.FindChild ("PanelGiftData").gameObject;
		m_FriendTab = transform.FindChild ("PanelFriendData").gameObject;
		
		transform.FindChild ("PanelBack").FindChild ("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild ("PanelBack").FindChild ("Button_Friend").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild ("PanelBack").FindChild ("Button_Gift").GetComponent<UIButtonMessage>().target = gameObject;

		
		transform.FindChild ("PanelBack").FindChild ("Button_Gift").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1975);//선물상자
		transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1976);//우정포인트
		
		transform.FindChild ("PanelBack").FindChild ("Button_Gift").GetComponent<UIButtonMessage>().target = gameObject;


		// The friend button's new badge is only turned on here; ChangePanel turns it off when the
		// friend tab opens.
		if( NewMng.SELF.CheckNewFriendMobility( ) )
			transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Sprite_New").gameObject.SetActive(true);
	}

	void OnFriendTab()
	{
		// A repeat click on the open tab returns early, so the panel is not rebuilt and no request
		// is sent again.
		if(mNowTab == Tab.Friend)
		{
			return;
		}

		ChangePanel (Tab.Friend);
	}

	void OnGiftTab()
	{
		if(mNowTab == Tab.Gift)
		{
			return;
		}

		ChangePanel (Tab.Gift);
	}

	/// <summary>
	/// request goes to the panel's InitControl: clicks use the default true, while the event
	/// handlers pass false because the list is already stored. Tab.None matches no case, so only
	/// mNowTab changes.
	/// </summary>
	public void ChangePanel(Tab tab, bool request = true)
	{
		mNowTab = tab;

		switch(tab)
		{
		case Tab.Gift:

			transform.FindChild ("PanelBack").FindChild ("Button_Gift").FindChild ("Background").GetComponent <UISprite> ().color = Color.white;
			transform.FindChild ("PanelBack").FindChild ("Button_Gift").FindChild ("Label").GetComponent <UILabel> ().color = Color.white;
			transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Background").GetComponent <UISprite> ().color = UIMng.DISABLE_COLOR;
			transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Label").GetComponent <UILabel> ().color = UIMng.DISABLE_COLOR;

			m_GiftTab.SetActive (true);
			m_FriendTab.SetActive (false);
			
			m_GiftTab.GetComponent<PanelGift> ().InitControl (request);

			break;
		case Tab.Friend:
			transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Background").GetComponent <UISprite> ().color = Color.white;
			transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Label").GetComponent <UILabel> ().color = Color.white;
			transform.FindChild ("PanelBack").FindChild ("Button_Gift").FindChild ("Background").GetComponent <UISprite> ().color = UIMng.DISABLE_COLOR;
			transform.FindChild ("PanelBack").FindChild ("Button_Gift").FindChild ("Label").GetComponent <UILabel> ().color = UIMng.DISABLE_COLOR;

			m_FriendTab.SetActive (true);
			m_GiftTab.SetActive (false);

			transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Sprite_New").gameObject.SetActive(false);


			m_FriendTab.GetComponent<PanelFriendGift>().InitControl( request );

			break;
		}
	}

	/// <summary>
	/// Leaves no tab selected: both buttons are dimmed, both panels hidden, and the gift panel is
	/// initialized with request false before CS_GIFTORFRIEND_BOX is sent. mNowTab is left as it
	/// was.
	/// </summary>
	public void OnGiftOrFriendTab( )
	{
		transform.FindChild ("PanelBack").FindChild ("Button_Gift").FindChild ("Background").GetComponent <UISprite> ().color = UIMng.DISABLE_COLOR;
		transform.FindChild ("PanelBack").FindChild ("Button_Gift").FindChild ("Label").GetComponent <UILabel> ().color = UIMng.DISABLE_COLOR;
		transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Background").GetComponent <UISprite> ().color = UIMng.DISABLE_COLOR;
		transform.FindChild ("PanelBack").FindChild ("Button_Friend").FindChild ("Label").GetComponent <UILabel> ().color = UIMng.DISABLE_COLOR;

		m_GiftTab.SetActive (false);
		m_FriendTab.SetActive (false);
		m_GiftTab.GetComponent<PanelGift> ().InitControl (false);

		CS_GIFTORFRIEND_BOX pakcet = new CS_GIFTORFRIEND_BOX();

		ConnectMng.GetInstance().SendPacket(pakcet, new string[]{"SC_GIFTBOX_LIST",StringTable.SC_HELLO_INFO});
	}

	void ChangeToGift( EventData data )
	{
		// The as cast yields null instead of throwing when args[0] is not an ArrayList, and that
		// null is passed on to GiftTable.
		ArrayList giftList = data.args[0] as ArrayList;

		m_GiftTab.SetActive (true);

		GiftTable.GetInstance().AddGetGiftBoxList(giftList);
		
		NewMng.SELF.SetMenuNewImage( );

		ChangePanel (Tab.Gift, false );
	}

	void ChangeToFriend( EventData data )
	{
		ArrayList giftList = data.args[0] as ArrayList;
		// Unlike args[0], this unboxing cast throws if args[1] is missing or not a bool.
		bool bRefreshed = (bool)data.args [1];

		m_FriendTab.SetActive (true);
		
		GiftTable.GetInstance().AddBpGiftBoxList(giftList,bRefreshed);

		/// 새로받음. 
		ChangePanel (Tab.Friend, false);
	}

	public void AddGiftList( )
	{
		// activeInHierarchy is false for both panels while this window itself is inactive, so then
		// nothing is forwarded.
		if( m_GiftTab.activeInHierarchy )
		{
			m_GiftTab.GetComponent<PanelGift>().AddGiftList( );
		}

		if( m_FriendTab.activeInHierarchy )
		{
			m_FriendTab.GetComponent<PanelFriendGift>().AddGiftList( );
		}

	}

	public void RemoveItem( int giftKey)
	{
		if( m_GiftTab.activeInHierarchy )
		{
			m_GiftTab.GetComponent<PanelGift>().RemoveItem( giftKey );
		}

		if( m_FriendTab.activeInHierarchy )
		{
			m_FriendTab.GetComponent<PanelFriendGift>().RemoveItem( giftKey );
		}
	}

	/// <summary>
	/// Each active panel is cleared and its new count set to 0: the friend panel drops the given
	/// keys, the gift panel drops everything. The menu badge is refreshed in every case.
	/// </summary>
	public void RemoveAllItem( ArrayList useKeys )
	{
		if( m_FriendTab.activeInHierarchy )
		{
			m_FriendTab.GetComponent<PanelFriendGift>().RemoveAllGift( useKeys );

			NewMng.SELF.SetNew( NewMng.Type.Gift_Friend, 0 );
		}

		if( m_GiftTab.activeInHierarchy )
		{
			m_GiftTab.GetComponent<PanelGift>().RemoveAllGift( );
			
			NewMng.SELF.SetNew( NewMng.Type.Gift, 0 );
		}
			
		NewMng.SELF.SetMenuNewImage( );
	}


	void OnClose()
	{
		// Friend data is cleared even if that tab never opened, and resetting mNowTab keeps the
		// next first click on either tab from being skipped.
		m_FriendTab.GetComponent<PanelFriendGift> ().ClearData ();
		
		mNowTab = Tab.None;	

		UIMng.SELF.DestroyGiftBox();
	}	
}
