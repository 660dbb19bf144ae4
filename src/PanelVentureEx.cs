/*
 * Drives a venture screen with three tabs (a chapter list, an endless mode and a super venture
 * mode) and a popup for chapter star rewards. InitControl sets fixed labels and greys the tab
 * buttons, then calls ChangePanel, which hides every tab through DisablePanel and lights one. The
 * chapter tab goes through ShowChapter, which either asks the server for the chapter list or calls
 * RefreshChapter directly; REFRESH_CHAPTER events also end in RefreshChapter. Static fields keep
 * the current tab, last chapter and scroll position across panel instances. Super venture data
 * arrives in InitPanelSuperVenture, which starts a once-per-second UpdateCoolDown timer guarded by
 * a static flag.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;



public class PanelVentureEx : GeneralBehaviour
{
	private Transform mTrans;

	/// <summary>
	/// Cloned once per super venture entry whenever the grid has fewer children than there are
	/// entries to show.
	/// </summary>
	public GameObject m_SuperVentureItemPrefab;
	public GameObject m_VentureGrowPrefab;
	
	/// <summary>
	/// The four sub-panels are found by child name in Awake; DisablePanel and ChangePanel toggle
	/// their active state.
	/// </summary>
	Transform m_PanelBack;
	Transform m_PanelList;
    Transform m_PanelEndlessVenture;
    Transform m_PanelSuperVenture;

	/// <summary>
	/// Buttons for the three star milestones, steps 0, 1 and 2; RequsetRewardInfo compares the
	/// clicked object against them and showGiftBtnAnimate picks one by step index.
	/// </summary>
	public GameObject m_BtnGift0;
	public GameObject m_BtnGift1;
	public GameObject m_BtnGift2;
	
	/// <summary>
	/// The reward shown in the popup; RewardEvent reads it, so ShowRewardInfo must have run before
	/// the popup's OK button is pressed.
	/// </summary>
	ChapterRewardInfo m_currentShowRewardInfo;
	
    public static int SelectedIndex = -1;

    /// <summary>
    /// ChangePanel ignores NONE, and InitControl turns it into VENTURE; EMPTY has no case in
    /// ChangePanel, so choosing it only hides every tab.
    /// </summary>
    public enum VENTURE_TAB
    {
        VENTURE			            = 0,
        ENDLESSVENTURE              = 1,
        SUPERVENTURE                = 2,
        EMPTY						= 3,
        NONE						= 4,
    }
	
    /// <summary>
    /// Static, so the last tab survives between panel instances; OnClose resets it to VENTURE.
    /// </summary>
    public static VENTURE_TAB m_NowTab = VENTURE_TAB.NONE;
	
	/// <summary>
	/// ShowRewardInfo resolves this gift box through GiftTable and ShopTable to list the package
	/// items; it is -1 until assigned.
	/// </summary>
	public static int m_nRewardGiftBoxID = -1;
	
	/// <summary>
	/// Indexed by chapter minus one, so its 8 entries cover chapters 1 to 8; SetClearChapter
	/// rebuilds it.
	/// </summary>
	public static bool[] m_ClearChapter = new bool[8];
	
	/// <summary>
	/// Last chapter shown; its int value is both the chapter number sent to the server and the
	/// index into VentureImageList.
	/// </summary>
	public static VentureLoader.VentureType m_nLastChp = VentureLoader.VentureType.I;
	
	/// <summary>
	/// Written in OnDestroy and read by AjustPosition; Vector3.zero means there is nothing to
	/// restore.
	/// </summary>
	private static Vector3 LastPos = Vector3.zero;
	
	/// <summary>
	/// Set in Awake, so it refers to the most recently awoken panel.
	/// </summary>
	public static PanelVentureEx instance;


    /// <summary>
    /// Nine slots, so chapter numbers 1 to 8 index it directly; entries are created lazily in
    /// RefreshChapter and hidden when another chapter is shown.
    /// </summary>
    GameObject[] VentureImageList= new GameObject[9];
	
	private UIDraggablePanel m_DragScript;
	
	private UIScrollBar m_BaseScroll;
	
	/// <summary>
	/// Star cap for one chapter; the gift thresholds are derived from it as 48 / 3 = 16, 48 / 3 * 2
	/// = 32 and 48.
	/// </summary>
	private int maxStars = 48;
	
	private GameObject nextChapterBtn;
	
	private GameObject prevChapterBtn;
	
	/// <summary>
	/// Cleared in OnEnable each time endless info is requested, so it stays blank until the reply
	/// fills it.
	/// </summary>
	public static UILabel m_LabelLimitEndless;
	/// <summary>
	/// OnEndlessVenture refuses to start when this is zero or less.
	/// </summary>
	public static int m_EndlessPlayCount = 3;
	private int m_nShowCount;
	
	/// <summary>
	/// Starts at 0 and is set from EndlessVenture.GetCost(1) each time ChangePanel opens the
	/// endless tab; the cost label and the mobility check read it.
	/// </summary>
	private int m_iEndlessPlayCost;

	private float m_fSValue;

	/// <summary>
	/// m_Today[i] is paired with grid child i by UpdateCoolDown, so the list order must match the
	/// order in which InitPanelSuperVenture filled the grid.
	/// </summary>
	public List<SuperVenturePack.SuperVentureInfo> m_Today = new List<SuperVenturePack.SuperVentureInfo>();
	public List<SuperVenturePack.SuperVentureInfo> m_Tomorrow = new List<SuperVenturePack.SuperVentureInfo>();
	/// <summary>
	/// Static guard that keeps a single UpdateCoolDown repeat running; OnClose and the switch to
	/// the super tab cancel the timer and clear it.
	/// </summary>
	private static bool bAddInvokeRepeating = false;

	private bool m_bAutoChapter = true;
	

    void Awake()
    {
		mTrans = transform;
		
        instance = this;
        // The reward popup starts hidden and is shown only by ShowRewardInfo.
        HideReward();
        m_nShowCount = 0;

		m_PanelBack = transform.FindChild("BackPanel");
		
        m_PanelList = transform.FindChild("PanelVenture");
        m_PanelEndlessVenture = transform.FindChild("PanelEndlessVenture");
		m_PanelSuperVenture = transform.FindChild("PanelSuperVenture");
		
		m_BaseScroll = m_PanelList.FindChild("Scroll_Base").GetComponent<UIScrollBar>();
		
        prevChapterBtn = m_PanelList.FindChild("Panel").FindChild("Button_Previous_Chapter").gameObject;
        // Routes the button's click message to this component so OnPreviousChapterClick and
        // OnNextChapterClik receive it.
        prevChapterBtn.GetComponent<UIButtonMessage>().target = gameObject;
		
        nextChapterBtn = m_PanelList.FindChild("Panel").FindChild("Button_Next_Chapter").gameObject;
        nextChapterBtn.GetComponent<UIButtonMessage>().target = gameObject;
		
        m_DragScript = m_PanelList.FindChild("VentureVertList").GetComponent<UIDraggablePanel>();
		
        m_LabelLimitEndless = m_PanelEndlessVenture.FindChild("CountInfo").GetComponent<UILabel>();

        // REFRESH_CHAPTER events carry the chapter number in args[0]; PLAYER_PROPERTY_CHANGED
        // carries the changed property type.
        AddListener ("REFRESH_CHAPTER", new EventHandler (RefreshChapter));
        AddListener ( "PLAYER_PROPERTY_CHANGED", new EventHandler(UpdateMobility) );
		
        // Blank until RefreshChapter writes the chapter name.
        m_PanelList.FindChild("Chapter_Label").GetComponent<UILabel>().text = string.Empty;
    }

    /// <summary>
    /// Clears every flag first so chapters missing from the list end up false, then marks each
    /// entry's CH value, which is 1-based: CH "3" sets m_ClearChapter[2].
    /// </summary>
    public void SetClearChapter(ArrayList list)
	{
		for(int i = 0; i < m_ClearChapter.Length; i++)
		{
			m_ClearChapter[i] = false;
		}
		
		foreach(Hashtable hash in list)
		{
			int nChapter = int.Parse(hash["CH"].ToString());
			m_ClearChapter[nChapter - 1] = true;
		}
        NewTutorialMng.GetInstance().PublishNextStep( NewTutorialMng.TUTORIAL_STEP.USE_PLAYERSKILL );
	}

    public void InitControl( VENTURE_TAB tab )
    {
		m_NowTab = tab;
		
        // Fixed popup texts are looked up by string ID on every call.
        transform.FindChild("RewardPanel").FindChild("LabelTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2004);
        transform.FindChild("RewardPanel").FindChild("ButtonPanel").FindChild("ButtonOK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);

    	m_VentureGrowPrefab.SetActive( true );
		m_SuperVentureItemPrefab.SetActive( true );
		
        // Both chapter arrows stay hidden until RefreshChapter decides per chapter which ones
        // apply.
        prevChapterBtn.SetActive(false);
        nextChapterBtn.SetActive(false);
		
		// All three tab buttons start greyed; ChangePanel lights only the chosen one.
		m_PanelBack.FindChild("Button_Venture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Venture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		
		m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		
		m_PanelBack.FindChild("Button_SuperVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_SuperVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		
		m_PanelBack.FindChild("Button_Venture").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_EndlessVenture").GetComponent<UIButtonMessage>().target = gameObject;
		
		m_PanelEndlessVenture.FindChild("Button_Venture").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1654);
		m_PanelEndlessVenture.FindChild("Button_Venture").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelEndlessVenture.FindChild("LabelInfo").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2044);
		
		Transform trans = m_PanelList.FindChild("StarsBar");
		// With maxStars at 48 these labels read 16, 32 and 48.
		trans.FindChild("Label_Gift_0").GetComponent<UILabel>().text = (maxStars / 3).ToString();
		trans.FindChild("Label_Gift_1").GetComponent<UILabel>().text = (maxStars / 3 * 2).ToString();
		trans.FindChild("Label_Gift_2").GetComponent<UILabel>().text = maxStars.ToString();

		
		UILabel mobilitylabel = m_PanelEndlessVenture.FindChild("CostLabel").GetComponent<UILabel>();
		// Shows "mobility/cost" and turns red when mobility is short; the normal color is restored
		// by UpdateMobility and OnEnable.
		mobilitylabel.text = PlayerData.CURRENTPLAYER.Mobility + "/" + m_iEndlessPlayCost.ToString();
		if(PlayerData.CURRENTPLAYER.Mobility < m_iEndlessPlayCost)
		{
			mobilitylabel.color = Color.red;
		}
		
		// All tab panels are hidden here so that only ChangePanel decides which one becomes
		// visible.
		m_PanelList.gameObject.SetActive (false);
		m_PanelEndlessVenture.gameObject.SetActive( false );
		m_PanelSuperVenture.gameObject.SetActive( false );
		
		//默认打开副本界面
		if(m_NowTab == VENTURE_TAB.NONE)
		{
			m_NowTab = VENTURE_TAB.VENTURE;
		}
		
		ChangePanel(m_NowTab);
    }

    /// <summary>
    /// Hides the previously shown chapter image first. If the new chapter has no image yet, only
    /// the CS_SUCC_VENTURELIST request is sent, and the image is built later by RefreshChapter;
    /// otherwise the chapter is refreshed at once.
    /// </summary>
    void ShowChapter( int chapter )
    {
    	int vType = (int)m_nLastChp;
		if ( VentureImageList[vType] )	VentureImageList[vType].SetActive ( false );
		if ( (VentureImageList[chapter]) == null )
        {
			CS_SUCC_VENTURELIST packet = new CS_SUCC_VENTURELIST ( chapter );
			ConnectMng.GetInstance ().SendPacket ( packet, new string[]{ "SC_SUCC_VENTURELIST" } );
		}
		else
		{
			RefreshChapter(chapter);
		}
	}

    void RefreshChapter(EventData data)
    {
        RefreshChapter((int)(data.args[0]));
    }

    void RefreshChapter(int chapter)
    {
        if ((VentureImageList[chapter]) == null)
        {
            string assetName = "@AssetUI/Venture/VentureImageItem" + chapter;
            GameObject pPrefab = UIMng.SELF.LoadUIAsset(assetName);
            if (pPrefab != null)
            {
                VentureImageList[chapter] = NGUITools.AddChild(m_DragScript.transform.FindChild("Grid").gameObject, pPrefab);
            }
        }

        VentureImageList[chapter].GetComponent<VentureImageItem>().SetData2(chapter, false);
        VentureImageList[chapter].gameObject.SetActive (true);
        
		// Must be set before SetInfo, because GetClearTotalStar counts stars for m_nLastChp.
		m_nLastChp = (VentureLoader.VentureType)chapter;

        SetInfo(chapter);
        
        // The arrows bound navigation to chapters 1 to 8: chapter 1 shows only the next arrow,
        // chapter 8 only the previous arrow.
        prevChapterBtn.SetActive(chapter > 1);
        nextChapterBtn.SetActive(chapter < 8);
        m_PanelList.FindChild("Chapter_Label").GetComponent<UILabel>().text = VentureLoader.GetInstance().GetChapterName(chapter);
    }
	
	/// <summary>
	/// Moves the list by the gap between the saved and the current position, so it ends at LastPos;
	/// a list saved exactly at the origin is treated as having nothing saved.
	/// </summary>
	void AjustPosition()
	{
		// only restore the scroll position while the venture tab is shown
		if(m_NowTab != VENTURE_TAB.VENTURE)
			return;
		
		if(LastPos == Vector3.zero)
		{
			return;
		}
		
		m_PanelList.FindChild("VentureVertList").GetComponent<UIDraggablePanel>().MoveRelative(LastPos - m_PanelList.FindChild("VentureVertList").localPosition);
	}

	public void ResetPosition()
	{
		// Shifts the list so its local y ends at 867.9; a list at y = 100 is moved by 767.9.
		Vector3 pos = new Vector3 (0, 867.9f - m_DragScript.transform.localPosition.y, 0);
		m_PanelList.FindChild("VentureVertList").GetComponent<UIDraggablePanel>().MoveRelative(pos);
	}
	
    void OnPreviousChapterClick()
    {
        Util.CustomLog("--->devuser : select OnPreviousChapterClick");
        // The lower bound relies on the previous arrow being hidden at chapter 1.
        ShowChapter((int)m_nLastChp - 1);
		ResetPosition();
    }

    void OnNextChapterClik()
    {
        Util.CustomLog("--->devuser : select OnNextChapterClik");
		// Moving forward needs the current chapter to pass BeforeClear; otherwise a message is
		// shown and the chapter stays.
		if(!VentureLoader.GetInstance().BeforeClear(m_nLastChp))
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(1213) );
			return;
		}
		
        ShowChapter((int)m_nLastChp + 1);
		ResetPosition();
    }

	public void AutoChapterSave(int nVentureID)
	{
		// The key combines server name and player key, so progress is kept per server and per
		// player. PlayerPrefs.GetInt returns 0 for a missing key, so the first positive venture ID
		// is always saved.
		string lastventure = StringMng.GetInstance().SumString(new object[]{ServerMng.SELF.ServerName,"_",PlayerData.CURRENTPLAYER.PlayerKey,"_TOO_LAST_VENTURE"});
		int i = PlayerPrefs.GetInt(lastventure);
		// Only forward progress is saved: with 1005 stored, 1007 updates both ID and scroll value,
		// while 1003 changes nothing.
		if(nVentureID > i)//保存这条副本进度
		{
			PlayerPrefs.SetInt(lastventure, nVentureID);
			
			lastventure = StringMng.GetInstance().SumString(new object[]{ServerMng.SELF.ServerName,"_",PlayerData.CURRENTPLAYER.PlayerKey,"_TOO_LAST_VENTURE_CAM"});
			PlayerPrefs.SetFloat(lastventure, m_BaseScroll.scrollValue);
		}
	}
	
    /// <summary>
    /// nChip is a chapter number, but the star count comes from m_nLastChp, which RefreshChapter
    /// sets just before calling this.
    /// </summary>
    void SetInfo(int nChip)
    {
		int nCount = GetClearTotalStar();
		m_PanelList.FindChild("Stars_Label_Bar").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{nCount.ToString(),"/", maxStars.ToString()});
		// Fill is the share of the cap, so 24 stars gives 24 / 48 = 0.5.
		m_PanelList.FindChild("StarsBar").FindChild("Sprite_Bar_Inner").GetComponent<UIFilledSprite>().fillAmount = (float)nCount / maxStars;
		
		ChapterStatus cStatus = VentureLoader.GetInstance().getChapterStatus(nChip);
		
		// A box is highlighted only when the chapter status exists, the threshold is reached and
		// the step is not 1, the value ResponseRewardResult writes after a claim. The third box
		// needs exactly maxStars. A missing status passes 0 as the step status.
		showGiftBtnAnimate(0, cStatus != null && nCount >= maxStars / 3 && cStatus.iReward0Status != 1, cStatus == null ? 0 : cStatus.iReward0Status);
		showGiftBtnAnimate(1, cStatus != null && nCount >= maxStars / 3 * 2 && cStatus.iReward1Status != 1, cStatus == null ? 0 : cStatus.iReward1Status);
		showGiftBtnAnimate(2, cStatus != null && nCount == maxStars && cStatus.iReward2Status != 1, cStatus == null ? 0 : cStatus.iReward2Status);
	}

	void UpdateMobility( EventData data )
	{
		int type = (int)data.args[0];
        // Only mobility changes the endless cost label.
        if ( type != (int)PlayerData.PropertyType.MOBILITY)
            return;
		
		// The label is skipped while the endless panel is hidden, since OnEnable rewrites it when
		// that tab opens.
		if(!m_PanelEndlessVenture.gameObject.activeInHierarchy)
			return;
		
		m_PanelEndlessVenture.FindChild("CostLabel").GetComponent<UILabel>().text = PlayerData.CURRENTPLAYER.Mobility + "/" + m_iEndlessPlayCost.ToString();
		if(PlayerData.CURRENTPLAYER.Mobility < m_iEndlessPlayCost)
		{
			m_PanelEndlessVenture.FindChild("CostLabel").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			m_PanelEndlessVenture.FindChild("CostLabel").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
	}
	
    void OnClose()
    {
        // Resetting the tab makes the next opening land on the chapter list; stopping the timer
        // and clearing the flag lets the next InitPanelSuperVenture start it again.
        m_NowTab = VENTURE_TAB.VENTURE;
		CancelInvoke("UpdateCoolDown");
		bAddInvokeRepeating = false;
		GuardUIMng.SELF.DestroyGuard();
    }

    void OnHome()
    {    
		OnHeroTab();
		GuardUIMng.SELF.DestroyGuard();
    }
	
    void OnHeroTab()
    {
        if (m_NowTab == VENTURE_TAB.VENTURE)
        {
            return;
        }
		
        ChangePanel(VENTURE_TAB.VENTURE);
    }
	
    /// <summary>
    /// EMPTY has no panel of its own, so this tab only hides the other three.
    /// </summary>
    void OnSellTab()
    {
        if ( m_NowTab == VENTURE_TAB.EMPTY )
        {
            return;
        }
		
        ChangePanel(VENTURE_TAB.EMPTY);
    }

	public void OnBatchTab()
	{
        if (m_NowTab == VENTURE_TAB.ENDLESSVENTURE)
        {
            return;
        }
		
		// Below the configured level a message shows the required level and the tab does not
		// change.
		if ( PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetEndlessLevel() )
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get( 1040, new string[]{ConstValueTable.GetInstance().GetEndlessLevel().ToString()} ) );
            return;
        }
		
		DisablePanel();
		ChangePanel(VENTURE_TAB.ENDLESSVENTURE);
	}
	
	public void OnSuperVentureTab ()
	{
        if (m_NowTab == VENTURE_TAB.SUPERVENTURE)
        {
            return;
        }
        
		if ( PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetSuperVentureLV() )
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get( 6016, new string[]{ConstValueTable.GetInstance().GetSuperVentureLV().ToString()} ) );
            return;
        }
        
		DisablePanel();
		ChangePanel(VENTURE_TAB.SUPERVENTURE);
	}

	/// <summary>
	/// ChangePanel always calls this first, so after any switch at most one panel is active and at
	/// most one button is lit.
	/// </summary>
	void DisablePanel()
	{
        m_PanelList.gameObject.SetActive(false);
		m_PanelBack.FindChild("Button_Venture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Venture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		
		m_PanelEndlessVenture.gameObject.SetActive(false);
		m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		
		m_PanelSuperVenture.gameObject.SetActive(false);
		m_PanelBack.FindChild("Button_SuperVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_SuperVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
	}
	
    public void ChangePanel(VENTURE_TAB tab)
    {
        // NONE returns before anything is hidden, leaving the current tab untouched.
        if(tab == VENTURE_TAB.NONE)
			return;
		DisablePanel();
		m_NowTab = tab;
		
		switch(m_NowTab)
		{
		case VENTURE_TAB.VENTURE:
			m_PanelList.gameObject.SetActive(true);
			m_PanelBack.FindChild("Button_Venture").FindChild("Background").GetComponent<UISprite>().color = Color.white;
			m_PanelBack.FindChild("Button_Venture").FindChild("Label").GetComponent<UILabel>().color = Color.white;
			m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_SuperVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_SuperVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			// Shows the last chapter and then restores the saved scroll position.
			ShowChapter((int)m_nLastChp);
			AjustPosition();
			break;
		case VENTURE_TAB.ENDLESSVENTURE:
			// The cost is fetched before OnEnable runs, so the label and the request use the
			// current cost.
			m_iEndlessPlayCost = EndlessVenture.GetInstance().GetCost(1);
			m_PanelEndlessVenture.gameObject.SetActive(true);
			m_PanelBack.FindChild("Button_Venture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_Venture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Background").GetComponent<UISprite>().color = Color.white;
			m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Label").GetComponent<UILabel>().color = Color.white;
			m_PanelBack.FindChild("Button_SuperVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_SuperVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			// Calls this component's OnEnable directly; with m_NowTab already ENDLESSVENTURE it
			// refreshes the cost label and requests endless info.
			OnEnable();
			break;
		case VENTURE_TAB.SUPERVENTURE:

			//LoadXml
			SuperVentureLoader.GetInstance().LoadXml();
			
			// The timer is stopped and its flag cleared so the InitPanelSuperVenture that follows
			// this request starts exactly one new repeat.
			CancelInvoke("UpdateCoolDown");
			bAddInvokeRepeating = false;
			
			m_PanelSuperVenture.gameObject.SetActive(true);
			m_PanelBack.FindChild("Button_Venture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_Venture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_EndlessVenture").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			m_PanelBack.FindChild("Button_SuperVenture").FindChild("Background").GetComponent<UISprite>().color = Color.white;
			m_PanelBack.FindChild("Button_SuperVenture").FindChild("Label").GetComponent<UILabel>().color = Color.white;
			
			StartCoroutine(DelaySendSuperInfoRequest(0.0f));
			
			break;
		}
    }
	
	/// <summary>
	/// Waits f seconds before requesting super venture info; ChangePanel passes 0, while
	/// UpdateCoolDown passes a delay that lands just after the daily refresh.
	/// </summary>
	IEnumerator DelaySendSuperInfoRequest(float f)
	{
		yield return new WaitForSeconds (f);
		StopCoroutine("DelaySendSuperInfoRequest");
		CS_SUPER_VENTURE_INFO packet = new CS_SUPER_VENTURE_INFO();
		ConnectMng.GetInstance().SendPacket ( packet, new string[]{ "SC_SUPER_VENTURE_INFO"} );
	}
	
    /// <summary>
    /// Unity calls this when the component is enabled, and ChangePanel calls it on the endless tab;
    /// it acts only while the endless tab is current.
    /// </summary>
    void OnEnable()
    {
		if(m_NowTab == VENTURE_TAB.ENDLESSVENTURE)
		{
			m_PanelEndlessVenture.FindChild("CostLabel").GetComponent<UILabel>().text = PlayerData.CURRENTPLAYER.Mobility + "/" + m_iEndlessPlayCost.ToString();
			if(PlayerData.CURRENTPLAYER.Mobility < m_iEndlessPlayCost)
			{
				m_PanelEndlessVenture.FindChild("CostLabel").GetComponent<UILabel>().color = Color.red;
			}
			else
			{
				m_PanelEndlessVenture.FindChild("CostLabel").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
			}
			
			m_LabelLimitEndless.text = string.Empty;
			CS_INFINITE_INFO packet = new CS_INFINITE_INFO();
            ConnectMng.GetInstance().SendPacket ( packet, new string[]{ "SC_INFINITE_INFO"} );
		}
    }

    /// <summary>
    /// Resets OverLookMng before the start request; a null pack sends nothing, but the reset still
    /// happens.
    /// </summary>
    public static void OnStart(VenturePack.stPackList pack, int mode, bool isVipStart)
    {
    	OverLookMng.GetInstance().Reset();
        SendStartVenture(pack, mode, isVipStart);
    }

    private static void SendStartVenture(VenturePack.stPackList pack, int mode, bool isVipStart)
    {
        if (null != pack)
        {
			CS_STARTVENTURE packet = new CS_STARTVENTURE (pack.iPackID, mode, isVipStart);
			ConnectMng.GetInstance ().SendPacket (packet, new string[]{"SC_STARTVENTURE"});
        }
    }
	
	public static void OnSuperVentureStart(SuperVenturePack.stPackList pack, int mode)
	{
    	OverLookMng.GetInstance().Reset();
        if (null != pack)
        {
			// The super venture start request carries the pack's race as well as its ID and mode.
			CS_STARTSUPERVENTURE packet = new CS_STARTSUPERVENTURE(pack.iPackID,pack.iRace, mode);
			ConnectMng.GetInstance().SendPacket (packet, new string[]{"SC_STARTSUPERVENTURE"});
        }
	}

	public void OnEndlessVenture()
	{
		// The play count is checked before mobility, so with no plays left the mobility prompt
		// never appears.
		if(m_EndlessPlayCount <= 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(2073) );
			return;
		}
		
		Util.GetInstance().Optimization();

		if (m_iEndlessPlayCost > PlayerData.CURRENTPLAYER.Mobility)
        {
			// When mobility is short, the not-enough prompt is shown with callbacks: jumping away
			// destroys the guard, and finishing a use comes back to the start confirmation.
			PanelMobilityNotEnough.SetOnJump( delegate
			{
				GuardUIMng.SELF.DestroyGuard();
			});
			
			PanelMobilityNotEnough.SetOnUseFinish( delegate
			{
				ConfirmEndlessGuard();
			});
			
			PanelMobilityNotEnough.SetParams(new object[]{ m_iEndlessPlayCost });
			
            NotEnoughUIMng.SELF.ShowNotEnough (NotEnoughUIMng.NotEnough.Mobility);
            return;
		}
		

		ConfirmEndlessGuard();
	}
	
	public void ConfirmEndlessGuard()
	{
		// The Yes/No box gets this object and a method name as a string, so that name must stay in
		// step with StartEndlessVenture.
		MsgBoxMng.GetInstance().ShowMessageBoxYesNo( gameObject, "StartEndlessVenture", string.Empty, StringMng.GetInstance().Get(1660, new string[]{m_iEndlessPlayCost.ToString()}));
	}

	public void StartEndlessVenture()
	{
		CS_INFINITE_START packet = new CS_INFINITE_START(1);
		ConnectMng.GetInstance().SendPacket (packet, new string[]{"SC_INFINITE_START"});
	}

	//EventHandler
	void RequsetRewardInfo(GameObject btn)
	{
		// Any object other than m_BtnGift1 or m_BtnGift2 counts as step 0.
		int step = 0;
		if(btn == m_BtnGift1)
		{
			step = 1;
		}
		else if(btn == m_BtnGift2)
		{
			step = 2;
		}
		CS_CHPREWARD_INFO packet = new CS_CHPREWARD_INFO((int)m_nLastChp, step);
		ConnectMng.GetInstance ().SendPacket (packet, new string[]{"SC_CHPREWARD_INFO"});
	}
	
    void ShowRewardInfo(ChapterRewardInfo rewardInfo)
    {
    	// Stored so RewardEvent can check the same chapter and step later.
    	m_currentShowRewardInfo = rewardInfo;
		Transform panel =  transform.FindChild("RewardPanel");
		panel.FindChild("LabelTitle").GetComponent<UILabel>().text = "达到"+rewardInfo.m_requireStars+"星可领取";
		
		string btnText = null;
		string bgSprite = null;
		
		ChapterStatus cs = VentureLoader.GetInstance().getChapterStatus(rewardInfo.m_chapterId);
		
		// Step status 1 means already claimed: the OK button is hidden and EndSprite shown;
		// otherwise the button's label and sprite depend on whether the chapter's stars reach the
		// requirement.
		if(cs != null && cs.getStepStatus(rewardInfo.m_step) == 1)
		{//已领取
			bgSprite = null;
		}
		else if(GetClearTotalStar() >= rewardInfo.m_requireStars)
		{
			btnText = "领取";
			bgSprite = "Button03";
		}
		else
		{
			btnText = "知道了";
			bgSprite = "Button02";
		}
				
		Transform btn = panel.FindChild("ButtonPanel").FindChild("ButtonOK");
		btn.gameObject.SetActive(bgSprite != null);
		panel.FindChild("ButtonPanel").FindChild("EndSprite").gameObject.SetActive(bgSprite == null);
		if(bgSprite != null)
		{
			btn.gameObject.SetActive(true);
			btn.FindChild("Label").GetComponent<UILabel>().text = btnText;
			btn.FindChild("Background").GetComponent<UISprite>().spriteName = bgSprite;
		}

		panel.gameObject.SetActive(true);

		string showString = StringMng.GetInstance().SumString( new object[]{GetClearTotalStar().ToString(),"/",maxStars.ToString ()});
        panel.FindChild("LabelGetStar").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 2003, new string[]{showString});

		// The ID and count lists are read at the same index, so they are expected to have matching
		// lengths.
		List<string> m_szPackageIDList = ShopTable.GetInstance().GetPackageID(GiftTable.GetInstance().GetItemID(m_nRewardGiftBoxID));
		List<string> m_szPackageCountList = ShopTable.GetInstance().GetPackageCount(GiftTable.GetInstance().GetItemID(m_nRewardGiftBoxID));

		Transform panel1 = this.transform.FindChild("RewardPanel").FindChild("PanelItem");

		// Six fixed item slots: slots past the package list are hidden, and a count badge appears
		// only for counts above 1 when the item name contains no "(".
		for( int i = 0 ; i < 6 ; i ++)
		{
			GameObject label = panel1.FindChild("ItemLabel"+(i+1).ToString()).gameObject;
			GameObject itemImage = panel1.FindChild("ItemSprite"+(i+1).ToString()).gameObject;
			
			if(i < m_szPackageIDList.Count )
			{
				label.SetActive(true);
				itemImage.SetActive(true);
				label.GetComponent<UILabel>().text = Util.NewLine(ShopTable.GetInstance().GetItemName(int.Parse(m_szPackageIDList[i])),'(');
				itemImage.GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(int.Parse(m_szPackageIDList[i]));
			
				label.GetComponent<UILabel>().text = Util.NewLine(ShopTable.GetInstance().GetItemName(int.Parse(m_szPackageIDList[i])),'(');
				
				UISprite mSprite = itemImage.GetComponent<UISprite>();
				mSprite.spriteName = ShopTable.GetInstance().GetSpriteName(int.Parse(m_szPackageIDList[i]));
				mSprite.MakePixelPerfect();
	
				if(int.Parse(m_szPackageCountList[i]) <= 1)
				{
					panel1.FindChild("Panel"+(i+1).ToString()).gameObject.SetActive(false);
				}
				else
				{
					if( panel1.FindChild("Panel"+(i+1).ToString())  && label.GetComponent<UILabel>().text.IndexOf("(") == -1 ) 
					{
						panel1.FindChild("Panel"+(i+1).ToString()).gameObject.SetActive(true);
						panel1.FindChild("Panel"+(i+1).ToString()).FindChild("Label").GetComponent<UILabel>().text = m_szPackageCountList[i].ToString();
					}
					else
					{
						panel1.FindChild("Panel"+(i+1).ToString()).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				label.SetActive(false);
				itemImage.SetActive(false);
				if( panel1.FindChild("Panel"+(i+1).ToString()) )
					panel1.FindChild("Panel"+(i+1).ToString()).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Counts only the chapter in m_nLastChp, skipping entries whose index is REWARDID or higher.
	/// Each venture gives 3, 2 or 1 stars for its hardest cleared difficulty, so one extreme clear
	/// plus one normal clear gives 4.
	/// </summary>
	int GetClearTotalStar()
	{
		List<VentureLoader.Ventures> vList = VentureLoader.GetInstance().GetVentureList(m_nLastChp);
		int iStarCount = 0;
		foreach(var v in vList)
		{
		   if(v.index >= VentureLoader.REWARDID)
		   {
			   continue;
		   }
		   
		   if(v.data[VenturePack.VentureExtreme].bIsClear)
		   {
			   iStarCount += 3;
		   }
		   else if(v.data[VenturePack.VentureHard].bIsClear)
		   {
			   iStarCount += 2;
		   }
		   else if(v.data[VenturePack.VentureNormal].bIsClear)
		   {
			   iStarCount += 1;
		   }
		}
		return iStarCount;
	}

	void HideReward()
	{
		 transform.FindChild("RewardPanel").gameObject.SetActive(false);
	}

	void RewardEvent()
	{
		ChapterStatus cs = VentureLoader.GetInstance().getChapterStatus(m_currentShowRewardInfo.m_chapterId);
		// Status and stars are checked again before the claim is sent; a missing status or an
		// unmet requirement just closes the popup.
		if(cs != null && cs.getStepStatus(m_currentShowRewardInfo.m_step) != 1 && GetClearTotalStar() >= m_currentShowRewardInfo.m_requireStars)
		{
			CS_GET_VENTRUE_CHAPTER_REWARD packet = new CS_GET_VENTRUE_CHAPTER_REWARD(m_currentShowRewardInfo.m_chapterId, m_currentShowRewardInfo.m_step);
			ConnectMng.GetInstance ().SendPacket (packet, new string[]{"SC_GET_VENTRUE_CHAPTER_REWARD"});
		}
		else
		{
			HideReward();
		}
	}

	public void ResponseRewardResult(ChapterRewardInfo message)
	{
		HideReward();
		Util.CustomLog("--------------------------------> devuser> get reward  flag:"+message.m_rewardFlag);
		
		// Flag 0 is success: the step is marked claimed locally and its box switches to the open
		// sprite without highlight; any other flag is shown appended to an error text.
		if(message.m_rewardFlag == 0)
		{
			VentureLoader.GetInstance().setChapterStatus(message.m_chapterId, message.m_step, 1);
			showGiftBtnAnimate(message.m_step, false, 1);
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(13001));
		}
		else
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(6317) + message.m_rewardFlag);
		}
	}

	//index : step_;
	public void showGiftBtnAnimate(int index, bool beShow, int status)
	{
		// Index picks the button and the base sprite; any index other than 0 or 1 gets the box_05
		// sprite.
		GameObject btn = null;
		if(index == 0)
		{
			btn = m_BtnGift0;
		}
		else if(index == 1)
		{
			btn = m_BtnGift1;
		}
		else if(index == 2)
		{
			btn = m_BtnGift2;
		}
		if(btn != null)
		{
			btn.transform.FindChild("GameObject").gameObject.SetActive(beShow);
		}

		string bgSprite = null;
		if(index == 0)
		{
			bgSprite = "achievement_box_01";
		}
		else if(index == 1)
		{
			bgSprite = "achievement_box_03";
		}
		else
		{
			bgSprite = "achievement_box_05";
		}
		// A claimed step takes "_open" even when beShow is true; an unclaimed highlighted step 1
		// becomes "achievement_box_03_light".
		if(status == 1)
		{
			bgSprite += "_open";
		}
		else if(beShow)
		{
			bgSprite += "_light";
		}
		btn.transform.FindChild("Background").GetComponent<UISprite>().spriteName = bgSprite;
	}
	
	/// <summary>
	/// list[0] holds today's entries and list[1] tomorrow's. Each value is "id,race,restTimes,cd"
	/// with cd in TimeSpan format, so "12,2,3,00:05:00" gives id 12, race 2, three runs left and a
	/// five-minute cooldown.
	/// </summary>
	public void InitPanelSuperVenture(ArrayList list)
	{
		m_Today.Clear();
		m_Tomorrow.Clear();

		m_PanelSuperVenture.FindChild("Mobility").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]
                    				                                                {
				                                                                        PlayerData.CURRENTPLAYER.Mobility,
				                                                                        "/",
				                                                                        PlayerData.CURRENTPLAYER.MaxMobilty
			                                                                        });
		
		Hashtable todayData = (Hashtable)list[0];
		
		foreach (DictionaryEntry de in todayData)
        {
			SuperVenturePack.SuperVentureInfo svInfo = new SuperVenturePack.SuperVentureInfo();
						
			string szValue = de.Value.ToString();
			string[] arrValue = szValue.Split(',');
			
			svInfo.id = int.Parse(arrValue[0]);
			svInfo.race = int.Parse(arrValue[1]);
			svInfo.restTimes = int.Parse(arrValue[2]);
			svInfo.cd = TimeSpan.Parse(arrValue[3]);
			
			m_Today.Add(svInfo);
		}
		// Hashtable order is arbitrary, so the sort fixes the order. When either entry has zero
		// runs left, the one with more runs comes first, so exhausted entries sink to the end;
		// otherwise IDs ascend. With (id 5, 0 left) against (id 9, 2 left), 2.CompareTo(0) = 1
		// puts id 5 after id 9.
		m_Today.Sort(delegate(SuperVenturePack.SuperVentureInfo n1, SuperVenturePack.SuperVentureInfo n2)
		{
			int compareResult = 0;
			//将剩余0次的放到最后
			if(n1.restTimes == 0 || n2.restTimes == 0)
			{
				compareResult = n2.restTimes.CompareTo(n1.restTimes);
			}
			if(compareResult == 0)
			{
				compareResult = n1.id.CompareTo(n2.id);//使用ID的方向为方法调用返回值
			}
		    return compareResult;
		});
		
		Hashtable tomorrowData = (Hashtable)list[1];
		
		foreach (DictionaryEntry de in tomorrowData)
        {
			SuperVenturePack.SuperVentureInfo svInfo = new SuperVenturePack.SuperVentureInfo();
						
			string szValue = de.Value.ToString();
			string[] arrValue = szValue.Split(',');
			
			svInfo.id = int.Parse(arrValue[0]);
			svInfo.race = int.Parse(arrValue[1]);
			svInfo.restTimes = int.Parse(arrValue[2]);
			svInfo.cd = TimeSpan.Parse(arrValue[3]);
			
			m_Tomorrow.Add(svInfo);
		}
		
		m_Tomorrow.Sort(delegate(SuperVenturePack.SuperVentureInfo n1, SuperVenturePack.SuperVentureInfo n2)
		{
		    return n1.id.CompareTo(n2.id);//使用ID的方向为方法调用返回值
		});
		
		Transform panel = m_PanelSuperVenture.FindChild("PanelItems").FindChild("Grid");
		int childCount = panel.childCount;
		
		// Existing grid children are reused by position and new ones are cloned only when the grid
		// runs short; today's entries take positions 0 to m_Today.Count - 1.
		for(int i=0; i < m_Today.Count; i++)
		{
			Transform child = null;
			if(i < childCount)
			{
				child = panel.GetChild(i);
			}
			else
			{
				child = NGUITools.AddChild(panel.gameObject, m_SuperVentureItemPrefab).transform;
			}
			
			child.gameObject.SetActive(true);
			
			int id = m_Today[i].id;
			
			child.GetComponent<SuperVentureItem>().InitControl(m_Today[i], true);
			child.name = id.ToString();
		}
		
		// Tomorrow's entries follow today's in the grid, offset by m_Today.Count.
		for(int i=0; i < m_Tomorrow.Count; i++)
		{
			Transform child = null;
			if(i+m_Today.Count < childCount)
			{
				child = panel.GetChild(i+m_Today.Count);
			}
			else
			{
				child = NGUITools.AddChild(panel.gameObject, m_SuperVentureItemPrefab).transform;
			}
			
			child.gameObject.SetActive(true);
			
			int id = m_Tomorrow[i].id;
			
			child.GetComponent<SuperVentureItem>().InitControl(m_Tomorrow[i], false);
			child.name = id.ToString();
		}
		
		// Asks UIGrid to lay the children out again after the changes.
		panel.GetComponent<UIGrid>().repositionNow = true;
		
		if(!bAddInvokeRepeating)
		{
			bAddInvokeRepeating = true;
			InvokeRepeating("UpdateCoolDown", 0.0f,1.0f);
		}
	}

	/// <summary>
	/// Uses only the Hours component, so whole days are dropped: 1h 2m 3s gives "01:02:03" with
	/// hours and "02:03" without.
	/// </summary>
	string TimeFormat(TimeSpan t, bool showHours)
	{
		string _time = string.Empty;
		if(showHours)
			_time = t.Hours.ToString("D2") + ":";
		
		_time += t.Minutes.ToString("D2") + ":";
		_time += t.Seconds.ToString("D2");
		return _time;
	}
	
	/// <summary>
	/// Runs once a second through InvokeRepeating; each tick updates the daily refresh label and
	/// today's cooldowns.
	/// </summary>
	void UpdateCoolDown()
	{
		//更新下一刷新时间
		TimeSpan refreshTime =  PlayerData.CURRENTPLAYER.GetDayRefreshTime() - DateTime.Now;
		// Close to the daily refresh, a new info request is scheduled just after it passes: with
		// 0.4 s left the request goes out after 1.4 s.
		if(refreshTime.TotalSeconds <= 1)
		{
			StartCoroutine(DelaySendSuperInfoRequest((float)refreshTime.TotalSeconds + 1.0f));
		}
		
		string str = TimeFormat(refreshTime, true);
		m_PanelSuperVenture.FindChild("Time").GetComponent<UILabel>().text = StringMng.GetInstance().Get(15000, new string[]{str});
		
		//更新CD时间
		TimeSpan cooldown = new TimeSpan(0, int.Parse(GlobalConfig.GetConfig("super_venture_cool_down").Split(':')[0]), int.Parse(GlobalConfig.GetConfig("super_venture_cool_down").Split(':')[1]));
		
		Transform panel = m_PanelSuperVenture.FindChild("PanelItems").FindChild("Grid");
		int childCount = panel.childCount;
		for(int i=0; i < m_Today.Count; i++)
		{
			// Each tick subtracts one second from the stored cooldown; this persists because the
			// list holds references that can be modified in place, and it assumes the one-second
			// repeat.
			m_Today[i].cd -= new TimeSpan(0,0,1);
			// Entries with no runs left hide their countdown and skip the challenge toggle.
			if(m_Today[i].restTimes <= 0)
			{
				panel.GetChild(i).FindChild("Info").FindChild("CoolDown").gameObject.SetActive(false);
				continue;
			}
			
			string szTime;
			if(m_Today[i].cd.TotalSeconds < 0)
			{
				szTime = "00:00";
			}
			else
			{
				szTime = TimeFormat(m_Today[i].cd, false);
			}
			panel.GetChild(i).FindChild("Info").FindChild("CoolDown").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5092, new string[]{szTime});
			
			// Once the cooldown reaches zero the Challenge button appears and the countdown hides;
			// a negative value is shown as 00:00 in the line above.
			if(m_Today[i].cd.TotalSeconds <= 0)
			{
				panel.GetChild(i).FindChild("Challenge").gameObject.SetActive(true);
				panel.GetChild(i).FindChild("Info").FindChild("CoolDown").gameObject.SetActive(false);
			}
			else
			{
				panel.GetChild(i).FindChild("Challenge").gameObject.SetActive(false);
				panel.GetChild(i).FindChild("Info").FindChild("CoolDown").gameObject.SetActive(true);
			}
		}
	}
	
	protected override void OnDestroy()
	{
		// Saves the list's position in the static LastPos so the next panel's AjustPosition can
		// restore it.
		LastPos = m_PanelList.FindChild("VentureVertList").localPosition;
		
		base.OnDestroy();
	}
}
