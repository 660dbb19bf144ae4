using UnityEngine;

/// <summary>
/// An effect object: placed at a point or on an object (following it when attached), it stays for
/// its life time, then sends the caller's function, if one was given, and goes away. A looping
/// effect stays until ForceDestroy. Real-time effects count unscaled time, so they end during a
/// pause too.
/// </summary>
public class CSfx : MonoBehaviour
{
	// Seconds the effect lives when no time is given.
	public float m_fLifeTime = 1.0f;

	int			m_nSfxIndex		= 0;
	GameObject	m_AttachObject	= null;
	bool		m_bAttach		= false;
	bool		m_bCenter		= false;
	bool		m_bLoop			= false;
	bool		m_bRealTime		= false;
	bool		m_bPlaying		= false;
	GameObject	m_CallObject	= null;
	string		m_strFunc		= null;
	float		m_fStart		= 0.0f;

	public void InitPlay(Vector3 vPos, int nSfxIndex)
	{
		Place(vPos, nSfxIndex);
		Play();
	}

	public void InitPlay(Vector3 vPos, int nSfxIndex, float fTime)
	{
		m_fLifeTime = fTime;
		InitPlay(vPos, nSfxIndex);
	}

	public void InitPlay(Vector3 vPos, int nSfxIndex, GameObject callObj, string func, bool bRealTime)
	{
		SetCallback(callObj, func, bRealTime);
		InitPlay(vPos, nSfxIndex);
	}

	public void InitPlay(GameObject attachObject, bool bAttach, int nSfxIndex, bool bCenter, bool bLoop)
	{
		m_AttachObject = attachObject;
		m_bAttach = bAttach;
		m_bCenter = bCenter;
		m_bLoop = bLoop;
		Place(AttachPos(), nSfxIndex);
		Play();
	}

	public void InitPlay(GameObject attachObject, int nSfxIndex, float fTime, bool bCenter)
	{
		m_fLifeTime = fTime;
		InitPlay(attachObject, true, nSfxIndex, bCenter, false);
	}

	/// <summary>
	/// Placed but not started; the life time does not run.
	/// </summary>
	public void InitNonPlay(Vector3 vPos, int nSfxIndex)
	{
		Place(vPos, nSfxIndex);
		m_bPlaying = false;
	}

	public void InitNonPlay(Vector3 vPos, int nSfxIndex, GameObject callObj, string func, bool bRealTime)
	{
		SetCallback(callObj, func, bRealTime);
		InitNonPlay(vPos, nSfxIndex);
	}

	public float GetLifeTime()
	{
		return m_fLifeTime;
	}

	public void ForceDestroy()
	{
		m_bPlaying = false;
		Remove();
	}

	void SetCallback(GameObject callObj, string func, bool bRealTime)
	{
		m_CallObject = callObj;
		m_strFunc = func;
		m_bRealTime = bRealTime;
	}

	void Place(Vector3 vPos, int nSfxIndex)
	{
		m_nSfxIndex = nSfxIndex;
		transform.position = vPos;
		gameObject.SetActive(true);
	}

	void Play()
	{
		m_bPlaying = true;
		m_fStart = Now();
	}

	float Now()
	{
		return m_bRealTime ? Time.realtimeSinceStartup : Time.time;
	}

	Vector3 AttachPos()
	{
		if (m_AttachObject == null)
			return transform.position;
		Vector3 pos = m_AttachObject.transform.position;
		BoxCollider box = m_AttachObject.GetComponent<BoxCollider>();
		if (m_bCenter && box != null)
			pos.y += box.bounds.size.y * 0.5f;
		return pos;
	}

	void Update()
	{
		if (!m_bPlaying)
			return;
		if (m_bAttach && m_AttachObject != null)
			transform.position = AttachPos();
		if (m_bLoop || Now() - m_fStart < m_fLifeTime)
			return;

		m_bPlaying = false;
		if (m_CallObject != null && !string.IsNullOrEmpty(m_strFunc))
			m_CallObject.SendMessage(m_strFunc);
		Remove();
	}

	void Remove()
	{
		if (ObjectMng.IsSpawned(transform))
			ObjectMng.PoolDespawn(transform);
		else
			Destroy(gameObject);
	}
}
