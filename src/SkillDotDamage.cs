/*
 * Damage over time. Apply starts calling DotDamage once per second, the first call after one
 * second, and the component removes itself after m_fTime seconds, when OnDestroy cancels the
 * repeating call.
 */
using UnityEngine;

public class SkillDotDamage : SkillBase {

    private void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveHitRate(m_nMyHandle);
        CancelInvoke("DotDamage");
    }

	public override void Apply(float fRate, float fTime,ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        InvokeRepeating("DotDamage", 1, 1);
        Destroy(this, m_fTime);
	}

    /// <summary>
    /// Ticks are skipped while the object is inactive. Each tick runs IMover.AddDamage as a
    /// coroutine with m_fValue and the stored user-skill flag.
    /// </summary>
    void DotDamage() {
        if (gameObject.activeSelf) {
            StartCoroutine(gameObject.GetComponent<IMover>().AddDamage(m_fValue, null, false, true,true, m_bIsUserSkill));
        }
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {

    }
}
