using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the gears (traps and towers) placed on a floor: position on the floor's grid, table
/// data, level and experience, build and edit state, and the attack: while the gear stands ready
/// it swings every interval at the monsters inside its trigger, and the hit lands m_fHitTime after
/// the swing starts. The G_* guards override the swing and the hit.
/// </summary>
public class IGear : IAttacker
{
	const int NO_FLOOR			= 255;
	// Seconds the build gauge runs before a new gear stands ready.
	const float MAKE_TIME		= 1.0f;

	enum STATE { NONE, MAKING, READY, EDIT }

	public GameObject	model			= null;
	// Hangs from the ceiling instead of standing on the floor (grid rows fill from the top).
	public bool			m_bCeiling		= false;
	// Seconds from the start of the attack swing to its hit point.
	public float		m_fHitTime		= 0.3f;

	protected GameObject	m_currentFloor	= null;
	protected Transform		myTransform		= null;
	// Monsters inside the trigger.
	protected List<IMover>	m_TargetObj		= new List<IMover>();
	protected GameObject	m_skillButton	= null;

	STATE		m_State			= STATE.NONE;
	bool		m_bDeath		= false;
	int			m_nHandle		= 0;
	int			m_nModelIndex	= 0;
	int			m_nLevel		= 1;
	int			m_nLevelShow	= 1;
	int			m_nEnchant		= 0;
	int			m_nExp			= 0;
	float		m_fX			= 0.0f;
	float		m_fFirstX		= 0.0f;
	BoxCollider	m_BoxCollider	= null;
	GameObject	m_LevelObject	= null;
	GameObject	m_NameLabel		= null;
	GearMng.GearData			m_GearData	= null;
	GearTable.Gears				m_GearXML	= null;
	GearUpTable.LevelTable		m_LevelTable;

	protected virtual void Awake()
	{
		myTransform = transform;
		m_BoxCollider = GetComponent<BoxCollider>();
	}

	/// <summary>
	/// Keeps the level label above the gear.
	/// </summary>
	protected virtual void Update()
	{
		// A gear whose floor was destroyed (the floors swapped out for an invasion's) goes with it.
		if (!ReferenceEquals(m_currentFloor, null) && m_currentFloor == null)
		{
			DestroyGear();
			return;
		}
		if (m_LevelObject != null)
		{
			Vector3 pos = myTransform.position;
			pos.y += GetModelBoundY();
			m_LevelObject.transform.position = pos;
		}
	}

	void OnDestroy()
	{
		if (m_LevelObject != null)
			Destroy(m_LevelObject);
		if (m_NameLabel != null)
			Destroy(m_NameLabel);
		if (m_skillButton != null)
			Destroy(m_skillButton);
	}

	#region data
	public override IAttacker.AttackerKind GetAttackerKind()
	{
		return IAttacker.AttackerKind.Gear;
	}

	public override bool IsSpellAttack()
	{
		return m_GearXML != null && m_GearXML.dmgType != HeroMng.HERO_DMG_TYPE.Physical && m_GearXML.dmgType != HeroMng.HERO_DMG_TYPE.None;
	}

	public void SetData(GearMng.GearData gearData)
	{
		m_GearData = gearData;
		m_nHandle = gearData.iHandle;
		m_nModelIndex = gearData.iID;
		m_nLevelShow = gearData.iLvShow;
		SetData(gearData.iID, gearData.LvLogic, gearData.LimitLogic);
	}

	/// <summary>
	/// nIndex is the gear's table id in GearTable and GearUpTable.
	/// </summary>
	public void SetData(int nIndex, int level, int enchant)
	{
		m_nLevel = level;
		m_nEnchant = enchant;
		m_GearXML = GearTable.GetInstance().GetGear(nIndex);
		m_LevelTable = GearUpTable.GetInstance().GetData(nIndex);
	}

	public GearMng.GearData GetGearData()
	{
		if (m_GearData == null)
			m_GearData = GearMng.GetInstance().GetGearInfoHandle(m_nHandle);
		return m_GearData;
	}

	public void SetHandle(int handle)			{ m_nHandle = handle; }
	public int GetHandle()						{ return m_nHandle; }
	public void SetModelIndex(int nIndex)		{ m_nModelIndex = nIndex; }
	public int GetGearModelIndex()				{ return m_nModelIndex; }
	public int GetLevel()						{ return m_nLevel; }
	public void SetGearExp(int iExp)			{ m_nExp = iExp; }
	public int GetEndLevel()					{ return (m_GearXML != null) ? m_GearXML.nEndLv : m_nLevel; }
	public string GetName()						{ return (m_GearXML != null) ? m_GearXML.strName : string.Empty; }
	public int GetGridHeight()					{ return (m_GearXML != null) ? m_GearXML.iSizeH : 1; }
	public int GetGridWidth()					{ return (m_GearXML != null) ? m_GearXML.iSizeV : 1; }
	public bool GetGridCeilingType()			{ return m_bCeiling; }
	public bool IsDeath()						{ return m_bDeath; }
	public bool IsGearStateReady()				{ return m_State == STATE.READY; }
	public Transform GetMyTransform()			{ return myTransform; }

	/// <summary>
	/// Damage of one hit: the table damage grown by level and enchantment.
	/// </summary>
	public float GetGearPower()
	{
		return StatusCalculator.GetGearDamage(m_nLevel, m_LevelTable.m_fDamage, m_nEnchant);
	}

	/// <summary>
	/// Chance in percent that a strike is critical.
	/// </summary>
	public float GetGearCriticalRate()
	{
		return StatusCalculator.GetGearCritical(m_nLevel, m_LevelTable.m_fCriticalrate, m_nEnchant);
	}

	float GetInterval()
	{
		return (m_LevelTable.m_fInterval > 0.0f) ? m_LevelTable.m_fInterval : 1.0f;
	}

	public void SetLevel(int iLvShow)
	{
		m_nLevelShow = iLvShow;
		if (m_LevelObject == null)
			CreateLevel(iLvShow);
		else
			m_LevelObject.GetComponentInChildren<UILabel>().text = iLvShow.ToString();
	}

	/// <summary>
	/// Makes the level label (with the skill mark when the gear has a skill).
	/// </summary>
	protected virtual void CreateLevel(int level)
	{
		if (ObjectMng.GetInstance() == null)
			return;
		m_LevelObject = ObjectMng.GetInstance().CreateLevel(m_LevelTable.m_nSkillID > 0);
		m_LevelObject.GetComponentInChildren<UILabel>().text = level.ToString();
	}

	public void SetLevelUpActive(bool bActive)
	{
		if (m_LevelObject != null)
			m_LevelObject.transform.FindChild("LevelUp").gameObject.SetActive(bActive);
	}

	/// <summary>
	/// New logical level; bEffect plays the level-up effect.
	/// </summary>
	public void OnLevelUp(int level, bool bEffect, int iExp)
	{
		m_nLevel = level;
		m_nExp = iExp;
		GearMng.GearData data = GetGearData();
		SetLevel((data != null) ? data.iLvShow : level);
		if (bEffect && ObjectMng.GetInstance() != null)
			ObjectMng.GetInstance().CreateSfx(80039, gameObject, false, true, false);
	}
	#endregion

	#region floor and position
	public void SetFloor(Floor floor)
	{
		m_currentFloor = (floor != null) ? floor.gameObject : null;
	}

	public Floor GetFloor()
	{
		return (m_currentFloor != null) ? m_currentFloor.GetComponent<Floor>() : null;
	}

	public int GetFloorIndex()
	{
		Floor floor = GetFloor();
		return (floor != null) ? floor.GetFloorIndex() : NO_FLOOR;
	}

	/// <summary>
	/// x along the floor; the gear stands on the floor, or hangs from its ceiling.
	/// </summary>
	public void SetPosition(float x)
	{
		SetPosition(x, false);
	}

	/// <summary>
	/// While the gear is being arranged, the arrange control snaps x to the floor's grid and checks
	/// the spot (bFirst: the spot it was picked up at, taken as it is).
	/// </summary>
	void SetPosition(float x, bool bFirst)
	{
		if (m_State == STATE.EDIT && ObjectArrangeControl.GetInstance() != null)
			x = ObjectArrangeControl.GetInstance().GetBatchPos(x, bFirst, false);
		m_fX = x;
		Vector3 pos = myTransform.position;
		pos.x = x;
		Floor floor = GetFloor();
		if (floor != null)
		{
			pos.y = m_bCeiling ? floor.GetFloorY() + floor.GetFloorHeight() : floor.GetFloorY();
			pos.z = floor.transform.position.z;
		}
		myTransform.position = pos;
	}

	public void SetPositionAtFirst(float x)
	{
		m_fFirstX = x;
		SetPosition(x, true);
	}

	public void InitPostion(float fGearPos)			{ SetPositionAtFirst(fGearPos); }
	public void ForcePosition(float currentPos)		{ SetPosition(currentPos); }
	public void SetEvolutionPosition(float gearPos)	{ SetPositionAtFirst(gearPos); }
	public float GetX()								{ return m_fX; }

	public Vector3 GetBoxCollider()
	{
		return (m_BoxCollider != null) ? m_BoxCollider.bounds.size : Vector3.zero;
	}

	public float GetModelBoundY()
	{
		return GetBoxCollider().y;
	}

	/// <summary>
	/// Where shots leave the gear: near the top of its collider.
	/// </summary>
	public Vector3 GetShootPos()
	{
		Vector3 pos = myTransform.position;
		pos.y += GetModelBoundY() * 0.8f;
		return pos;
	}

	public void ColliderEnable(bool bEnable)
	{
		if (m_BoxCollider != null)
			m_BoxCollider.enabled = bEnable;
	}

	/// <summary>
	/// Runs once a frame after the floor has moved it; keeps the gear on its floor.
	/// </summary>
	public void OnceLateUpdate()
	{
		if (m_currentFloor != null && m_State != STATE.EDIT)
			SetPosition(m_fX);
	}
	#endregion

	#region state
	/// <summary>
	/// A new gear shows its build gauge; when it is full the gauge sends SetCompleteGear.
	/// </summary>
	public void ShowCompleteGuage()
	{
		m_State = STATE.MAKING;
		if (ObjectMng.GetInstance() == null)
		{
			SetCompleteGear();
			return;
		}
		GameObject guage = ObjectMng.GetInstance().CreateGuagebar();
		GuageSlider slider = guage.GetComponent<GuageSlider>();
		if (slider == null)
			slider = guage.AddComponent<GuageSlider>();
		slider.SetControlObject(gameObject, MAKE_TIME, "SetCompleteGear");
	}

	/// <summary>
	/// The build is finished: the gear stands ready and starts attacking.
	/// </summary>
	public virtual void SetCompleteGear()
	{
		SetCompleted();
	}

	/// <summary>
	/// A gear loaded as built stands ready at once.
	/// </summary>
	public virtual void SetCompleted()
	{
		m_State = STATE.READY;
		CreateSkillButton();
		StartAttackInvoke();
	}

	/// <summary>
	/// Picked up for moving: no attacks until SetClear.
	/// </summary>
	public void SetGearEdit()
	{
		m_State = STATE.EDIT;
		StopAttackInvoke();
		m_TargetObj.Clear();
	}

	public void SetClear()
	{
		m_State = STATE.READY;
		StartAttackInvoke();
	}

	public void DestroyGear()
	{
		m_bDeath = true;
		StopAttackInvoke();
		m_TargetObj.Clear();
		Destroy(gameObject);
	}

	public void SkillForceReady()
	{
		if (m_skillButton != null && m_skillButton.GetComponentInChildren<ISkillButton>() != null)
			m_skillButton.GetComponentInChildren<ISkillButton>().SkillForceReady();
	}

	// A gear with a skill gets a skill button that follows it.
	void CreateSkillButton()
	{
		if (m_skillButton != null || m_LevelTable.m_nSkillID <= 0 || ObjectMng.GetInstance() == null)
			return;
		m_skillButton = ObjectMng.GetInstance().CreateHeroSkillButton();
		ISkillButton button = m_skillButton.transform.Find("Button").gameObject.AddComponent<GearSkillButton>();
		button.SetSkill(gameObject, m_LevelTable.m_nSkillID);
	}

	/// <summary>
	/// Name label: shown while no wave is running and the gear is not being moved.
	/// </summary>
	public void CheckNameLabel_Force()
	{
		if (m_NameLabel == null && ObjectMng.GetInstance() != null && m_GearXML != null)
		{
			m_NameLabel = ObjectMng.GetInstance().CreateNameLabel();
			m_NameLabel.GetComponent<NameLabel>().Init(gameObject, m_GearXML.strName, Color.white);
		}
		if (m_NameLabel != null)
			m_NameLabel.SetActive(!GuardMng.RunningPack() && m_State != STATE.EDIT);
	}

	public void ActiveLabel_Force()
	{
		if (m_NameLabel != null)
			m_NameLabel.SetActive(true);
	}
	#endregion

	#region attack
	/// <summary>
	/// Swings every interval while the gear stands ready.
	/// </summary>
	public virtual void StartAttackInvoke()
	{
		if (m_State != STATE.READY || m_bDeath)
			return;
		if (!IsInvoking("onAttack"))
			InvokeRepeating("onAttack", GetInterval(), GetInterval());
	}

	public void StopAttackInvoke()
	{
		CancelInvoke("onAttack");
		CancelInvoke("OnHitPoint");
	}

	public void RemoveAllTargetObj()
	{
		m_TargetObj.Clear();
	}

	/// <summary>
	/// Swings only in fights (ATTACK games or a running wave) and only with a monster in range.
	/// </summary>
	public virtual void onAttack()
	{
		if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !GuardMng.RunningPack())
			return;

		m_TargetObj.RemoveAll(target => target == null || target.IsDeath());
		if (m_TargetObj.Count > 0)
			PlayAnimation("Attack");
	}

	/// <summary>
	/// Plays the clip on the model; an attack swing lands its hit m_fHitTime later.
	/// </summary>
	public void PlayAnimation(string name)
	{
		GameObject go = (model != null) ? model : gameObject;
		Animation anim = go.GetComponentInChildren<Animation>();
		if (anim != null)
			anim.Play(name);
		if (name == "Attack")
			Invoke("OnHitPoint", m_fHitTime);
	}

	/// <summary>
	/// Fires a cannon bomb at the nearest monster in range, with one critical roll for the shot.
	/// </summary>
	public virtual void OnHitPoint()
	{
		IMover target = null;
		float fBest = float.MaxValue;
		foreach (IMover mover in m_TargetObj)
		{
			if (mover == null || mover.IsDeath())
				continue;
			float fDist = Mathf.Abs(mover.transform.position.x - myTransform.position.x);
			if (fDist < fBest)
			{
				fBest = fDist;
				target = mover;
			}
		}
		if (target == null || ObjectMng.GetInstance() == null)
			return;

		GameObject bombObject = ObjectMng.GetInstance().AddCannonBomb(GetFloor(), target);
		bombObject.GetComponent<CCannonBomb>().Shoot(this, GetShootPos(), GetGearPower(), IMover.Chance(GetGearCriticalRate()));
		DoUseSkill(target);
	}

	/// <summary>
	/// A struck monster also takes the gear's skill when its skill button is ready.
	/// </summary>
	public void DoUseSkill(IMover enemyObject)
	{
		if (m_skillButton == null || enemyObject == null || enemyObject.IsDeath())
			return;
		ISkillButton button = m_skillButton.GetComponentInChildren<ISkillButton>();
		if (button == null || !button.m_bReadySkill)
			return;
		button.m_TargetObj.Add(enemyObject.gameObject);
		StartCoroutine(button.UseSkill());
	}

	protected virtual void OnTriggerEnter(Collider collider)
	{
		if (!IMover.IsAttackType(collider.tag, OType.MoverType.GEAR))
			return;
		IMover mover = collider.gameObject.GetComponent<IMover>();
		if (mover != null && !mover.IsDeath() && !m_TargetObj.Contains(mover))
			m_TargetObj.Add(mover);
	}

	protected virtual void OnTriggerStay(Collider collider)
	{
		OnTriggerEnter(collider);
	}

	protected virtual void OnTriggerExit(Collider collider)
	{
		IMover mover = collider.gameObject.GetComponent<IMover>();
		if (mover != null)
			m_TargetObj.Remove(mover);
	}
	#endregion
}
