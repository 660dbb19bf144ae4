/*
 * Shared base for skill effects. Apply stores the rate, duration, button and user flag, and gives
 * the instance a handle that subclasses use to add and later remove their modifiers.
 */
using UnityEngine;

public class SkillBase : MonoBehaviour {
    public static int m_nSkillHandle = 0;
    protected float m_fValue;
    protected float m_fTime;
    protected int m_nMyHandle;
    protected ISkillButton m_skillbutton = null;
    protected bool m_bIsUserSkill;

    public float GetSkillValue()
    {
        return m_fValue;
    }

    public virtual void Apply(float fRate, float fTime,ISkillButton skillbutton,bool isUserSkill, REFERSKILL.VALUE_TYPE type) {
        m_skillbutton = skillbutton;
        // Post-increment of the static counter: the first Apply gets handle 0 and the next gets 1,
        // so no two instances share a handle.
        m_nMyHandle = m_nSkillHandle++;
        m_fValue = fRate;
        m_fTime = fTime;
        m_bIsUserSkill = isUserSkill;
    }
}
