using UnityEngine;

/// <summary>
/// A floating text: it rises from the start point to the middle point, drifts on to the end point
/// and then hides. Its owner removes it.
/// </summary>
public class LabelEffect : MonoBehaviour
{
	// Seconds for each of the two legs.
	public float m_fLegTime = 0.5f;

	Vector3	m_StartPos;
	Vector3	m_MiddlePos;
	Vector3	m_EndPos;
	float	m_fTime		= 0.0f;
	bool	m_bRunning	= false;

	public void InitControl(Vector3 startPos, Vector3 middlePos, Vector3 endPos, string str)
	{
		m_StartPos = startPos;
		m_MiddlePos = middlePos;
		m_EndPos = endPos;
		GetComponentInChildren<UILabel>().text = str;
		transform.localPosition = startPos;
		m_fTime = 0.0f;
		m_bRunning = true;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (!m_bRunning)
			return;

		m_fTime += Time.deltaTime;
		if (m_fTime < m_fLegTime)
			transform.localPosition = Vector3.Lerp(m_StartPos, m_MiddlePos, m_fTime / m_fLegTime);
		else if (m_fTime < m_fLegTime * 2.0f)
			transform.localPosition = Vector3.Lerp(m_MiddlePos, m_EndPos, (m_fTime - m_fLegTime) / m_fLegTime);
		else
		{
			transform.localPosition = m_EndPos;
			m_bRunning = false;
			gameObject.SetActive(false);
		}
	}
}
