/*
 * Trap gear that hits enemies overlapping its footprint with invisible bombs, like the other area
 * gears, but with its effect index and sound set per instance. onAttack plays Attack only when the
 * floor has enemies; OnHitPoint resets the count and starts FindEnemy, which waits for the scan
 * and plays the effect and sound only if at least one target was hit.
 */
using System.Collections;
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;

public class G_Jellytrap : IGear {

    /// <summary>
    /// Number of targets hit by the current scan, read by FindEnemy once the scan ends.
    /// </summary>
    int nLiveTargetCount = 0;
    /// <summary>
    /// Sound played after a successful scan; an empty string skips it.
    /// </summary>
    public string m_SoundName;
    /// <summary>
    /// Effect index played after a successful scan; -1 skips it.
    /// </summary>
    public int m_SfxIndex = -1;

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
        // Waiting on the scan ensures nLiveTargetCount is final before it is checked.
        yield return StartCoroutine("StartFindEnemy");
        if (nLiveTargetCount > 0)
        {
            if (m_SfxIndex != -1)
            {
                ObjectMng.GetInstance().CreateSfx(m_SfxIndex, this.gameObject, true, true, false);
            }
            if (!m_SoundName.Equals(string.Empty))
            {
                SoundMng.GetInstance().PlaySound(m_SoundName, myTransform.position);
            }
        }
    }

    IEnumerator StartFindEnemy()
    {
        // Reach is half the box collider width, used as a sphere radius.
        float fRadius = base.GetBoxCollider().x * 0.5f;

        List<IMover> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();

        // One critical roll per trigger, shared by all bombs of this scan.
        bool bCritical = Util.GetInstance().DoHaveChance(GetGearCriticalRate());

        float fPower = GetGearPower();

        for (int i = 0; i < enemyList.Count; ++i)
        {
            IMover enemyMover = enemyList[i];
            if (enemyMover == null)
                continue;

            if (enemyMover == false || enemyMover.IsDeath())
                continue;

            // Enemies on another floor are ignored.
            if (enemyMover.GetFloor() != GetFloor())
                continue;


            float fEnemyRadius = enemyMover.GetComponent<BoxCollider>().bounds.size.x * 0.5f;
            // Overlap test between this gear's sphere and the enemy's, whose radius is half its
            // collider width.
            if (Util.GetInstance().SphereIntersection(myTransform.position, enemyMover.transform.position, fRadius, fEnemyRadius))
            {
                // Only movers whose tag gears may attack are hit.
                if (IMover.IsAttackType(enemyMover.tag, OType.MoverType.GEAR))
                {
                    nLiveTargetCount++;
                    GameObject bombObject = ObjectMng.GetInstance().AddBomb(m_currentFloor.GetComponent<Floor>(), enemyMover);
                    CBomb bomb = bombObject.GetComponent<CBomb>();
                    bomb.SetDestroyTime(0);
                    // Zero scale hides the bomb, leaving it only as a carrier of power and
                    // critical flag.
                    bomb.transform.localScale = Vector3.zero;
                    bomb.SetAttackPower(fPower);
                    // No per-bomb effect index is given; the trap's visible effect is played once
                    // by FindEnemy after the scan.
                    bomb.SetSFXIndex(-1, this.gameObject, bCritical);
                    DoUseSkill(enemyMover);
                    // One target per frame, so a large crowd is processed over several frames.
                    yield return null;
                }

                
            }
        }
    }

    public override void OnHitPoint()
    {
        m_TargetObj.Clear();
        // Reset before the scan so a trigger with no hits plays no effect or sound.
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
