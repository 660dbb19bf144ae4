using UnityEngine;

/// <summary>
/// A name tag kept above a unit; it goes when the unit goes.
/// </summary>
public class NameLabel : MonoBehaviour
{
	GameObject m_Target = null;

	public void Init(GameObject target, string name, Color outlineColor)
	{
		m_Target = target;
		UILabel label = GetComponentInChildren<UILabel>();
		label.text = name;
		label.effectColor = outlineColor;
		Follow();
	}

	void LateUpdate()
	{
		if (m_Target == null)
		{
			Destroy(gameObject);
			return;
		}
		Follow();
	}

	void Follow()
	{
		Vector3 pos = m_Target.transform.position;
		BoxCollider box = m_Target.GetComponent<BoxCollider>();
		if (box != null)
			pos.y += box.bounds.size.y * 1.2f;
		transform.position = pos;
	}
}
