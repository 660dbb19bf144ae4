/*
 * Freezes the object for m_fTime seconds by adding a fixed -100 to both its speed and attack-speed
 * rates. OnDestroy removes both entries.
 */
using UnityEngine;

public class SkillIceWall : SkillBase {

    private void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveSpeedRate(m_nMyHandle);
        gameObject.GetComponent<IMover>().RemoveAtkSpeedRate(m_nMyHandle);
    }

	/// <summary>
	/// Both modifiers share m_nMyHandle, so the two Remove calls in OnDestroy take out exactly the
	/// entries added here and leave other skills' entries alone.
	/// </summary>
	public override void Apply(float fRate, float fTime, ISkillButton skillbutton,bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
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
