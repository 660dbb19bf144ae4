/*
 * Drives a hero's skill button, which is kept disabled throughout. CoolTime is called by name,
 * since it cancels itself with CancelInvoke. It counts the cooldown down in a sibling text, pauses
 * while silence applies, and when ready fires the skill itself if the hero is attacking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DockSkillButton : ISkillButton
{
    protected override void Start()
    {
        base.Start();

        GetComponent<UIButton>().isEnabled = false;
    }

    protected override void Init()
    {
	// The countdown text is a sibling named TimeText under the parent and starts hidden.
	m_timeText = transform.parent.FindChild ( "TimeText" ).GetComponent<tk2dTextMesh>();
	m_timeText.gameObject.SetActive ( false );
    }

    public override int GetSkillLevel()
    {
        return m_MasterGO.GetComponent<CHero>().GetSkillLevel();
    }

    void OnUseSkill()
    {
        StartCoroutine(UseSkill());
    }

    protected override void CoolTime()
    {
        if (!gameObject.activeSelf || m_timeText == null)
            return;

        if (m_MasterGO == null)
        {
            CancelInvoke("CoolTime");
            return;
        }

        float fTime = Time.time - dStart;

        // fAccumPause holds the time silence began, with 0 meaning not paused. On resume dStart
        // moves later by the paused span: silenced from 10s to 14s shifts it 4s, so the pause does
        // not count.
        if (IsApplySilence())
        {
            if (fAccumPause == 0.0f)
                fAccumPause = Time.time;
            return;
        }
        else
        {
            if(fAccumPause != 0.0f)
            {
                dStart += Time.time - fAccumPause;
            }
            fAccumPause = 0.0f;
        }

        fTime = Time.time - dStart;

        // Whole seconds left: cooldown 10 and 3.7s elapsed gives 10 - 3 = 7.
        int nTime = m_nSkillCoolTime - (int)fTime;

        m_timeText.text = nTime.ToString();
        m_timeText.Commit();

        if ((int)fTime >= m_nSkillCoolTime)
        {
            m_bReadySkill = true;
            m_TargetObj.Clear();

            m_timeText.text = "0";
            m_timeText.Commit();

            m_timeText.gameObject.SetActive(false);

            GetComponent<UIButton>().isEnabled = false;

            // If the hero is not attacking, the invoke is not cancelled, so this ready branch
            // repeats on every later call.
            if (m_MasterGO.GetComponent<IMover>().IsAttack())
            {
                CancelInvoke("CoolTime");
                StartCoroutine(AutoUseSkill(m_skillDB.m_fInvokeType));
            }
        }
    }


    IEnumerator AutoUseSkill(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);
        StartCoroutine(UseSkill());
    }

    protected override void CreateSFX()
    {
        GameObject master = m_MasterGO;
        if (master == null) return;

        SoundMng.GetInstance().PlaySound("hero_skill", master.transform.position);

        if (m_MasterGO.GetComponent<IMover>())
        {
            //hero skill
            HeroData data = m_MasterGO.GetComponent<IMover>().GetHeroData();
        }
        else if (m_MasterGO.GetComponent<IGear>())
        {
            //gear skill
            ObjectMng.GetInstance().CreateSfx(80039, master.gameObject, false, true, false);
        }
    }

    protected override void HookUseSkill()
    {
        base.HookUseSkill();

        GetComponent<UIButton>().isEnabled = false;

        m_timeText.gameObject.SetActive(false);
    }

    /// <summary>
    /// The empty override keeps the base LateUpdate from running for this button.
    /// </summary>
    protected override void LateUpdate()
    {

    }
}
