/*
 * Walks the player through leveling three gears, one step per tap. InitControl gathers the step
 * objects and shows the first. Each TouchN handler hides its step, does that step's action and
 * calls MessageEvent for the next one. Touch3 then either moves the first step's button onto the
 * next gear and restarts at step 0, or, after the third gear, sends the tutorial-end packet.
 * m_nGearCount picks which entry of m_GearList every step acts on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GearLevelTutorial : MonoBehaviour
{
    /// <summary>
    /// Index into m_GearList of the gear being leveled; it goes 0, 1, 2 and is advanced only by
    /// RepositionButton.
    /// </summary>
    int m_nGearCount = 0;       // 기어 카운트
    /// <summary>
    /// Index of the step MessageEvent will show next; it is incremented right after a step is
    /// shown, so it sits one past the visible step.
    /// </summary>
    int m_iEventStep = 0;       // 이벤트 스텝
    private Transform m_BlackPanel;
    /// <summary>
    /// Step objects TT0, TT1, ... in order; handler TouchN hides entry N.
    /// </summary>
    List<GameObject> m_TouchList = new List<GameObject>();
    List<GearMng.GearData> m_GearList = new List<GearMng.GearData>();

    /// <summary>
    /// Base message id; step N shows message 100400 + N, e.g. step 2 shows 100402.
    /// </summary>
    int m_iMessageIndex = 100400;       // 기어 강화 메세지 인덱스

    // 전처리.
    public void InitControl()
    {
        m_BlackPanel = transform.FindChild("BlackPanel");

        m_GearList = GearMng.GetInstance().GetGearList();

        // 터치시킨다. (Child 의 수만큼 처리하기 때문에 튜토리얼 초기화 박스 제외를 위해 -1을 한다. )
        m_nGearCount = 0;
        for(int i = 0; i < transform.childCount -1; i++)
        {
           // 1. 내가 터치할 리스트를 만든다.
            m_TouchList.Add(transform.FindChild(StringMng.GetInstance().SumString(new object[] { "TT", i.ToString() })).gameObject);
            // Every step starts hidden; MessageEvent reveals them one at a time.
            m_TouchList[i].SetActive(false);

            // Points each step button's UIButtonMessage at this GameObject, so its message is sent
            // here.
            m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
            
            
            
        }

        MessageEvent();

    }

    void MessageEvent()
    {
        m_TouchList[m_iEventStep].SetActive(true);

        // Fits the tutorial box on BlackPanel to the current step's button, using its Background
        // scale and the button's local position.
        NewTutorialMng.GetInstance().CalcTutorialBox(m_BlackPanel, m_TouchList[m_iEventStep].transform.FindChild("Button").FindChild("Background").localScale, m_TouchList[m_iEventStep].transform.FindChild("Button").localPosition);

        UIMng.SELF.SetTutorialMessage(m_iMessageIndex + m_iEventStep, m_TouchList[m_iEventStep].transform.FindChild("DialogPoint"));

        m_iEventStep++;
    }

    void Touch0()
    {
        // Hands the top floor's gear for the current m_nGearCount to ObjectArrangeControl and
        // turns touch control on.
        ObjectArrangeControl.GetInstance().SetControlObject(Floor.GetTopFloor().GetGear(m_GearList[m_nGearCount].iHandle), Floor.GetTopFloor(), false);
        TouchMng.GetInstance().SetControl(true);

        m_TouchList[0].SetActive(false);
        MessageEvent();
    }

    void Touch1()
    {
        // Touch state is reset before the gear manage panel opens on its level tab for the same
        // gear.
        TouchMng.GetInstance().Reset();
        UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.LEVEL, GearMng.GetInstance().GetGearInfoHandle(m_GearList[m_nGearCount].iHandle), PanelGearManage.CALL_TYPE.NONE);

        m_TouchList[1].SetActive(false);
        MessageEvent();
    }

    void Touch2()
    {
        TutorialGearLevelUp();      // 강화 한다.
        m_TouchList[2].SetActive(false);
        m_BlackPanel.gameObject.SetActive(false);
        // The next message comes 1.5 s later with the black panel hidden; Invoke finds
        // MessageEvent by name, so the string must match the method name.
        Invoke("MessageEvent", 1.5f);
    }
    void Touch3()
    {
        m_TouchList[3].SetActive(false);
        UIMng.SELF.HideGearManage();

        // m_nGearCount is still the gear just leveled: 0 or 1 moves on to the next gear, 2 ends
        // the tutorial.
        switch (m_nGearCount)
        {
            case 0:
            case 1:
                RepositionButton();     // 버튼 위치를 잡아준다.
                // Resetting to 0 replays the steps from TT0 for the next gear.
                m_iEventStep = 0;
                MessageEvent();
                break;

            case 2:
                // 튜토리얼 끝났다.
                CS_TUTORIAL tutorialEnd = new CS_TUTORIAL(NewTutorialMng.m_nTutorialStep + 1, m_GearList[0].iHandle, m_GearList[1].iHandle, m_GearList[2].iHandle);
                // The packet carries the step after NewTutorialMng.m_nTutorialStep and the handles
                // of the three leveled gears.
                ConnectMng.GetInstance().SendPacket(tutorialEnd, new string[] { "SC_TUTORIAL_END" });  // 튜토 리얼을 끝냈다.
                NewTutorialMng.GetInstance().Show();
                break;
        }
    }

    void RepositionButton()
    {
        // Increments first, so the switch sees the new gear: after gear 0 it is 1, and TT0's
        // button moves to x = -250 with its cursor at -216; after gear 1 it is 2, and they move to
        // -63 and -20. Only x changes; y and z keep their values.
        m_nGearCount++;
        Vector3 pos = Vector3.zero;
        switch(m_nGearCount)
        {
            // 기어 3 
            case 2:
                pos = m_TouchList[0].transform.FindChild("Button").localPosition;
                pos.x = -63.0f;
                m_TouchList[0].transform.FindChild("Button").localPosition = pos;

                pos = m_TouchList[0].transform.FindChild("TouchCursor").localPosition;
                pos.x = -20.0f;
                m_TouchList[0].transform.FindChild("TouchCursor").localPosition = pos;
                break;

            // 기어 2
            case 1:
                pos = m_TouchList[0].transform.FindChild("Button").localPosition;
                pos.x = -250.0f;
                m_TouchList[0].transform.FindChild("Button").localPosition = pos;

                pos = m_TouchList[0].transform.FindChild("TouchCursor").localPosition;
                pos.x = -216.0f;
                m_TouchList[0].transform.FindChild("TouchCursor").localPosition = pos;
                break;



        }

    }

    // Tutorial 진행 시 기어 강화 : 기어우선강화 버튼 누를 때마다 호출
    void TutorialGearLevelUp()
    {
        // Reads the current gear's data by handle, then writes its table entry with 2, 0, 0 and
        // the m_Lv2Exp value for the gear's grade.
        GearMng.GearData gearData = GearMng.GetInstance().GetGearInfoHandle(m_GearList[m_nGearCount].iHandle);

        GearMng.GetInstance().UpdateGearTable(gearData.iHandle, 2, 0, 0, GearMng.m_Lv2Exp[(int)gearData.m_GearXML.GearGrade]);

        UIMng.SELF.UpdateGearManage(gearData);  // 정보창을 업데이트한다.

        UIMng.SELF.ShowGearSfx(true);       // 기어 강화 Sfx 효과 보여줌.

        ObjectArrangeControl.GetInstance().GearRepositionSet();     // 배치 조정
    }

}
