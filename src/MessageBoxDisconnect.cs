/*
 * Two-button dialog that forwards Yes or No to a GameObject supplied by the caller, using
 * SendMessage after asking MsgBoxMng to hide it. InitControl wires the buttons to this component
 * and sets their labels, and it has to run before SetData.
 */
using UnityEngine;

public class MessageBoxDisconnect : MonoBehaviour {

	GameObject m_target;
	GameObject m_message;
	string	m_yesFunc;
	string	m_noFunc;
	
	/// <summary>
	/// Must run before SetData, which writes its text through the m_message captured here.
	/// </summary>
	public void InitControl()
	{
		Transform rootTrans = transform.FindChild("Panel");
		m_message = rootTrans.FindChild("Label_Message").gameObject;
		
		UIButtonMessage btn = rootTrans.FindChild("Button_YES").GetComponent<UIButtonMessage>();
		btn.target = this.gameObject;

		btn.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(20000);

		btn = rootTrans.FindChild("Button_NO").GetComponent<UIButtonMessage>();
		btn.target = this.gameObject;
		btn.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(19002);

		// The background gets the same function name as the No button, so tapping outside the
		// panel counts as No.
		btn = transform.FindChild("Background").GetComponent<UIButtonMessage>();
		btn.target = this.gameObject;
		btn.functionName = rootTrans.FindChild("Button_NO").GetComponent<UIButtonMessage>().functionName;	
	}
	
	public void SetData(GameObject target, string yesFunc, string noFunc, string msg)
	{
		m_target 	= target;
		m_yesFunc 	= yesFunc;
		m_noFunc	= noFunc;
		m_message.GetComponent<UILabel>().text = msg;
	}
	
	public void OnYes()
	{
		// Hides the box first and then messages the target. An empty function name means no
		// callback is sent.
		MsgBoxMng.GetInstance().HideMessageBoxDisconnect();
		
		if(m_yesFunc.CompareTo(string.Empty) != 0)
		{
			m_target.SendMessage(m_yesFunc);
		}
	}
	
	public void OnNo()
	{
		MsgBoxMng.GetInstance().HideMessageBoxDisconnect();
		
		if(m_noFunc.CompareTo(string.Empty) != 0)
		{
			m_target.SendMessage(m_noFunc);
		}
	}
	
}
