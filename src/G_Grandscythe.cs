/*
 * Melee gear that hits enemies overlapping its own footprint. onAttack plays the Attack animation
 * only when the floor has enemies; OnHitPoint plays the swing sound and effect, resets the hit
 * counter and starts FindEnemy, which runs the scan that drops an invisible bomb carrying the
 * gear's power onto each qualifying enemy, one per frame.
 */
using System.Collections;
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;

public class G_Grandscythe : IGear {
    /// <summary>
    /// Counts enemies hit in the current swing; reset to 0 by OnHitPoint before each scan.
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
        // Started by name, so StopCoroutine("StartFindEnemy") can halt a scan in progress.
        yield return StartCoroutine("StartFindEnemy");
    }

    IEnumerator StartFindEnemy()
    {
        // The gear's reach is half its box collider width, treated as a sphere radius.
        float fRadius = base.GetBoxCollider().x * 0.5f;

        List<IMover> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();

        // The critical roll is made once per swing and shared by every target hit.
        bool bCritical = Util.GetInstance().DoHaveChance(GetGearCriticalRate());

        float fPower = GetGearPower();

        for (int i=0; i < enemyList.Count; ++i)
        {
            IMover enemyObject = enemyList[i];
            if (enemyObject == null)
                continue;
            // Fetches the IMover on the same GameObject as the list entry.
            IMover enemyMover = enemyObject.GetComponent<IMover>();
            if (enemyMover.IsDeath())
                continue;

            // Enemies on another floor are skipped even if present in this floor's list.
            if (enemyMover.GetFloor() != GetFloor())
                continue;

            float fEnemyRadius = enemyObject.GetComponent<BoxCollider>().bounds.size.x * 0.5f;
            // Hits when the two spheres, centred on each object's position with half their
            // collider widths as radii, overlap.
            if (Util.GetInstance().SphereIntersection(myTransform.position, enemyObject.transform.position, fRadius, fEnemyRadius))
            {
                // Only movers that gears may attack, by tag, receive a bomb.
                if (IMover.IsAttackType(enemyObject.tag, OType.MoverType.GEAR))
                {
                    nLiveTargetCount++;
                    GameObject bombObject = ObjectMng.GetInstance().AddBomb(m_currentFloor.GetComponent<Floor>(), enemyMover);
                    CBomb bomb = bombObject.GetComponent<CBomb>();
                    bomb.SetSFXIndex(24004, this.gameObject, bCritical);
                    bomb.SetDestroyTime(0);
                    // Zero scale hides the bomb while it still carries the power, critical flag
                    // and effect index.
                    bomb.transform.localScale = Vector3.zero;
                    bomb.SetAttackPower(fPower);
                    DoUseSkill(enemyObject);

                    // Yielding after each hit spreads bomb creation over frames, one target per
                    // frame.
                    yield return null;
                }
            }
        }
    }

    public override void OnHitPoint()
    {
        m_TargetObj.Clear();
        // The hit sound plays only if the model is on screen; the effect below is always created.
        if(model.renderer.isVisible)
            SoundMng.GetInstance().PlaySound("cythe_hit",myTransform.position);

        ObjectMng.GetInstance().CreateSfx(80009, myTransform.position);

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
