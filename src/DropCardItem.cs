using UnityEngine;

/// <summary>
/// A card dropped by a dying monster. A tap sends it flying to the card counter of the battle
/// panel, which counts it when it arrives.
/// </summary>
public class DropCardItem : MonoBehaviour
{
	const float DROP_HEIGHT = 0.1f;
	// Type of GetDropResourceEffect that counts cards.
	const int CARD_EFFECT = 2;

	DropMng.Generate.CardData	m_CardData	= null;
	bool						m_bClicked	= false;

	public void Init(GameObject targetObj, DropMng.Generate.CardData cardData)
	{
		m_CardData = cardData;
		m_bClicked = false;
		Vector3 pos = targetObj.transform.position;
		pos.y += DROP_HEIGHT;
		transform.position = pos;
		gameObject.SetActive(true);
	}

	public void OnClickItem()
	{
		if (m_bClicked)
			return;
		m_bClicked = true;
		DropMng.GetInstance().AddGetCard(m_CardData);

		PanelBattleTop top = PanelBattleTop.GetInstance();
		GameObject effect = (top != null) ? ObjectMng.GetInstance().CreateDropResourceEffect() : null;
		if (effect != null)
			effect.GetComponent<GetDropResourceEffect>().SetPos(transform.position, top.GetCardPos(), CARD_EFFECT, 1);
		ForceDestroy();
	}

	public void ForceDestroy()
	{
		if (ObjectMng.GetInstance() != null)
			ObjectMng.GetInstance().RemoveDropItem(gameObject);
		if (ObjectMng.IsSpawned(transform))
			ObjectMng.PoolDespawn(transform);
		else
			Destroy(gameObject);
	}
}
