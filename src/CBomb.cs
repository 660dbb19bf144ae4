using UnityEngine;

/// <summary>
/// A bomb stuck to a monster by a gear: it follows the monster and goes off after its destroy
/// time, dealing the gear's attack power (critical when the gear's strike was) and playing its
/// effect unless the effect index is -1.
/// </summary>
public class CBomb : MonoBehaviour
{
	IMover		m_Target		= null;
	IAttacker	m_Attacker		= null;
	float		m_fPower		= 0.0f;
	float		m_fDestroyTime	= 0.0f;
	float		m_fAccum		= 0.0f;
	int			m_nSfxIndex		= -1;
	bool		m_bCritical		= false;
	bool		m_bExploded		= false;

	public void AttachObject(IMover targetObj)
	{
		m_Target = targetObj;
		m_fAccum = 0.0f;
		m_bExploded = false;
		if (targetObj != null)
			transform.position = targetObj.transform.position;
	}

	public void SetSFXIndex(int nSfxIndex, GameObject attacker, bool bCritical)
	{
		m_nSfxIndex = nSfxIndex;
		m_Attacker = (attacker != null) ? attacker.GetComponent<IAttacker>() : null;
		m_bCritical = bCritical;
	}

	public void SetAttackPower(float fPower)
	{
		m_fPower = fPower;
	}

	// Seconds until the bomb goes off; 0 means on the next frame.
	public void SetDestroyTime(int nTime)
	{
		m_fDestroyTime = nTime;
	}

	void Update()
	{
		if (m_bExploded)
			return;
		if (m_Target != null)
			transform.position = m_Target.transform.position;

		m_fAccum += Time.deltaTime;
		if (m_fAccum >= m_fDestroyTime)
			Explode();
	}

	void Explode()
	{
		m_bExploded = true;
		if (m_Target != null && !m_Target.IsDeath())
		{
			StartCoroutine(m_Target.AddDamage(m_fPower, m_Attacker, m_bCritical, false));
			if (m_nSfxIndex != -1 && ObjectMng.GetInstance() != null)
				ObjectMng.GetInstance().CreateSfx(m_nSfxIndex, m_Target.transform.position);
		}
		m_Target = null;

		if (ObjectMng.IsSpawned(transform))
			ObjectMng.PoolDespawn(transform);
		else
			Destroy(gameObject);
	}
}
