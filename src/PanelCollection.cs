/*
 * Drives the top player HUD. Awake finds the labels by child path, fills them all from the current
 * player through SetData, and then listens for PLAYER_PROPERTY_CHANGED events. Each event carries
 * a property type and a change amount, and OnPropertyChanged routes it to one handler that
 * rewrites the matching display. For gold, food and CP with a nonzero amount, that handler also
 * plays a floating +/- number. Shield time is counted down by a self-restarting DecreaseTime
 * coroutine, and combat power is drawn with digit sprites in a panel that is shifted by the number
 * of unused digits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PanelCollection : MonoBehaviour
{
    /// <summary>
    /// Horizontal shift, in local units, applied for each hidden digit sprite in ShowPlayerPower.
    /// </summary>
    private const int NUMBER_WIDTH = 10;
    private const int MAX_LENGTH = 7;

    //플레이어 정보
    public GameObject NumberHUD_Gold;
    public GameObject NumberHUD_Food;
    public GameObject NumberHUD_CP;

    public UISlider Slider_Exp;

    private UILabel Label_ID;
    private UILabel Label_Level;
    private UILabel Label_CP;
    private UILabel Label_Mobility;
    private UILabel Label_Stamina;
    private UILabel Label_BP;
    private UILabel Label_Gold;
    private UILabel Label_Food;
    private UILabel Label_Shield;

    private UISprite VipLevel;
    private UISprite[] PanelNumbers;

    /// <summary>
    /// Digit sprites for combat power, left to right. Their count caps how many digits can show.
    /// </summary>
    public List<UISprite> m_NumberObject = new List<UISprite>();

    /// <summary>
    /// End of the shield. DecreaseTime reads it on each pass, and SetShieldTime sets it to a day
    /// ago once the shield has expired.
    /// </summary>
    private DateTime m_EndShield;
    private Transform m_NumberPosition;

    public UILabel LABEL_SHIELD
    {
        get { return Label_Shield; }
    }

    //생명주기//
    private void Awake()
    {
        EventDispatcher.SELF.RegistEventHandle("PLAYER_PROPERTY_CHANGED", OnDataChanged);

        Label_ID = transform.FindChild("PanelTop").FindChild("Button_Player").FindChild("Label_ID").GetComponent<UILabel>();
        Label_Level = transform.FindChild("PanelTop").FindChild("Button_Player").FindChild("Label_Level").GetComponent<UILabel>();
        Label_CP = transform.FindChild("PanelTop").FindChild("Label_CP").GetComponent<UILabel>();
        Label_Mobility = transform.FindChild("PanelTop").FindChild("Label_Mobility").GetComponent<UILabel>();
        Label_Stamina = transform.FindChild("PanelTop").FindChild("Label_Stamina").GetComponent<UILabel>();
        Label_BP = transform.FindChild("PanelTop").FindChild("Label_BP").GetComponent<UILabel>();
        Label_Gold = transform.FindChild("PanelTop").FindChild("Label_Gold").GetComponent<UILabel>();
        Label_Food = transform.FindChild("PanelTop").FindChild("Label_Food").GetComponent<UILabel>();
        Label_Shield = transform.FindChild("PanelTop").FindChild("Label_SHIELD").GetComponent<UILabel>();
        VipLevel = transform.FindChild("PanelTop").FindChild("VipButton").FindChild("VipLevel").GetComponent<UISprite>();

        // SetData passes zero as every change amount, so the first fill sets the labels without
        // playing any floating number.
        SetData(PlayerData.CURRENTPLAYER);
        GameObject cacheGameObject = UIMng.SELF.gameObject;
        Transform cacheTransform = transform.FindChild("PanelTop");
        // The player, crystal and VIP buttons send their messages to the UIMng object rather than
        // to this panel.
        cacheTransform.FindChild("Button_Player").GetComponent<UIButtonMessage>().target = cacheGameObject;
        cacheTransform.FindChild("Button_Crystal").GetComponent<UIButtonMessage>().target = cacheGameObject;
        cacheTransform.FindChild("VipButton").GetComponent<UIButtonMessage>().target = cacheGameObject;
    }

    private void OnDestroy()
    {
        // Removes the handle registered in Awake, by its event name.
        EventDispatcher.SELF.RemoveHandles("PLAYER_PROPERTY_CHANGED");
    }

    //이벤트 처리//
    private void OnDataChanged(EventData data)
    {
        // args[0] is the property type as an int and args[1] is the change amount. The player is
        // always read from PlayerData.CURRENTPLAYER, not from the event.
        OnPropertyChanged(PlayerData.CURRENTPLAYER, (PlayerData.PropertyType)(int)data.args[0], (int)data.args[1]);
    }

    private void SetData(PlayerData player)
    {
        //닉네임 셋팅//
        OnNickNameChanged(player);
        //레벨//
        OnLevelChanged(player, 0);
        // CP//
        OnCpChanged(player, 0);
        // BP//
        OnBpChanged(player, 0);
        //골드//
        OnGoldChanged(player, 0);
        //식량//
        OnFoodChanged(player, 0);
        //이동력//
        OnMobiltyChanged(player, 0);
        //스태미나//
        OnStaminaChanged(player, 0);
        //VIP레벨//
        OnVipChanged(player, 0);
        //보호시간//
        OnShieldTimeChanged(player);
        //전투력//
        OnPowerChanged(player, 0);
        //경험치//
        OnExpChanged(player, 0);
    }

    //VIP 레벨 셋팅//
    public void SetVIP(int nLevel)
    {
        // A negative level hides the VIP badge, and OnVipChanged passes -1 for a null player. Any
        // other value indexes UiString.Number directly, so the level must be within that array.
        if (nLevel < 0)
        {
			VipLevel.gameObject.SetActive(false);
            return;
        }

        VipLevel.spriteName = UiString.Number[nLevel];
        VipLevel.MakePixelPerfect();
		VipLevel.gameObject.SetActive(true);
    }

    //쉴드 시간 셋팅//
    private void SetShieldTime(DateTime EndShieldTime)
    {
        // An end time that has already passed shows the expired text, parks m_EndShield a day back
        // and stops any running countdown.
        if (EndShieldTime <= DateTime.Now)
        {
            Label_Shield.text = StringMng.GetInstance().Get(1850);
            m_EndShield = DateTime.Now.AddDays(-1);
            StopCoroutine("DecreaseTime");
            return;
        }

        m_EndShield = EndShieldTime;
        TimeSpan sp = m_EndShield - DateTime.Now;
        // A remaining span under one second is treated as expired instead of starting a countdown.
        if (sp.TotalSeconds >= 1)
            StartCoroutine("DecreaseTime");
        else
        {
            Label_Shield.text = StringMng.GetInstance().Get(1850);
            StopCoroutine("DecreaseTime");
        }
    }

    //쉴드 시간 감소//
    IEnumerator DecreaseTime()
    {
        // Each run shows one value, waits, and then starts a fresh copy of itself instead of
        // looping, so StopCoroutine by name halts the chain between runs. The text refreshes every
        // 60 s while an hour or more is left and every second below that.
        TimeSpan sp = m_EndShield - DateTime.Now;

        // Example: 1 day 5 hours left gives text 2133 with "1" and "5".
        if (sp.TotalDays >= 1)
        {
            Label_Shield.text = StringMng.GetInstance().Get(2133,
                                Mathf.FloorToInt((float)sp.Days).ToString(),
                                Mathf.FloorToInt((float)sp.Hours).ToString());
            yield return new WaitForSeconds(60.0f);
            StartCoroutine("DecreaseTime");
        }
        else if (sp.TotalDays < 1 && sp.TotalHours >= 1)
        {
            Label_Shield.text = StringMng.GetInstance().Get(1851,
                                string.Format("{0:00}", Mathf.FloorToInt((float)sp.Hours)),
                                string.Format("{0:00}", Mathf.FloorToInt((float)sp.Minutes)));

            yield return new WaitForSeconds(60.0f);
            StartCoroutine("DecreaseTime");
        }
        else if (sp.TotalDays < 1 && sp.TotalHours < 1 && sp.TotalSeconds >= 1)
        {
            Label_Shield.text = StringMng.GetInstance().Get(1851,
                                string.Format("{0:00}", Mathf.FloorToInt((float)sp.Minutes)),
                                string.Format("{0:00}", Mathf.FloorToInt((float)sp.Seconds)));

            yield return new WaitForSeconds(1.0f);
            StartCoroutine("DecreaseTime");
        }
        else
        {
            Label_Shield.text = StringMng.GetInstance().Get(1850);
            StopCoroutine("DecreaseTime");
        }
    }

    /// <summary>
    /// Writes the decimal digits of power into the m_NumberObject sprites from the left and hides
    /// the rest. Each hidden sprite moves the number panel NUMBER_WIDTH further right. Example:
    /// 12345 with seven sprites shows five digits and sets x to 2 * 10 = 20.
    /// </summary>
    public void ShowPlayerPower(int power)
    {
        string strValue = power.ToString();

        int MaxNumber = strValue.Length;
        int totalMarginCount = 0;

        for (int j = 0; j < m_NumberObject.Count; j++)
        {
            if (j < MaxNumber)
            {
                m_NumberObject[j].gameObject.SetActive(true);
                m_NumberObject[j].spriteName = UiString.Number[int.Parse(strValue[j].ToString())];
            }
            else
            {
                m_NumberObject[j].gameObject.SetActive(false);
                totalMarginCount++;
            }
        }

        // The panel is looked up once, on first use, and kept for later calls.
        if (m_NumberPosition == null)
            m_NumberPosition = transform.FindChild("PanelNumber");
        Vector3 panelPos = m_NumberPosition.localPosition;
        // x is assigned rather than added to, so repeated calls don't drift.
        panelPos.x = totalMarginCount * NUMBER_WIDTH;
        m_NumberPosition.localPosition = panelPos;
    }


    /// <summary>
    /// Shows the change as +N or -N, formatting the absolute value. It then restarts every alpha
    /// tween in the HUD and its own scale and position tweens. Callers skip zero, so the minus
    /// branch only ever sees negative amounts.
    /// </summary>
    private void ShowResourceChanged(GameObject NumberHUD, int nValue)
    {
        string nValueStr = Util.GetInstance().GetNumberFormat(Mathf.Abs(nValue));
        UILabel label = NumberHUD.GetComponent<UILabel>();

        if (nValue > 0)
            label.text = string.Format("+{0}", nValueStr);
        else
            label.text = string.Format("-{0}", nValueStr);

        TweenAlpha[] btAlpah = NumberHUD.GetComponentsInChildren<TweenAlpha>();
        foreach (TweenAlpha tween in btAlpah)
        {
            tween.Reset();
            tween.Play(true);
        }

        NumberHUD.SetActive(true);

        TweenScale ts = NumberHUD.GetComponent<TweenScale>();
        TweenPosition tp = NumberHUD.GetComponent<TweenPosition>();

        ts.Reset();
        ts.Play(true);
        tp.Reset();
        tp.Play(true);
    }

    private void EndNumFood()
    {
        // Zeroes alpha and hides the floating number, leaving it ready for the next
        // ShowResourceChanged to reset and replay its tweens.
        NumberHUD_Food.GetComponent<UILabel>().alpha = 0;
        NumberHUD_Food.SetActive(false);
    }

    private void EndNumGold()
    {
        NumberHUD_Gold.GetComponent<UILabel>().alpha = 0;
        NumberHUD_Gold.SetActive(false);
    }

    private void EndNumCP()
    {
        NumberHUD_CP.GetComponent<UILabel>().alpha = 0;
        NumberHUD_CP.SetActive(false);
    }

    /// <summary>
    /// Dispatches one property change to its handler. SHIELDTIME and NICKNAME ignore the amount,
    /// and unknown types do nothing.
    /// </summary>
    public void OnPropertyChanged(PlayerData player, PlayerData.PropertyType property, int changedValue)
    {
        switch (property)
        {
            case PlayerData.PropertyType.GOLD:
                OnGoldChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.FOOD:
                OnFoodChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.CP:
                OnCpChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.BP:
                OnBpChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.LV:
                OnLevelChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.MOBILITY:
                OnMobiltyChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.STAMINA:
                OnStaminaChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.VIP:
                OnVipChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.SHIELDTIME:
                OnShieldTimeChanged(player);
                break;
            case PlayerData.PropertyType.POWER:
                OnPowerChanged(player, changedValue);
                break;
            case PlayerData.PropertyType.NICKNAME:
                OnNickNameChanged(player);
                break;
            case PlayerData.PropertyType.NEXP:
                OnExpChanged(player, changedValue);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every handler below shows an empty value for a null player. Only gold, food and CP use the
    /// amount, floating the change when it is nonzero.
    /// </summary>
    private void OnGoldChanged(PlayerData player, int changedValue)
    {
        Label_Gold.text = player == null ? string.Empty : player.Gold.ToString();

        if (changedValue != 0)
            ShowResourceChanged(NumberHUD_Gold, changedValue);
    }

    private void OnFoodChanged(PlayerData player, int changedValue)
    {
        Label_Food.text = player == null ? string.Empty : player.Food.ToString();
        if (changedValue != 0)
            ShowResourceChanged(NumberHUD_Food, changedValue);
    }

    private void OnCpChanged(PlayerData player, int changedValue)
    {
        Label_CP.text = player == null ? string.Empty : player.CP.ToString();
        if (changedValue != 0)
            ShowResourceChanged(NumberHUD_CP, changedValue);
    }

    private void OnBpChanged(PlayerData player, int changedValue)
    {
        Label_BP.text = player == null ? string.Empty : player.BP.ToString();
    }

    private void OnLevelChanged(PlayerData player, int changedValue)
    {
        // A level change also refreshes the EXP bar, whose divisor comes from GetPlayerNextExp.
        Label_Level.text = player == null ? string.Empty : "Lv" + player.Level.ToString();
        OnExpChanged(player, 0);
    }

    private void OnExpChanged(PlayerData player, int changedValue)
    {
        // The fill is current EXP over next EXP, e.g. 150 / 600 = 0.25. The amount is ignored, and
        // a null player empties the bar.
        Slider_Exp.sliderValue = player == null ? 0.0f : player.Exp / (float)player.GetPlayerNextExp();
    }

    private void OnMobiltyChanged(PlayerData player, int changedValue)
    {
        // Shown as current/max, e.g. "30/50".
        Label_Mobility.text = player == null ? string.Empty : string.Format("{0}/{1}", player.Mobility.ToString(), player.MaxMobilty.ToString());
    }

    private void OnStaminaChanged(PlayerData player, int changedValue)
    {
        Label_Stamina.text = player == null ? string.Empty : string.Format("{0}/{1}", player.Stamina.ToString(), player.MaxStamina.ToString());
    }

    private void OnVipChanged(PlayerData player, int changedValue)
    {
        SetVIP(player == null ? -1 : player.VIPLevel);
    }

    private void OnShieldTimeChanged(PlayerData player)
    {
        // A null player passes the current time, which SetShieldTime treats as expired.
        SetShieldTime(player == null ? DateTime.Now : player.ShieldTime);
    }

    private void OnPowerChanged(PlayerData player, int changedValue)
    {
        ShowPlayerPower(player == null ? 0 : player.GetPlayerPower());
    }

    private void OnNickNameChanged(PlayerData player)
    {
        Label_ID.text = player == null ? string.Empty : player.NickName;
    }
}
