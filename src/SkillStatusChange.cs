/*
 * Applies one rate to four stats at once (attack power, spell power, defence and spell defence)
 * for m_fTime seconds, then removes all four when the component is destroyed.
 */
using UnityEngine;

public class SkillStatusChange : SkillBase {
    
    private void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveAttackPowerRate(m_nMyHandle);
        gameObject.GetComponent<IMover>().RemoveSpellPowerRate(m_nMyHandle);
        gameObject.GetComponent<IMover>().RemoveDefenceRate(m_nMyHandle);
        gameObject.GetComponent<IMover>().RemoveSpellDefenceRate(m_nMyHandle);
    }

	/// <summary>
	/// All four entries share m_nMyHandle. For example, a rate of 20 adds 20 to each of the four
	/// lists, and the four Remove calls in OnDestroy take them out together.
	/// </summary>
	public override void Apply(float fRate, float fTime, ISkillButton skillbutton,bool isUserSkill ,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton,isUserSkill, type);
        gameObject.GetComponent<IMover>().AddAttackPowerRate(m_nMyHandle, m_fValue);
        gameObject.GetComponent<IMover>().AddSpellPowerRate(m_nMyHandle, m_fValue);
        gameObject.GetComponent<IMover>().AddDefenceRate(m_nMyHandle, m_fValue);
        gameObject.GetComponent<IMover>().AddSpellDefenceRate(m_nMyHandle, m_fValue);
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
