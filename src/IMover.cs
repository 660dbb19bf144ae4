using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;

/// <summary>
/// Base of every unit that walks the floors (heroes, monsters, militia, the base tree): movement
/// along its floor, the target it fights and the attack beat, HP and damage, the buff rates that
/// the Skill* effects add and remove by their handle, and death with the reward it drops.
/// </summary>
public class IMover : IAttacker
{
	// Hero-side units carry TAG_HERO, monsters TAG_MONSTER (see IsAttackType).
	public const string TAG_HERO		= "Hero";
	public const string TAG_MONSTER		= "Monster";

	/// <summary>
	/// Defence d lets 100 / (100 + d) of a hit through: 100 damage against defence 25 deals 80. A
	/// critical hit deals CRITICAL_FACTOR times that.
	/// </summary>
	public const float DEFENCE_BASE		= 100.0f;
	public const float CRITICAL_FACTOR	= 1.5f;
	// A dead unit stays this long for its death animation, then is switched off (not destroyed,
	// the wave spawner still counts it).
	public const float DEATH_TIME		= 1.0f;
	const float SHAKE_TIME				= 0.15f;
	const float SHAKE_SIZE				= 0.01f;

	public static Color MonsterHPColor	= Color.red;
	public static Color HeroHPColor		= new Color(0.0f, 1.0f, 0.0f, 1.0f);
	static System.Random s_Random		= new System.Random();

	public OType.MoverType	m_type				= OType.MoverType.HERO;
	public float			m_HP				= 100.0f;
	public float			m_MaxHP				= 100.0f;
	// Seconds between two attacks at normal attack speed.
	public float			m_fAttackInterval	= 1.0f;

	protected int			m_nLevel			= 1;
	protected Floor			m_currentFloor		= null;
	protected float			m_fX				= 0.0f;
	protected float			m_fZ				= 0.0f;
	protected float			m_fHoldX			= 0.0f;
	protected Vector3		m_vDelta			= Vector3.zero;
	protected Vector3		m_shakePos			= Vector3.zero;
	protected Action.ActionType m_ActionType	= Action.ActionType.ACTION_MOVE_STOP;
	protected GameObject	m_TargetObj			= null;
	protected GameObject	m_HpBar				= null;
	protected Transform		myTransform			= null;
	protected BoxCollider	boxCollider			= null;
	protected Color			DefaultMaterialColor = Color.white;
	protected HOLD_POS		m_HoldPos;
	protected bool			m_bFloorBatchHeros	= false;

	// Stats before buffs, from SetMoverData or the hero data.
	protected int			m_nMoverID			= 0;
	protected MoverTable.MoverDB m_MoverDB;
	protected HeroData		m_HeroData			= null;
	protected float			m_fAttackPower		= 0.0f;
	protected float			m_fSpellPower		= 0.0f;
	protected float			m_fDefence			= 0.0f;
	protected float			m_fSpellDefence		= 0.0f;
	protected float			m_fSpeed			= 0.0f;
	protected float			m_fHitRate			= 0.0f;
	protected float			m_fDodgeRate		= 0.0f;
	protected float			m_fCriticalRate		= 0.0f;
	protected HeroMng.HERO_DMG_TYPE m_DamageType;

	bool					m_bDeath			= false;
	bool					m_bForceDie			= false;
	bool					m_bAttackLoop		= false;
	bool					m_bFaceLeft			= false;
	float					m_fShakeTime		= 0.0f;
	Animation				m_Animation			= null;
	DropMng.Generate.CardData m_DropCard		= null;
	// Monsters that hold this unit in a fight (CMonster caps how many may).
	List<GameObject>		m_HoldTargets		= new List<GameObject>();

	/// <summary>
	/// Buff rates, one table per stat, keyed by the handle of the Skill* effect that added the
	/// entry so that its removal takes back exactly that entry. Speed, attack speed, the powers and
	/// the defences are scaled by (100 + rate) percent for each entry, never below 0, so a stun of
	/// -100 stops a unit whatever else it has; hit, critical and dodge add their rates in
	/// percentage points.
	/// </summary>
	enum RATE { SPEED, ATKSPEED, ATTACKPOWER, SPELLPOWER, DEFENCE, SPELLDEFENCE, HIT, CRITICAL, DODGE, COUNT }
	Dictionary<int, float>[] m_Rates;

	#region life cycle
	protected virtual void Awake()
	{
		myTransform = transform;
		boxCollider = GetComponent<BoxCollider>();
		m_Animation = GetComponentInChildren<Animation>();
		m_fZ = myTransform.position.z;
	}

	protected virtual void Start()
	{
		PlayActionAnimation();
	}
	#endregion

	#region data
	public virtual bool IsHero()
	{
		return true;
	}

	public override IAttacker.AttackerKind GetAttackerKind()
	{
		return IAttacker.AttackerKind.Hero;
	}

	public override bool IsSpellAttack()
	{
		return m_DamageType != HeroMng.HERO_DMG_TYPE.Physical && m_DamageType != HeroMng.HERO_DMG_TYPE.None;
	}

	/// <summary>
	/// Stats of a table unit: each of HP, attack and defence grows by its per-level step for every
	/// level above 1 of its own level argument.
	/// </summary>
	public void SetMoverData(int nID, int nLevel, MoverTable.MoverDB db, int nHpLv, int nAttackLv, int nDefenseLv)
	{
		m_nMoverID		= nID;
		m_nLevel		= nLevel;
		m_MoverDB		= db;

		m_MaxHP			= db.m_fHP + db.m_fHpLvUP * (nHpLv - 1);
		m_HP			= m_MaxHP;
		m_fAttackPower	= db.m_fAttackPower + db.m_fAttackLvUP * (nAttackLv - 1);
		m_fDefence		= db.m_fDefensePower + db.m_fDefenseLvUP * (nDefenseLv - 1);
		m_fSpellPower	= db.m_fSpellPower;
		m_fSpellDefence	= db.m_fSpellDefense;
		m_fSpeed		= db.m_fSpeed;
		m_fHitRate		= db.m_fHitRate;
		m_fDodgeRate	= db.m_fDodgeRate;
		m_fCriticalRate	= db.m_fCriticalrating;
		m_DamageType	= db.m_AttackType;

		if (db.m_fScale > 0.0f)
		{
			myTransform.localScale = new Vector3(m_bFaceLeft ? -db.m_fScale : db.m_fScale, db.m_fScale, db.m_fScale);
		}
	}

	public int GetMoverID()
	{
		return m_nMoverID;
	}

	public int GetLevel()
	{
		return m_nLevel;
	}

	public HeroMng.HERO_TYPE GetMoverType()
	{
		if (m_HeroData != null)
			return m_HeroData.m_HeroXML.Hero_Type;
		return m_MoverDB.m_Type;
	}

	public OType.MoverType GetMoverTypeX()
	{
		return m_type;
	}

	public virtual void SetHeroData(HeroData heroData)
	{
		m_HeroData = heroData;
	}

	public HeroData GetHeroData()
	{
		return m_HeroData;
	}

	public void SetFloorBatchHeros(bool bFloorBatchHeros)
	{
		m_bFloorBatchHeros = bFloorBatchHeros;
	}

	public void SetDropCard(DropMng.Generate.CardData data)
	{
		m_DropCard = data;
	}

	/// <summary>
	/// What this unit drops on death: type 0 is gold, 1 is food.
	/// </summary>
	public int GetDropResource(int nType)
	{
		return (nType == 0) ? m_MoverDB.m_iDropGold : m_MoverDB.m_iDropFood;
	}

	/// <summary>
	/// Keeps the share of HP while the maximum follows the current stats.
	/// </summary>
	public void CalcHP()
	{
		float fRate = (m_MaxHP > 0.0f) ? m_HP / m_MaxHP : 1.0f;
		m_MaxHP = GetBaseMaxHP();
		m_HP = m_MaxHP * fRate;
		UpdateHPBar();
	}

	protected virtual float GetBaseMaxHP()
	{
		return m_MaxHP;
	}

	public float GetHP()
	{
		return m_HP;
	}

	public float GetMaxHP()
	{
		return m_MaxHP;
	}

	public BoxCollider GetBoxCollider()
	{
		return boxCollider;
	}
	#endregion

	#region floor and movement
	public virtual void SetFloor(Floor floor)
	{
		m_currentFloor = floor;

		// A prefab left untagged takes the tag of its side, which the trigger tests read.
		if (gameObject.tag == "Untagged")
			gameObject.tag = (m_type == OType.MoverType.MONSTER) ? TAG_MONSTER : TAG_HERO;
	}

	public Floor GetFloor()
	{
		return m_currentFloor;
	}

	/// <summary>
	/// x is measured from the floor's centre; the unit also takes it as its hold position.
	/// </summary>
	public void SetX(float x)
	{
		m_fX = (m_currentFloor != null) ? m_currentFloor.GetFloorX() + x : x;
		m_fHoldX = m_fX;
		ApplyPosition();
	}

	public void SetLineUpZ(float z)
	{
		m_fZ = z;
		ApplyPosition();
	}

	public void SetHoldPosition(HOLD_POS pos)
	{
		m_HoldPos = pos;
	}

	protected void ApplyPosition()
	{
		Vector3 pos = myTransform.position;
		pos.x = m_fX + m_shakePos.x;
		if (m_currentFloor != null)
			pos.y = m_currentFloor.GetFloorY() + m_shakePos.y;
		pos.z = m_fZ;
		myTransform.position = pos;
	}

	/// <summary>
	/// Steps m_fX by the current action and speed, then places the unit on its floor. Returns false
	/// only for a dead unit.
	/// </summary>
	public virtual bool ProcessMove()
	{
		bool bMove = true;
		switch (m_ActionType)
		{
			case Action.ActionType.ACTION_DIE:
				m_vDelta = Vector3.zero;
				bMove = false;
				break;
			case Action.ActionType.ACTION_MOVE_STOP:
			case Action.ActionType.ACTION_ATTACK:
				m_vDelta = Vector3.zero;
				break;
			case Action.ActionType.ACTION_MOVE_RIGHT:
				m_vDelta.x = CalcSpeed() * Time.deltaTime;
				break;
			case Action.ActionType.ACTION_MOVE_LEFT:
				m_vDelta.x = -CalcSpeed() * Time.deltaTime;
				break;
		}

		m_fX += m_vDelta.x;
		ApplyPosition();
		return bMove;
	}

	public virtual void ContinueMove()
	{
		if (IsDeath() || m_currentFloor == null)
			return;
		SyncFloorDirection(m_currentFloor);
	}

	/// <summary>
	/// Walks with the floor's direction.
	/// </summary>
	protected virtual void SyncFloorDirection(Floor floor)
	{
		if (IsDeath())
			return;
		if (floor.IsDirectionLeft())
		{
			TurnLeft();
			SetAction(Action.ActionType.ACTION_MOVE_LEFT);
		}
		else
		{
			TurnRight();
			SetAction(Action.ActionType.ACTION_MOVE_RIGHT);
		}
	}

	// Facing is the sign of the x scale: negative faces left.
	public void TurnLeft()
	{
		m_bFaceLeft = true;
		Vector3 scale = myTransform.localScale;
		scale.x = -Mathf.Abs(scale.x);
		myTransform.localScale = scale;
	}

	public void TurnRight()
	{
		m_bFaceLeft = false;
		Vector3 scale = myTransform.localScale;
		scale.x = Mathf.Abs(scale.x);
		myTransform.localScale = scale;
	}

	public void TargetDirection(GameObject target)
	{
		if (target.transform.position.x < myTransform.position.x)
			TurnLeft();
		else
			TurnRight();
	}

	/// <summary>
	/// A hit shakes the unit for SHAKE_TIME; the offset goes only into the transform.
	/// </summary>
	public void ProcessShake()
	{
		if (m_fShakeTime > 0.0f)
		{
			m_fShakeTime -= Time.deltaTime;
			m_shakePos.x = ((float)s_Random.NextDouble() * 2.0f - 1.0f) * SHAKE_SIZE;
			m_shakePos.y = ((float)s_Random.NextDouble() * 2.0f - 1.0f) * SHAKE_SIZE;
		}
		else
		{
			m_shakePos = Vector3.zero;
		}
	}

	/// <summary>
	/// A unit left attacking without a living target goes back to walking.
	/// </summary>
	public void CheckInError()
	{
		if (m_ActionType != Action.ActionType.ACTION_ATTACK)
			return;
		if (m_TargetObj == null || !IsAttackable(m_TargetObj))
		{
			RemoveTargetObj();
			ContinueMove();
		}
	}

	public float CalcSpeed()
	{
		return m_fSpeed * RateFactor(RATE.SPEED);
	}
	#endregion

	#region action and fight
	public void SetAction(Action.ActionType type)
	{
		// Death is final; only RecoveryHP brings a unit back.
		if (m_bDeath && type != Action.ActionType.ACTION_DIE)
			return;

		m_ActionType = type;
		PlayActionAnimation();

		if (type == Action.ActionType.ACTION_ATTACK && !m_bAttackLoop && gameObject.activeInHierarchy)
			StartCoroutine(AttackLoop());
	}

	void PlayActionAnimation()
	{
		if (m_Animation == null)
			return;
		switch (m_ActionType)
		{
			case Action.ActionType.ACTION_MOVE_LEFT:
			case Action.ActionType.ACTION_MOVE_RIGHT:	m_Animation.Play("Move");	break;
			case Action.ActionType.ACTION_ATTACK:		m_Animation.Play("Attack");	break;
			case Action.ActionType.ACTION_DIE:			m_Animation.Play("Death");	break;
			default:									m_Animation.Play("Idle");	break;
		}
	}

	/// <summary>
	/// One attack every m_fAttackInterval seconds at normal attack speed; the attack speed rate
	/// scales the beat, and at -100 (stun) no attack comes at all.
	/// </summary>
	IEnumerator AttackLoop()
	{
		m_bAttackLoop = true;
		float fAccum = 0.0f;
		while (m_ActionType == Action.ActionType.ACTION_ATTACK)
		{
			yield return null;
			fAccum += Time.deltaTime * RateFactor(RATE.ATKSPEED);
			if (fAccum >= m_fAttackInterval)
			{
				fAccum -= m_fAttackInterval;
				onAttack();
			}
		}
		m_bAttackLoop = false;
	}

	/// <summary>
	/// Strikes the current target: the target's dodge, less this unit's hit rate, is the chance to
	/// miss; the critical rate is the chance of a critical hit.
	/// </summary>
	public void onAttack()
	{
		if (m_bDeath || m_TargetObj == null)
			return;

		IMover target = m_TargetObj.GetComponent<IMover>();
		if (target == null || target.IsDeath())
		{
			CheckInError();
			return;
		}

		if (Chance(target.GetDodgeRate() - GetHitRate()))
			return;

		bool bCritical = Chance(GetCriticalRate());
		StartCoroutine(target.AddDamage(IsSpellAttack() ? GetSpellPower() : GetAttackPower(), this, bCritical, false));
	}

	public bool IsAttack()
	{
		return m_ActionType == Action.ActionType.ACTION_ATTACK;
	}

	public bool IsDeath()
	{
		return m_bDeath;
	}

	/// <summary>
	/// Switched off: not in play (inactive or without a working collider).
	/// </summary>
	public bool IsTurnOff()
	{
		return !gameObject.activeInHierarchy || boxCollider == null || !boxCollider.enabled;
	}

	public bool IsAttackable(GameObject target)
	{
		if (target == null || target == gameObject)
			return false;
		IMover mover = target.GetComponent<IMover>();
		return mover != null && !mover.IsDeath() && !mover.IsTurnOff();
	}

	/// <summary>
	/// Whether a unit with this tag is an enemy of the given kind: monsters fight the hero side,
	/// and heroes, militia and gears fight monsters.
	/// </summary>
	public static bool IsAttackType(string tag, OType.MoverType type)
	{
		if (type == OType.MoverType.MONSTER)
			return tag == TAG_HERO;
		return tag == TAG_MONSTER;
	}

	public void SetTargetObj(IMover target)
	{
		m_TargetObj = (target != null) ? target.gameObject : null;
	}

	public void RemoveTargetObj()
	{
		m_TargetObj = null;
	}

	public int GetHoldCount()
	{
		m_HoldTargets.RemoveAll(go => go == null || !IsAttackable(go));
		return m_HoldTargets.Count;
	}

	public bool FindHoldTarget(GameObject target)
	{
		return m_HoldTargets.Contains(target);
	}

	public void AddHoldTarget(GameObject target)
	{
		if (!m_HoldTargets.Contains(target))
			m_HoldTargets.Add(target);
	}

	public void RemoveHoldTarget(GameObject target)
	{
		m_HoldTargets.Remove(target);
	}

	protected void ClearHoldTargets()
	{
		m_HoldTargets.Clear();
	}
	#endregion

	#region damage, HP and death
	public IEnumerator AddDamage(float fDamage, IAttacker attacker, bool bCritical, bool bIgnoreDefence)
	{
		return AddDamage(fDamage, attacker, bCritical, bIgnoreDefence, false, false);
	}

	/// <summary>
	/// The damage lands when this is called; the coroutine returned only plays the hit. bSkill
	/// marks damage from a skill effect, which is neither returned nor drained; bUserSkill marks the
	/// player's own skills, which stay out of the battle log.
	/// </summary>
	public IEnumerator AddDamage(float fDamage, IAttacker attacker, bool bCritical, bool bIgnoreDefence, bool bSkill, bool bUserSkill)
	{
		float fDealt = TakeDamage(fDamage, attacker, bCritical, bIgnoreDefence, bSkill, bUserSkill);
		return HitReaction(fDealt, bCritical);
	}

	float TakeDamage(float fDamage, IAttacker attacker, bool bCritical, bool bIgnoreDefence, bool bSkill, bool bUserSkill)
	{
		if (m_bDeath || fDamage <= 0.0f)
			return 0.0f;

		float fDealt = CalcDamage(fDamage, attacker, bCritical, bIgnoreDefence);
		m_HP = Mathf.Max(0.0f, m_HP - fDealt);

		// The invasion log counts what the attacking side deals.
		if (!bUserSkill && attacker != null && attacker.GetAttackerKind() == IAttacker.AttackerKind.Monster
			&& GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
		{
			OperationLog.battleInfo.AddDamage((int)fDealt);
			if ((int)fDealt > OperationLog.battleInfo.high_damage)
				OperationLog.battleInfo.high_damage = (int)fDealt;
		}

		IMover attackerMover = attacker as IMover;
		if (!bSkill && attackerMover != null && !attackerMover.IsDeath())
		{
			float fReturn = SumEffects<SkillReturn>();
			if (fReturn > 0.0f)
				StartCoroutine(attackerMover.AddDamage(fDealt * fReturn * 0.01f, this, false, true, true, false));
			float fDrain = attackerMover.SumEffects<SkillAtkHp>();
			if (fDrain > 0.0f)
				attackerMover.SkillAddHP(fDealt * fDrain * 0.01f);
		}

		UpdateHPBar();
		if (m_HP <= 0.0f)
			Die();
		return fDealt;
	}

	/// <summary>
	/// Defence (spell defence against spell attacks) first, then the critical factor, then the
	/// percent cuts of the shield and of the guards against gears or heroes, together at most 100.
	/// </summary>
	protected float CalcDamage(float fDamage, IAttacker attacker, bool bCritical, bool bIgnoreDefence)
	{
		if (!bIgnoreDefence)
		{
			float fDefence = (attacker != null && attacker.IsSpellAttack()) ? GetSpellDefence() : GetDefence();
			fDamage = fDamage * DEFENCE_BASE / (DEFENCE_BASE + Mathf.Max(0.0f, fDefence));
		}

		if (bCritical)
			fDamage *= CRITICAL_FACTOR;

		float fCut = SumEffects<SkillShiled>();
		if (attacker != null && attacker.GetAttackerKind() == IAttacker.AttackerKind.Gear)
			fCut += SumEffects<SkillDefenceGear>();
		if (attacker != null && attacker.GetAttackerKind() == IAttacker.AttackerKind.Hero)
			fCut += SumEffects<SkillDefenceHero>();
		fDamage *= 1.0f - Mathf.Clamp(fCut, 0.0f, 100.0f) * 0.01f;

		return Mathf.Max(0.0f, fDamage);
	}

	float SumEffects<T>() where T : SkillBase
	{
		float fSum = 0.0f;
		// The effects sit on the unit itself; its children are only its model.
		foreach (T effect in GetComponentsInChildren<T>())
			fSum += effect.GetSkillValue();
		return fSum;
	}

	IEnumerator HitReaction(float fDealt, bool bCritical)
	{
		if (fDealt <= 0.0f)
			yield break;

		m_fShakeTime = SHAKE_TIME;
		DamageNumberMng.GetInstance().Show(myTransform.position, (int)fDealt, bCritical);

		// A monster flashes red; CMonster.onAlertEnd fades it back.
		if (m_type == OType.MoverType.MONSTER && !m_bDeath)
			iTween.ColorTo(gameObject, iTween.Hash("color", Color.red, "time", 0.08f, "oncomplete", "onAlertEnd"));
		yield return null;
	}

	public void SkillAddHP(float heal)
	{
		if (m_bDeath)
			return;
		m_HP = Mathf.Min(m_MaxHP, m_HP + heal);
		UpdateHPBar();
	}

	public void SkillAddSHP(int heal)
	{
		SkillAddHP(heal);
	}

	protected void UpdateHPBar()
	{
		if (m_HpBar != null && m_HpBar.GetComponent<HPBar>() != null)
			m_HpBar.GetComponent<HPBar>().ForceUpdate_HPBar();
	}

	/// <summary>
	/// Shows a skill's buff icon on this unit's HP bar for fTime seconds.
	/// </summary>
	public void AddBuffIcon(int referId, string sprite, REFERSKILL.BUFF_TYPE type, float fTime)
	{
		if (m_HpBar != null && m_HpBar.GetComponent<HPBar>() != null && sprite != string.Empty)
			m_HpBar.GetComponent<HPBar>().AddBuff(referId, sprite, type, fTime);
	}

	/// <summary>
	/// Kill from outside (give up): the unit dies as if beaten, with its drops.
	/// </summary>
	public void DoDie()
	{
		Die();
	}

	/// <summary>
	/// Kill without drops, when the battle is cleared away.
	/// </summary>
	public void ForceDie()
	{
		m_bForceDie = true;
		Die();
	}

	/// <summary>
	/// Lets go of every fight, leaves the floors' enemy lists, drops the reward of a monster, and
	/// is switched off after DEATH_TIME.
	/// </summary>
	protected virtual void Die()
	{
		if (m_bDeath)
			return;

		m_bDeath = true;
		m_HP = 0.0f;
		m_ActionType = Action.ActionType.ACTION_DIE;
		PlayActionAnimation();

		if (m_TargetObj != null && m_TargetObj.GetComponent<IMover>() != null)
			m_TargetObj.GetComponent<IMover>().RemoveHoldTarget(gameObject);
		m_TargetObj = null;
		m_HoldTargets.Clear();

		for (int i = 0; i < Floor.instances.Count; i++)
			Floor.instances[i].RemoveFloorEnemyList(this);

		if (boxCollider != null)
			boxCollider.enabled = false;

		if (!m_bForceDie)
			DropReward();

		UpdateHPBar();
		if (gameObject.activeInHierarchy)
			StartCoroutine(DeathEnd());
	}

	IEnumerator DeathEnd()
	{
		yield return new WaitForSeconds(DEATH_TIME);
		if (m_HpBar != null)
			Destroy(m_HpBar);
		m_HpBar = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// A monster drops its card if it was given one, gold with its drop rating as the chance in
	/// percent, and food with its food drop rating.
	/// </summary>
	void DropReward()
	{
		if (m_type != OType.MoverType.MONSTER || ObjectMng.GetInstance() == null)
			return;

		if (m_DropCard != null)
		{
			ObjectMng.GetInstance().AddDropCard(m_currentFloor, gameObject, m_DropCard);
			m_DropCard = null;
		}
		if (m_MoverDB.m_iDropGold > 0 && Chance(m_MoverDB.m_iDropRating))
			ObjectMng.GetInstance().AddDropResource(m_currentFloor, gameObject, true);
		if (m_MoverDB.m_iDropFood > 0 && Chance(m_MoverDB.m_iDropFoodRating))
			ObjectMng.GetInstance().AddDropResource(m_currentFloor, gameObject, false);
	}

	/// <summary>
	/// Brings a dead unit back with full HP.
	/// </summary>
	protected void Revive()
	{
		m_bDeath = false;
		m_bForceDie = false;
		m_HP = m_MaxHP;
		if (boxCollider != null)
			boxCollider.enabled = true;
		gameObject.SetActive(true);
		m_ActionType = Action.ActionType.ACTION_MOVE_STOP;
		PlayActionAnimation();
		UpdateHPBar();
	}
	#endregion

	#region stats and buff rates
	Dictionary<int, float> Rates(RATE rate)
	{
		if (m_Rates == null)
		{
			m_Rates = new Dictionary<int, float>[(int)RATE.COUNT];
			for (int i = 0; i < m_Rates.Length; i++)
				m_Rates[i] = new Dictionary<int, float>();
		}
		return m_Rates[(int)rate];
	}

	float SumRate(RATE rate)
	{
		float fSum = 0.0f;
		foreach (float fValue in Rates(rate).Values)
			fSum += fValue;
		return fSum;
	}

	float RateFactor(RATE rate)
	{
		float fFactor = 1.0f;
		foreach (float fValue in Rates(rate).Values)
			fFactor *= Mathf.Max(0.0f, 1.0f + fValue * 0.01f);
		return fFactor;
	}

	public float GetAttackPower()		{ return m_fAttackPower * RateFactor(RATE.ATTACKPOWER); }
	public float GetSpellPower()		{ return m_fSpellPower * RateFactor(RATE.SPELLPOWER); }
	public float GetDefence()			{ return m_fDefence * RateFactor(RATE.DEFENCE); }
	public float GetSpellDefence()		{ return m_fSpellDefence * RateFactor(RATE.SPELLDEFENCE); }
	public float GetHitRate()			{ return m_fHitRate + SumRate(RATE.HIT); }
	public float GetCriticalRate()		{ return m_fCriticalRate + SumRate(RATE.CRITICAL); }
	public float GetDodgeRate()			{ return m_fDodgeRate + SumRate(RATE.DODGE); }

	public void AddSpeedRate(int handle, float fValue)			{ Rates(RATE.SPEED)[handle] = fValue; }
	public void RemoveSpeedRate(int handle)						{ Rates(RATE.SPEED).Remove(handle); }
	public void AddAtkSpeedRate(int handle, float fValue)		{ Rates(RATE.ATKSPEED)[handle] = fValue; }
	public void RemoveAtkSpeedRate(int handle)					{ Rates(RATE.ATKSPEED).Remove(handle); }
	public void AddAttackPowerRate(int handle, float fValue)	{ Rates(RATE.ATTACKPOWER)[handle] = fValue; }
	public void RemoveAttackPowerRate(int handle)				{ Rates(RATE.ATTACKPOWER).Remove(handle); }
	public void AddSpellPowerRate(int handle, float fValue)		{ Rates(RATE.SPELLPOWER)[handle] = fValue; }
	public void RemoveSpellPowerRate(int handle)				{ Rates(RATE.SPELLPOWER).Remove(handle); }
	public void AddDefenceRate(int handle, float fValue)		{ Rates(RATE.DEFENCE)[handle] = fValue; }
	public void RemoveDefenceRate(int handle)					{ Rates(RATE.DEFENCE).Remove(handle); }
	public void AddSpellDefenceRate(int handle, float fValue)	{ Rates(RATE.SPELLDEFENCE)[handle] = fValue; }
	public void RemoveSpellDefenceRate(int handle)				{ Rates(RATE.SPELLDEFENCE).Remove(handle); }
	public void AddHitRate(int handle, float fValue)			{ Rates(RATE.HIT)[handle] = fValue; }
	public void RemoveHitRate(int handle)						{ Rates(RATE.HIT).Remove(handle); }
	public void AddCriticalRate(int handle, float fValue)		{ Rates(RATE.CRITICAL)[handle] = fValue; }
	public void RemoveCriticalRate(int handle)					{ Rates(RATE.CRITICAL).Remove(handle); }
	public void AddDodgeRate(int handle, float fValue)			{ Rates(RATE.DODGE)[handle] = fValue; }
	public void RemoveDodgeRate(int handle)						{ Rates(RATE.DODGE).Remove(handle); }

	/// <summary>
	/// A chance in percent: 0 or less never, 100 or more always.
	/// </summary>
	public static bool Chance(float fPercent)
	{
		if (fPercent <= 0.0f)
			return false;
		if (fPercent >= 100.0f)
			return true;
		return s_Random.NextDouble() * 100.0 < fPercent;
	}
	#endregion
}
