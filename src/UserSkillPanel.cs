using UnityEngine;

/// <summary>
/// The player's skill buttons over a fight: one UserSkillButton (TopUserSkillButton1, 2) for each
/// hero with a user skill on the base floor, in the order GameStartMessage gives them. A button
/// stays hidden until a hero's skill is set on it, as a button without its hero can not start.
/// </summary>
public class UserSkillPanel : MonoBehaviour
{
	public const int BUTTON_MAX = 2;

	private bool[] m_bSet = new bool[BUTTON_MAX];

	void Awake()
	{
		for (int i = 0; i < BUTTON_MAX; i++)
			GetButton(i).gameObject.SetActive(false);
	}

	private UserSkillButton GetButton(int i)
	{
		return transform.FindChild("TopUserSkillButton" + (i + 1)).GetComponent<UserSkillButton>();
	}

	/// <summary>
	/// A hero without a user skill (id 0) leaves its button empty.
	/// </summary>
	public void SetUserSkill(int i, GameObject hero, int iUserSkillID)
	{
		if (i < 0 || i >= BUTTON_MAX)
			return;
		m_bSet[i] = iUserSkillID > 0 && hero != null;
		if (m_bSet[i])
			GetButton(i).SetSkill(hero, iUserSkillID);
		else
			GetButton(i).gameObject.SetActive(false);
	}

	/// <summary>
	/// Hiding also closes an open range picker and clears the buttons for the next fight.
	/// </summary>
	public void ShowUserSkill(bool bShow)
	{
		for (int i = 0; i < BUTTON_MAX; i++)
		{
			UserSkillButton button = GetButton(i);
			if (!bShow)
			{
				// Only a button that has been shown has its parts looked up.
				if (button.gameObject.activeSelf)
					button.ResetShow();
				m_bSet[i] = false;
			}
			button.gameObject.SetActive(bShow && m_bSet[i]);
		}
	}
}
