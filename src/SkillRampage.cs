using UnityEngine;

/// <summary>
/// Holds its values and removes itself after m_fTime seconds.
/// </summary>
public class SkillRampage : SkillBase {

    private void OnDestroy()
    {
    
    }

	public override void Apply(float fRate, float fTime,ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        // Timed self-removal after the stored duration.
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
