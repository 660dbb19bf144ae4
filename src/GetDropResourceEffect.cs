/*
 * Moves a dropped resource toward a destination at rising speed. Once it arrives, it waits one
 * second, credits its value to the battle top panel, and returns itself to the pool. SetPos sets
 * the type, value and path. While the result panel is showing, the effect is despawned at once and
 * credits nothing.
 */
using System.Collections;

using UnityEngine;

public class GetDropResourceEffect : MonoBehaviour
{
    int m_nType;
    int m_nValue;
    Vector3 m_vDestPos = Vector3.zero;
    /// <summary>
    /// Speed starts at 0.5 units per second and the added amount grows by 0.0005 each frame, so
    /// after three frames speed is 0.5 + 0.0005 + 0.001 + 0.0015 = 0.503.
    /// </summary>
    float m_speed = 0.5f;
    float m_Acc = 0.0f;

    // Use this for initialization
    void Start()
    {
    }

    public void SetPos(Vector3 vStart, Vector3 vDest, int nType, int nValue)
    {
        m_nType = nType;
        m_nValue = nValue;

        m_speed = 0.5f;
        m_Acc = 0.0f;

        // Both ends get the same fixed z, so the move stays in one plane and the exact position
        // check in Update can match.
        vStart.z = -0.038f;
        vDest.z = -0.038f;

		transform.position = vStart;
        m_vDestPos = vDest;
    }

    IEnumerator DelayDestroy(float fTime)
    {
        yield return new WaitForSeconds(fTime);

        // Type 0 adds gold, 1 adds food, and any other value adds cards.
        if (m_nType == 0)
        {
            PanelBattleTop.GetInstance().AddGold(m_nValue);
        }
        else if (m_nType == 1)
        {
            PanelBattleTop.GetInstance().AddFood(m_nValue);
        }
        else
        {
            PanelBattleTop.GetInstance().AddCard(m_nValue);
        }

        ObjectMng.PoolDespawn(transform);
    }

    void Update()
    {
        GameObject goResult = UIMng.SELF.PanelResultObject;
        if (goResult != null && goResult.GetComponent<PanelResultEx>().m_bShowResult)
        {
            ObjectMng.PoolDespawn(transform);
            return;
        }

        // Until SetPos runs, the destination is Vector3.zero and the effect does not move.
        if (m_vDestPos != Vector3.zero)
        {
            m_Acc += 0.0005f;
            m_speed += m_Acc;

			transform.position =  Vector3.MoveTowards( transform.position, m_vDestPos, m_speed * Time.deltaTime );
        }

        if (transform.position == m_vDestPos)
        {
            StartCoroutine("DelayDestroy", 1f);
        }
    }
}
