using UnityEngine;

/// <summary>
/// A cannon ball shot by a gear at one monster: it flies to the monster and hits it with the gear's
/// power when it arrives. A monster that dies first leaves the ball to vanish.
/// </summary>
public class CCannonBomb : MonoBehaviour
{
	public float m_fSpeed = 3.0f;

	IMover		m_Target	= null;
	IAttacker	m_Attacker	= null;
	float		m_fPower	= 0.0f;
	bool		m_bCritical	= false;
	bool		m_bFlying	= false;

	public void AttachObject(IMover targetObj)
	{
		m_Target = targetObj;
	}

	public void Shoot(IAttacker attacker, Vector3 vFrom, float fPower, bool bCritical)
	{
		m_Attacker = attacker;
		m_fPower = fPower;
		m_bCritical = bCritical;
		transform.position = vFrom;
		m_bFlying = true;
	}

	void Update()
	{
		if (!m_bFlying)
			return;
		if (m_Target == null || m_Target.IsDeath())
		{
			Remove();
			return;
		}

		Vector3 vDest = m_Target.transform.position;
		transform.position = Vector3.MoveTowards(transform.position, vDest, m_fSpeed * Time.deltaTime);
		if (transform.position == vDest)
		{
			StartCoroutine(m_Target.AddDamage(m_fPower, m_Attacker, m_bCritical, false));
			Remove();
		}
	}

	void Remove()
	{
		m_bFlying = false;
		m_Target = null;
		if (ObjectMng.IsSpawned(transform))
			ObjectMng.PoolDespawn(transform);
		else
			Destroy(gameObject);
	}
}
