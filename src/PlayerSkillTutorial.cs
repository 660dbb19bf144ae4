/*
 * Runs a scripted, multi-step touch tutorial over a set of child objects named TT0, TT1 and so on.
 * InitControl collects those children, shows the first step and registers MessageEvent with
 * NewTutorialMng. Each MessageEvent call shows the current step, fits the black panel's highlight
 * box around that step's button, shows its message and advances m_iEventStep. The Touch handlers
 * hide their own step and either advance, launch venture pack 1, or unfreeze time.
 * SetTimeScaleInvoke jumps straight to step 3 and freezes the game after a delay.
 */
using UnityEngine;
using System.Collections.Generic;
using DataTable;

public class PlayerSkillTutorial : MonoBehaviour
{
    private List<GameObject> m_TouchList = new List<GameObject>();
    /// <summary>
    /// Index into m_TouchList of the step MessageEvent shows next; it is incremented after each
    /// call.
    /// </summary>
    private int m_iEventStep;
    /// <summary>
    /// Base of the tutorial message index; step N shows message m_iMessageIndex + N, so step 1
    /// gives 100501.
    /// </summary>
    private int m_iMessageIndex = 100500;
    private Transform m_BlackPanel;

    public void InitControl()
    {
        InitUI();
        MessageEvent();
        NewTutorialMng.GetInstance().RegistHandler(MessageEvent);
    }

    void InitUI()
    {
        m_BlackPanel = transform.FindChild("BlackPanel");

        // Counts one child fewer than childCount, so TT objects are assumed to be every child
        // except one, such as BlackPanel.
        for (int i = 0; i < transform.childCount - 1; ++i)
        {
            m_TouchList.Add(transform.FindChild("TT" + i.ToString()).gameObject);
            m_TouchList[i].SetActive(false);
            // Routes each step button's messages back to this component, where the Touch methods
            // handle them.
            m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
        }
    }

    void MessageEvent()
    {
        // Step 3's button and cursor are hidden by SetTimeScaleInvoke, so they are switched back
        // on here before the step is shown.
        if (m_iEventStep == 3)
        {
            m_TouchList[m_iEventStep].transform.FindChild("Button").gameObject.SetActive(true);
            m_TouchList[m_iEventStep].transform.FindChild("TouchCursor").gameObject.SetActive(true);
        }

        m_TouchList[m_iEventStep].SetActive(true);
        // Uses the step button's background scale and local position to place the black panel's
        // highlight box.
        NewTutorialMng.GetInstance().CalcTutorialBox(m_BlackPanel, m_TouchList[m_iEventStep].transform.FindChild("Button").FindChild("Background").localScale, m_TouchList[m_iEventStep].transform.FindChild("Button").localPosition);
        UIMng.SELF.SetTutorialMessage(m_iMessageIndex + m_iEventStep, m_TouchList[m_iEventStep].transform.FindChild("DialogPoint"));
        m_iEventStep++;
    }

    void Touch0()
    {
        GuardUIMng.SELF.ShowVenture();
        m_TouchList[0].SetActive(false);
    }

    void Touch1()
    {
        m_TouchList[1].SetActive(false);
        // Advances straight to step 2 without waiting for the manager.
        MessageEvent();
        UIMng.SELF.ShowVentureInfo(1);
    }

    void Touch2()
    {
        m_TouchList[2].SetActive(false);
        m_BlackPanel.gameObject.SetActive(false);
        UIMng.SELF.DisableTutorialMessage();
        PanelVentureEx.SelectedIndex = 1;
        PanelResultEx.m_ClearStar = 1;
        // Closes the tutorial overlay and starts venture pack 1 with a one-star clear preset.
        PanelVentureEx.OnStart(VenturePack.GetInstance().GetVenturePack(1), 0, false);
    }

    public void SetTimeScaleInvoke()
    {
        m_iEventStep = 3;
        InitUI();
        // Shows step 3 without its button and cursor, so it cannot be tapped until SetTimeScale
        // runs.
        m_TouchList[3].SetActive(true);
        m_TouchList[3].transform.FindChild("Button").gameObject.SetActive(false);
        m_TouchList[3].transform.FindChild("TouchCursor").gameObject.SetActive(false);

        // Invoke counts scaled time, so the nine-second delay runs while the game is unpaused.
        Invoke("SetTimeScale", 9.0f);
    }

    void SetTimeScale()
    {
        Util.CustomLog("-------------------->>Time.timeScale 璁剧疆涓癸");
        // Pauses the game before step 3 is shown; Touch3 restores the time scale to 1.
        Time.timeScale = 0.0f;
        MessageEvent();
    }

    void Touch3()
    {
        Time.timeScale = 1.0f;
        UIMng.SELF.UserSkillPanelObject.transform.FindChild("TopUserSkillButton1").GetComponent<UserSkillButton>().ShowRange();
        SceneMng.GetInstance().SetCameraPos(-1592.0f, false);
        m_TouchList[3].SetActive(false);
        m_BlackPanel.gameObject.SetActive(false);
        UIMng.SELF.DisableTutorialMessage();
    }
}
