/*
 * Stuns the object for m_fTime seconds by adding a fixed -100 to its speed and attack-speed rates
 * under one handle. OnDestroy removes both entries.
 */
using UnityEngine;

public class SkillStun : SkillBase {

    private void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveSpeedRate(m_nMyHandle);
        gameObject.GetComponent<IMover>().RemoveAtkSpeedRate(m_nMyHandle);
    }

	public override void Apply(float fRate, float fTime,ISkillButton skillbutton,bool isUserSkill, REFERSKILL.VALUE_TYPE type) {
        // base.Apply still stores fRate and takes the handle, but the two modifiers below use the
        // fixed -100 rather than m_fValue.
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        gameObject.GetComponent<IMover>().AddSpeedRate(m_nMyHandle, -100);
        gameObject.GetComponent<IMover>().AddAtkSpeedRate(m_nMyHandle, -100);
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
