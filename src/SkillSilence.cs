/*
 * Silences a skill button for m_fTime seconds. Apply greys the button out and OnDestroy re-enables
 * it, but each does so only when the button's cooldown is not running, so a cooling button's
 * enabled state is left to the cooldown.
 */
using UnityEngine;

public class SkillSilence : SkillBase {

    private void OnDestroy()
    {
        if (m_skillbutton != null && !m_skillbutton.IsCoolTimeRunning())
            m_skillbutton.GetComponent<UIButton>().isEnabled = true;
    }

	public override void Apply(float fRate, float fTime,ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        if (skillbutton != null && !skillbutton.IsCoolTimeRunning())
            skillbutton.GetComponent<UIButton>().isEnabled = false;

        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        Destroy(this, m_fTime);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {

    }
}
