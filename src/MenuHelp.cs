/*
 * Fills help labels from string-table entries from 1760 upward; OnClose hides the panel through
 * UIMng.SELF.
 */
using UnityEngine;

public class MenuHelp : MonoBehaviour {

    private Transform m_PanelDesc;
    private int m_iStrIndex = 1760;

    public void InitControl()
    {
        m_PanelDesc = transform.FindChild("PanelDescription");

        // Every child is visited, so all must be named "1" to childCount.
        for (int i = 0; i < m_PanelDesc.childCount; i++)
        {
            m_PanelDesc.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_iStrIndex + i);
        }
    }

    public void OnClose()
    {
        UIMng.SELF.HideMenuHelp();
    } 
}
