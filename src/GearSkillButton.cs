/*
 * Skill button that floats above a gear and counts its cooldown down in text. When ready it fires
 * itself in attack mode, or becomes clickable otherwise. If the gear is missing or dead, it stops
 * the cooldown and moves to vScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GearSkillButton : ISkillButton
{
    protected override void Start()
    {
        base.Start();
        GetComponent<UIButton>().isEnabled = false;

        // Lets a drag that starts on this button scroll the scene camera when one exists.
        if (SceneMng.ScrollCamera)
            GetComponent<UIDragCamera>().draggableCamera = SceneMng.ScrollCamera.GetComponent<UIDraggableCamera>();
    }

    public override int GetSkillLevel()
    {
        if (m_MasterGO == null)
            return 0;

        return m_MasterGO.GetComponent<IGear>().GetLevel();
    }

    protected override void CoolTime()
    {
        float fTime = Time.time - dStart;
        int nTime = m_nSkillCoolTime - (int)fTime;

        m_timeText.text = nTime.ToString();
        m_timeText.Commit();

        // Unlike the hero button, the repeating call is always cancelled once ready.
        if ((int)fTime >= m_nSkillCoolTime)
        {
            m_bReadySkill = true;
            CancelInvoke("CoolTime");
            m_TargetObj.Clear();

            m_timeText.gameObject.SetActive(false);

            if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            {
                GetComponent<UIButton>().isEnabled = false;

                StartCoroutine(UseSkill());
            }
            else
            {
                GetComponent<UIButton>().isEnabled = true;
            }
        }
    }

    void UpdatePos()
    {
        if (m_MasterGO == null)
            return;

        Vector3 vMasterPos = m_MasterGO.transform.position;

        float fModelBoundY = 0.0f;
        fModelBoundY = m_MasterGO.GetComponent<IGear>().GetModelBoundY();
        // Sits 10% above the model bound: a bound of 2.0 puts the button 2.2 above the gear's
        // origin.
        fModelBoundY *= 1.10f;
        vMasterPos.y += fModelBoundY;

        transform.position = vMasterPos;
    }

    IEnumerator AutoUseSkill(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);
        StartCoroutine(UseSkill());
    }

    protected override void HookUseSkill()
    {
        base.HookUseSkill();

        GetComponent<UIButton>().isEnabled = false;
    }

    protected override void LateUpdate()
    {
        if (m_MasterGO == null || m_MasterGO.GetComponent<IGear>().IsDeath())
        {
            CancelInvoke("CoolTime");
            m_TargetObj.Clear();
            transform.position = vScale;
            return;
        }

        // Position is refreshed only every 30th frame, so the button can lag a moving gear by up
        // to 29 frames.
        if (Time.frameCount % 30 == 0)
        {
            UpdatePos();
        }
    }
}
