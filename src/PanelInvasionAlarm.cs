/*
 * Shows an invasion alarm in one of two modes. In-game mode lists up to six distinct attacker
 * names, and its close button hides the alarm. Out-of-game mode counts down in Update from a given
 * tick span. When the countdown reaches zero, or the close button is pressed, it hides itself and
 * returns to server selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PanelInvasionAlarm : MonoBehaviour
{
    /// <summary>
    /// INGAME is 0, so before SetMessage runs, the default mode makes Update do nothing.
    /// </summary>
    public enum ALRAM_TYPE
    {
        INGAME = 0, OUTGAME
    };
    private ALRAM_TYPE m_AlramType;

    private static PanelInvasionAlarm instance;
    /// <summary>
    /// The moment at which the out-of-game countdown reaches zero.
    /// </summary>
    private DateTime m_LimitTime;

    public static PanelInvasionAlarm GetInstance()
    {
        if (!instance)
        {
			instance = (PanelInvasionAlarm) FindObjectOfType(typeof(PanelInvasionAlarm));
            if (!instance)
                Debug.LogError("There needs to be one active PanelInvasionAlarm script on a GameObject in your scene.");
        }
        return instance;
    }

    private void Awake()
    {
        // Only the target is set here. SetMessage picks the close button's function name for each
        // mode.
        transform.FindChild("ButtonClose").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("PanelInGame").FindChild("ButtonInvasion").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("PanelInGame").FindChild("ButtonInvasion").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1055);

        transform.FindChild("PanelInGame").FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2112);
        transform.FindChild("PanelInGame").FindChild("Notice1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2113);
        transform.FindChild("PanelInGame").FindChild("list1").GetComponent<UILabel>().text = "";
        transform.FindChild("PanelInGame").FindChild("list2").GetComponent<UILabel>().text = "";
        transform.FindChild("PanelInGame").FindChild("list3").GetComponent<UILabel>().text = "";
        transform.FindChild("PanelInGame").FindChild("list4").GetComponent<UILabel>().text = "";
        transform.FindChild("PanelInGame").FindChild("list5").GetComponent<UILabel>().text = "";
        transform.FindChild("PanelInGame").FindChild("list6").GetComponent<UILabel>().text = "";
    }

    /// <summary>
    /// list holds Hashtables with a NAME key. tick is a TimeSpan tick count (100 ns units) used
    /// only in out-of-game mode.
    /// </summary>
    public void SetMessage(ALRAM_TYPE nType, ArrayList list, long tick)
    {
        m_AlramType = nType;
        if (m_AlramType == ALRAM_TYPE.INGAME)
        {
            transform.FindChild("ButtonClose").GetComponent<UIButtonMessage>().functionName = "OnClose";
            transform.FindChild("PanelInGame").gameObject.SetActive(true);
            transform.FindChild("PanelOutGame").gameObject.SetActive(false);

            List<string> nameList = new List<string>();
            string name;
            // Duplicates are dropped while keeping first-seen order, so an attacker who appears
            // three times fills one row.
            foreach (Hashtable attackInfo in list)
            {
                name = attackInfo["NAME"].ToString();
                if (nameList.Contains(name) == false)
                    nameList.Add(name);
            }

            int i = 1;
            foreach (string str in nameList)
            {
                // Names after the sixth are not shown, since only list1 to list6 exist.
                if (i > 6)
                    break;
                transform.FindChild("PanelInGame").FindChild("list" + i.ToString()).GetComponent<UILabel>().text = str;
                i++;
            }
        }
        else
        {
            transform.FindChild("ButtonClose").GetComponent<UIButtonMessage>().functionName = "GoTitle";
            transform.FindChild("PanelInGame").gameObject.SetActive(false);
            transform.FindChild("PanelOutGame").gameObject.SetActive(true);

            m_LimitTime = DateTime.Now;
            // Example: tick 3,000,000,000 is 300 s, so the limit is five minutes from now.
            m_LimitTime = m_LimitTime.AddTicks(tick);

            transform.FindChild("PanelOutGame").FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2163);
            transform.FindChild("PanelOutGame").FindChild("Notice1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2164);
            transform.FindChild("PanelOutGame").FindChild("Notice2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2165);
        }
    }

    private void OnClose()
    {
        UIMng.SELF.HideInvasionAlarm();
    }

    private void GoTitle()
    {
        // Deactivating the object also stops Update, so the countdown does not keep calling this
        // every frame.
        transform.gameObject.SetActive(false);
        UIMng.SELF.PanelTitleUI.ShowSelectServer(ServerMng.SELF.SelectedServer, false);
    }

    private void GoRevange()
    {
        UIMng.SELF.HideInvasionAlarm();
        // Hides the alarm and opens the invasion screen on its revenge tab.
        UIMng.SELF.ShowInvasionTab(PanelInvade.INVADE_TAB.REVENGE);
    }

    void Start()
    {
    }

    void Update()
    {
        if (m_AlramType == ALRAM_TYPE.OUTGAME)
        { // 나갈수 있는 시간 체크
            // Minutes and Seconds are components of the span, so with 4 min 59 s left the notice
            // gets "4" and "59". Once the span passes zero, GoTitle runs and the label is still
            // written once more in that frame.
            TimeSpan timeSpan = m_LimitTime - DateTime.Now;
            if (timeSpan.TotalSeconds <= 0)
                GoTitle();

            transform.FindChild("PanelOutGame").FindChild("Notice1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2164,
                            timeSpan.Minutes.ToString(), timeSpan.Seconds.ToString());
        }
    }
}
