using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using REFERSKILL;

/// <summary>
/// Base of the skill buttons of heroes, gears and the player. It counts the skill's cool time down
/// (CoolTime runs repeatedly until the skill is ready) and uses the skill: each of the skill's two
/// reference rows puts its Skill* effect, with the value and time of the skill level, on the
/// targets the row names.
/// </summary>
public class ISkillButton : MonoBehaviour
{
	const float COOL_TICK = 0.1f;

	public GameObject			m_MasterGO			= null;
	public tk2dTextMesh			m_timeText			= null;
	public bool					m_bReadySkill		= false;
	// Targets given to the next use (a gear passes the monster it struck).
	public List<GameObject>		m_TargetObj			= new List<GameObject>();

	// A zero id marks no skill (the table returns a default row for an unknown id).
	protected SkillTable.SkillDB m_skillDB;
	protected int				m_nSkillID			= 0;
	protected int				m_nSkillCoolTime	= 0;
	// Time the cool time started; moved on by the time spent silenced.
	protected float				dStart				= 0.0f;
	// Start of the current silence, 0 when not silenced.
	protected float				fAccumPause			= 0.0f;
	// Where the button is parked when its owner is gone.
	protected Vector3			vScale				= Vector3.zero;

	bool m_bStarted = false;

	protected virtual void Awake()
	{
		vScale = transform.position;
	}

	protected virtual void Start()
	{
		m_bStarted = true;
		Init();
		if (m_skillDB.m_iID != 0)
			StartCoolTime();
	}

	protected virtual void Init()
	{
	}

	protected virtual void LateUpdate()
	{
		if (m_MasterGO == null)
			CancelInvoke("CoolTime");
	}

	/// <summary>
	/// Binds the button to its owner and skill; the cool time starts once the button has started.
	/// </summary>
	public void SetSkill(GameObject goMaster, int nSkillID)
	{
		m_MasterGO = goMaster;
		m_nSkillID = nSkillID;
		m_skillDB = SkillTable.GetInstance().GetData(nSkillID);
		if (m_bStarted && m_skillDB.m_iID != 0)
			StartCoolTime();
	}

	public virtual int GetSkillLevel()
	{
		return 1;
	}

	/// <summary>
	/// Table cool time, changed by CoolTimechange for each level above 1 (-1 in the table means no
	/// change), at least 1 second.
	/// </summary>
	int CalcCoolTime()
	{
		int nCool = m_skillDB.m_iCollTime;
		if (m_skillDB.m_iCollTimeChange != -1)
			nCool += m_skillDB.m_iCollTimeChange * (Mathf.Max(1, GetSkillLevel()) - 1);
		return Mathf.Max(1, nCool);
	}

	protected void StartCoolTime()
	{
		m_bReadySkill = false;
		m_nSkillCoolTime = CalcCoolTime();
		dStart = Time.time;
		fAccumPause = 0.0f;
		if (m_timeText != null)
		{
			m_timeText.gameObject.SetActive(true);
			m_timeText.text = m_nSkillCoolTime.ToString();
			m_timeText.Commit();
		}
		CancelInvoke("CoolTime");
		InvokeRepeating("CoolTime", COOL_TICK, COOL_TICK);
	}

	protected virtual void CoolTime()
	{
		if ((int)(Time.time - dStart) >= m_nSkillCoolTime)
		{
			m_bReadySkill = true;
			m_TargetObj.Clear();
			CancelInvoke("CoolTime");
		}
	}

	public bool IsCoolTimeRunning()
	{
		return IsInvoking("CoolTime");
	}

	/// <summary>
	/// Silence is a SkillSilence effect on the owner.
	/// </summary>
	public bool IsApplySilence()
	{
		return m_MasterGO != null && m_MasterGO.GetComponent<SkillSilence>() != null;
	}

	/// <summary>
	/// Ends the cool time at once.
	/// </summary>
	public void SkillForceReady()
	{
		CancelInvoke("CoolTime");
		fAccumPause = 0.0f;
		m_bReadySkill = true;
		m_TargetObj.Clear();
		if (m_timeText != null)
			m_timeText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Counts the skills of heroes and gears for the battle log; the player's own skills are
	/// counted where the player picks them.
	/// </summary>
	protected virtual void HookUseSkill()
	{
		if (m_skillDB.m_SkillType != SkillType.USER)
			OperationLog.battleInfo.hero_skill_count++;
	}

	protected virtual void CreateSFX()
	{
		if (m_skillDB.m_iSFX_Caster > 0 && m_MasterGO != null && ObjectMng.GetInstance() != null)
			ObjectMng.GetInstance().CreateSfx(m_skillDB.m_iSFX_Caster, m_MasterGO, false, true, false);
	}

	public IEnumerator UseSkill()
	{
		return UseSkill(0);
	}

	/// <summary>
	/// Uses the ready skill on floor nFloor, or on the owner's floor when nFloor is 0, and starts
	/// the cool time again.
	/// </summary>
	public IEnumerator UseSkill(int nFloor)
	{
		if (!m_bReadySkill || m_MasterGO == null || m_skillDB.m_iID == 0)
			yield break;

		m_bReadySkill = false;
		HookUseSkill();
		CreateSFX();

		Floor floor = (nFloor > 0) ? Floor.GetFloorByStair(nFloor) : GetMasterFloor();
		bool bUser = m_skillDB.m_SkillType == SkillType.USER;
		int nLevel = Mathf.Max(1, GetSkillLevel());
		ApplyRefer(m_skillDB.m_iReferID1, m_skillDB.m_iReferValue1, floor, nLevel, bUser);
		ApplyRefer(m_skillDB.m_iReferID2, m_skillDB.m_iReferValue2, floor, nLevel, bUser);
		m_TargetObj.Clear();

		StartCoolTime();
		yield return null;
	}

	Floor GetMasterFloor()
	{
		if (m_MasterGO.GetComponent<IMover>() != null)
			return m_MasterGO.GetComponent<IMover>().GetFloor();
		if (m_MasterGO.GetComponent<IGear>() != null)
			return m_MasterGO.GetComponent<IGear>().GetFloor();
		return null;
	}

	/// <summary>
	/// Value and time follow the skill table the way its description shows them: the base value
	/// (SkillValue for the player's skills, HeroValue for the others) plus the reference step for
	/// each level above 1, and the time plus Timechange for each level above 1.
	/// </summary>
	void ApplyRefer(int nReferID, int nReferStep, Floor floor, int nLevel, bool bUser)
	{
		if (nReferID == -1)
			return;
		ReferSkill.ReferSkillDB refer = ReferSkill.GetInstance().GetData(nReferID);
		if (refer == null)
			return;

		float fValue = (bUser ? refer.m_iSkillValue : refer.m_iHeroValue) + nReferStep * (nLevel - 1);
		VALUE_TYPE type = bUser ? refer.m_SkillValueType : refer.m_HeroValueType;
		float fTime = m_skillDB.m_fTime;
		if (m_skillDB.m_fTimeChange > 0.0f)
			fTime += m_skillDB.m_fTimeChange * (nLevel - 1);

		foreach (GameObject target in FindTargets(refer.m_iTarget, floor))
		{
			ApplyEffect(target, refer.m_iDest, fValue, fTime, type, bUser);
			if (target.GetComponent<IMover>() != null)
				target.GetComponent<IMover>().AddBuffIcon(nReferID, refer.mTargetBuffSprite, refer.mTargetBuffType, fTime);
			if (m_skillDB.m_iSFX_Target > 0 && ObjectMng.GetInstance() != null)
				ObjectMng.GetInstance().CreateSfx(m_skillDB.m_iSFX_Target, target, false, true, false);
		}

		if (m_MasterGO.GetComponent<IMover>() != null)
			m_MasterGO.GetComponent<IMover>().AddBuffIcon(nReferID, refer.mBuffSprite, refer.mBuffType, fTime);
	}

	/// <summary>
	/// _E targets are the monsters in the floors' enemy lists, _H the heroes placed on them; FLOOR3
	/// takes the floor with its neighbours. ENEMY is the given targets, or else the monsters on the
	/// owner's floor.
	/// </summary>
	List<GameObject> FindTargets(TARGET target, Floor floor)
	{
		List<GameObject> list = new List<GameObject>();
		switch (target)
		{
			case TARGET.SELF:
				list.Add(m_MasterGO);
				break;
			case TARGET.ENEMY:
				foreach (GameObject go in m_TargetObj)
					if (go != null)
						list.Add(go);
				if (list.Count == 0)
					AddFloorUnits(list, floor, true);
				break;
			case TARGET.ALL_HEROS:
				foreach (Floor f in Floor.instances)
					AddFloorUnits(list, f, false);
				break;
			case TARGET.FLOOR1_E:
			case TARGET.FLOOR1_H:
				AddFloorUnits(list, floor, target == TARGET.FLOOR1_E);
				break;
			case TARGET.FLOOR3_E:
			case TARGET.FLOOR3_H:
				if (floor != null)
				{
					for (int i = floor.GetFloorIndex() - 1; i <= floor.GetFloorIndex() + 1; i++)
						AddFloorUnits(list, Floor.GetFloorByStair(i), target == TARGET.FLOOR3_E);
				}
				break;
		}
		return list;
	}

	static void AddFloorUnits(List<GameObject> list, Floor floor, bool bEnemy)
	{
		if (floor == null)
			return;
		if (bEnemy)
		{
			foreach (IMover mover in floor.GetEnemyList())
				if (mover != null && !mover.IsDeath())
					list.Add(mover.gameObject);
		}
		else
		{
			foreach (CHero hero in floor.GetSummonHero())
				if (hero != null && !hero.IsDeath())
					list.Add(hero.gameObject);
		}
	}

	/// <summary>
	/// DAMAGE hits for the value and RATIODAMAGE for that percentage of the target's maximum HP;
	/// every other destination puts its effect on the target.
	/// </summary>
	void ApplyEffect(GameObject target, DEST dest, float fValue, float fTime, VALUE_TYPE type, bool bUser)
	{
		IMover mover = target.GetComponent<IMover>();
		IAttacker attacker = m_MasterGO.GetComponent<IAttacker>();
		if (dest == DEST.DAMAGE || dest == DEST.RATIODAMAGE)
		{
			if (mover == null)
				return;
			float fDamage = (dest == DEST.DAMAGE) ? fValue : mover.GetMaxHP() * fValue * 0.01f;
			StartCoroutine(mover.AddDamage(fDamage, attacker, false, dest == DEST.RATIODAMAGE, true, bUser));
			return;
		}

		SkillBase effect = AddEffect(target, dest);
		if (effect != null)
			effect.Apply(fValue, fTime, this, bUser, type);
	}

	static SkillBase AddEffect(GameObject go, DEST dest)
	{
		switch (dest)
		{
			case DEST.HP:			return go.AddComponent<SkillHP>();
			case DEST.ATKHP:		return go.AddComponent<SkillAtkHp>();
			case DEST.SPEED:		return go.AddComponent<SkillSpeed>();
			case DEST.ATKSPEED:		return go.AddComponent<SkillAtkSpeed>();
			case DEST.ATK:			return go.AddComponent<SkillAttackPower>();
			case DEST.SPELL:		return go.AddComponent<SkillAttackSpell>();
			case DEST.HIT:			return go.AddComponent<SkillHit>();
			case DEST.ATKHIT:		return go.AddComponent<SkillAttackHit>();
			case DEST.CRIT:			return go.AddComponent<SkillCritical>();
			case DEST.DODGE:		return go.AddComponent<SkillDodge>();
			case DEST.DEF:			return go.AddComponent<SkillDefence>();
			case DEST.SPELLDEF:		return go.AddComponent<SkillDefenceSpell>();
			case DEST.DEFGEAR:		return go.AddComponent<SkillDefenceGear>();
			case DEST.DEFHERO:		return go.AddComponent<SkillDefenceHero>();
			case DEST.DEFTYPE:		return go.AddComponent<SkillDefType>();
			case DEST.STATUS:		return go.AddComponent<SkillStatusChange>();
			case DEST.DOT:			return go.AddComponent<SkillDotDamage>();
			case DEST.STUN:			return go.AddComponent<SkillStun>();
			case DEST.STUNHIT:		return go.AddComponent<SkillStunHit>();
			case DEST.ICEWALL:		return go.AddComponent<SkillIceWall>();
			case DEST.SILENCE:		return go.AddComponent<SkillSilence>();
			case DEST.SHIELD:		return go.AddComponent<SkillShiled>();
			case DEST.RETURN:		return go.AddComponent<SkillReturn>();
			case DEST.RAMPAGE:		return go.AddComponent<SkillRampage>();
			case DEST.TRANSFORM:	return go.AddComponent<SkillTransform>();
			case DEST.WIDEN:		return go.AddComponent<SkillWiden>();
		}
		return null;
	}
}
