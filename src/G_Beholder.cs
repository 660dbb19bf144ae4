/*
 * Tower-style gear that attacks every enemy on its floor at once. onAttack only plays the Attack
 * animation in attack games or while a guard pack runs; OnHitPoint then applies damage, skills and
 * a laser to each living, active enemy, and plays a shared effect and sound once.
 */
using System.Collections;
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;

public class G_Beholder : IGear
{
    public override void onAttack()
    {
        // Outside these modes the gear stays idle and OnHitPoint is not reached through this
        // animation.
        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !GuardMng.RunningPack())
            return;

        this.PlayAnimation("Attack");
    }


    public override void OnHitPoint()
    {
        // No range check: the whole floor enemy list is the target set.
        List<IMover> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();

        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i] == null)
                continue;

            IMover target = enemyList[i];
            if (target.IsDeath())
                continue;

            if (target.IsTurnOff())
                continue;

            DoUseSkill(target);

            // Damage is started through a coroutine so each target's AddDamage runs as its own
            // coroutine on this gear.
            StartCoroutine(AddDamageCo(target, GetGearPower(), this.gameObject, false, false));

            GameObject laserObject = ObjectMng.GetInstance().CreateLaser();
            Laser laser = laserObject.GetComponent<Laser>();
            laser.SetObject(0.5f, this.gameObject, target.gameObject);
        }

        // Effect and sound depend on the list size, so they play even when every entry was skipped
        // as dead, null or turned off.
        if (enemyList.Count > 0)
        {
            ObjectMng.GetInstance().CreateSfx(80004, GetShootPos());
            SoundMng.GetInstance().PlaySound("eob_attack", myTransform.position);
        }

        // Targets collected elsewhere are dropped after each hit.
        m_TargetObj.Clear();
    }

    /// <summary>
    /// Wraps AddDamage so it is started from this gear, then ends after one frame.
    /// </summary>
    IEnumerator AddDamageCo(IMover mover, float fDamage, GameObject go, bool bCritical, bool bIgnoreDefence)
    {
        StartCoroutine(mover.AddDamage(fDamage, go.GetComponent<IAttacker>(), bCritical, bIgnoreDefence));
        yield return null;
    }

    protected override void OnTriggerStay(Collider collider)
    {
    }

    protected override void OnTriggerEnter(Collider collider)
    {
    }

    protected override void OnTriggerExit(Collider collider)
    {
    }
}
