using UnityEngine;

public class SkillStunHit : SkillBase {

    private void OnDestroy()
    {
    
    }

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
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
