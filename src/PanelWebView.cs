using UnityEngine;

/// <summary>
/// Page link window: shows the page title and address. The page itself opens in the device's
/// browser; closing goes back through UIMng.ShowWebView(null), which destroys this panel.
/// </summary>
public class PanelWebView : MonoBehaviour
{
	private string m_Url;

	public void InitControl(string url, string title)
	{
		m_Url = url;

		transform.FindChild("Label_Title").GetComponent<UILabel>().text = title;
		transform.FindChild("Label_Url").GetComponent<UILabel>().text = url;

		SetButton(transform.FindChild("Button_Open"), "OnOpen");
		SetButton(transform.FindChild("Button_Close"), "OnClose");
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	void OnOpen()
	{
		DeviceInfo.OpenSystemWebClient(m_Url);
	}

	void OnClose()
	{
		UIMng.SELF.ShowWebView(null);
	}
}
