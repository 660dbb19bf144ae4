using UnityEngine;

/// <summary>
/// Holds the shop item a ranking reward row shows.
/// </summary>
public class RankItemInfo : MonoBehaviour
{
	public ShopTable.ShopItem m_Item;
}
