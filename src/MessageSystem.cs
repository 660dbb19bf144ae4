/*
 * Shows a system message banner. SetData slides it in, sets the text, plays a sound and hides it
 * after 3 seconds. strBefore lets IsSamemessage detect a repeated message until HidePanel clears
 * it.
 */
using UnityEngine;

public class MessageSystem : MonoBehaviour {
	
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
		// This cancels the earlier hide so a second message is not cut short by the first one's
		// timer.
		CancelInvoke("HidePanel");
		
		transform.GetComponent<TweenPosition>().Reset();
		transform.GetComponent<TweenPosition>().Play(true);
		transform.FindChild("Label").GetComponent<UILabel>().text = msg;
		Invoke("HidePanel", 3f);
		strBefore = msg;
		
		SoundMng.GetInstance().PlaySound("sys_message");
	}
	
	private void HidePanel() {
		UIMng.SELF.HideSystemMessage();
		strBefore = string.Empty;
	}
}
