using UnityEngine;

/// <summary>
/// The floor picker of the player's skills: while open, every floor shows its range mark (the
/// number of floors a skill covers); a tap on a floor's mark, whose button message comes here,
/// uses the skill of the button that opened the picker on that floor.
/// </summary>
public class UserSkillRange : MonoBehaviour
{
	UserSkillButton	m_Button	= null;
	bool			m_bShow		= false;

	public void InitRange(int nFloorCount, UserSkillButton button)
	{
		m_Button = button;
		foreach (Floor floor in Floor.instances)
		{
			floor.SetRange(nFloorCount);
			// The floors of the base outlive the UI cleared when a fight starts: their marks
			// point at this picker again.
			Transform mark = floor.transform.FindChild("Range/Background");
			if (mark != null && mark.GetComponent<UIButtonMessage>() != null)
				mark.GetComponent<UIButtonMessage>().target = gameObject;
		}
		ShowRange(true);
	}

	public void ShowRange(bool bShow)
	{
		m_bShow = bShow;
		foreach (Floor floor in Floor.instances)
			floor.ShowRange(bShow);
		if (!bShow)
			m_Button = null;
	}

	/// <summary>
	/// Only one button's picker is open at a time: the others (the shown ones, as the engine finds
	/// only active objects) lose their selection.
	/// </summary>
	public void OnUserSkill()
	{
		foreach (UserSkillButton button in FindObjectsOfType<UserSkillButton>())
		{
			if (button != m_Button && button.gameObject.activeInHierarchy)
				button.ResetShow();
		}
	}

	/// <summary>
	/// Button message of a floor's range mark (go is the mark).
	/// </summary>
	void OnSelectFloor(GameObject go)
	{
		if (!m_bShow || m_Button == null)
			return;
		Floor floor = Floor.GetFloor(go.transform.position);
		if (floor == null)
			return;

		UserSkillButton button = m_Button;
		ShowRange(false);
		button.ResetShow();
		button.StartCoroutine(button.UseSkill(floor.GetFloorIndex()));
	}
}
