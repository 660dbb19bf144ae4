using UnityEngine;

/// <summary>
/// The beam of a beholder: stretched from the gear to its target for a given time, then removed.
/// </summary>
public class Laser : MonoBehaviour
{
	GameObject	m_From		= null;
	GameObject	m_To		= null;
	float		m_fLeft		= 0.0f;

	public void SetObject(float fTime, GameObject from, GameObject to)
	{
		m_From = from;
		m_To = to;
		m_fLeft = fTime;
		Stretch();
	}

	void Update()
	{
		m_fLeft -= Time.deltaTime;
		if (m_fLeft <= 0.0f || m_From == null || m_To == null)
		{
			if (ObjectMng.IsSpawned(transform))
				ObjectMng.PoolDespawn(transform);
			else
				Destroy(gameObject);
			return;
		}
		Stretch();
	}

	// Centred between the two ends, as long as their distance along x.
	void Stretch()
	{
		if (m_From == null || m_To == null)
			return;
		Vector3 a = m_From.transform.position;
		Vector3 b = m_To.transform.position;
		transform.position = (a + b) * 0.5f;
		Vector3 scale = transform.localScale;
		scale.x = Vector3.Distance(a, b);
		transform.localScale = scale;
	}
}
