/*
 * Shows a text-only notice: InitControl fills the label and fits the background to its line count,
 * and OnDestroyObject asks MsgBoxMng to drop the box from its stack and destroy it.
 */
using UnityEngine;

public class MessageBox_None : MonoBehaviour 
{
	private float m_fFontWidth = 40f;
	
	public void InitControl(string msg)
	{
		Transform trMessage = transform.FindChild("PanelMessage").FindChild("Label");
		Transform trBackground = transform.FindChild("PanelMessage").FindChild("Background");
		
		UILabel lb = trMessage.GetComponent<UILabel>();
		// One trailing newline is removed so it does not add an empty line to the count.
		if(msg.Length > 0 && msg[ msg.Length - 1].CompareTo('\n') == 0)
		{
			msg = msg.Remove(msg.Length - 1);
		}
		lb.text = msg;
		
		Vector3 vBackScale = trBackground.localScale;
		// Height is 40 per line plus 10, so 3 lines give 130 and the label sits at y = 65.
		vBackScale.y = lb.GetLineCount() * m_fFontWidth + 10f;
		trBackground.localScale = vBackScale;
		
		Vector3 vMessage = trMessage.transform.localPosition;
		vMessage.y = vBackScale.y / 2f;
		trMessage.transform.localPosition = vMessage;		
	}
	
	public void OnDestroyObject() 
	{
		MsgBoxMng.GetInstance().DestroyMessageBox_None(this);		
	}
}
