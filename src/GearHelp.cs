/*
 * Drives a two-page help dialog. InitControl fills both description panels from the string table
 * and shows page A. Each OnClose either turns to page B or hides the dialog through UIMng.SELF.
 * InitControl must run first, since it assigns the panel fields that OnClose reads.
 */
using UnityEngine;

public class GearHelp : MonoBehaviour {

    private Transform m_PanelDesc_A;
    private Transform m_PanelDesc_B;
    private int m_iStrIndex_A = 1788;
    private int m_iStrIndex_B = 1793;

    public void InitControl()
    {
        m_PanelDesc_A = transform.FindChild("PanelDescription_A");

        // Fills children "1" to childCount-2 with strings starting at 1788; with 7 children that
        // is 1788 to 1792.
        for (int i = 0; i < m_PanelDesc_A.childCount - 2; i++)
        {
            m_PanelDesc_A.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_iStrIndex_A + i);
        }
        // This is set after the loop, so if the loop reached child "6", this text replaces that
        // child's entry.
        m_PanelDesc_A.FindChild((6).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(21001);
        m_PanelDesc_A.FindChild("3").FindChild("Label_Icon").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1141);
        m_PanelDesc_A.FindChild("4").FindChild("Label_Icon").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1859);
        m_PanelDesc_A.FindChild("5").FindChild("Label_Icon").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1370);

        m_PanelDesc_B = transform.FindChild("PanelDescription_B");

        for (int i = 0; i < m_PanelDesc_B.childCount - 2; i++)
        {
            m_PanelDesc_B.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_iStrIndex_B + i);
        }
        m_PanelDesc_B.FindChild("1").FindChild("Label_Icon").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1149);
        // The gear count and the current player's gear amount go to string 1361 as extra
        // arguments.
        m_PanelDesc_B.FindChild("2").FindChild("Label_Icon").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1361, GearMng.GetInstance().GetGearCount().ToString(), PlayerData.CURRENTPLAYER.GetGearAmount().ToString()); 
        m_PanelDesc_B.FindChild("3").FindChild("Label_Icon").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1905);

        m_PanelDesc_A.gameObject.SetActive(true);
        m_PanelDesc_B.gameObject.SetActive(false);
    }

    public void OnClose()
    {
        // The first close on page A moves to page B; only a close on page B hides the dialog.
        if (m_PanelDesc_A.gameObject.activeInHierarchy)
        {
            m_PanelDesc_A.gameObject.SetActive(false);
            m_PanelDesc_B.gameObject.SetActive(true);
        }
        else
        {
            UIMng.SELF.HideGearHelp();
        }
    } 
}
