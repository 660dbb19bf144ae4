/*
 * Gear that runs the base completion steps and then calls CreateSkillButton, which returns early
 * when m_skillButton is already set; its attack, per-frame update and level creation are
 * overridden with empty bodies.
 */
using Assets.Scripts;
using UnityEngine;

public class G_GuardianSummon : IGear
{
    public override void StartAttackInvoke()
    {
        base.StartAttackInvoke();
    }

    public override void SetCompleted()
    {
        base.SetCompleted();
        CreateSkillButton();
    }

    public override void SetCompleteGear()
    {
        base.SetCompleteGear();
        CreateSkillButton();
    }

    void CreateSkillButton()
    {
        if (m_skillButton)
            return;
    }

    public override void onAttack()
    {
    }

    /// <summary>
    /// The empty override keeps the base Update from running for this gear.
    /// </summary>
    protected override void Update()
    {
        
    }

    /// <summary>
    /// Empty override: no level object is built by the base logic.
    /// </summary>
    protected override void CreateLevel(int level)
    {
        
    }
}
