/*
 * Area gear that seals enemies overlapping its footprint. onAttack plays Attack only when the
 * floor has enemies; OnHitPoint clears targets, zeroes the count and starts FindEnemy, which waits
 * for the scan that places a hidden bomb on each qualifying enemy, then plays effect 80008 and the
 * seal sound once if anything was hit.
 */
using System.Collections;
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;

public class G_Sealstone : IGear
{
    /// <summary>
    /// Targets hit in the current scan; FindEnemy reads it only after the scan completes.
    /// </summary>
    int nLiveTargetCount = 0;

    public override void onAttack()
    {
		if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !GuardMng.RunningPack())
			return;

        List<IMover> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();
        if (enemyList.Count > 0)
        {
            this.PlayAnimation("Attack");
        }
    }

    IEnumerator FindEnemy()
    {
        // Started by name so StopCoroutine with the same name can end the scan early.
        yield return StartCoroutine("StartFindEnemy");
        // Example: three enemies hit give a count of 3, so the effect and sound play once, not
        // three times.
        if (nLiveTargetCount > 0)
        {
            ObjectMng.GetInstance().CreateSfx(80008, this.gameObject, true, true, false);
            SoundMng.GetInstance().PlaySound("sealstone_attack", myTransform.position);
        }
    }

    IEnumerator StartFindEnemy()
    {
        // Half the box collider width serves as the gear's sphere radius.
        float fRadius = base.GetBoxCollider().x * 0.5f;

        List<IMover> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();

        // A single critical roll applies to every bomb of this trigger.
        bool bCritical = Util.GetInstance().DoHaveChance(GetGearCriticalRate());

        float fPower = GetGearPower();

        for (int i = 0; i < enemyList.Count; ++i)
        {
            IMover enemyMover = enemyList[i];
            if (enemyMover == null)
                continue;
            if (enemyMover.IsDeath())
                continue;

            // Only enemies standing on this gear's floor count.
            if (enemyMover.GetFloor() != GetFloor())
                continue;

            // The enemy's radius is half its collider width on the x axis.
            float fEnemyRadius = enemyMover.GetComponent<BoxCollider>().bounds.size.x * 0.5f;
            if (Util.GetInstance().SphereIntersection(myTransform.position, enemyMover.transform.position, fRadius, fEnemyRadius))
            {
                // The tag must mark the mover as attackable by gears.
                if (IMover.IsAttackType(enemyMover.tag, OType.MoverType.GEAR))
                {
                    nLiveTargetCount++;
                    GameObject bombObject = ObjectMng.GetInstance().AddBomb(m_currentFloor.GetComponent<Floor>(), enemyMover);
                    CBomb bomb = bombObject.GetComponent<CBomb>();
                    bomb.SetDestroyTime(0);
                    // The bomb is scaled to zero so it is not seen; it carries the gear's power.
                    bomb.transform.localScale = Vector3.zero;
                    bomb.SetAttackPower(fPower);
                    // Bombs get no effect index; the single effect comes from FindEnemy.
                    bomb.SetSFXIndex(-1, this.gameObject, bCritical);
                    DoUseSkill(enemyMover);
                    // Yields one frame per hit target.
                    yield return null;
                }
            }
        }
    }

    public override void OnHitPoint()
    {
        m_TargetObj.Clear();
        // Must be zeroed before scanning, or hits from an earlier trigger would enable the effect.
        nLiveTargetCount = 0;
        StartCoroutine(FindEnemy());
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
