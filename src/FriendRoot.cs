/*
 * Switches the friend window between its friend, search, request and invite panels, each paired
 * with a tab button and indexed by the constants below. InitControl resolves the pairs, points
 * their button messages here, initializes the sub-panels and localizes the labels, then opens the
 * tab named by tapType. Each tab handler first restyles the tabs through SelectRequest and then
 * asks its panel to load. The friend and request loads are held back by a flag that LateUpdate
 * reopens. ShowInfo and OnCloseInfo drive a separate hero-detail panel.
 */
using UnityEngine;

public class FriendRoot : MonoBehaviour 
{
	private GameObject	m_FriendInfo;
	private GameObject	m_FriendPrefab;
	
	// Btn
	private const int FRIEND_TYPE = 0;
	private const int SEARCH_TYPE = 1;
	private const int REQUEST_TYPE = 2;
	private const int INVITE_TYPE = 3;
	private const int TYPE_MAX = 4;
	
	private const int DELAY_TIME = 0;
	
	/// <summary>
	/// -1 matches no tab, so the first SelectRequest always runs SetCategory.
	/// </summary>
	private int m_curType = -1;
	private GameObject[] m_Category = new GameObject[TYPE_MAX];
	private GameObject[] m_BtnArray = new GameObject[TYPE_MAX];
	
	public void InitControl(int tapType)
	{
		m_bEnableBtn = true;
		
		// The friend's hero view of ShowInfo, shut until a hero is shown, with its hero card.
		m_FriendInfo = transform.FindChild("PanelFriendInfo").gameObject;
		// The hero card is added only on the first call, so calling InitControl again neither
		// duplicates it nor hides an info panel that is already open.
		if (m_FriendPrefab == null)
		{
			m_FriendInfo.SetActive(false);
			m_FriendPrefab = NGUITools.AddChild(m_FriendInfo.transform.FindChild("HeroBaseInfo").gameObject, UIMng.SELF.HeroCardObject);
		}
		
		m_Category[FRIEND_TYPE] 	= transform.FindChild("PanelFriend").gameObject;
		m_BtnArray[FRIEND_TYPE] 	= transform.FindChild("PanelBack").FindChild("Button_Friend").gameObject;
		m_BtnArray[FRIEND_TYPE].GetComponent<UIButtonMessage>().target  = gameObject;
		m_Category[FRIEND_TYPE].GetComponent<FriendList>().InitControl();
		
		m_Category[SEARCH_TYPE]		= transform.FindChild("PanelSearch").gameObject;
		m_BtnArray[SEARCH_TYPE] 	= transform.FindChild("PanelBack").FindChild("Button_Search").gameObject;
		m_BtnArray[SEARCH_TYPE].GetComponent<UIButtonMessage>().target  = gameObject;
		m_Category[SEARCH_TYPE].GetComponent<FriendSearch>().InitControl();

		m_Category[REQUEST_TYPE]	= transform.FindChild("PanelRequest").gameObject;	
		m_BtnArray[REQUEST_TYPE] 	= transform.FindChild("PanelBack").FindChild("Button_Request").gameObject;
		m_BtnArray[REQUEST_TYPE].GetComponent<UIButtonMessage>().target  = gameObject;
		m_Category[REQUEST_TYPE].GetComponent<FriendRequest>().InitControl();
		
		m_Category[INVITE_TYPE]		= transform.FindChild("PanelInvite").gameObject;	
		m_BtnArray[INVITE_TYPE] 	= transform.FindChild("PanelBack").FindChild("Button_Invite").gameObject;
		m_BtnArray[INVITE_TYPE].GetComponent<UIButtonMessage>().target  = gameObject;
		
		transform.FindChild("PanelBack").FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
	
		// 언어처리
		Transform back = transform.FindChild("PanelBack");
		back.FindChild("Button_Friend").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1976);
		back.FindChild("Button_Invite").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(10001);
		back.FindChild("Button_Request").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(10002);
		back.FindChild("Button_Search").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1285);
		
		// Only the first three tab indexes are handled; INVITE_TYPE or any other value leaves
		// every panel as it was.
		switch (tapType)
		{
		case FRIEND_TYPE		:
			OnFriend();
			break;
		case SEARCH_TYPE		:
			OnSearch();
			break;
		case REQUEST_TYPE     	:
			OnRequest();
			break;
		}
	}
	
	public void ShowInfo(SocialMng.FriendHeroInfo table)
	{
		m_FriendInfo.SetActive(true);
		
		Transform heroInfo = m_FriendInfo.transform.FindChild("HeroBaseInfo");
		heroInfo.FindChild("Label_Name").GetComponent<UILabel>().text = table.name;
		heroInfo.FindChild("Label_SkillLevel").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv", table.skillLv);
		heroInfo.FindChild("Label_SkillName").GetComponent<UILabel>().text = table.skillName;
		heroInfo.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = table.skillDesc;
				
		// Fills the card created in InitControl with the hero data, after the name and skill
		// labels above.
		HeroMng.GetInstance().SetHeroSlot(m_FriendPrefab.transform, table);
	}
	
	public void SetData()
	{		
		NewMng.SELF.SetMenuNewImage();
		
		// The request tab's new mark follows CheckNewFriend each time the window data is set, and
		// OnRequest hides it again when that tab is opened.
		if (NewMng.SELF.CheckNewFriend())
			transform.FindChild("PanelBack").FindChild("Button_Request").FindChild("Sprite_New").gameObject.SetActive(true);
		else
			transform.FindChild("PanelBack").FindChild("Button_Request").FindChild("Sprite_New").gameObject.SetActive(false);
	}
	
	private void SelectRequest(int type)
	{
		// Reselecting the current tab skips only the restyling; the calling handler still goes on
		// to reload its panel.
		if (m_curType == type)
			return;
		
		m_curType = type;
				
		SetCategory();
	}
	
	private void SetCategory()
	{
		// Loops over all four indexes, so the invite panel is hidden and greyed like the others
		// whenever another tab is current.
		for (int i = 0 ; i < TYPE_MAX ; i++)
		{
			if (i == m_curType)
			{
				m_Category[i].SetActive(true);
				m_BtnArray[i].transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
				m_BtnArray[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
				
			}
			else
			{				
				m_Category[i].SetActive(false);
				m_BtnArray[i].transform.FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
				m_BtnArray[i].transform.FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			}
		}
	}
	
	private System.DateTime m_beforeTime = new System.DateTime();
	private bool m_bEnableBtn = true;
	public void LateUpdate()
	{
		if( m_bEnableBtn == false )
		{
			// Reopens the gate as soon as the clock has moved past the last load time, which is
			// usually a later frame.
			if( ( System.DateTime.Now - m_beforeTime ).TotalSeconds > 0 )
			{
				m_bEnableBtn = true;
			}
		}
	}
	public void OnFriend()
	{
		SelectRequest(FRIEND_TYPE);
		
		// The gate is shared with OnRequest: opening Request in the same frame as Friend switches
		// the tab but skips loading its list.
		if(m_bEnableBtn == false)
			return;
				
		m_beforeTime = System.DateTime.Now;
		m_bEnableBtn = false;
		
		m_Category[FRIEND_TYPE].GetComponent<FriendList>().SetData();
	}
	
	public void OnSearch()
	{
		// The search tab is not gated, so each click reloads it.
		SelectRequest(SEARCH_TYPE);
		
		m_Category[SEARCH_TYPE].GetComponent<FriendSearch>().SetData();
	}
	
	public void OnRequest()
	{
		SelectRequest(REQUEST_TYPE);
		
		if(m_bEnableBtn == false)
			return;

		
		m_beforeTime = System.DateTime.Now;
		m_bEnableBtn = false;
		
		transform.FindChild("PanelBack").FindChild("Button_Request").FindChild("Sprite_New").gameObject.SetActive(false);
		m_Category[REQUEST_TYPE].GetComponent<FriendRequest>().SetData();
	}
	
	public void OnClose()
	{
		UIMng.SELF.HideFriend();
	}
	
	public GameObject GetSearchObj()
	{
		// These accessors index arrays filled in InitControl, so they return null before it has
		// run.
		return m_Category[SEARCH_TYPE];
	}
	
	public GameObject GetRequestObj()
	{
		return m_Category[REQUEST_TYPE];
	}
	
	public GameObject GetFriendObj()
	{
		return m_Category[FRIEND_TYPE];
	}
	
	public void OnCloseInfo()
	{
		m_FriendInfo.SetActive(false);
	}
	
	public void SetFriendCount()
	{
	}
	
	public void ShowFriendHelp()
	{
		UIMng.SELF.ShowFriendHelp();
	}
}
