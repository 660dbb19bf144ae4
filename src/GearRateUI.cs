/*
 * Rate popup; its Back button sends OnClose here, which hides the popup through UIMng.
 */
using UnityEngine;

public class GearRateUI : MonoBehaviour {
	
	public GearRateUI()
	{
	}
	
	public void InitControl()
	{
		transform.FindChild("Back").GetComponent<UIButtonMessage>().target = this.gameObject;
	}
	
	void OnClose()
	{
		UIMng.SELF.HideGearRate();
	}
}
