/*
 * Yes/No dialog whose answers reach the caller either as SendMessage names on a target or as two
 * delegates, set by the two SetData overloads. InitControl must run first to capture the message
 * label and point every button at this component. Each SetData call restores the default button
 * labels, so custom labels from SetButtonLabel must be applied after it. Answering hides the box
 * through MsgBoxMng before the callback runs.
 */
using UnityEngine;

public class MessageBoxYesNo : MonoBehaviour {

	GameObject m_target;
	GameObject m_message;
	string	m_yesFunc;
	string	m_noFunc;
	
	SureDelegate _SureDelegate;
	CancelDelegate _CancelDelegate;
	
	public void InitControl()
	{
		Transform rootTrans = transform.FindChild("Panel");
		m_message = rootTrans.FindChild("Label_Message").gameObject;
		
		UIButtonMessage btn = rootTrans.FindChild("Button_YES").GetComponent<UIButtonMessage>();
		btn.target = this.gameObject;

		btn.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1000);

		btn = rootTrans.FindChild("Button_NO").GetComponent<UIButtonMessage>();
		btn.target = this.gameObject;
		btn.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1001);

		// The background reuses the No button's function name, so tapping outside the panel
		// answers No.
		btn = transform.FindChild("Background").GetComponent<UIButtonMessage>();
		btn.target = this.gameObject;
		btn.functionName = rootTrans.FindChild("Button_NO").GetComponent<UIButtonMessage>().functionName;	
		
		SetButtonDefaultLabel();
	}
	
	void SetButtonDefaultLabel()
	{
		SetButtonLabel(StringMng.GetInstance().Get(1000),StringMng.GetInstance().Get(1001));
	}	
	
	public void SetButtonLabel(string sure,string cancel)
	{
		Transform rootTrans = transform.FindChild("Panel");
		rootTrans.FindChild("Button_NO").FindChild("Label").GetComponent<UILabel>().text = cancel;
		rootTrans.FindChild("Button_YES").FindChild("Label").GetComponent<UILabel>().text = sure;
	}
	
	/// <summary>
	/// Clears delegates left from an earlier delegate-based call. OnYes and OnNo check delegates
	/// first, so leftover delegates would cause these names to be ignored.
	/// </summary>
	public void SetData(GameObject target, string yesFunc, string noFunc, string msg)
	{
		m_target 	= target;
		m_yesFunc 	= yesFunc;
		m_noFunc	= noFunc;
		_SureDelegate = null;
		_CancelDelegate = null;
		m_message.GetComponent<UILabel>().text = msg;
		
		SetButtonDefaultLabel();
	}
	
	/// <summary>
	/// Delegate version. Delegates are checked before the SendMessage names, which are cleared so a
	/// missing delegate means no callback.
	/// </summary>
	public void SetData(string msg,SureDelegate sure,CancelDelegate cancel)
	{
		m_message.GetComponent<UILabel>().text = msg;
		m_target 	= null;
		m_yesFunc	= string.Empty;
		m_noFunc	= string.Empty;
		_SureDelegate = sure;
		_CancelDelegate = cancel;
		
		SetButtonDefaultLabel();
	}
	
	public void OnYes()
	{
		// Calls both MsgBoxMng hide methods before the callback. When a delegate and a message
		// name are both set, the delegate wins.
		MsgBoxMng.GetInstance().HideMessageBoxNoYes();
		MsgBoxMng.GetInstance().HideMessageBoxYesNo();
		
		if(_SureDelegate != null)
		{
			_SureDelegate();
		}else if(m_yesFunc.CompareTo(string.Empty) != 0)
		{
			m_target.SendMessage(m_yesFunc);
		}
	}
	
	public void OnNo()
	{
		MsgBoxMng.GetInstance().HideMessageBoxNoYes();
		MsgBoxMng.GetInstance().HideMessageBoxYesNo();
		
		if(_CancelDelegate != null)
		{
			_CancelDelegate();
		}else if(m_noFunc.CompareTo(string.Empty) != 0)
		{
			m_target.SendMessage(m_noFunc);
		}
	}
	
	/// <summary>
	/// Parameterless callbacks for the delegate overload of SetData. A null one means that answer
	/// does nothing.
	/// </summary>
	public delegate void SureDelegate();
	
	public delegate void CancelDelegate();
	
}
