/*
 * Fills numbered description labels from consecutive string-table entries; OnClose hides the panel
 * through UIMng.SELF.
 */
using UnityEngine;

public class GoldHelp : MonoBehaviour {

    private Transform m_PanelDesc;
    private int m_iStrIndex = 1810;

    public void InitControl()
    {
        m_PanelDesc = transform.FindChild("PanelDescription");

        // With 7 children, only "1" to "4" get text, from strings 1810 to 1813.
        for (int i = 0; i < m_PanelDesc.childCount - 3; i++)
        {
            m_PanelDesc.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_iStrIndex + i);
        }
    }

    public void OnClose()
    {
        UIMng.SELF.HideGoldHelp();
    } 
}
