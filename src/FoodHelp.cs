/*
 * Fills the food help panel's numbered description labels from consecutive string IDs, and closes
 * the panel through UIMng.
 */
using UnityEngine;

public class FoodHelp : MonoBehaviour
{
	private Transform m_PanelDesc;

	private int m_iStrIndex = 1815;

	public FoodHelp()
	{
	}

	public void InitControl()
	{
		m_PanelDesc = transform.FindChild ("PanelDescription");

		// Skips three of the children. With 6 children, the children named "1" to "3" get strings
		// 1815 to 1817.
		for ( int i = 0; i < m_PanelDesc.childCount - 3; i++)
		{
			m_PanelDesc.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text
				= StringMng.GetInstance().Get(m_iStrIndex + i);
		}
	}

	public void OnClose()
	{
		UIMng.SELF.HideFoodHelp();
	}
}
