using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the damage numbers shown over units (prefab 80087, a label that removes itself after two
/// seconds); Reset clears those still up when a battle is set up anew.
/// </summary>
public class DamageNumberMng
{
	const int NUMBER_PREFAB = 80087;

	static DamageNumberMng instance = null;
	List<GameObject> m_Numbers = new List<GameObject>();

	public static DamageNumberMng GetInstance()
	{
		if (instance == null)
			instance = new DamageNumberMng();
		return instance;
	}

	/// <summary>
	/// A critical hit shows in yellow, others in white; nothing shows without the scene's ObjectMng
	/// or the prefab.
	/// </summary>
	public void Show(Vector3 vPos, int nDamage, bool bCritical)
	{
		m_Numbers.RemoveAll(go => go == null);
		if (ObjectMng.GetInstance() == null || ModelMng.GetInstance() == null)
			return;
		GameObject number = ModelMng.GetInstance().LoadPrefab(NUMBER_PREFAB);
		if (number == null)
			return;
		number.transform.position = vPos;
		UILabel label = number.GetComponent<UILabel>();
		label.color = bCritical ? new Color(1.0f, 0.92f, 0.016f, 1.0f) : Color.white;
		label.text = nDamage.ToString();
		Object.Destroy(number, 2.0f);
		m_Numbers.Add(number);
	}

	public void Reset()
	{
		foreach (GameObject number in m_Numbers)
		{
			if (number != null)
				Object.Destroy(number);
		}
		m_Numbers.Clear();
	}
}
