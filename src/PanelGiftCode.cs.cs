/*
 * Drives a gift code redemption panel. Awake fills its labels from the string table and hides the
 * error label. OnOK either checks and sends the typed code or, after success, closes the panel.
 * OnReceive reads a result table keyed ERROR, GIFTNAME and STATUS, shows a message box, and on
 * success switches to the finish view. m_CurState links them: OnReceive sets it to 1 so the next
 * OnOK closes instead of sending again.
 */
using UnityEngine;
using System;
using System.Collections;

public class PanelGiftCode : MonoBehaviour
{
    int m_CurState;  //当前状态 0为输入状态 1为领取成功状态

    // Use this for initialization
    void Awake()
    {
        transform.FindChild("PanelInput").FindChild("LabelError").gameObject.SetActive(false);

        //设置文本
        transform.FindChild("PanelBack").FindChild("Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1939);
        transform.FindChild("PanelInput").FindChild("Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6019);
        transform.FindChild("PanelInput").FindChild("LabelError").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6020);
        transform.FindChild("PanelBack").FindChild("Button_OK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1942);
    }

    public void OnReceive(Hashtable packket)
    {
        string error = packket["ERROR"].ToString();
        string giftname = packket["GIFTNAME"].ToString();
        // STATUS 0 means success and shows string 6110 with the gift name; any other status shows
        // string 6110 + status, e.g. status 2 shows string 6112.
        int state = int.Parse(packket["STATUS"].ToString());
        Util.CustomLog(string.Format("---OnGiftCodeRec state={0} giftname={1} error={2} ", state, giftname, error));

        //比较特殊，领取奖品成功提示要显示调
        if (state == 0)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6110, giftname));
        else
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6110 + state));
        
        Transform labelOK = transform.FindChild("PanelBack").FindChild("Button_OK").FindChild("Label");
        if (state == 0)  //成功
        {
            transform.FindChild("PanelInput").gameObject.SetActive(false);
            transform.FindChild("PanelFinish").gameObject.SetActive(true);
            labelOK.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1180);
            // Inside this branch state is 0, so this always hides the OK button.
            transform.FindChild("PanelBack").FindChild("Button_OK").gameObject.SetActive( state != 0);
            m_CurState = 1;
            return;
        }
    }

    void OnOK()
    {
        if (m_CurState == 0)
        {
            string giftcode = transform.FindChild("PanelInput").FindChild("Input").FindChild("Label").GetComponent<UILabel>().text;
            //判断格式
            if (giftcode.Contains(" ") || System.Text.RegularExpressions.Regex.IsMatch(giftcode, @"[￥~`!@#$%^&*()_\-+={}[\]|\\;:'""<>,.?/]"))
            {
                // A code with a space or any listed punctuation shows message 1607 and sends
                // nothing.
                MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1607));
                return;
            }

            ConnectMng.GetInstance().SendPacket(new CS_GIFT_CODE(giftcode), new string[] { "SC_GIFT_CODE" });
        }
        else if (m_CurState == 1)
        {
            // Reached only after OnReceive has seen a success status.
            UIMng.SELF.ShowGiftCode(false);
        }
    }

    void OnClose()
    {
        UIMng.SELF.ShowGiftCode(false);
    }

}
