/*
 * Drives the user skill button. A tap toggles the range picker, throttled to once every 3 seconds.
 * After the skill is used, the button stays disabled while CoolTime counts down the seconds and
 * shrinks the cooldown image. The countdown pauses while silence applies, and both cooldown and
 * targets are dropped once the master object is gone or dead.
 */
using UnityEngine;
using System.Collections;

public class UserSkillButton : ISkillButton {


    bool bShowRange=false;
    UISprite m_sprite;
    GameObject m_select;
    UIFilledSprite m_CoolTimeImage;
    float m_LastTime;

    /// <summary>
    /// Caches the child widgets Background, Select and CoolTime after base setup; the Select
    /// highlight starts hidden.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_sprite = this.transform.FindChild("Background").GetComponent<UISprite>();
        m_select = this.transform.FindChild("Select").gameObject;
        m_select.SetActive(false);
        m_CoolTimeImage = this.transform.FindChild("CoolTime").GetComponent<UIFilledSprite>();
    }

    public void Enable(bool bFlag)
    {
        m_sprite.enabled = bFlag;
        m_select.SetActive(bFlag);
    }

    public void ResetShow()
    {
        bShowRange = false;
        m_select.SetActive(false);
    }

    public void ShowRange()
    {
        // 如果技能表正開啟，不可做任何技能表示範圍的事情
        if (UIMng.SELF.IsShowSkillInfo())
            return;

        // 如果君主死了，也不可以施放技能
        if (CBaseTree.g_BaseTree == null)
            return;
        if (CBaseTree.g_BaseTree.GetComponent<IMover>().IsDeath())
            return;

        // 有Cooldown，不回應
        float current = Time.time;
        // For example, an accepted press at 10.0s blocks presses until 13.0s. Because m_LastTime
        // starts at 0, presses are also ignored during the first 3 seconds of game time.
        if ((current - m_LastTime) < 3.0f)
            return;
        m_LastTime = current;

        #region Log記錄
        // Counts every accepted press, including one that closes the range.
        Assets.Scripts.OperationLog.battleInfo.player_skill_count++;
        #endregion

        // Each accepted press flips the state: opening calls InitRange(1, this), closing hides the
        // range, and the Select highlight follows.
        bShowRange = !bShowRange;
        if (bShowRange)
        {
            UIMng.SELF.UserSkillRangeUI.InitRange(1, this);
        }
        else
        {
            UIMng.SELF.UserSkillRangeUI.ShowRange(false);
        }
        m_select.SetActive(bShowRange);

        UIMng.SELF.UserSkillRangeUI.OnUserSkill();
    }

	// Use this for initialization
	protected override void Start () {
        
        m_CoolTimeImage.fillAmount = 0;

        base.Start();

        // 根據是攻城還是守城，設定拖曳的對象
        if(SceneMng.ScrollCamera)
            GetComponent<UIDragCamera>().draggableCamera = SceneMng.ScrollCamera.GetComponent<UIDraggableCamera>();
        
        // The range label is set only for the three target groups below; any other target leaves
        // the label shown with its existing text.
        ReferSkill.ReferSkillDB _referSkillDB = ReferSkill.GetInstance().GetData(m_skillDB.m_iReferID1);
        if (_referSkillDB != null) {
            transform.FindChild("Range").gameObject.SetActive(true);
            if (_referSkillDB.m_iTarget == REFERSKILL.TARGET.ALL_HEROS)
                transform.FindChild("Range").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2101);
            else if (_referSkillDB.m_iTarget == REFERSKILL.TARGET.FLOOR1_E || _referSkillDB.m_iTarget == REFERSKILL.TARGET.FLOOR1_H)
                transform.FindChild("Range").GetComponent<UILabel>().text = "1f";
            else if (_referSkillDB.m_iTarget == REFERSKILL.TARGET.FLOOR3_E || _referSkillDB.m_iTarget == REFERSKILL.TARGET.FLOOR3_H)
                transform.FindChild("Range").GetComponent<UILabel>().text=StringMng.GetInstance().Get(2099);
        }
        transform.FindChild("LevelImage").GetComponent<UISprite>().spriteName = StringMng.GetInstance().SumString("skill", GetSkillLevel());
	}

    /// <summary>
    /// Both the current and the maximum level are read from the CHero on m_MasterGO.
    /// </summary>
    public override int GetSkillLevel()
    {
        return m_MasterGO.GetComponent<CHero>().GetUserSkillLevel();
    }

    public int GetMaxSkillLevel() {
        return m_MasterGO.GetComponent<CHero>().GetHeroData().m_HeroXML.iSkillMaxLv;
    }

    protected override void CoolTime()
    {
        if (m_MasterGO == null)
        {
            CancelInvoke("CoolTime");
            return;
        }

        float fTime = Time.time - dStart;
        // While silenced, the clock pauses. fAccumPause records when the pause began, and 0 means
        // not paused. When silence ends, dStart moves forward by the paused time: with dStart 10
        // and silence from 15 to 18, dStart becomes 13, so the elapsed time at 20 is 7.
        if (IsApplySilence())
        {
            if (fAccumPause == 0)
                fAccumPause = Time.time;

            return;
        }
        else
        {
            if (fAccumPause != 0)
                dStart += Time.time - fAccumPause;

            fAccumPause = 0;
        }

        fTime = Time.time - dStart;
        // Remaining whole seconds, clamped at 0: a 10s cooldown with 3.6s elapsed shows 7.
        int offset = m_nSkillCoolTime - (int)fTime;
        if (offset < 0)
            offset = 0;

        m_timeText.text = offset.ToString();
        m_timeText.Commit();

        // Cooldown Image
        if(m_nSkillCoolTime != 0)
            m_CoolTimeImage.fillAmount = (m_nSkillCoolTime - fTime) / m_nSkillCoolTime;
        else
            m_CoolTimeImage.fillAmount = 0;

        // The fill above shrinks from 1 to 0; for example, 4s into a 10s cooldown gives 0.6. The
        // skill becomes ready only once whole seconds reach the cooldown, so at 9.9s of 10 it is
        // still cooling.
        if ((int)fTime >= m_nSkillCoolTime) {
            m_CoolTimeImage.fillAmount = 0;
            m_bReadySkill = true;
            m_TargetObj.Clear();

            m_timeText.gameObject.SetActive(false);			
            CancelInvoke("CoolTime");
            gameObject.GetComponent<UIButton>().isEnabled = true;
        }
    }

    /// <summary>
    /// Waits fShowTime seconds, then starts UseSkill(0) as a coroutine.
    /// </summary>
    System.Collections.IEnumerator AutoUseSkill(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);
        StartCoroutine(UseSkill(0));

    }

    protected override void HookUseSkill()
    {
        base.HookUseSkill();

        // The button stays disabled until CoolTime finishes and re-enables it.
        GetComponent<UIButton>().isEnabled = false;

        // Particular skill IDs add feedback: the first also shakes the camera if one exists, and
        // each plays its own sound. Other IDs add nothing.
        if (m_nSkillID == 110105)
        {
            // 鏡頭震動
            if(SceneMng.ScrollCamera)
                Util.GetInstance().ShakePosition(SceneMng.ScrollCamera.gameObject, 0.0f, 0.03f, 1.0f);

            SoundMng.GetInstance().PlaySound("thunder_hit");
        }
        else if (m_nSkillID == 110106)
        {
            SoundMng.GetInstance().PlaySound("dragon_fire");
        }
        else if (m_nSkillID == 110107)
        {
            SoundMng.GetInstance().PlaySound("inspiration");
        }
        else if (m_nSkillID == 110108)
        {
            SoundMng.GetInstance().PlaySound("princess_gift");
        }
    }

    /// <summary>
    /// While the master is missing, has no IMover or is dead, every frame stops the cooldown ticks
    /// and clears pending targets.
    /// </summary>
    protected override void LateUpdate()
    {
        //UI update 會高於 object 的 delete
        if (m_MasterGO == null || m_MasterGO.GetComponent<IMover>() == null || m_MasterGO.GetComponent<IMover>().IsDeath())
        {
            CancelInvoke("CoolTime");
            m_TargetObj.Clear();
            return;
        }
    }


}
