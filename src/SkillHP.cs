using UnityEngine;

/// <summary>
/// One-off heal that is applied at once and removed in the same call.
/// </summary>
public class SkillHP : SkillBase {

    private void OnDestroy()
    {
    
    }

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);

        float heal = 0;
        // The two branches call different heal methods: SkillAddSHP takes an int, SkillAddHP a
        // float.
        if(!isUserSkill)//由回蘿蔔加
        {
            if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)//攻城時，回蘿蔔減半
                heal = m_fValue * 0.5f;
            else
                heal = m_fValue;

            // Cast truncates, e.g. 25 * 0.5 = 12.5 adds 12.
            gameObject.GetComponent<IMover>().SkillAddSHP((int)heal);
        }
        else
        {
            // In ATTACK mode the value is halved, e.g. 20 becomes 10.
            if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
                heal = m_fValue * 0.5f;
            else
                heal = m_fValue;

            gameObject.GetComponent<IMover>().SkillAddHP(heal);
        }

        // No delay; the heal is instant and the component is not kept.
        Destroy(this);
		
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {

    }
}
