/*
 * Timed attack-speed modifier. Apply registers m_fValue with the object's IMover under this
 * instance's handle and schedules its own removal after m_fTime seconds. OnDestroy then removes
 * the entry by that same handle.
 */
using UnityEngine;

public class SkillAtkSpeed : SkillBase {
    
    private void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveAtkSpeedRate(m_nMyHandle);
    }

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton,bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        gameObject.GetComponent<IMover>().AddAtkSpeedRate(m_nMyHandle, m_fValue);
        Destroy(this, m_fTime);
	}
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
    void Update()
    {

    }
}
