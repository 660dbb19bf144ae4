/*
 * Timed hit-rate modifier. Apply registers m_fValue with the IMover under this instance's handle
 * and schedules self-removal after m_fTime seconds. OnDestroy removes the entry by that handle.
 */
using UnityEngine;

public class SkillHit : SkillBase {

    private void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveHitRate(m_nMyHandle);
    }

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton,bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        gameObject.GetComponent<IMover>().AddHitRate(m_nMyHandle, m_fValue);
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
