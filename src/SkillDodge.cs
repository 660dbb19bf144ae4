/*
 * Timed dodge-rate modifier. Apply adds m_fValue to the IMover keyed by this instance's handle and
 * destroys the component after m_fTime seconds, and OnDestroy removes that handle's entry.
 */
using UnityEngine;

public class SkillDodge : SkillBase {

    private void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveDodgeRate(m_nMyHandle);
    }

	public override void Apply(float fRate, float fTime,ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        gameObject.GetComponent<IMover>().AddDodgeRate(m_nMyHandle, m_fValue);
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
