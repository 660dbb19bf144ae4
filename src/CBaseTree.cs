using UnityEngine;

/// <summary>
/// The base tree (the ruler) at the far end of the first base floor. Monsters that reach it fight
/// it; its death loses the defence. bLive and g_BaseTree tell the rest of the game whether it
/// stands and which object it is.
/// </summary>
public class CBaseTree : IMover
{
	public static bool			bLive		= false;
	public static GameObject	g_BaseTree	= null;

	protected override void Awake()
	{
		base.Awake();
		m_type = OType.MoverType.HERO;
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Stands at the end of the floor where monsters leave it, facing them.
	/// </summary>
	public override void SetFloor(Floor floor)
	{
		base.SetFloor(floor);

		Vector3 end = floor.GetMilitiaManStartPos();
		float fHalf = (boxCollider != null) ? boxCollider.bounds.size.x * 0.5f : 0.0f;
		m_fX = floor.IsDirectionLeft() ? end.x + fHalf : end.x - fHalf;
		m_fHoldX = m_fX;
		ApplyPosition();
		SyncFloorDirection(floor);

		if (m_HpBar == null && ObjectMng.GetInstance() != null)
		{
			m_HpBar = ObjectMng.GetInstance().CreateHPbar(IMover.HeroHPColor);
			m_HpBar.GetComponent<HPBar>().SetParentObject(gameObject);
		}

		g_BaseTree = gameObject;
		bLive = true;
	}

	// Follows its floor when the floors are laid out again (a new floor pushes the base down).
	void LateUpdate()
	{
		if (m_currentFloor != null)
			ProcessMove();
	}

	protected override void SyncFloorDirection(Floor floor)
	{
		if (IsDeath())
			return;
		if (floor.IsDirectionLeft())
			TurnRight();
		else
			TurnLeft();
		SetAction(Action.ActionType.ACTION_MOVE_STOP);
	}

	public override void ContinueMove()
	{
		if (IsDeath() || m_currentFloor == null)
			return;
		if (IsAttack() && m_TargetObj != null && IsAttackable(m_TargetObj))
			return;
		RemoveTargetObj();
		SyncFloorDirection(m_currentFloor);
	}

	/// <summary>
	/// The tree that stood through a fight stands whole in the next one.
	/// </summary>
	public void Recover()
	{
		if (IsDeath())
			return;
		m_HP = m_MaxHP;
		UpdateHPBar();
	}

	protected override void Die()
	{
		base.Die();
		bLive = false;
	}

	void OnDestroy()
	{
		if (g_BaseTree == gameObject)
		{
			g_BaseTree = null;
			bLive = false;
		}
	}
}
