using UnityEngine;

/// <summary>
/// Detail of a hero offered for rent from the attack support screen: the hero, the hours it stays
/// and its price in crystals. Rent buys it (CS_BUYRENTHERO); ShopProcessor closes this panel when
/// SC_BUYRENTHERO comes back, whatever its answer.
/// </summary>
public class HeroRentDetail : MonoBehaviour
{
	private int m_CP;
	private int m_Time;
	private HeroData m_Hero;

	public void SetData(int _cp, int _time, HeroData _hero)
	{
		m_CP = _cp;
		m_Time = _time;
		m_Hero = _hero;

		HeroMng.GetInstance().SetHeroSlot(transform.FindChild("Card"), m_Hero);
		transform.FindChild("Label_Name").GetComponent<UILabel>().text = m_Hero.m_HeroXML.strHeroName;
		transform.FindChild("Label_Time").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_Time, "h");
		transform.FindChild("Label_Cost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CP);
		transform.FindChild("Label_Cost").GetComponent<UILabel>().color = PlayerData.CURRENTPLAYER.CP < m_CP ? Color.red : UIMng.NORMAL_LABEL_COLOR;

		SetButton(transform.FindChild("Button_Rent"), "OnRent");
		SetButton(transform.FindChild("Button_Close"), "OnClose");
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	/// <summary>
	/// Short of crystals the crystal shop opens instead; the server checks the price again.
	/// </summary>
	void OnRent()
	{
		if (PlayerData.CURRENTPLAYER.CP < m_CP)
		{
			UIMng.SELF.ShowNotEnoughCrystal();
			return;
		}
		CS_BUYRENTHERO packet = new CS_BUYRENTHERO(m_Hero.GetMoveId(), m_Hero.iSkillID, m_CP, m_Time);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_BUYRENTHERO" });
	}

	void OnClose()
	{
		UIMng.SELF.HideHeroRentDetail();
	}
}
