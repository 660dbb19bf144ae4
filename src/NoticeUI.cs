using UnityEngine;

/// <summary>
/// Notice popup. It shows the notice text from the server (SC_NOTICE) and, when closed, runs the
/// delegate its opener gave it, so the start-up event queue moves on.
/// </summary>
public class NoticeUI : MonoBehaviour
{
	public delegate void CloseDelegate();

	// Both are filled by ServerProcessor from SC_NOTICE; SceneMng queues the popup only while
	// m_strNotice is not empty.
	public static string m_strNotice = string.Empty;
	public static string m_GameNotice = "";

	private CloseDelegate m_CloseDelegate;

	public void SetMessage(string _str, CloseDelegate __delegate)
	{
		m_CloseDelegate = __delegate;

		transform.FindChild("Label_Message").GetComponent<UILabel>().text = _str;

		Transform button = transform.FindChild("Button_OK");
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = "OnClose";
		button.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.CONFIRM_BLANK);
	}

	void OnClose()
	{
		// The panel is gone before the delegate runs, so the next queued event can open its own
		// window.
		CloseDelegate closeDelegate = m_CloseDelegate;
		m_CloseDelegate = null;

		UIMng.SELF.HideNotice();

		if (closeDelegate != null)
			closeDelegate();
	}
}
