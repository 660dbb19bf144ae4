using UnityEngine;

/// <summary>
/// Effect with no stat change of its own; it only holds its values and removes itself after fTime
/// seconds.
/// </summary>
public class SkillAtkHp : SkillBase {

    private void OnDestroy()
    {
    
    }

    public override void Apply(float fRate, float fTime,ISkillButton skillbutton,bool isUserSkill,REFERSKILL.VALUE_TYPE type)
    {
        base.Apply(fRate, fTime, skillbutton, isUserSkill,type);
        // Timed self-removal; nothing else ends this effect.
        Destroy(this, fTime);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
