using UnityEngine;

public class HeroCardMaker : MonoBehaviour
{
	//card position
	public Vector3 m_position;

	Transform m_cardTransform;

	//카드 크기
	public float	m_CardWidth = 148;
	public float	m_CardHeight = 198;

	/// <summary>
	/// add card control
	/// </summary>
	/// <param name="root">root object to append the card control</param>
	public Transform addUI( GameObject root )
	{
		if (m_cardTransform == null) {
			// If it do not exist, Instantiate
			if (root == null) {
				root = gameObject;
			}
			// Created only once; later calls reuse the same card and only reapply position and
			// scale.
			m_cardTransform = NGUITools.AddChild (root, UIMng.SELF.HeroCardObject).transform;
		}
		m_cardTransform.localPosition = m_position;
		
		//카드 크기
		Vector3	scale = m_cardTransform.localScale;
		// Scales the card from a 141 by 180 base to the requested size, so the defaults 148 and
		// 198 give about 1.05 by 1.1; z keeps its prefab scale.
		scale.x = m_CardWidth / 141;
		scale.y = m_CardHeight / 180;
		m_cardTransform.localScale = scale;

		return m_cardTransform;
	}

	public void SetActive( bool beActive)
	{
		// Showing a card that was never made creates it under this object; hiding one that does
		// not exist does nothing.
		if (m_cardTransform != null) {
			m_cardTransform.gameObject.SetActive( beActive);
		}else if( beActive && m_cardTransform == null){
			addUI(null);
		}

	}

	public void showCard(HeroData table)
	{
		showCard(null, table);
	}
	/// <summary>
	/// show card UI
	/// </summary>
	public void showCard(GameObject root, HeroData table, CARD_TYPE type = CARD_TYPE.NORMAL)
	{
		if (m_cardTransform == null) {
			addUI(root);
		}
		if (table != null) {
			// Init runs before SetCardData so the card type is set before data fills it; a null
			// table leaves the card empty but still placed.
			m_cardTransform.GetComponent<HeroCard>().Init(type);
			m_cardTransform.GetComponent<HeroCard>().SetCardData(table, type);
		}
	}

	// copy object to other
	public void showClone(GameObject go, HeroData table)
	{
		// Replaces any card made earlier without destroying it, and is parented here rather than
		// under the clone's source.
		m_cardTransform = NGUITools.AddClone(go).transform;
		m_cardTransform.parent = transform;

		// allocate UI position
		m_cardTransform.localPosition = m_position;
		
		//카드 크기
		Vector3	scale = m_cardTransform.localScale;
		scale.x = m_CardWidth / 141;
		scale.y = m_CardHeight / 180;
		m_cardTransform.localScale = scale;
		
		if (table != null) {
			m_cardTransform.GetComponent<HeroCard>().SetCardData(table, CARD_TYPE.NORMAL);
		}
	}

}
