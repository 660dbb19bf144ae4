/*
 * Two-page help dialog: InitControl fills both panels' numbered labels from consecutive
 * string-table entries and opens on page A; OnClose turns to page B first, then hides the dialog
 * through UIMng.SELF.
 */
using UnityEngine;

public class MainHelp : MonoBehaviour {

    private Transform m_PanelDesc_A;
    private Transform m_PanelDesc_B;
    private int m_iStrIndex_A = 2135;
    private int m_iStrIndex_B = 2142;

    public void InitControl()
    {
        m_PanelDesc_A = transform.FindChild("PanelDescription_A");

        // With 9 children, "1" to "7" get strings 2135 to 2141, just before page B's range starts
        // at 2142.
        for (int i = 0; i < m_PanelDesc_A.childCount - 2; i++)
        {
            m_PanelDesc_A.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_iStrIndex_A + i);
        }

        m_PanelDesc_B = transform.FindChild("PanelDescription_B");

        for (int i = 0; i < m_PanelDesc_B.childCount - 2; i++)
        {
            m_PanelDesc_B.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_iStrIndex_B + i);
        }

        m_PanelDesc_A.gameObject.SetActive(true);
        m_PanelDesc_B.gameObject.SetActive(false);
    }

    public void OnClose()
    {
        // activeInHierarchy tells which page is showing, so InitControl must have run first.
        if (m_PanelDesc_A.gameObject.activeInHierarchy)
        {
            m_PanelDesc_A.gameObject.SetActive(false);
            m_PanelDesc_B.gameObject.SetActive(true);
        }
        else
        {
            UIMng.SELF.HideMainHelp();
        }
    } 
}
