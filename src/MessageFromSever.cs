/*
 * Shows a server message banner. SetData restarts the slide and fade tweens, sets the text, plays
 * a sound and schedules HidePanel after 10 seconds. strBefore holds the shown text so that
 * IsSamemessage can spot a repeat until the banner hides.
 */
using UnityEngine;

public class MessageFromSever : MonoBehaviour {
	
	#region SINGLETON
	private string strBefore = string.Empty;
	#endregion
	
	#region UNITY_FUNCTION
	void Start () {
	
	}
	
	void Update () {
	
	}
	#endregion
	
	public bool IsSamemessage(string newMessage) {
		return strBefore.CompareTo(newMessage) == 0;
	}
	
	public void SetData(string msg) {
		// A pending hide is cancelled first, so a new message gets the full 10 seconds again.
		CancelInvoke("HidePanel");
		
		transform.GetComponent<TweenPosition>().Reset();
		transform.GetComponent<TweenPosition>().Play(true);
		transform.FindChild("Label").GetComponent<UILabel>().text = msg;
		transform.FindChild("Label").GetComponent<TweenAlpha>().Reset();
		transform.FindChild("Label").GetComponent<TweenAlpha>().Play(true);
		Invoke("HidePanel", 10f);
		strBefore = msg;
		
		SoundMng.GetInstance().PlaySound("sys_message");
	}
	
	private void HidePanel() {
		UIMng.SELF.HideMessageFromSever();
		strBefore = string.Empty;
	}
}
