/*
 * Creates and reuses the game's modal message boxes through UIMng: OK, Yes/No, No/Yes, disconnect
 * and quit. It also keeps a stack of text-only notices. Each modal box is created once, cached in
 * a field, and then shown again by reactivating it. The text-only notices are created one per call
 * and kept in m_MessageList, where CalcPos re-stacks them after each addition. MessageBox_None
 * removes its own entry through DestroyMessageBox_None.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgBoxMng : MonoBehaviour 
{
	public const string MESSAGE_BOX_OK = "@AssetUI/MessageBox/MessageBox_OK";
	public const string MESSAGE_BOX_YESNO = "@AssetUI/MessageBox/MessageBox_YESNO";
	public const string MESSAGE_BOX_NOYES = "@AssetUI/MessageBox/MessageBox_NOYES";
	public const string MESSAGE_BOX_NONE = "@AssetUI/MessageBox/MessageBox_NONE";
	public const string MESSAGE_BOX_DISC = "@AssetUI/MessageBox/MessageBox_Disconnect";	

	// 게임 종료시 경고 창
	public const string QUIT_MESSAGE_BOX = "@AssetUI/MessageBox/QuitMessageBox";
	
	private MessageBoxOK m_MessageBoxOk;
	private MessageBoxYesNo m_MessageBoxYesNo;
	private MessageBoxYesNo m_MessageBoxNoYes;
	private MessageBoxDisconnect m_MessageBoxDisconnect;	
	
	private MessageBox m_QuitMessageBox;
			
	/// <summary>
	/// The normal and extended layouts: messages over 5 lines move the OK button 76 lower and grow
	/// the background from 450 to 600.
	/// </summary>
	private Vector3 m_vButton = new Vector3(0f, -110f,-33f);
	private Vector3 m_vButtonEx = new Vector3(0f, -186f, -33f);
	private Vector3 m_vBackScale = new Vector3(591f, 450f, 1f);
	private Vector3 m_vBackScaleEx = new Vector3(591f, 600f, 1f);
		
	/// <summary>
	/// Open text-only notices, oldest first, in the order CalcPos stacks them.
	/// </summary>
	private List<GameObject> m_MessageList = new List<GameObject>();
	public float iBetweenPixel = 20f;
	
	#region SINGLETON
	static private MsgBoxMng instance = null;
	static public MsgBoxMng GetInstance() 
	{
        if (instance == null)
		{
            instance = FindObjectOfType(typeof(MsgBoxMng)) as MsgBoxMng;
            if (!instance)
			{
                Debug.LogError ("MsgBoxMng:There needs to be one active MsgBoxMng script on a GameObject in your scene.");
				return null;
			}
		}
       return instance;
	}
	
	void Awake()
	{
        // The scene's own instance is set in Awake, so GetInstance only needs a scene search if it
        // is called before Awake.
        instance = this;
	}
	#endregion
	
	#region 3버튼 메시지 박스 관리
	public void ShowMessageBox(string str) 
	{
		// The first call creates the box through UIMng. Later calls reuse it, so at most one OK
		// box exists.
		if(m_MessageBoxOk == null) 
		{		
			GameObject ui = UIMng.SELF.CreateUI(MESSAGE_BOX_OK, true);	
			m_MessageBoxOk = ui.GetComponent<MessageBoxOK>();
		}
		
		// This overload clears no target or function set by the overload below, so those stay on
		// the box from an earlier call.
		m_MessageBoxOk.gameObject.SetActive(true);				
		GameObject goPanel = m_MessageBoxOk.transform.FindChild("Panel").gameObject;
				
		goPanel.transform.FindChild("Label_Message").GetComponent<UILabel>().text = str;
		// The line count comes from GetLineCount: "a\nb" counts as 2 and ends up with the normal
		// layout.
		if( GetLineCount(str) <= 5 ) 
		{
			goPanel.transform.FindChild("Button-OK").localPosition = m_vButton;
			goPanel.transform.FindChild("SlicedSprite").localScale = m_vBackScale;
		} 
		else 
		{
			goPanel.transform.FindChild("Button-OK").localPosition = m_vButtonEx;
			goPanel.transform.FindChild("SlicedSprite").localScale = m_vBackScaleEx;
		}

		m_MessageBoxOk.GetComponent<MessageBoxOK>();
	}
	
	public void ShowMessageBox(string str, GameObject targetGO, string functionName) 
	{
		if(m_MessageBoxOk == null) 
		{
			GameObject ui = UIMng.SELF.CreateUI(MESSAGE_BOX_OK, true);			
			m_MessageBoxOk = ui.GetComponent<MessageBoxOK>();
		}
				
		GameObject goPanel = m_MessageBoxOk.transform.FindChild("Panel").gameObject;
		goPanel.transform.FindChild("Label_Message").GetComponent<UILabel>().text = str;
		if( GetLineCount(str) <= 5 )
		{
			goPanel.transform.FindChild("Button-OK").localPosition = m_vButton;
			goPanel.transform.FindChild("SlicedSprite").localScale = m_vBackScale;
		} 
		else 
		{
			goPanel.transform.FindChild("Button-OK").localPosition = m_vButtonEx;
			goPanel.transform.FindChild("SlicedSprite").localScale = m_vBackScaleEx;
		}
		
		m_MessageBoxOk.gameObject.SetActive(true);		
		
		// The target and function name are set after activation and are kept on the box for its
		// buttons.
		m_MessageBoxOk.MessageTarget = targetGO;
		m_MessageBoxOk.MessageFunction = functionName;
	}	
	
	public void HideMessageBox() 
	{		
		if(m_MessageBoxOk != null) 
		{
			m_MessageBoxOk.gameObject.SetActive(false);
		}
	}
	#endregion
	
	// 2버튼 메시지 박스 관리 ( Yes / No )
	public void ShowMessageBoxYesNo(GameObject target, string yesFunc, string noFunc, string msg)
	{
		if( m_MessageBoxYesNo == null ) {
			GameObject ui = UIMng.SELF.CreateUI( MESSAGE_BOX_YESNO, true );
			m_MessageBoxYesNo = ui.GetComponent<MessageBoxYesNo>();
			
			// InitControl runs only when the box is first created. Later calls just reactivate it
			// before SetData.
			m_MessageBoxYesNo.InitControl();
		}
		else {
			m_MessageBoxYesNo.gameObject.SetActive(true);			
		}
		
		m_MessageBoxYesNo.SetData(target, yesFunc, noFunc, msg);
	}
	
	public void HideMessageBoxYesNo()
	{
		if( m_MessageBoxYesNo != null ) {
			m_MessageBoxYesNo.gameObject.SetActive(false);
		}
	}
	
	// 2버튼 메시지 박스 관리 ( No / Yes )
	public void ShowMessageBoxNoYes(GameObject target, string yesFunc, string noFunc, string msg)
	{
		if( m_MessageBoxNoYes == null ) {
			GameObject ui = UIMng.SELF.CreateUI( MESSAGE_BOX_NOYES, true );
			// The No/Yes box uses the same MessageBoxYesNo component as the Yes/No box, but with
			// its own prefab and field.
			m_MessageBoxNoYes = ui.GetComponent<MessageBoxYesNo>();
			
			m_MessageBoxNoYes.InitControl();
		}
		else {
			m_MessageBoxNoYes.gameObject.SetActive(true);			
		}
		
		m_MessageBoxNoYes.SetData(target, yesFunc, noFunc, msg);
	}
	
	// 2버튼 메시지 박스 관리 ( No / Yes ) - delegate 버전
	public MessageBoxYesNo ShowMessageBoxNoYes(string msg, MessageBoxYesNo.SureDelegate yesFunc, MessageBoxYesNo.CancelDelegate noFunc) {
		if( m_MessageBoxNoYes == null ) {
			GameObject ui = UIMng.SELF.CreateUI( MESSAGE_BOX_NOYES, true );
			m_MessageBoxNoYes = ui.GetComponent<MessageBoxYesNo>();
			
			m_MessageBoxNoYes.InitControl();
		}
		else {
			m_MessageBoxNoYes.gameObject.SetActive(true);			
		}
		
		m_MessageBoxNoYes.SetData(msg, yesFunc, noFunc);
		
		return m_MessageBoxNoYes;
	}
	
	public void HideMessageBoxNoYes()
	{
		if( m_MessageBoxNoYes != null ) {
			m_MessageBoxNoYes.gameObject.SetActive(false);
		}
	}
	
	
	// 2버튼 메시지 박스 관리 ( Yes or 종료 )
	public void ShowMessageBoxDisconnect(GameObject target, string yesFunc, string noFunc, string msg)
	{
		if( m_MessageBoxDisconnect == null ) {
			GameObject ui = UIMng.SELF.CreateUI( MESSAGE_BOX_DISC, true );
			m_MessageBoxDisconnect = ui.GetComponent<MessageBoxDisconnect>();
			
			m_MessageBoxDisconnect.InitControl();
		}
		else {
			m_MessageBoxDisconnect.gameObject.SetActive(true);			
		}
		
		m_MessageBoxDisconnect.SetData(target, yesFunc, noFunc, msg);
	}	

	public void HideMessageBoxDisconnect()
	{
		if( m_MessageBoxDisconnect != null ) {
			m_MessageBoxDisconnect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The string is split on "\n", so the count is the number of newlines plus one: "" gives 1 and
	/// "a\n" gives 2.
	/// </summary>
	public int GetLineCount(string str) 
	{
		string pattern = "\n";
		int iResult = 0;		
		string[] strArr = System.Text.RegularExpressions.Regex.Split(str, pattern);
		iResult = strArr.Length;			
		return iResult;
	}
	
	public void ShowMessageBox_None(string msg)
	{
		// A new box is created for every notice, so several can be open at once.
		GameObject ui = UIMng.SELF.CreateUI(MESSAGE_BOX_NONE, false);
		MessageBox_None box = ui.GetComponent<MessageBox_None>();
		box.InitControl(msg);
		
		m_MessageList.Add(box.gameObject);		
		CalcPos();
	}
	
	/// <summary>
	/// Stacks the notices upward from the newest, which sits at y = 0. Each older one goes above by
	/// the background height of the ones below plus iBetweenPixel. For example, with heights 130
	/// and 90, the newest is at 0 and the older at 150. Each box tweens there from its current
	/// position in 0.1 s.
	/// </summary>
	public void CalcPos() 
	{
		float fCalcY = 0f;
		
		for(int i = m_MessageList.Count - 1; i >= 0; i--) 
		{
			Vector3 vCalc = m_MessageList[i].transform.localPosition;
			vCalc.y = fCalcY;
			// Every notice gets the same z of -5000, so only y changes between them.
			vCalc.z = -5000f;
			
			TweenPosition to = m_MessageList[i].GetComponent<TweenPosition>();
			if(to == null) 
			{
				to = m_MessageList[i].AddComponent<TweenPosition>();
			}
						
			to.from = m_MessageList[i].transform.localPosition;
			to.to = vCalc;
			to.duration = 0.1f;
			to.delay = 0f;
			to.Reset();
			to.Play(true);
			
			fCalcY += (m_MessageList[i].transform.FindChild("PanelMessage").FindChild("Background").localScale.y + iBetweenPixel);
		}	
	}
	
	public void DestroyMessageBox_None(MessageBox_None box) 
	{
		// The box is removed from the stack before it is destroyed. CalcPos is not run here, so
		// the remaining notices keep their positions until the next notice is shown.
		if(m_MessageList.Contains(box.gameObject)) 
		{
			m_MessageList.Remove(box.gameObject);
		}
		
		Destroy(box.gameObject);		
	}
	
	///시스템창 
	/// <summary>
	/// 게임 종료 시  예/아니오를 판단하는 창 보여주기
	/// </summary>
	public void ShowQuitMessageBox()
	{
		Util.CustomLog("--->退出提示》》》》》》》》》》》》》1");
		// The game's own quit box is created only when PlatformMng.OpenExitView returns false.
		if (false == PlatformMng.OpenExitView())
		{
			Util.CustomLog("--->退出提示》》》》》》》》》》》》》2");
			GameObject ui = UIMng.SELF.CreateUI(QUIT_MESSAGE_BOX, true);
			m_QuitMessageBox = ui.GetComponent<MessageBox>();
			m_QuitMessageBox.ShowMessageBox();
		}
	}
	
	/// <summary>
	/// 게임 종료 시 예 / 아니요를 판단하는 창 숨기기. 아니요 취급
	/// </summary>
	public void HideQuitMessageBox()
	{
		if(null == m_QuitMessageBox)
		{
			return;
		}

		// Hiding goes through OnCancel, so closing this way counts as choosing No.
		m_QuitMessageBox.OnCancel();
	}
	
	/// <summary>
	/// 게임 종료 여부 물어보는 창이 있는지 확인
	/// </summary>
	/// <returns>
	/// Whether the quit message box exists.
	/// </returns>

	public bool IsShowQuitMessageBox()
	{
		// This checks only that a quit box component was created and is still alive, not whether
		// it is showing.
		if (null != m_QuitMessageBox)
			return true;
		else
			return false;
	}
	
		
	public void DestroyQuitMessageBox()
	{
		// The quit box is destroyed through UIMng by its prefab path. m_QuitMessageBox is not
		// reset here.
		UIMng.SELF.DestroyUI(QUIT_MESSAGE_BOX, true, 0);
	}
}
