using UnityEngine;

/// <summary>
/// Gold (type 0) or food (type 1) dropped by a dying monster. A tap sends it flying to its counter
/// on the battle panel, which credits the amount when it arrives.
/// </summary>
public class DropResourceItem : MonoBehaviour
{
	// Dropped items lie this far above the monster's feet.
	const float DROP_HEIGHT = 0.1f;

	int		m_nType		= 0;
	int		m_nValue	= 0;
	bool	m_bClicked	= false;
	// The monster that dropped it; a picked drop goes back in the finish packet.
	int		m_nMonsterID	= 0;
	int		m_nMonsterLv	= 0;

	public void Init(GameObject targetObj, int nType)
	{
		m_nType = nType;
		m_bClicked = false;
		IMover mover = targetObj.GetComponent<IMover>();
		m_nValue = (mover != null) ? mover.GetDropResource(nType) : 0;
		m_nMonsterID = (mover != null) ? mover.GetMoverID() : 0;
		m_nMonsterLv = (mover != null) ? mover.GetLevel() : 0;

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
		DropMng.GetInstance().AddGetResource(m_nMonsterID, m_nMonsterLv, m_nType);

		PanelBattleTop top = PanelBattleTop.GetInstance();
		GameObject effect = (top != null) ? ObjectMng.GetInstance().CreateDropResourceEffect() : null;
		if (effect != null)
		{
			Vector3 vDest = (m_nType == 0) ? top.GetGoldPos() : top.GetFoodPos();
			effect.GetComponent<GetDropResourceEffect>().SetPos(transform.position, vDest, m_nType, m_nValue);
		}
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
