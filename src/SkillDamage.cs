/*
 * Records the rate, duration and flags through the base Apply only. It adds no modifier and
 * schedules no removal of itself.
 */
using UnityEngine;

public class SkillDamage : SkillBase {
    void OnDestroy()
    {

    }
    
	public override void Apply(float fRate, float fTime, ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
		base.Apply(fRate, fTime, skillbutton, isUserSkill,type);
	}

    void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {

    }
}
