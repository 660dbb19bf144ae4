using UnityEngine;

/// <summary>
/// The auto-skill switch of the battle menu; its sprite shows whether skills fire by themselves.
/// </summary>
public class AutoSkillButton : MonoBehaviour
{
	bool m_bAuto = false;

	public void Show(bool beShow, bool bAuto)
	{
		m_bAuto = bAuto;
		gameObject.SetActive(beShow);
		transform.FindChild("Background").GetComponent<UISprite>().spriteName = m_bAuto ? "auto_on" : "auto_off";
	}
}
