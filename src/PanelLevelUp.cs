/*
 * Fills the level-up popup. Rows 1 to 3 show each of three stats that rose between the table
 * values at Level-1 and Level, with VIP bonuses added. Rows 4 to 6 show newly opened limits and
 * are moved up into unused stat rows. Three reward labels are shown, and stat rows left empty are
 * hidden. InitControl routes the confirm button's message to this object. HidePanel restores music
 * and then starts at most one follow-up screen.
 */
using System.Collections.Generic;

using UnityEngine;

public class PanelLevelUp : MonoBehaviour
{
    /// <summary>
    /// Text keys used by rows 4 to 6. Index i matches m_OpenList[i].
    /// </summary>
    static int[] OPEN_TEXT_IDS = new int[] { 2050, 2051, 2052};
    /// <summary>
    /// Three slots are filled each time: slots 0 and 1 come from the box count and slot 2 from the
    /// max floor, and 0 means the slot is not shown.
    /// </summary>
    private List<int> m_OpenList = new List<int>();
    private List<int> m_OpenValue = new List<int>();
    public GameObject m_CloseButton = null;

    public void InitControl()
    {
        // 확인 버튼
        GetComponentInChildren<UIButtonMessage>().target = gameObject;
    }

    /// <summary>
    /// index picks the row Label_Funtion{index}. The row text is built from functionKey with the
    /// old value, and its _Next label gets the new value.
    /// </summary>
    public void showLevelUpPropValue( int functionKey, int index, int oldVal, int newVal )
    {
        Util.CustomLog("devlog > panel level up > showLevelUpPropValue :" + functionKey + " , " + index + " , " + oldVal + " , " + newVal );
        Transform tf = transform.FindChild("Panel");

        UILabel label = tf.FindChild("Label_Funtion" + index).GetComponent<UILabel>();
        label.text = StringMng.GetInstance().Get( functionKey, oldVal.ToString());
        label.gameObject.SetActive(true);

        tf.FindChild("Label_Funtion" + index + "_Next").GetComponent<UILabel>().text = newVal.ToString();
    }

    public void Init()
    {
        Transform tf = transform.FindChild("Panel");
        tf.FindChild("Button-CLOSE").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);

        SoundMng.GetInstance().PlaySound("player_levelup");

        // Stats are compared between this level and Level-1 from PlayerTable.
        int prevLevel = PlayerData.CURRENTPLAYER.Level;
        tf.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2046, prevLevel.ToString());

        VipTable.VipTableItem vipItem = VipTable.GetInstance().GetTable( VipMng.GetInstance().GetCurrentVipLevel());

        // 행동력 최대치.
        int toLevel = 1;
        int newValue = PlayerTable.CPlayerTable.SELF.GetNextMaxActingpower(prevLevel)
            + vipItem.m_nAPLimit;
        int oldValue = PlayerTable.CPlayerTable.SELF.GetNextMaxActingpower(prevLevel - 1)
            + vipItem.m_nAPLimit;
        // The VIP bonus is added on both sides, so it only shifts the shown numbers. For example,
        // an AP limit of 50 at Level-1 and 52 at Level with VIP +10 shows 60 -> 62 in row 1, and
        // toLevel becomes 2.
        if (newValue > oldValue )
        {
            showLevelUpPropValue( 2047, toLevel,
                    oldValue, newValue );
            ++toLevel;
        }
        Util.CustomLog("devlog > panel level up > action :" + oldValue + " -> " + newValue);

        // 스테미나 최대치.
        newValue = PlayerTable.CPlayerTable.SELF.GetMaxStamina(prevLevel)
            + vipItem.m_nSTLimit;
         oldValue = PlayerTable.CPlayerTable.SELF.GetMaxStamina(prevLevel - 1)
             + vipItem.m_nSTLimit;
        if (newValue > oldValue)
        {
            showLevelUpPropValue(2048, toLevel,
            oldValue, newValue);
            ++toLevel;
        }
        Util.CustomLog("devlog > panel level up > stamina :" + oldValue + " -> " + newValue);

        newValue = PlayerTable.CPlayerTable.SELF.GetFriendCount(prevLevel)
          + vipItem.m_nFriendAmount;
        oldValue = PlayerTable.CPlayerTable.SELF.GetFriendCount(prevLevel - 1)
            + vipItem.m_nFriendAmount;
        if ( newValue > oldValue)
        {
            showLevelUpPropValue(2049, toLevel,
            oldValue, newValue);
            ++toLevel;
        }
        Util.CustomLog("devlog > panel level up > friend :" + oldValue + " -> " + newValue);

        // Clears rows 4 to 6 so that opened-limit rows not written below stay blank.
        tf.FindChild("Label_Funtion4").GetComponent<UILabel>().text = string.Empty;
        tf.FindChild("Label_Funtion5").GetComponent<UILabel>().text = string.Empty;
        tf.FindChild("Label_Funtion6").GetComponent<UILabel>().text = string.Empty;

		//==============++++++++++++++++++++++新开启项=+++++++++++++++++++++++
        m_OpenList.Clear();
        m_OpenValue.Clear();
        // Both box slots get the new box count, and they are shown with text keys 2050 and 2051.
        if (PlayerTable.CPlayerTable.SELF.GetMaxBoxCount(prevLevel) != PlayerTable.CPlayerTable.SELF.GetMaxBoxCount(prevLevel - 1))
        {
            int maxBox = PlayerTable.CPlayerTable.SELF.GetMaxBoxCount(prevLevel);
            
            int openvalue = PlayerTable.CPlayerTable.SELF.GetMaxBoxCount(prevLevel);

            m_OpenList.Add(maxBox);
            m_OpenList.Add(openvalue);

            m_OpenValue.Add(maxBox);
            m_OpenValue.Add(maxBox);
        }
        else
        {
            m_OpenList.Add(0);
            m_OpenList.Add(0);

            m_OpenValue.Add(0);
            m_OpenValue.Add(0);
        }

        if (PlayerTable.CPlayerTable.SELF.GetMaxFloor(prevLevel) != PlayerTable.CPlayerTable.SELF.GetMaxFloor(prevLevel - 1))
        {
            int maxFloor = PlayerTable.CPlayerTable.SELF.GetMaxFloor(prevLevel);

            m_OpenList.Add(maxFloor);
            m_OpenValue.Add(maxFloor);

        }
        else
        {
            m_OpenList.Add(0);
            m_OpenValue.Add(0);

        }

        int count = 0;

        Transform labelTf;
        // Insertion is needed only when at least one of rows 1 to 3 stays empty.
        bool beNeedInsert = toLevel < 4;
        float offsetY = 0;
        float fSecondY = 0;
        for (int i = 0; i < 3; ++i )
        {
            if (m_OpenList[i] != 0)
            {
                labelTf  = tf.FindChild("Label_Funtion" + (4 + count).ToString());
                if (beNeedInsert)
                {
                    // The row spacing and the start Y are computed on the first shown entry only.
                    if (offsetY == 0)
                    {
                        offsetY = tf.FindChild("Label_Funtion1").position.y - tf.FindChild("Label_Funtion2").position.y;
                        // With no stat rows used, the start is row 1's Y. Otherwise it is one
                        // spacing below the last used row. For example, with toLevel 3 it sits one
                        // spacing below row 2, at row 3's spot.
                        fSecondY = toLevel == 1 ? tf.FindChild("Label_Funtion1").position.y : tf.FindChild("Label_Funtion" + (toLevel - 1)).position.y - offsetY;
                    }
                    
                    Vector3 pos = labelTf.position;
                    // Each later opened row is placed one more spacing down.
                    pos.y = fSecondY  - offsetY * count ;
                    labelTf.position = pos;
                }
                labelTf.GetComponent<UILabel>().text = StringMng.GetInstance().Get(
                OPEN_TEXT_IDS[i],
                    m_OpenValue[i].ToString()
                    );
                ++count;
            }
        }

        // Reward labels default to "0" and show "+value" when the table gives anything other than
        // -1.
        tf.FindChild("Label_1").GetComponent<UILabel>().text = "0";
        tf.FindChild("Label_2").GetComponent<UILabel>().text = "0";
        tf.FindChild("Label_3").GetComponent<UILabel>().text = "0";

        int giftID = PlayerTable.CPlayerTable.SELF.GetGiftID1(prevLevel);
         if (giftID != -1)
            tf.FindChild("Label_1").GetComponent<UILabel>().text = "+" + giftID.ToString();

        giftID = PlayerTable.CPlayerTable.SELF.GetGiftID2(prevLevel);
        if (giftID != -1)
            tf.FindChild("Label_2").GetComponent<UILabel>().text = "+" + giftID.ToString();

        giftID = PlayerTable.CPlayerTable.SELF.GetGiftID3(prevLevel);
        if (giftID != -1)
            tf.FindChild("Label_3").GetComponent<UILabel>().text = "+" + giftID.ToString();

        ObjectMng.GetInstance().CreateSfx(80084, transform.FindChild("SfxPos").position);
    
        //지우기
        while(toLevel < 4)
        {
            tf.FindChild("Label_Funtion" + toLevel).gameObject.SetActive(false);
            tf.FindChild("Label_Funtion" + toLevel + "_Next").gameObject.SetActive(false);
            tf.FindChild("Sprite" + toLevel).gameObject.SetActive(false);   
            ++toLevel;
        }
    }

    //==========================Common==========================

   public void HidePanel()
    {
        Util.CustomLog("--------------------------PanelLevelup HidePanel-PlayMusic：basic");
        // Switches the music back to "basic" when the popup closes.
        SoundMng.GetInstance().SendMessage("PlayMusic", "basic");

        UIMng.SELF.HideUnLockList();

        MasteryMng.GetInstance().ShowMessage();

        // Follow-ups are checked in order, and only the first match runs: a pending tutorial, then
        // the daily-event level, then a floor that is no longer valid.
        if (NewTutorialMng.GetInstance().CheckTutorial())
        {
            NewTutorialMng.GetInstance().ShowTutorialStart();
        }
        else if (PlayerData.CURRENTPLAYER.Level == ConstValueTable.GetInstance().GetDailyEventLevel())
        {
            // 데일리 이벤트 오픈 연출
            EventDispatcher.SELF.Publish("SHOW_DAILY_REWARD_ICON", true);
            EventDispatcher.SELF.Publish("UPDATE_MAIN_PAGE_BUTTON_POS");
            
            // Sets the calendar flag before the calendar is shown.
            CalenderMng.bShowCalender = true;
            UIMng.SELF.ShowCalender();
            
        }
        else if (!PlayerData.CURRENTPLAYER.IsNewFloorValid())
        {
            GuardUIMng.SELF.ShowVenture();
        }
        // Runs after any of the branches, and also when none matched.
        GameMng.GetInstance().IsShowConstructionNew();
        Util.GetInstance().Optimization();
    }

}
