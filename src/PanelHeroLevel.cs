/*
 * Drives the hero level-up panel. It shows the hero's current stats beside a preview of the same
 * hero one level higher, plus the food cost to get there. InitControl caches the child transforms
 * and shared marker positions, then fills either the max-level view (ShowTopLevelNotice) or the
 * preview view (SetHeroInfo). Both views store the hero in m_HeroData, which the level-up check
 * and both server requests read. SetHeroInfo also computes m_VipFoodCost, which CheckHeroLvUp
 * compares against the player's food and OnConfirm sends. OnAuto starts a repeating LoadingAdd
 * tick that fills a slider, then sends one request and stops itself.
 */
using UnityEngine;

/// <summary>
/// 영웅 강화 관련 기능을 관리
/// </summary>
public class PanelHeroLevel : MonoBehaviour 
{
	/// <summary>
	/// Hero currently on screen. SetHeroInfo or ShowTopLevelNotice sets it, and CheckHeroLvUp,
	/// OnConfirm and LoadingAdd read it.
	/// </summary>
	private HeroData	m_HeroData;
    /// <summary>
    /// Preview of the hero at the next level, fetched from HeroMng. Only SetHeroInfo sets it.
    /// </summary>
    private HeroData m_GuessData;
    private Transform m_PanelStat;
    private Transform m_PanelInfo;
	/// <summary>
	/// Slider under AutoLvUpLoading. Its value is the progress that LoadingAdd advances.
	/// </summary>
	private Transform	m_LevelUpLoading;
	int					m_FoodCost;
    /// <summary>
    /// Discounted food cost for the current VIP level. It is shown as the cost, checked against the
    /// player's food, and sent with CS_FOOD_EXP.
    /// </summary>
    int m_VipFoodCost;

	/// <summary>
	/// These are static, so every instance shares them and each InitControl call overwrites them.
	/// </summary>
	public static Vector3	m_StartPos;	
	public static Vector3	m_MiddlePos;
	public static Vector3	m_EndPos;

	public static Vector3 m_Vec = Vector3.zero;
	public static Vector3 m_FxPos;

    private HeroCard m_HeroCard;
    	/// <summary>
	/// 어느 한 영웅의 레벨 관련 정보를 초기화
	/// </summary>
	/// <param name="table">Table.</param>
    public void InitControl(HeroData table)
    {
        // FxPos is read as a world position, while the three Vec markers below are read as local
        // positions, so they are in different spaces.
        m_FxPos = transform.FindChild("FxPos").position;
        m_StartPos = transform.FindChild("StartVec").localPosition;
        m_MiddlePos = transform.FindChild("MiddleVec").localPosition;
        m_EndPos = transform.FindChild("EndVec").localPosition;

        m_PanelStat = transform.FindChild("PanelStat");
        m_PanelInfo = transform.FindChild("PanelInfo");
        m_LevelUpLoading = transform.FindChild("AutoLvUpLoading").FindChild("Slider");
        // The loading bar stays hidden until OnAuto shows it.
        transform.FindChild("AutoLvUpLoading").gameObject.SetActive(false);

        m_LevelUpLoading.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(3001);//강화 중.

        // ShowTopLevelNotice hides AValue, and SetHeroInfo never re-enables it, so this restores
        // the preview column when the panel is reused for a hero below max level.
        m_PanelStat.FindChild("AValue").gameObject.SetActive(true);

        if (table.IsMaxLevel())
        {
            ShowTopLevelNotice(table);
        }
        else
        {
            SetHeroInfo(table);
        }
        // HeroCardMaker on the same object draws the hero card.
        transform.GetComponent<HeroCardMaker>().showCard(table);
        // Runs on both paths; the max-level path has already run it once inside
        // ShowTopLevelNotice.
        SetStaticLabel();
    }

    /// <summary>
    /// 정적 라벨들을 초기화
    /// </summary>
    private void SetStaticLabel()
    {
        transform.FindChild("Button_Auto").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2102);//연속강화

        m_PanelStat.FindChild("Stat").FindChild("Label_Stat0").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1006);//레벨
        m_PanelStat.FindChild("Stat").FindChild("Label_Stat1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1680);//체력
        m_PanelStat.FindChild("Stat").FindChild("Label_Stat2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1681);//공력
        m_PanelStat.FindChild("Stat").FindChild("Label_Stat3").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1683);//방어력
        m_PanelStat.FindChild("Stat").FindChild("Label_Stat4").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1685);//신속성
        m_PanelStat.FindChild("Stat").FindChild("Label_Stat5").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1687);//이동속도

        transform.FindChild("Button_Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1121);//확인
        
        // Points the confirm button's message at this object so its handler lands on this
        // component; the method name it calls is set on the button.
        transform.FindChild("Button_Confirm").GetComponent<UIButtonMessage>().target = gameObject;

    }

	/// <summary>
	/// 영웅 정보 출력
	/// </summary>
	/// <param name="table">Table.</param>
    public void SetHeroInfo(HeroData table)
    {
        // Re-shows the arrows that ShowTopLevelNotice hides.
        m_PanelInfo.FindChild("SlicedSprite (Arrow01)").gameObject.SetActive(true);
        m_PanelStat.FindChild("Arrow").gameObject.SetActive(true);

        m_HeroData = table;
        // Builds the preview for level iLV + 1, keeping the same move id and limit.
        m_GuessData = HeroMng.GetInstance().GetGuessHero(m_HeroData.GetMoveId(), m_HeroData.iLV + 1, m_HeroData.iLimit);

        int iVipLevel = VipMng.GetInstance().GetCurrentVipLevel();
        // Next VIP level that grants the HERO_LV privilege; the check below treats -1 as none.
        int iApplyVipLv = VipMng.GetInstance().GetNextVipLevel(VipMng.PRIVILEGE.HERO_LV);

        // Food cost comes from the exp still needed. For example, iExpNext 500 and iExp 200 leave
        // 300; a discount factor of 0.5 then gives a cost of 150.
        int iAccumlativeExp = m_HeroData.iExpNext - m_HeroData.iExp;
        m_VipFoodCost = Util.GetInstance().FloatToInt(iAccumlativeExp * VipTable.GetInstance().GetHeroLvUpDiscount(iVipLevel));

        m_PanelInfo.FindChild("Label_Name").GetComponent<UILabel>().text = m_HeroData.m_HeroXML.strHeroName;
        m_PanelInfo.FindChild("Label_BLevel").GetComponent<UILabel>().text = "Lv." + m_HeroData.iLV;
        m_PanelInfo.FindChild("Label_ALevel").GetComponent<UILabel>().text = "Lv." + m_GuessData.iLV;

        // Red only when the cost exceeds food. An equal amount stays normal, matching the strict
        // comparison in CheckHeroLvUp.
        if (m_VipFoodCost > PlayerData.CURRENTPLAYER.Food)
            m_PanelInfo.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.red;
        else
            m_PanelInfo.FindChild("Label_Cost").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;

        // During the tutorial the cost reads "food/0" with no discount box; LoadingAdd sends a
        // tutorial packet at the HERO_GROW step instead of a food request.
        if (NewTutorialMng.bRunning)
        {
            m_PanelInfo.FindChild("VipDiscount").gameObject.SetActive(false);
            m_PanelInfo.FindChild("Label_Cost").GetComponent<UILabel>().text =
               StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/0");
        }
        else
        {
            m_PanelInfo.FindChild("Label_Cost").GetComponent<UILabel>().text =
                StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food),
                    "/", Util.GetInstance().GetNumberFormat(m_VipFoodCost));
            // With no higher VIP tier the box is hidden. Otherwise it shows that tier and what the
            // same remaining exp would cost at its discount.
            if (iApplyVipLv == -1)
            {
                m_PanelInfo.FindChild("VipDiscount").gameObject.SetActive(false);
            }
            else
            {
                m_PanelInfo.FindChild("VipDiscount").gameObject.SetActive(true);
                m_PanelInfo.FindChild("VipDiscount").FindChild("Label_VipLevel").GetComponent<UILabel>().text =
                    StringMng.GetInstance().Get(5034, iApplyVipLv.ToString());
                m_PanelInfo.FindChild("VipDiscount").FindChild("Label_VipFoodCost").GetComponent<UILabel>().text =
                    Util.GetInstance().GetNumberFormat(
                            Util.GetInstance().FloatToInt(iAccumlativeExp * VipTable.GetInstance().GetHeroLvUpDiscount(iApplyVipLv)));
            }
        }

        // Attack power shows the current hero, not the preview.
        m_PanelStat.FindChild("Stat").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_HeroData.GetHeroAtkPower());

        //이전 능력치 입력
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text =
            StringMng.GetInstance().SumString(m_HeroData.iLV, "/", m_HeroData.m_HeroXML.iMaxLv);
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = ((int)m_HeroData.fMAXHP).ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_HeroData.fAP).ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal3").GetComponent<UILabel>().text = m_HeroData.GetHeroDefense().ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal4").GetComponent<UILabel>().text = ((int)m_HeroData.fCriticalrating).ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal5").GetComponent<UILabel>().text = m_HeroData.GetMoveSpeedDescription();

        //이후 능력치 입력
        if (m_HeroData.iLV.CompareTo(m_GuessData.iLV) == 0)
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow0").gameObject.SetActive(false);
        }
        else
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text =
                StringMng.GetInstance().SumString(m_GuessData.iLV, "/", m_GuessData.m_HeroXML.iMaxLv);
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow0").gameObject.SetActive(true);
        }

        // HP and AP compare the raw floats. A change below 1 still shows the arrow even though
        // both sides print the same truncated integer.
        if (m_HeroData.fMAXHP.CompareTo(m_GuessData.fMAXHP) == 0)
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(false);
        }
        else
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text =
                ((int)m_GuessData.fMAXHP).ToString();
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(true);
        }

        if (m_HeroData.fAP.CompareTo(m_GuessData.fAP) == 0)
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(false);
        }
        else
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text =
                ((int)m_GuessData.fAP).ToString();
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(true);
        }

        if (m_HeroData.GetHeroDefense() == m_GuessData.GetHeroDefense())
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow3").gameObject.SetActive(false);
        }
        else
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal3").GetComponent<UILabel>().text = m_GuessData.GetHeroDefense().ToString();
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow3").gameObject.SetActive(true);
        }

        // Crit compares truncated values; 10.2 against 10.8 both become 10, so the row is blanked.
        if ((int)m_HeroData.fCriticalrating == (int)m_GuessData.fCriticalrating)
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow4").gameObject.SetActive(false);
        }
        else
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal4").GetComponent<UILabel>().text = ((int)m_GuessData.fCriticalrating).ToString();
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow4").gameObject.SetActive(true);
        }

        // Compares truncated speeds, so 1.2 and 1.3 count as equal and the row is blanked.
        if ((int)m_HeroData.fSpeed == (int)m_GuessData.fSpeed)
        {
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow5").gameObject.SetActive(false);
        }
        else
        {
            // Shows speed rounded to three decimals and scaled by 1000: 1.2344 + 0.0005 = 1.2349,
            // times 1000 is 1234.9, truncated to 1234. The before column uses
            // GetMoveSpeedDescription instead.
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal5").GetComponent<UILabel>().text =
                ((int)((m_GuessData.fSpeed + 0.0005f) * 1000)).ToString();
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow5").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills only the current-stat side, hides the preview column, arrows and discount box, and
    /// shows food against zero. It sets neither m_GuessData nor m_VipFoodCost.
    /// </summary>
    public void ShowTopLevelNotice(HeroData table)
    {
        m_HeroData = table;

        m_PanelInfo.FindChild("Label_Name").GetComponent<UILabel>().text = m_HeroData.m_HeroXML.strHeroName;
        m_PanelInfo.FindChild("Label_BLevel").GetComponent<UILabel>().text = "Lv." + m_HeroData.iLV;
        m_PanelStat.FindChild("Stat").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_HeroData.GetHeroAtkPower());

        m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text =
            StringMng.GetInstance().SumString(m_HeroData.iLV, "/", m_HeroData.m_HeroXML.iMaxLv);
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = ((int)m_HeroData.fMAXHP).ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_HeroData.fAP).ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal3").GetComponent<UILabel>().text = m_HeroData.GetHeroDefense().ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal4").GetComponent<UILabel>().text = ((int)m_HeroData.fCriticalrating).ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal5").GetComponent<UILabel>().text = m_HeroData.GetMoveSpeedDescription();

        // These stay hidden until a later InitControl re-enables AValue and SetHeroInfo re-enables
        // Arrow.
        m_PanelStat.FindChild("Arrow").gameObject.SetActive(false);
        m_PanelStat.FindChild("AValue").gameObject.SetActive(false);

        m_PanelInfo.FindChild("SlicedSprite (Arrow01)").gameObject.SetActive(false);
        m_PanelInfo.FindChild("VipDiscount").gameObject.SetActive(false);
        m_PanelInfo.FindChild("Label_ALevel").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5041);//Done
        m_PanelInfo.FindChild("Label_Cost").GetComponent<UILabel>().text =
            StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/0");

        // Confirm stays enabled, so pressing it reaches CheckHeroLvUp, which reports the max level
        // in a message box.
        transform.FindChild("Button_Confirm").GetComponent<UIButton>().isEnabled = true;

        SetStaticLabel();
    }

	/// <summary>
	/// 영웅 레벨업 신청이 가능한지 체크
	/// </summary>
    private bool CheckHeroLvUp()
    {
        // Checks run in order: hero max level, then food, then the player-wide hero cap. The first
        // failure shows its message and returns false.
        if (m_HeroData.IsMaxLevel())
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));//최고 레벨에 도달하였습니다.
            return false;
        }

        if (m_VipFoodCost > PlayerData.CURRENTPLAYER.Food)
        {
            // The jump callback is registered before the not-enough panel opens, so jumping from
            // it closes the hero management and hero info screens.
            PanelResourceNotEnough.SetOnJump(delegate()
            {
                UIMng.SELF.HideHeroManage();
                UIMng.SELF.HideHeroInfo();
            });
            NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Food);
            return false;
        }

        // Player-wide cap on hero level; a hero at the cap cannot level further.
        if (m_HeroData.iLV >= PlayerData.CURRENTPLAYER.GetMaxHeroLv())
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(2069));//영웅 레벨을 더 이상강화할 수 없습니다.
            return false;
        }

        return true;
    }

    /// <summary>
    /// 강화를 서버에 요청함
    /// </summary>
    private void OnConfirm()
    {
        if (!CheckHeroLvUp())
            return;

        // Calls SaveStat on the parent before sending, so this panel must sit directly under a
        // PanelHeroManage.
        transform.parent.GetComponent<PanelHeroManage>().SaveStat();

        // Sends the hero handle and the discounted cost, paired with the SC_HERO_EXP reply name.
        CS_FOOD_EXP Send = new CS_FOOD_EXP(m_HeroData.iHandle, m_VipFoodCost);
        ConnectMng.GetInstance().SendPacket(Send, "SC_HERO_EXP");
    }

    //강화 진행 바를 초기화
    public void OnAuto()
    {
        // The auto path runs the same checks before showing the bar.
        if (!CheckHeroLvUp())
            return;
        
        transform.FindChild("AutoLvUpLoading").gameObject.SetActive(true);
        m_LevelUpLoading.GetComponent<UISlider>().sliderValue = 0.0f;
        // The first tick comes after 0.1 s, then every 0.01 s. At 0.01 per tick the bar needs
        // roughly a hundred ticks to fill.
        InvokeRepeating("LoadingAdd", 0.1f, 0.01f);
    }

    //Invoke
    void LoadingAdd()
    {
        // Once full, it saves stats and sends exactly one request, then cancels the repeat and
        // hides the bar.
        if (m_LevelUpLoading.GetComponent<UISlider>().sliderValue >= 1.0f)
        {
            transform.parent.GetComponent<PanelHeroManage>().SaveStat();

            // At the HERO_GROW tutorial step it advances the tutorial step instead of requesting
            // food exp.
            if (NewTutorialMng.bRunning && NewTutorialMng.m_nTutorialStep == (int)NewTutorialMng.TUTORIAL_STEP.HERO_GROW)
            {
                CS_TUTORIAL Send = new CS_TUTORIAL(NewTutorialMng.m_nTutorialStep + 1, 0, 0, 0);
                ConnectMng.GetInstance().SendPacket(Send, "SC_TUTORIAL_END");
            }
            else
            {
                // Passes -1 as the amount rather than m_VipFoodCost.
                CS_FOOD_EXP Send = new CS_FOOD_EXP(m_HeroData.iHandle, -1);
                ConnectMng.GetInstance().SendPacket(Send, "SC_HERO_EXP");
            }
            // Cancelling right after sending keeps one fill to one request.
            CancelInvoke("LoadingAdd");
            transform.FindChild("AutoLvUpLoading").gameObject.SetActive(false);
        }
        else
        {
            m_LevelUpLoading.GetComponent<UISlider>().sliderValue += 0.01f;
        }
        
    }
	
}
