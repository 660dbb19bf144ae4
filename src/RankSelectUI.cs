/*
 * Wires the close, venture and attack buttons of the ranking choice to this object and sets its
 * localized texts. Attack opens the PVP ranking through RankUIMng, and venture passes the request
 * to UIMng.
 */
using UnityEngine;

public class RankSelectUI : MonoBehaviour 
{
	public void InitControl()
	{
		// Clicks reach the handlers below only after InitControl points the buttons here.
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Venture").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Attack").GetComponent<UIButtonMessage>().target = gameObject;
		
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1656);
		transform.FindChild("Button_Venture").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1658);
		transform.FindChild("Button_Attack").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1657);
	}
	
	public void OnAttackRank()
	{
		RankUIMng.SELF.ShowRank(RankingUI.RANK_TYPE.PVP);
	}
	
	public void OnVentureRank()
	{
		UIMng.SELF.RequestVentureRank();
	}
	
	public void OnClose()
	{
	}
}
