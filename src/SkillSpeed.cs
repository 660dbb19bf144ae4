/*
 * Timed movement-speed modifier keyed by this instance's handle. It is added in Apply and removed
 * in OnDestroy, each only when an IMover component is present.
 */
using UnityEngine;

public class SkillSpeed : SkillBase {
    
    private void OnDestroy()
    {
        if (gameObject.GetComponent<IMover>())
            gameObject.GetComponent<IMover>().RemoveSpeedRate(m_nMyHandle);
    }

	public override void Apply(float fRate, float fTime,ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        // Without an IMover, base.Apply is skipped, so m_fTime keeps its default 0 and the
        // component is destroyed with no delay.
        if (gameObject.GetComponent<IMover>()) {
            base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
            gameObject.GetComponent<IMover>().AddSpeedRate(m_nMyHandle, m_fValue);
        }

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
