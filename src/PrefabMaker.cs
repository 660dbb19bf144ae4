using UnityEngine;

/// <summary>
/// Puts a card prefab under this object at m_position, scaled to m_CardWidth by m_CardHeight (the
/// gear twin of HeroCardMaker).
/// </summary>
public class PrefabMaker : MonoBehaviour
{
	public Vector3	m_position;
	public float	m_CardWidth		= 148;
	public float	m_CardHeight	= 198;

	Transform m_cardTransform;

	/// <summary>
	/// Makes the card once; later calls reuse it.
	/// </summary>
	public GameObject AddUI(GameObject prefab)
	{
		if (m_cardTransform == null)
			m_cardTransform = NGUITools.AddChild(gameObject, prefab).transform;
		Place(m_cardTransform);
		return m_cardTransform.gameObject;
	}

	/// <summary>
	/// Adds a new card on every call.
	/// </summary>
	public Transform AddUIEx(GameObject prefab)
	{
		Transform card = NGUITools.AddChild(gameObject, prefab).transform;
		Place(card);
		return card;
	}

	public void AddGearCard(GearMng.GearData table, GearCard.CALL_TYPE call)
	{
		AddUI(UIMng.SELF.GearCardObject).GetComponent<GearCard>().SetCardData(table, call);
	}

	// Cards are made at 141 by 180.
	void Place(Transform card)
	{
		card.localPosition = m_position;
		Vector3 scale = card.localScale;
		scale.x = m_CardWidth / 141;
		scale.y = m_CardHeight / 180;
		card.localScale = scale;
	}
}
