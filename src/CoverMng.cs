using UnityEngine;

/// <summary>
/// A full-screen cover that takes the touches while a panel tweens in. Each ShowCover is matched by
/// one HideCover (sent by the tween when it finishes); the cover stays up while any is open.
/// </summary>
public class CoverMng : MonoBehaviour
{
	static CoverMng instance = null;
	int m_nCount = 0;

	public static CoverMng SELF
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(CoverMng)) as CoverMng;
			if (instance == null)
				instance = new GameObject("CoverMng").AddComponent<CoverMng>();
			return instance;
		}
	}

	public void ShowCover()
	{
		m_nCount++;
		transform.FindChild("Cover").gameObject.SetActive(true);
	}

	void HideCover()
	{
		if (m_nCount > 0)
			m_nCount--;
		if (m_nCount == 0)
			transform.FindChild("Cover").gameObject.SetActive(false);
	}
}
