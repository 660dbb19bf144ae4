/*
 * One-button notice whose background and OK button both call CloseMessageBox. That method can send
 * a message to a stored target, then detaches the box from its parent and has MsgBoxMng hide it.
 * Callers set MessageTarget and MessageFunction before the user closes it.
 */
using UnityEngine;

public class MessageBoxOK : MonoBehaviour
{
    private GameObject m_MessageTarget;
    private string m_MessageFunction;

    public GameObject MessageTarget
    {
        get { return m_MessageTarget; }
        set { m_MessageTarget = value; }
    }

    public string MessageFunction
    {
        get { return m_MessageFunction; }
        set { m_MessageFunction = value; }
    }

	void Awake()
	{
		Transform tr = transform.FindChild("Background");
		// Tapping the background closes the box the same way the OK button does.
		tr.GetComponent<UIButtonMessage>().target		= gameObject;
		tr.GetComponent<UIButtonMessage>().functionName	= "CloseMessageBox";
	
		
		GameObject panel = transform.FindChild("Panel").gameObject;
		Transform okbtn = panel.transform.FindChild("Button-OK");
		
		okbtn.GetComponent<UIButtonMessage>().target 		= gameObject;
		okbtn.GetComponent<UIButtonMessage>().functionName	= "CloseMessageBox";
		
		transform.FindChild("Panel").FindChild("Button-OK").FindChild("Label_YES").GetComponent<UILabel>().text   = StringMng.GetInstance().Get(1053);
	}
	
	public void CloseMessageBox()
	{
		// With no target set, closing sends nothing.
		if(m_MessageTarget != null)
		{
			m_MessageTarget.SendMessage(m_MessageFunction);
		}

        // The target is cleared after sending, so a reused box sends nothing unless MessageTarget
        // is set again.
        m_MessageTarget = null;
		transform.parent = null;
		MsgBoxMng.GetInstance().HideMessageBox();
	}

}
