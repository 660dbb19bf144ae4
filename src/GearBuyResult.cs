/*
 * Shows the result popup after a gear purchase. InitControl reads the bought gear from GearMng and
 * puts a GearCard built from the template under the "GearCard" child in SHOP mode. It fills the
 * title, which depends on whether an inventory exists, and a description with the grade colour
 * tag, the name and the count. The popup closes itself through UIMng three seconds later.
 */
using UnityEngine;

public class GearBuyResult : MonoBehaviour
{
	public GameObject m_GearCardTemplate;
	GameObject m_GearCard;
	
	public void InitControl( int handle, int buyCount )
	{
		GearMng.GearData data = GearMng.GetInstance().GetGearInfoHandle( handle );
		
		m_GearCard = NGUITools.AddChild(transform.FindChild("GearCard").gameObject, m_GearCardTemplate);
		m_GearCard.SetActive(true);
		m_GearCard.GetComponent<GearCard>().SetCardData( data, GearCard.CALL_TYPE.SHOP );
		
		
		if( UIMng.SELF.IsExistInventory() )
			transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1273 );
		else
			transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1905 );
		
		transform.FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1948, data.GetGearGradeColorTag(), data.m_GearXML.strName, buyCount.ToString() );
		transform.FindChild("Button_OK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);
		transform.FindChild("Button_OK").GetComponent<UIButtonMessage>().target = gameObject;
		
		// Closes the popup after 3 seconds even if OK is never pressed.
		Invoke( "OnClose", 3 );
	}
	
	private void OnClose()
	{
		UIMng.SELF.HideGearBuyResult();
	}
}
