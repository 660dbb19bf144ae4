using UnityEngine;

/// <summary>
/// A hero placed on a floor. It stands at its hold position facing the way monsters come, fights
/// the monsters that lock onto it, and carries a name label and an HP bar. Its stats come from its
/// HeroData.
/// A hero not placed by a floor is an invader (the Deck sends it in from the top floor): it takes
/// the monster side (tag, attacker kind), walks the defender's floors down, fights the defending
/// heroes it meets, and each guardian floor it leaves counts as taken (Floor.CalcAttackFloor).
/// </summary>
public class CHero : IMover
{
	// Ranged heroes stand this far behind the melee spot, the second of a pair a bit further.
	const float RANGE_BACK		= 0.2f;
	const float SECOND_BACK		= 0.1f;
	// How close to the hold position counts as arrived.
	const float HOLD_EPSILON	= 0.01f;

	GameObject m_NameLabel = null;
	GameObject m_SkillButton = null;

	protected override void Awake()
	{
		base.Awake();
		m_type = OType.MoverType.HERO;
	}

	protected override void Start()
	{
		base.Start();
	}

	void LateUpdate()
	{
		if (m_currentFloor == null)
			return;

		ProcessShake();
		if (!m_bFloorBatchHeros)
		{
			if (ProcessMove())
				StepDownFloor();
			CheckInError();
			return;
		}
		if (ProcessMove() && IsWalking() && ReachedHold())
		{
			m_fX = GetHoldX();
			FaceIncoming();
			SetAction(Action.ActionType.ACTION_MOVE_STOP);
		}
	}

	/// <summary>
	/// Stats are the hero's levelled values plus the table's spell, hit and dodge values; attack
	/// speed sets the attack beat.
	/// </summary>
	public override void SetHeroData(HeroData heroData)
	{
		base.SetHeroData(heroData);
		if (heroData == null)
			return;

		HeroXML xml = heroData.m_HeroXML;
		m_fAttackPower	= heroData.fAP;
		m_fDefence		= heroData.fDF;
		m_fSpeed		= heroData.fSpeed;
		m_fCriticalRate	= heroData.fCriticalrating;
		m_fSpellPower	= xml.fSpellPower;
		m_fSpellDefence	= xml.fSpellDefense;
		m_fHitRate		= xml.fHitRate;
		m_fDodgeRate	= xml.fDodgeRate;
		m_DamageType	= xml.Hero_DmgType;
		if (xml.fAtSpeed > 0.0f)
			m_fAttackInterval = 1.0f / xml.fAtSpeed;
		m_nMoverID		= xml.moverID;
		m_nLevel		= heroData.iLV;
		m_MaxHP			= heroData.fMAXHP;
		m_HP			= m_MaxHP;
		UpdateHPBar();
	}

	protected override float GetBaseMaxHP()
	{
		return (m_HeroData != null) ? m_HeroData.fMAXHP : m_MaxHP;
	}

	public override IAttacker.AttackerKind GetAttackerKind()
	{
		return m_bFloorBatchHeros ? IAttacker.AttackerKind.Hero : IAttacker.AttackerKind.Monster;
	}

	public override void SetFloor(Floor floor)
	{
		if (!m_bFloorBatchHeros)
			gameObject.tag = IMover.TAG_MONSTER;
		base.SetFloor(floor);

		m_fX = floor.GetFloorX();
		// An invader enters at the floor's start, its front edge on the start point.
		if (!m_bFloorBatchHeros)
			m_fX = floor.GetStartPos().x + (floor.IsDirectionLeft() ? GetHalfWidth() : -GetHalfWidth());
		m_fHoldX = m_fX;
		ApplyPosition();
		SyncFloorDirection(floor);

		if (m_HpBar == null && ObjectMng.GetInstance() != null)
		{
			m_HpBar = ObjectMng.GetInstance().CreateHPbar(IMover.HeroHPColor);
			m_HpBar.GetComponent<HPBar>().SetParentObject(gameObject);
		}
		CreateNameLabel();
		CreateSkillButton();
	}

	void OnDestroy()
	{
		if (m_SkillButton != null)
			Destroy(m_SkillButton);
	}

	/// <summary>
	/// A hero with a skill gets a skill button (prefab 90005) that follows it.
	/// </summary>
	void CreateSkillButton()
	{
		if (m_SkillButton != null || m_HeroData == null || m_HeroData.iSkillID <= 0 || ObjectMng.GetInstance() == null)
			return;
		m_SkillButton = ObjectMng.GetInstance().CreateHeroSkillButton();
		ISkillButton button = m_SkillButton.transform.Find("Button").gameObject.AddComponent<DockSkillButton>();
		button.SetSkill(gameObject, m_HeroData.iSkillID);
	}

	/// <summary>
	/// A floor hero holds its place facing where monsters come from; a hero that was not placed by
	/// a floor walks the floors like an attacker.
	/// </summary>
	protected override void SyncFloorDirection(Floor floor)
	{
		if (IsDeath())
			return;
		if (!m_bFloorBatchHeros)
		{
			base.SyncFloorDirection(floor);
			return;
		}
		FaceIncoming();
		SetAction(Action.ActionType.ACTION_MOVE_STOP);
	}

	float GetHalfWidth()
	{
		return (boxCollider != null) ? boxCollider.bounds.size.x * 0.5f : 0.0f;
	}

	/// <summary>
	/// An invader that has walked off its floor goes one floor down, like a monster. Leaving a
	/// guardian floor takes it: the floors left above the base are what CalcAttackFloor counts.
	/// Below the lowest floor it stops.
	/// </summary>
	void StepDownFloor()
	{
		if (m_currentFloor.IsInFloor(m_fX, GetHalfWidth() * 2.0f, true))
			return;

		int nIndex = m_currentFloor.GetFloorIndex();
		if (nIndex > Floor.BASE_FLOOR_COUNT && GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
			Floor.CalcAttackFloor(nIndex - Floor.BASE_FLOOR_COUNT - 1);

		Floor next = Floor.GetNextFloor(m_currentFloor, true);
		if (next == null)
		{
			SetAction(Action.ActionType.ACTION_MOVE_STOP);
			return;
		}
		m_currentFloor = next;
		ApplyPosition();
		SyncFloorDirection(next);
	}

	/// <summary>
	/// An invader locks onto a defending hero it touches on its own floor, and the defender onto
	/// it unless that one is already fighting (as monsters do in a wave).
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		EngageDefender(collider);
	}

	void OnTriggerStay(Collider collider)
	{
		EngageDefender(collider);
	}

	void EngageDefender(Collider collider)
	{
		if (m_bFloorBatchHeros || GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
			return;
		if (IsDeath() || IsAttack() || m_TargetObj != null || m_currentFloor == null)
			return;
		if (!IsAttackType(collider.tag, OType.MoverType.MONSTER) || !IsAttackable(collider.gameObject))
			return;
		IMover target = collider.gameObject.GetComponent<IMover>();
		if (target.GetFloor() != m_currentFloor)
			return;

		SetAction(Action.ActionType.ACTION_ATTACK);
		SetTargetObj(target);
		TargetDirection(collider.gameObject);
		if (!target.IsAttack())
		{
			target.SetAction(Action.ActionType.ACTION_ATTACK);
			target.SetTargetObj(this);
			target.TargetDirection(gameObject);
		}
	}

	/// <summary>
	/// Keeps fighting a living target; otherwise walks back to the hold position.
	/// </summary>
	public override void ContinueMove()
	{
		if (IsDeath() || m_currentFloor == null)
			return;
		if (IsAttack() && m_TargetObj != null && IsAttackable(m_TargetObj))
			return;
		RemoveTargetObj();
		if (m_bFloorBatchHeros)
			MoveHoldPosition(true);
		else
			SyncFloorDirection(m_currentFloor);
	}

	/// <summary>
	/// Lets go of the monsters holding this hero, then walks (bMove) or jumps back to the hold
	/// position.
	/// </summary>
	public void MoveHoldPosition(bool bMove)
	{
		ClearHoldTargets();
		if (IsDeath() || m_currentFloor == null)
			return;

		float fHoldX = GetHoldX();
		if (!bMove || Mathf.Abs(m_fX - fHoldX) <= HOLD_EPSILON)
		{
			m_fX = fHoldX;
			ApplyPosition();
			FaceIncoming();
			SetAction(Action.ActionType.ACTION_MOVE_STOP);
			return;
		}

		if (fHoldX < m_fX)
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

	/// <summary>
	/// Ends every fight this hero is part of.
	/// </summary>
	public void RemoveFightDelegates()
	{
		RemoveTargetObj();
		ClearHoldTargets();
	}

	/// <summary>
	/// Full HP again; a hero that died comes back.
	/// </summary>
	public void RecoveryHP()
	{
		if (IsDeath())
		{
			Revive();
			if (m_HpBar == null && ObjectMng.GetInstance() != null)
			{
				m_HpBar = ObjectMng.GetInstance().CreateHPbar(IMover.HeroHPColor);
				m_HpBar.GetComponent<HPBar>().SetParentObject(gameObject);
			}
			CreateNameLabel();
			return;
		}
		m_HP = m_MaxHP;
		UpdateHPBar();
	}

	public void SkillForceReady()
	{
		ISkillButton button = GetSkillButton();
		if (button != null)
			button.SkillForceReady();
	}

	ISkillButton GetSkillButton()
	{
		return (m_SkillButton != null) ? m_SkillButton.GetComponentInChildren<ISkillButton>() : null;
	}

	/// <summary>
	/// The name label shows while no wave is running.
	/// </summary>
	public void CheckButton_Force()
	{
		if (m_NameLabel != null)
			m_NameLabel.SetActive(!GuardMng.RunningPack());
	}

	void CreateNameLabel()
	{
		if (m_NameLabel != null || m_HeroData == null || ObjectMng.GetInstance() == null)
			return;
		m_NameLabel = ObjectMng.GetInstance().CreateNameLabel();
		m_NameLabel.GetComponent<NameLabel>().Init(gameObject, GetName(), m_HeroData.GetHeroGradeColor());
		CheckButton_Force();
	}

	public void ReturnPool_NameLabel()
	{
		if (m_NameLabel == null)
			return;
		ObjectMng.PoolDespawn(m_NameLabel.transform);
		Destroy(m_NameLabel);
		m_NameLabel = null;
	}

	public int GetHandle()
	{
		return (m_HeroData != null) ? m_HeroData.iHandle : 0;
	}

	public string GetName()
	{
		return (m_HeroData != null) ? m_HeroData.m_HeroXML.strHeroName : string.Empty;
	}

	public int GetSkillLevel()
	{
		return (m_HeroData != null) ? m_HeroData.iSkillLv : 0;
	}

	public int GetUserSkillLevel()
	{
		return (m_HeroData != null) ? m_HeroData.iUserSkillLv : 0;
	}

	// Monsters enter a floor at its start side, so a hero faces that side.
	void FaceIncoming()
	{
		if (m_currentFloor.IsDirectionLeft())
			TurnRight();
		else
			TurnLeft();
	}

	float GetHoldX()
	{
		float fBack = 0.0f;
		if (m_HoldPos == HOLD_POS.RANGE1 || m_HoldPos == HOLD_POS.RANGE2)
			fBack += RANGE_BACK;
		if (m_HoldPos == HOLD_POS.MELEE2 || m_HoldPos == HOLD_POS.RANGE2)
			fBack += SECOND_BACK;
		// Back is the way the monsters walk.
		return m_currentFloor.IsDirectionLeft() ? m_fHoldX - fBack : m_fHoldX + fBack;
	}

	bool IsWalking()
	{
		return m_ActionType == Action.ActionType.ACTION_MOVE_LEFT || m_ActionType == Action.ActionType.ACTION_MOVE_RIGHT;
	}

	bool ReachedHold()
	{
		if (!m_bFloorBatchHeros)
			return false;
		float fHoldX = GetHoldX();
		if (m_ActionType == Action.ActionType.ACTION_MOVE_LEFT)
			return m_fX <= fHoldX + HOLD_EPSILON;
		return m_fX >= fHoldX - HOLD_EPSILON;
	}

	protected override void Die()
	{
		ReturnPool_NameLabel();
		base.Die();
	}
}
