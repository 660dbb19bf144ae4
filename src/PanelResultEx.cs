/*
 * Shows the end-of-battle result screen and counts the rewards up on screen. Callers fill the
 * static drop dictionaries with the Set…List methods first, then call Play. Play resets the panel,
 * sets the count targets, picks which sub-panels show from the success flag, endless mode and game
 * type, and starts the background fade. The fade's finish callback FadeInDone starts a chain of
 * coroutines: stars, then the counters, then the reward cards and close button. Close stops the
 * counters and OnClose hands control either to the caller's delegate or back to the venture
 * screens. The static experience fields and drop dictionaries outlive any one panel instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelResultEx : MonoBehaviour {

    /// <summary>
    /// Read only by ShowMainPanel, where 1, 2 or 3 picks which star set animates and any other
    /// value shows no stars. No method in this class assigns it, so it keeps its value from earlier
    /// results.
    /// </summary>
    public static int m_ClearStar = 0;
    /// <summary>
    /// Wall-clock seconds, measured with DateTime.Now rather than game time, after which each
    /// counting coroutine jumps straight to its final value.
    /// </summary>
    private const float m_LimitCountTime = 2.0f;
    public UILabel m_GoldLabel;
    public UILabel m_FoodLabel;
    public UISlider m_ExpSlider;

    public UILabel m_BPLabel;
    public UILabel m_RPLabel;
    public UILabel m_ExpLabel;
    public UILabel m_RankLabel;

    public GameObject m_BottomCloseButton;
    public GameObject m_BottomShare;
    public UILabel m_Level;
    /// <summary>
    /// These three are static, so they carry over between result panels. Play loads them from
    /// PlayerData only while m_CurrentMaxExp is still zero. After that, ExpUpdate and Stop keep
    /// them current on level-up.
    /// </summary>
    public static float m_CurrentExp = 0f;
    public static float m_CurrentMaxExp = 0f;
    public static int m_CurrentLv = 0;

    public GameObject m_NewRecordPanel;
    public GameObject m_RewardCardPanel;
    public GameObject m_Background;
    public GameObject m_MainPanel;

    public GameObject m_CardType;
    public GameObject m_NormalType;
    public GameObject m_InvasionType;
    public GameObject m_BattleSprite;
    public GameObject m_WatchSprite;

    public SpriteMng[] m_Star1;
    public SpriteMng[] m_Star2;
    public SpriteMng[] m_Star3;

    /// <summary>
    /// The m_nX fields are the values currently shown and the m_nMaxX fields are the targets they
    /// count toward. m_nExpScreen is the experience shown within the current level. In endless mode
    /// m_nBP serves as TimeUpdate's tick counter and m_nExp as the score counter.
    /// </summary>
    private int m_nGold = 0;
    private int m_nFood = 0;
    private int m_nExp = 0;
    private int m_nExpScreen = 0;
    private int m_nTotalExp = 0;
    private int m_nBP = 0;
    private int m_nRP = 0;
    private int m_nMaxGold = 0;
    private int m_nMaxFood = 0;
    private int m_nMaxExp = 0;
    private int m_nMaxBP = 0;
    private int m_nMaxRP = 0;
    /// <summary>
    /// Extra gold and food. On success Play adds them to the targets, and in endless mode they
    /// replace the base amounts.
    /// </summary>
    private int m_nMGold = 0;
    private int m_nMFood = 0;

    /// <summary>
    /// ScrollUpEnd sends the message named by m_functionName to m_reciveGO when the panel closes.
    /// </summary>
    private GameObject m_reciveGO;
    private Transform m_2X;
    private string m_functionName;
    private bool m_bSuccess = false;
    private bool m_Double_Resource = false;
    private bool m_Double_EXP = false;

    public delegate void OnReportCloseDelegate(PanelResultEx panel);
    /// <summary>
    /// When set, OnClose calls it and skips the return to the venture screens.
    /// </summary>
    private OnReportCloseDelegate _closeDelegate = null;
    private bool m_bIsEndlessVenture = false;
    private bool m_bNewRecord = false;

    /// <summary>
    /// Maps a representative hero or gear handle, or an item ID, to how many of that drop were
    /// received. The static setters fill these before Play, ShowCloseButton reads them, and
    /// ScrollUpEnd clears them.
    /// </summary>
    static Dictionary<int, int> m_GetHeroHandle = new Dictionary<int, int>();
    static Dictionary<int, int> m_GetGearHandle = new Dictionary<int, int>();
    static Dictionary<int, int> m_GetItemHandle = new Dictionary<int, int>();

    public GameObject m_HeroCardPrefab;
    public GameObject m_GearCardPrefab;
    public GameObject m_ItemCardPrefab;
    /// <summary>
    /// Holds the cards built in one ShowCloseButton pass, only for the layout step. The card
    /// objects stay under the card panels until AllDestroyCard removes them.
    /// </summary>
    List<GameObject> m_GetCardList = new List<GameObject>();
    Transform m_CardPanel1;
    Transform m_CardPanel2;

    public GameObject m_TutorialBtn;
    Transform m_Defeat;
    Transform m_Victory;
    public bool m_bShowResult = false;

    /// <summary>
    /// Wait between counter ticks. Reset sets it to 0.001 and Stop sets it to 0, so 0.1 lasts only
    /// until the first Play.
    /// </summary>
    private float delay = 0.1f;
    /// <summary>
    /// Running step sizes for the gold, food, RP and experience counters. Each grows by frame time
    /// times 100 on every tick, so those counters speed up as they run.
    /// </summary>
    float fAccumTime1;
    float fAccumTime2;
    float fAccumTime3;
    float fAccumTime4;


    public bool IsSuccessReport()
    {      
        return m_bSuccess;
    }
    /// <summary>
    /// When sharing is enabled, the share button shows only after a success. Otherwise the share
    /// button is hidden and the close button is moved to x = 0 so it sits alone in the centre.
    /// </summary>
    void AdaptsChannel()
    {

        if (ChannelMng.SELF.IsOpen(ChannelMng.FUNCTION.Share))
        {            
            m_BottomShare.SetActive(m_bSuccess);
        }
        else
        {
            m_BottomShare.SetActive(false);
            Vector3 vPos = m_BottomCloseButton.transform.localPosition;
            vPos.x = 0.0f;
            m_BottomCloseButton.transform.localPosition = vPos;
        }

    }



    /// <summary>
    /// Groups dropped heroes by MoveId. The first handle seen for a MoveId becomes the key, and
    /// later heroes with the same MoveId only raise its count. For example, handles 10 and 11 with
    /// MoveId 3 and handle 12 with MoveId 5 give {10:2, 12:1}. The dictionary is cleared first, so
    /// each call replaces the previous result. int.Parse throws if "HANDLE" is not an integer
    /// string.
    /// </summary>
    public static void SetHeroDropCardList(ArrayList hero)
    {
        m_GetHeroHandle.Clear();
        foreach(Hashtable hashTable in hero)
        {
            int nHandle = int.Parse(hashTable["HANDLE"].ToString());
            int nMoveId = HeroMng.GetInstance().GetHeroInfoHandle(nHandle).GetMoveId();

            // -1 means no earlier hero with this MoveId was found.
            int nSameHandle = -1;

            foreach (KeyValuePair<int, int> hero2 in m_GetHeroHandle)
            {
                if (HeroMng.GetInstance().GetHeroInfoHandle(hero2.Key).GetMoveId() == nMoveId)
                {
                    nSameHandle = hero2.Key;
                    break;
                }
            }

            if (nSameHandle != -1)
            {
                m_GetHeroHandle[nSameHandle]++;
            }
            else
            {
                m_GetHeroHandle.Add(nHandle, 1);
            }
        }

    }

    /// <summary>
    /// Works like SetHeroDropCardList, but groups gear by iID and reads the handle from
    /// "GEARHANDLE".
    /// </summary>
    public static void SetGearDropCardList(ArrayList gear)
    {
        m_GetGearHandle.Clear();
        foreach (Hashtable hashTable in gear)
        {
            int nHandle = int.Parse(hashTable["GEARHANDLE"].ToString());
            int nId = GearMng.GetInstance().GetGearInfoHandle(nHandle).iID;

            int nSameHandle = -1;

            foreach (KeyValuePair<int, int> gear2 in m_GetGearHandle)
            {
                if (GearMng.GetInstance().GetGearInfoHandle(gear2.Key).iID == nId)
                {
                    nSameHandle = gear2.Key;
                    break;
                }
            }

            if (nSameHandle != -1)
            {
                m_GetGearHandle[nSameHandle]++;
            }
            else
            {
                m_GetGearHandle.Add(nHandle, 1);
            }
        }

    }

    /// <summary>
    /// Counts items by their "ID" value directly, with no handle lookup. For example, IDs 7, 7, 9
    /// give {7:2, 9:1}. The results go into m_GetItemHandle.
    /// </summary>
    public static void SetGearDropItemList(ArrayList items)
    {
        m_GetItemHandle.Clear();
        foreach (Hashtable hashTable in items)
        {
            if (m_GetItemHandle.ContainsKey(int.Parse(hashTable["ID"].ToString())))
            {
                m_GetItemHandle[int.Parse(hashTable["ID"].ToString())]++;
            }
            else
            {
                m_GetItemHandle.Add(int.Parse(hashTable["ID"].ToString()), 1);
            }
        }
    }

    /// <summary>
    /// Play calls Reset, which clears this flag, so it only takes effect when called after Play.
    /// TimeUpdate reads it once.
    /// </summary>
    public void SetNewRecord(bool bNewRecord)
    {
        m_bNewRecord = bNewRecord;

    }


    /// <summary>
    /// Leaves the panel inert and hidden until Play: the fade tween, collider, counters and main
    /// panel are all off. Child transforms are cached by fixed name paths, so a renamed child makes
    /// the next chained FindChild throw.
    /// </summary>
    void Awake()
    {
        m_Background.GetComponent<TweenAlpha>().enabled = false;

        m_GoldLabel.gameObject.SetActive(false);
        m_FoodLabel.gameObject.SetActive(false);
        m_ExpSlider.gameObject.SetActive(false);

        m_BPLabel.gameObject.SetActive(false);
        m_RPLabel.gameObject.SetActive(false);
        m_RankLabel.gameObject.SetActive(false);

        GetComponent<BoxCollider>().enabled = false;

        // The first five reward cards go under CardPanel1 and the rest under CardPanel2.
        m_CardPanel1 = m_RewardCardPanel.transform.FindChild("CardPanel1");
        m_CardPanel2 = m_RewardCardPanel.transform.FindChild("CardPanel2");

        m_2X = transform.FindChild("Paneldfdf").FindChild("2X");
        m_Defeat = transform.FindChild("UIEffect").FindChild("Sprite_Defeat");
        m_Victory = transform.FindChild("UIEffect").FindChild("Sprite_Victory");

        m_Defeat.gameObject.SetActive(false);
        m_Victory.gameObject.SetActive(false);
        m_MainPanel.SetActive(false);
    }

    void Start()
    {
        // Both button captions come from the string table by ID.
        m_BottomCloseButton.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2061);
        m_BottomShare.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6207);

    }

    /// <summary>
    /// Entry point for showing a result. It first captures the delegate, seeds the static
    /// experience state if needed, silences other UI and music, and moves the panel on screen. Only
    /// then does it call Reset and set the new flags and targets. battleData is dereferenced
    /// without a check in the attack branch, so attack-mode callers must pass it.
    /// </summary>
    public void Play(GameObject go, string funName, bool bSuccess, int nGold, int nFood, 
                        int nExp, int nBP, int nRP, int UseItem1, int UseItem2, int nTotalExp, 
                        int mGold,int mFood,bool isEndlessVenture,
                        PanelBattleTop battleData = null, OnReportCloseDelegate closeDelegate = null)
    {
        // Wraps the caller's delegate in a new one bound to its Invoke. Calling _closeDelegate
        // runs the delegate that was passed in.
        _closeDelegate = (closeDelegate != null) ? new OnReportCloseDelegate(closeDelegate.Invoke) : null;

        // Seeds the static experience state only while m_CurrentMaxExp is zero. On later results,
        // the values left by ExpUpdate or Stop are kept.
        if (0f == m_CurrentMaxExp)
        {
            m_CurrentExp = PlayerData.CURRENTPLAYER.Exp;
            m_CurrentMaxExp = PlayerData.CURRENTPLAYER.GetPlayerNextExp();
            m_CurrentLv = PlayerData.CURRENTPLAYER.Level;
        }

        MsgBoxMng.GetInstance().HideMessageBoxYesNo();
        SceneMng.GetInstance().HideVentureWarning();
        SoundMng.GetInstance().StopMusic();

        // x = 0 brings the panel on screen. ScrollUpEnd moves it back to x = -1000.
        Vector3 v = transform.localPosition;
        v.x = -0f;
        transform.localPosition = v;
        GetComponent<BoxCollider>().enabled = true;

        // Reset clears the double flags and every counter and target, so it must run before they
        // are set below. Calling it later would wipe this result.
        Reset();

        m_bSuccess = bSuccess;
        if (bSuccess)
        {
            SoundMng.GetInstance().PlaySound("mission_success");

            // Each of the first two checked item IDs turns on one double flag, and the third turns
            // on both. A match in either used-item slot counts.
            if (UseItem1 == 50005 || UseItem2 == 50005)
            {
                m_Double_Resource = true;
            }

            if (UseItem1 == 50006 || UseItem2 == 50006)
            {
                m_Double_EXP = true;
            }

            if (UseItem1 == 50007 || UseItem2 == 50007)
            {
                m_Double_Resource = true;
                m_Double_EXP = true;
            }

            transform.FindChild("Paneldfdf").FindChild("Star").gameObject.SetActive(true);
        }
        else
        {
            SoundMng.GetInstance().PlaySound("mission_fail");

            transform.FindChild("Paneldfdf").FindChild("Star").gameObject.SetActive(false);
        }

        // On success the targets include the extra amounts. For example, nGold 100 and mGold 50
        // give a gold target of 150. On failure only the base amounts count.
        m_nMaxGold = nGold;
        if (bSuccess)
        {
            m_nMaxGold = nGold + mGold;
        }
        
        m_nMaxFood = nFood;
        if (bSuccess)
        {
            m_nMaxFood = nFood + mFood;
        }
        
        m_nMaxExp = nExp;
        m_nExpScreen = 0;
        m_nMaxBP = nBP;
        m_nMaxRP = nRP;
        // RP goes into player data right away, on every Play, not when the RP counter finishes.
        PlayerData.CURRENTPLAYER.AddRP(nRP);

        m_nTotalExp = nTotalExp;

        m_nMGold = mGold;
        m_nMFood = mFood;
        m_reciveGO = go;
        m_functionName = funName;        
        m_bIsEndlessVenture = isEndlessVenture;
        m_Level.text = m_CurrentLv.ToString();

        // The bar starts at the stored fraction of the level. m_nExp is seeded with the current
        // experience, so ExpUpdate's "0" label case only occurs when that experience is zero.
        m_ExpSlider.sliderValue = m_CurrentExp / m_CurrentMaxExp;
        m_nExp = (int)m_CurrentExp;

        m_2X.gameObject.SetActive(false);
        m_BattleSprite.SetActive(false);

        m_CardType.SetActive(false);
        m_ExpSlider.gameObject.SetActive(false);

        m_InvasionType.SetActive(false);

        m_WatchSprite.SetActive(false);
        transform.FindChild("Paneldfdf").FindChild("Common").FindChild("MessageFloor").gameObject.SetActive(false);

        // Endless mode shows only the extra gold and food, with no further extras. m_nExp starts
        // at 0 so ScoreUpdate counts the score up from zero to nExp.
        if (m_bIsEndlessVenture)
        {
            m_nExp = 0;
            m_nMaxGold = m_nMGold;
            m_nMaxFood = m_nMFood;
            m_nMGold = 0;
            m_nMFood = 0;

            m_InvasionType.SetActive(true);
            m_NormalType.SetActive(true);
            m_WatchSprite.SetActive(true);
            transform.FindChild("Paneldfdf").FindChild("Common").FindChild("MessageFloor").gameObject.SetActive(true);
            transform.FindChild("Paneldfdf").FindChild("Common").FindChild("MessageFloor").GetComponent<UILabel>().text 
                = StringMng.GetInstance().Get(2082, EndlessVenture.GetInstance().GetClearWave().ToString());
        }
        else
        {
            // Non-attack results show the reward-card slots and bonus badges. Attack results show
            // the card or invasion layout depending on the target player's type, plus a floor
            // message.
            if (GAMETYPE.GameType.ATTACK != GameMng.GAME_TYPE)
            {
                m_2X.gameObject.SetActive(true);

                m_CardType.SetActive(true);
                m_BattleSprite.SetActive(true);

                m_WatchSprite.SetActive(false);

                m_ExpSlider.gameObject.SetActive(true);

                m_RewardCardPanel.gameObject.SetActive(true);

                Transform trans = m_RewardCardPanel.transform.FindChild("BackgroundPanel");

                // Enables the ten slot placeholders, which matches the ten-card cap in
                // ShowCloseButton.
                for (int i = 0; i < 10; ++i)
                {
                    trans.FindChild("Slot" + (i + 1)).gameObject.SetActive(true);
                }

                SetDoubleItem();
            }
            else
            {                
                if (battleData.GetTargetPlayer().playerType == InvasionPlayerType.PVE)
                {
                    m_CardType.SetActive(true);
                    m_ExpSlider.gameObject.SetActive(true);
                }
                else
                {
                    m_InvasionType.SetActive(true);
                }

                m_NormalType.SetActive(true);
                m_BattleSprite.SetActive(true);
                transform.FindChild("Paneldfdf").FindChild("Common").FindChild("MessageFloor").gameObject.SetActive(true);
                // The first argument is the total floor count minus (AttackFloor + 1). For
                // example, 10 total floors with AttackFloor 3 give "6" and "10".
                transform.FindChild("Paneldfdf").FindChild("Common").FindChild("MessageFloor").GetComponent<UILabel>().text
                    = StringMng.GetInstance().Get(2081,
                    (Floor.GetTotalFloor(false) - (Floor.AttackFloor + 1)).ToString(),
                    (Floor.GetTotalFloor(false)).ToString());
            }
        }

        UIMng.SELF.HideVentureWave();
        // Names FadeInDone as the fade's finish callback, then plays the fade forward. The rest of
        // the sequence starts from that callback.
        m_Background.GetComponent<TweenAlpha>().callWhenFinished = "FadeInDone";
        m_Background.GetComponent<TweenAlpha>().Play(true);

        m_GoldLabel.gameObject.SetActive(false);
        m_FoodLabel.gameObject.SetActive(false);
        m_ExpLabel.gameObject.SetActive(false);
        m_BPLabel.gameObject.SetActive(false);
        m_RPLabel.gameObject.SetActive(false);
        m_RankLabel.gameObject.SetActive(false);

        UIMng.SELF.HideShowBattleTop();
		
		CloseNewRecord ();

        // Public flag that a result is on screen. Close clears it.
        m_bShowResult = true;
    }

    /// <summary>
    /// Shows up to three bonus badges: Panel1 when the VIP level is non-zero, Panel2 for double
    /// resources and Panel3 for double experience. n counts the visible badges. Active badges are
    /// laid out 80 units apart, left to right, and the container is shifted so the row is centred.
    /// </summary>
    void SetDoubleItem()
    {
        int n = 0;
        if (VipMng.GetInstance().GetCurrentVipLevel() == 0)
        {
            m_2X.FindChild("Panel1").gameObject.SetActive(false);
        }
        else
        {
            m_2X.FindChild("Panel1").gameObject.SetActive(true);
            m_2X.FindChild("Panel1").FindChild("Image").GetComponent<UISprite>().spriteName = "VIP2X";
            m_2X.FindChild("Panel1").FindChild("Label").GetComponent<UILabel>().text = VipMng.GetInstance().GetCurrentVipLevel().ToString();
            n++;
        }

        if (m_Double_Resource)
        {
            m_2X.FindChild("Panel2").gameObject.SetActive(true);
            m_2X.FindChild("Panel2").FindChild("Image").GetComponent<UISprite>().spriteName = "RESOURCE2X";
            m_2X.FindChild("Panel2").FindChild("Image").GetComponent<UISprite>().MakePixelPerfect();
            m_2X.FindChild("Panel2").FindChild("Label").GetComponent<UILabel>().text = "x2";
            n++;
        }
        else
        {
            m_2X.FindChild("Panel2").gameObject.SetActive(false);
        }

        if (m_Double_EXP)
        {
            m_2X.FindChild("Panel3").gameObject.SetActive(true);
            m_2X.FindChild("Panel3").FindChild("Image").GetComponent<UISprite>().spriteName = "EXP2X";
            m_2X.FindChild("Panel3").FindChild("Image").GetComponent<UISprite>().MakePixelPerfect();
            m_2X.FindChild("Panel3").FindChild("Label").GetComponent<UILabel>().text = "x2";
            n++;
        }
        else
        {
            m_2X.FindChild("Panel3").gameObject.SetActive(false);
        }

        float fSizeX = 80f;
        float fX = 0;
        Vector3 panelPos;

        for (int i = 0; i < 3; i++)
        {
            if (m_2X.FindChild("Panel" + (i + 1).ToString()).gameObject.activeSelf)
            {
                panelPos = m_2X.FindChild("Panel" + (i + 1).ToString()).localPosition;
                panelPos.x = fX;
                fX += fSizeX;
                m_2X.FindChild("Panel" + (i + 1).ToString()).localPosition = panelPos;
            }
        }

        panelPos = m_2X.localPosition;
        // Centring offset is -40 × (n − 1). For example, with Panel2 and Panel3 active, they sit
        // at 0 and 80 and the container moves to -40. With n = 0 the offset is +40, but no badge
        // is visible.
        panelPos.x = -(fSizeX * 0.5f) * (n - 1);
        m_2X.localPosition = panelPos;
    }

    /// <summary>
    /// Runs when the background fade finishes. It plays the victory or defeat sprite, shows the
    /// main panel, and schedules the stars and counters 1.5 seconds later.
    /// </summary>
    void FadeInDone()
    {
        GuardMng.SetRunningPack(false);
		
		if(m_bSuccess)
		{
			m_Victory.gameObject.SetActive(true);
			m_Victory.GetComponent<SpriteMng>().Play(null);
		}
		else
		{
			m_Defeat.gameObject.SetActive(true);
			m_Defeat.GetComponent<SpriteMng>().Play(null);
		}
		
		m_MainPanel.SetActive(true);
        StartCoroutine(ShowMainPanel(1.5f));
    }

    /// <summary>
    /// On success, every star animation starts at once and the counters start 0.5 seconds later. On
    /// failure, all six stars are hidden and the counters start right away.
    /// </summary>
    IEnumerator ShowMainPanel(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);
        float fCallTime = 0f;

        if (m_bSuccess)
        {
            switch (m_ClearStar)
            {
                case 1:
                    StartCoroutine(ShowStar(fCallTime, m_Star1[0]));
                    break;
                case 2:
                    StartCoroutine(ShowStar(fCallTime, m_Star2[0]));
                    StartCoroutine(ShowStar(fCallTime, m_Star2[1]));
                    break;
                case 3:
                    StartCoroutine(ShowStar(fCallTime, m_Star3[0]));
                    StartCoroutine(ShowStar(fCallTime, m_Star3[1]));
                    StartCoroutine(ShowStar(fCallTime, m_Star3[2]));
                    break;
            }

            StartCoroutine(ShowResrouceCount(fCallTime + 0.5f));
        }
        else
        {
            m_Star1[0].gameObject.SetActive(false);
            m_Star2[0].gameObject.SetActive(false);
            m_Star2[1].gameObject.SetActive(false);
            m_Star3[0].gameObject.SetActive(false);
            m_Star3[1].gameObject.SetActive(false);
            m_Star3[2].gameObject.SetActive(false);

            StartCoroutine(ShowResrouceCount(fCallTime));
        }
    }

    IEnumerator ShowStar(float fDelay, SpriteMng spr)
    {
        yield return new WaitForSeconds(fDelay);
        spr.gameObject.SetActive(true);
        spr.Play(null);
    }

    /// <summary>
    /// Every counter is started by string name because Close and the counters themselves stop them
    /// with StopCoroutine(string), which only reaches coroutines started by name. Endless mode runs
    /// TimeUpdate, which later starts ScoreUpdate, instead of BPUpdate. Attack mode adds RP and
    /// other non-endless modes add experience. ShowCloseButton starts alongside the counters, not
    /// after they finish.
    /// </summary>
    IEnumerator ShowResrouceCount(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);
        m_BPLabel.gameObject.SetActive(true);
        StartCoroutine("GoldUpdate");
        StartCoroutine("FoodUpdate");
        if (m_bIsEndlessVenture)
        {
            StartCoroutine("TimeUpdate");
        }
        else
        {
            StartCoroutine("BPUpdate");
        }

        if (GAMETYPE.GameType.ATTACK == GameMng.GAME_TYPE)
        {
            StartCoroutine("RpUpdate");
        }
        else if (!m_bIsEndlessVenture)
        {
            StartCoroutine("ExpUpdate");
            m_ExpSlider.gameObject.SetActive(true);
        }       

        StartCoroutine(ShowCloseButton());
    }

    /// <summary>
    /// Each tick waits delay and then adds the truncated running step to the gold count. For
    /// example, with frames of 0.016 s the step grows 1.6, 3.2, 4.8, so the amounts added are 1, 3,
    /// 4. Reaching the target, or passing m_LimitCountTime of wall-clock time, clamps the value and
    /// ends the loop. The addition after the label write is never displayed.
    /// </summary>
    IEnumerator GoldUpdate()
    {
        fAccumTime1 = 0;
        m_GoldLabel.gameObject.SetActive(true);
        System.DateTime currentTime = System.DateTime.Now;

        while (true)
        {
            yield return new WaitForSeconds(delay);
            // Time.deltaTime is the frame time when the coroutine resumes, not the delay waited.
            fAccumTime1 += Time.deltaTime * 100.0f;

            if ((System.DateTime.Now - currentTime).TotalSeconds > m_LimitCountTime)
            {
    		    m_nGold = m_nMaxGold;
            }

            if (m_nGold >= m_nMaxGold)
            {
                StopCoroutine("GoldUpdate");
                m_nGold = m_nMaxGold;
            }

            m_GoldLabel.text = StringMng.GetInstance().SumString(new object[]{ "+", Util.GetInstance().GetNumberFormat(m_nGold) });
            // A zero amount shows as "0", without the plus sign.
            m_GoldLabel.text = m_nGold == 0 ? "0" : m_GoldLabel.text;
            m_nGold += (int)fAccumTime1;
        }
    }

    /// <summary>
    /// Same counting scheme as GoldUpdate, applied to food with its own step accumulator.
    /// </summary>
    IEnumerator FoodUpdate()
    {
        fAccumTime2 = 0;
        m_FoodLabel.gameObject.SetActive(true);
        System.DateTime currentTime = System.DateTime.Now;

        while (true)
        {
            yield return new WaitForSeconds(delay);

            fAccumTime2 += Time.deltaTime * 100.0f; 
            
            if ((System.DateTime.Now - currentTime).TotalSeconds > m_LimitCountTime)
            {
                m_nFood = m_nMaxFood;
            }

            if (m_nFood >= m_nMaxFood)
            {
                StopCoroutine("FoodUpdate");
                m_nFood = m_nMaxFood;
            }

            m_FoodLabel.text = StringMng.GetInstance().SumString(new object[] { "+", Util.GetInstance().GetNumberFormat(m_nFood) });
            m_FoodLabel.text = m_nFood == 0 ? "0" : m_FoodLabel.text;
            m_nFood += (int)fAccumTime2;
        }
    }

    /// <summary>
    /// Endless mode only. m_nBP is 0 after Reset, so the first tick writes the time and sets it to
    /// 1, and the second tick stops this loop and starts ScoreUpdate. The label shows the endless
    /// play time as minutes:seconds:hundredths. For example, 75.5 s shows "01:15:50".
    /// </summary>
    IEnumerator TimeUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);

            if (m_nBP >= 1)
            {
                StopCoroutine("TimeUpdate");
                StartCoroutine("ScoreUpdate");
                // Clearing the flag makes the new-record animation play only once per result.
                if (m_bNewRecord)
                {
                    m_bNewRecord = false;
                    m_NewRecordPanel.gameObject.SetActive(true);
                    m_NewRecordPanel.GetComponent<Animator>().Play("NE_NewRec");
                }
            }

            float fTime = EndlessVenture.GetInstance().GetPlayTime();
            int min = (int)(fTime / 60);
            int sec = (int)(fTime % 60);
            int milsec = (int)(fTime * 100 % 100);
            m_BPLabel.text = StringMng.GetInstance().SumString(new object[] { string.Format("{0:D2}", min), ":", string.Format("{0:D2}", sec), ":",string.Format("{0:D2}", milsec) });
            m_nBP++;
        }
    }

    /// <summary>
    /// Counts the endless score up by exactly 1 per tick, with no acceleration. It is capped by the
    /// target or by the wall-clock limit, and shown on the rank label.
    /// </summary>
    IEnumerator ScoreUpdate()
    {
        m_RankLabel.gameObject.SetActive(true);
        System.DateTime currentTime = System.DateTime.Now;

        while (true)
        {
            yield return new WaitForSeconds(delay);

            if ((System.DateTime.Now - currentTime).TotalSeconds > m_LimitCountTime)
            {
                m_nExp = m_nMaxExp;
            }

            if (m_nExp >= m_nMaxExp)
            {
                StopCoroutine("ScoreUpdate");
                m_nExp = m_nMaxExp;
            }

            m_RankLabel.text = StringMng.GetInstance().SumString(new object[] { "+", Util.GetInstance().GetNumberFormat(m_nExp) });
            m_RankLabel.text = m_nExp == 0 ? "0" : m_RankLabel.text;
            m_nExp++;
        }
    }

    /// <summary>
    /// Counts BP up by exactly 1 per tick until it reaches the target or passes the wall-clock
    /// limit.
    /// </summary>
    IEnumerator BPUpdate()
    {
        System.DateTime currentTime = System.DateTime.Now;

        while (true)
        {
            yield return new WaitForSeconds(delay);

            if ((System.DateTime.Now - currentTime).TotalSeconds > m_LimitCountTime)
            {
                m_nBP = m_nMaxBP;
            }

            if (m_nBP >= m_nMaxBP)
            {
                StopCoroutine("BPUpdate");
                m_nBP = m_nMaxBP;
            }

            m_BPLabel.text = StringMng.GetInstance().SumString(new object[] { "+", Util.GetInstance().GetNumberFormat(m_nBP) });
            m_BPLabel.text = m_nBP == 0 ? "0" : m_BPLabel.text;
            m_nBP++;
        }
    }

    /// <summary>
    /// Counts RP with the same accelerating step as gold. The plus sign appears only on success,
    /// and unlike gold, zero is not special-cased.
    /// </summary>
    IEnumerator RpUpdate()
    {
        m_RPLabel.gameObject.SetActive(true);
        System.DateTime currentTime = System.DateTime.Now;
        fAccumTime3 = 0f;

        while (true)
        {
            yield return new WaitForSeconds(delay);
            fAccumTime3 += Time.deltaTime * 100.0f;

            if ((System.DateTime.Now - currentTime).TotalSeconds > m_LimitCountTime)
            {
                m_nRP = m_nMaxRP;
            }

            if (m_nRP >= m_nMaxRP)
            {
                StopCoroutine("RpUpdate");
                m_nRP = m_nMaxRP;
            }

            if (m_bSuccess)
            {
                m_RPLabel.text = StringMng.GetInstance().SumString(new object[] { "+", Util.GetInstance().GetNumberFormat(m_nRP) });
            }
            else
            {
                m_RPLabel.text = Util.GetInstance().GetNumberFormat(m_nRP);
            }

            m_nRP += (int)fAccumTime3;
        }
    }

    /// <summary>
    /// Counts gained experience into the bar and handles level-ups. When the displayed gain pushes
    /// past the level cap, the total experience is written to the player. Unless the player is now
    /// at max level, the remaining target shrinks by what filled the bar and the bar restarts for
    /// the next level. For example, at 80/100 with 50 gained, m_nExpScreen reaching 25 sets the
    /// target to 50 + 80 − 100 = 30, loads the new cap and restarts the count from 0.
    /// </summary>
    IEnumerator ExpUpdate()
    {
        m_ExpLabel.gameObject.SetActive(true);
        fAccumTime4 = 0;

        bool isMaxLv = PlayerData.CURRENTPLAYER.IsMaxLevel();

        // At max level the label is fixed text and the stored experience is raised to the cap, so
        // the bar reads full. isMaxLv is read once, before the loop starts.
        if (isMaxLv)
        {
            m_ExpLabel.text = StringMng.GetInstance().Get(2057);
            m_CurrentExp = m_CurrentMaxExp;
        }

        while (true)
        {
            yield return new WaitForSeconds(delay);
            fAccumTime4 += Time.deltaTime * 100.0f;

            // After the target is reached, m_nMaxExp is written to the player, not added, on
            // non-attack successes, so repeating the write does not change it.
            if (m_nExpScreen >= m_nMaxExp)
            {
                StopCoroutine("ExpUpdate");

                if (m_bSuccess && GAMETYPE.GameType.ATTACK != GameMng.GAME_TYPE)
                {
                    PlayerData.CURRENTPLAYER.Exp = m_nTotalExp;
                }

                m_Level.text = PlayerData.CURRENTPLAYER.Level.ToString();
            }
            else
            {
                m_nExpScreen += (int)fAccumTime4;
                m_nExp++;
            }
            
            //플레이어가 획득한 경험치가 로컬 데이터에 적용할 시점
            if (m_nExpScreen + m_CurrentExp > m_CurrentMaxExp && m_nExpScreen <= m_nMaxExp)
            {
                if (m_bSuccess && GAMETYPE.GameType.ATTACK != GameMng.GAME_TYPE)
                {
                    PlayerData.CURRENTPLAYER.Exp = m_nTotalExp;
                }

                if (!PlayerData.CURRENTPLAYER.IsMaxLevel())
                {
                    // Any overshoot in this tick, such as 105 against a cap of 100, is not carried
                    // into the next level's count, which restarts at 0.
                    m_nMaxExp = m_nMaxExp + (int)m_CurrentExp - (int)m_CurrentMaxExp;
                    m_CurrentMaxExp = PlayerData.CURRENTPLAYER.GetPlayerNextExp();
                    m_CurrentExp = 0f;
                    m_nExpScreen = 0;
                }                    

                m_Level.text = PlayerData.CURRENTPLAYER.Level.ToString();
            }

            // After a level-up the bar shows only the new level's progress, divided by the new
            // cap.
            m_ExpSlider.sliderValue = (m_CurrentExp + m_nExpScreen) / m_CurrentMaxExp;

            if(!isMaxLv)
            {
                if (m_nExp == 0)
                {
                    m_ExpLabel.text = "0";
                }
                else if (m_nExpScreen < m_nMaxExp)
                {
                    // After a level-up this label also restarts from +0 and counts only the
                    // remaining amount.
                    m_ExpLabel.text = StringMng.GetInstance().SumString(new object[] { "+", Util.GetInstance().GetNumberFormat(m_nExpScreen) });
                }
                else if (m_nExpScreen >= m_nMaxExp)
                {
                    m_ExpLabel.text = StringMng.GetInstance().SumString(new object[] { "+", Util.GetInstance().GetNumberFormat(m_nMaxExp) });
                }
            }
        }
    }

    /// <summary>
    /// Releases the monster pack model, waits 0.5 seconds, then builds reward cards, but only
    /// outside endless, attack and tutorial runs. At most ten cards are built: heroes first, then
    /// gear, then items. The first five go under CardPanel1 and the rest under CardPanel2, and a
    /// count badge appears when a drop's count is above 1. Afterwards it shows the tutorial or
    /// close button.
    /// </summary>
    IEnumerator ShowCloseButton()
    {        
        VenturePack.GetInstance().ReleaseMonsterPackModel();
        yield return new WaitForSeconds(0.5f);
        int vipLv = VipMng.GetInstance().GetCurrentVipLevel();
        int incomeUp = VipTable.GetInstance().GetIncomeUp(vipLv);
        
        if (!EndlessVenture.GetInstance().IsEndlessVenture() && 
            GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !NewTutorialMng.bRunning) {
            if(m_GetHeroHandle.Count != 0 || m_GetGearHandle.Count != 0 || m_GetItemHandle.Count != 0)
            {
                m_RewardCardPanel.SetActive(true);

                Transform trans = m_RewardCardPanel.transform.FindChild("BackgroundPanel");
                int nSlotCount = 0;

                foreach(KeyValuePair<int, int> hero in m_GetHeroHandle)
                {
                    if (nSlotCount < 10)
                    {
                        // The slot placeholder gives the starting y, and z is forced to -20. The
                        // grid pass below then overwrites x, and y for the second row.
                        Vector3 vPos = trans.FindChild("Slot" + (nSlotCount + 1)).localPosition;
                        GameObject go;
                        
                        if (nSlotCount < 5)
                        {
                            go = NGUITools.AddChild(m_CardPanel1.gameObject, m_HeroCardPrefab);
                        }
                        else
                        {
                            go = NGUITools.AddChild(m_CardPanel2.gameObject, m_HeroCardPrefab);
                        }

                        vPos.z = -20f;
                        go.transform.localPosition = vPos;

                        if (hero.Value > 1)
                        {
                            go.transform.FindChild("MultiRewards").gameObject.SetActive(true);
                            go.transform.FindChild("MultiRewards").FindChild("Label").GetComponent<UILabel>().text = hero.Value.ToString();
                        }

                        if (null != go)
                        {
                            go.GetComponent<HeroCard>().SetCardData(HeroMng.GetInstance().GetHeroInfoHandle(hero.Key), CARD_TYPE.VENTURE);

                            nSlotCount++;
                            m_GetCardList.Add(go);
                        }
                    }
                }

                foreach (KeyValuePair<int, int> gear in m_GetGearHandle)
                {
                    if (nSlotCount < 10)
                    {
                        Vector3 vPos = trans.FindChild("Slot" + (nSlotCount + 1)).localPosition;
                        GameObject go;
                        
                        if (nSlotCount < 5)
                        {
                            go = NGUITools.AddChild(m_CardPanel1.gameObject, m_GearCardPrefab);
                        }
                        else
                        {
                            go = NGUITools.AddChild(m_CardPanel2.gameObject, m_GearCardPrefab);
                        }

                        vPos.z = -20f;
                        go.transform.localPosition = vPos;

                        if (gear.Value > 1)
                        {
                            go.transform.FindChild("MultiRewards").gameObject.SetActive(true);
                            go.transform.FindChild("MultiRewards").FindChild("Label").GetComponent<UILabel>().text = gear.Value.ToString();
                        }

                        go.GetComponent<GearCard>().SetCardData(GearMng.GetInstance().GetGearInfoHandle(gear.Key), GearCard.CALL_TYPE.VENTURE);

                        nSlotCount++;
                        m_GetCardList.Add(go);
                    }
                }

                foreach (KeyValuePair<int, int> item in m_GetItemHandle)
                {
                    if (nSlotCount < 10)
                    {
                        Vector3 vPos = trans.FindChild("Slot" + (nSlotCount + 1)).localPosition;
                        GameObject go;
                        
                        if (nSlotCount < 5)
                        {
                            go = NGUITools.AddChild(m_CardPanel1.gameObject, m_ItemCardPrefab);
                        }
                        else
                        {
                            go = NGUITools.AddChild(m_CardPanel2.gameObject, m_ItemCardPrefab);
                        }

                        vPos.z = -20f;
                        go.transform.localPosition = vPos;

                        if (item.Value > 1)
                        {
                            go.transform.FindChild("MultiRewards").gameObject.SetActive(true);
                            go.transform.FindChild("MultiRewards").FindChild("Label").GetComponent<UILabel>().text = item.Value.ToString();
                        }

                        go.GetComponent<ShopItemCardData>().SetData(item.Key);

                        nSlotCount++;
                        m_GetCardList.Add(go);
                    }
                }
                // Cleared only on this path, that is, when at least one drop is shown.
                VipMng.GetInstance().m_IsVipVenture = false;

                // Cards are spaced 158 apart (148 plus a 10 gap). Cards six to ten restart at x =
                // 0 on a second row at y = -208.
                float fGap = 10f;
                float fSizeX = 148 + fGap;
                float fX = 0f;
                int nCount = 0;
                foreach(GameObject go in m_GetCardList)
                {
                    Vector3 vPos = go.transform.localPosition;
                    if(nCount == 5)
                    {
                        fX = 0;
                    }
                    if (nCount >= 5)
                    {
                        vPos.y = -(198 + fGap);
                    }
                    vPos.x = fX;
                    go.transform.localPosition = vPos;
                    fX += fSizeX;
                    nCount++;
                }

                // CardPanel1 is centred over its own row of at most five cards, with the offset
                // scaled by the panel's x scale. For example, 3 cards give -79 × 2 = -158 and 7
                // cards give -79 × 4 = -316. In the 7-card case, CardPanel2 holding 2 cards gets
                // -79 × 1 = -79.
                int nWidth = m_GetCardList.Count - 1;
                if(nWidth >= 5)
                {
                    nWidth = 4;
                }

                Vector3 vCenterPos = m_CardPanel1.transform.localPosition;
                vCenterPos.y = - 150f;
                vCenterPos.x = -(fSizeX * 0.5f) * (nWidth);
                vCenterPos.x *= m_CardPanel1.transform.localScale.x;
                m_CardPanel1.transform.localPosition = vCenterPos;

                

                if(nCount >= 5)
                {
                    vCenterPos = m_CardPanel2.transform.localPosition;
                    vCenterPos.y = -160f;
                    vCenterPos.x = -(fSizeX * 0.5f) * ((nCount - 5) - 1);
                    vCenterPos.x *= m_CardPanel2.transform.localScale.x;
                    m_CardPanel2.transform.localPosition = vCenterPos;
                }



                // Only the list is cleared here. The card objects stay until AllDestroyCard runs
                // in ScrollUpEnd.
                m_GetCardList.Clear();
            }
        }

        if (NewTutorialMng.bRunning)
        {
            NewTutorialMng.GetInstance().HideObject();
            m_TutorialBtn.SetActive(true);
        }
        else
        {
            m_TutorialBtn.SetActive(false);
        }
        

        // AdaptsChannel then decides whether the share button shows, and may recentre the close
        // button.
        m_BottomCloseButton.SetActive(true);
        AdaptsChannel();
    }

    void CenterPos(float Y, Transform trans)
    {

    }

    void CloseNewRecord()
    {
        m_NewRecordPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Used by both Play and Close. It zeroes the counters and targets, the labels, the double
    /// flags and the new-record flag. It also hides the stars, buttons and user-skill UI. It does
    /// not touch m_nExpScreen, m_nTotalExp or the static experience state. It sets the tick delay
    /// to 0.001.
    /// </summary>
    void Reset()
    {
        m_Star1[0].gameObject.SetActive(false);
        m_Star2[0].gameObject.SetActive(false);
        m_Star2[1].gameObject.SetActive(false);
        m_Star3[0].gameObject.SetActive(false);
        m_Star3[1].gameObject.SetActive(false);
        m_Star3[2].gameObject.SetActive(false);

        m_Level.text = "0";
        m_RewardCardPanel.SetActive(false);
        m_Victory.GetComponent<SpriteMng>().Stop();
        m_Defeat.GetComponent<SpriteMng>().Stop();
        m_nGold = m_nFood = m_nExp = m_nMaxGold = m_nMaxFood = m_nMaxExp
            = m_nMGold = m_nMFood = 0;
        m_nMaxRP = m_nRP = m_nBP = m_nMaxBP = 0;
        m_GoldLabel.text = "0";
        m_FoodLabel.text = "0";
        m_ExpLabel.text = "0";
        m_BPLabel.text = "0";
        m_RPLabel.text = "0";
        m_Double_Resource = false;
        m_Double_EXP = false;

        m_BottomCloseButton.SetActive(false);
        m_BottomShare.SetActive(false);
        m_bNewRecord = false;

        UIMng.SELF.UserSkillPanelUI.ShowUserSkill(false);
        UIMng.SELF.UserSkillRangeUI.ShowRange(false);
		
        delay = 0.001f;
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so childCount stays stable while these loops
    /// index through the children.
    /// </summary>
    void AllDestroyCard()
    {
        for (int i = 0; i < m_CardPanel1.childCount; i++)
        {
            Destroy(m_CardPanel1.GetChild(i).gameObject);
        }

        for (int i = 0; i < m_CardPanel2.childCount; i++)
        {
            Destroy(m_CardPanel2.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Makes every counter finish on its next tick. It sets the delay to zero and the shown values
    /// to their targets. For the experience bar, it applies at most one pending level-up to the
    /// static state and then sets m_nExpScreen to the target so ExpUpdate stops. Endless mode
    /// instead snaps the score.
    /// </summary>
    public void Stop()
    {
        delay = 0.00f;
        m_nGold = m_nMaxGold;
        m_nFood = m_nMaxFood;
        m_nBP = m_nMaxBP;
        m_nRP = m_nMaxRP;
        if(m_bIsEndlessVenture)
        {
            m_nExp = m_nMaxExp;
        }
        else
        {
            //플레이어가 획득한 경험치가 로컬 데이터에 적용할 시점
            if (m_nExpScreen + m_CurrentExp > m_CurrentMaxExp)
            {
                if (m_bSuccess && GAMETYPE.GameType.ATTACK != GameMng.GAME_TYPE)
                {
                    PlayerData.CURRENTPLAYER.Exp = m_nTotalExp;
                }

                m_nMaxExp = m_nMaxExp + (int)m_CurrentExp - (int)m_CurrentMaxExp;
                m_CurrentMaxExp = PlayerData.CURRENTPLAYER.GetPlayerNextExp();
                m_CurrentExp = 0f;
                m_nExpScreen = m_nMaxExp;
            }
            else
            {
                m_Level.text = PlayerData.CURRENTPLAYER.Level.ToString();

                m_nExpScreen = m_nMaxExp;
            }
        }
    }

    /// <summary>
    /// Closes the panel first. Only the INVADE_PVE tutorial step then reopens the tutorial and
    /// records that the PVE invasion is done.
    /// </summary>
    void OnTutorial()
    {
        Close();
        switch(NewTutorialMng.m_nTutorialStep)
        {
            case (int)NewTutorialMng.TUTORIAL_STEP.INVADE_PVE:
                {
                    UIMng.SELF.DisableTutorialMessage();
                    NewTutorialMng.GetInstance().Show();

                    NewTutorialMng.bAfterInvadePVE = true;
                    break;
                }
        }
    }

    /// <summary>
    /// Reset runs before the coroutines are stopped. The stops work because every counter was
    /// started by string name. OnClose then finishes the teardown.
    /// </summary>
    public void Close()
    {        
        UIMng.SELF.HideVentureWave();
        Reset();
        m_bShowResult = false;

		CloseNewRecord ();

        SoundMng.GetInstance().StopSound("mission_fail");

        StopCoroutine("GoldUpdate");
        StopCoroutine("FoodUpdate");
        StopCoroutine("TimeUpdate");
        StopCoroutine("ScoreUpdate");
        StopCoroutine("BPUpdate");
        StopCoroutine("RpUpdate");
        StopCoroutine("ExpUpdate");
        OnClose();
    }

    /// <summary>
    /// Fades the background out and hides the buttons, cards and result sprites. With a close
    /// delegate, ScrollUpEnd runs before the delegate is called, and then the panel UI is
    /// destroyed. Without one, it leaves venture mode, clears all UI, picks the venture screen to
    /// return to from the current tab, restores the main page and floors, and then runs
    /// ScrollUpEnd. In both paths ScrollUpEnd clears the static drop lists.
    /// </summary>
    public void OnClose()
    {
        Assets.Scripts.OperationLog.battleInfo.Reset();
        
        m_Background.GetComponent<TweenAlpha>().Reset();
        m_Background.GetComponent<TweenAlpha>().Play(false);

        if (GAMETYPE.GameType.ATTACK != GameMng.GAME_TYPE)
        {
            UIMng.SELF.ResetFloorUIs(FloorMng.SELF.GetFloorTableData());
        }

        m_TutorialBtn.SetActive(false);
        m_BottomCloseButton.SetActive(false);
        m_BottomShare.SetActive(false);
        m_RewardCardPanel.SetActive(false);
        m_Victory.gameObject.SetActive(false);
        m_Defeat.gameObject.SetActive(false);

        if(null != _closeDelegate)
        {
            ScrollUpEnd();
            
            _closeDelegate(this);

            UIMng.SELF.DestroyUI("@AssetUI/PanelResultEx", true, 0f);
        }        
        else
        {
            if(ResourceMng.GetInstance().IsInVenture())
            {
                ResourceMng.GetInstance().SetInVenture(false);
            }
                
            UIMng.SELF.ClearAllUI(false);

            // During the tutorial on the venture tab, the loader is flagged to go on to the next
            // venture.
            if (NewTutorialMng.bRunning && PanelVentureEx.VENTURE_TAB.VENTURE == PanelVentureEx.m_NowTab)
            {
                VentureLoader.GetInstance().m_GotoNewVenture = true;
                VentureLoader.GetInstance().m_NewVentureConfirm = true;
            }
            else if(GAMETYPE.GameType.DEFAULT == GameMng.GAME_TYPE && !NewTutorialMng.bRunning && !PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp)
            {           
                if(PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.SUPERVENTURE)
                {
                    GuardUIMng.SELF.ShowSuperVentureUI();
                }
                else if(PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.VENTURE)
                {
                    // After a successful venture with a pending new venture, the last chapter
                    // moves up by one when BeforeClear allows it. The chapter stays at MAX once it
                    // is reached.
                    if(VentureLoader.GetInstance().m_GotoNewVenture && m_bSuccess)
                    {
                        VentureLoader.GetInstance().m_NewVentureConfirm = true;
                        if (VentureLoader.GetInstance().BeforeClear(PanelVentureEx.m_nLastChp))
                        {
                            PanelVentureEx.m_nLastChp = PanelVentureEx.m_nLastChp == VentureLoader.VentureType.MAX ? PanelVentureEx.m_nLastChp : PanelVentureEx.m_nLastChp + 1;
                        }
                    }
                    GuardUIMng.SELF.ShowVenture();
                }
                else if (PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.ENDLESSVENTURE)
                {
                    GuardUIMng.SELF.ShowEndlessGuard();
                }
            }

            GuardMng.SetRunningPack(false);

            UIMng.SELF.ShowMainPage(true);
            ObjectMng.GetInstance().GearLevelUpButton(true);
        
            Floor.showFloorsToolbar(true);
        
            ScrollUpEnd();

            ModelMng.GetInstance().ReleaseSFX();

            UIMng.SELF.DestroyUI("@AssetUI/PanelResultEx", true, 0f);
        }
    }

    /// <summary>
    /// Emptying the static drop lists stops the next result from showing old drops. The setters
    /// must run again before the next Play.
    /// </summary>
    void clearDropItems()
    {
        m_GetHeroHandle.Clear();
        m_GetGearHandle.Clear();
        m_GetItemHandle.Clear();
    }

    /// <summary>
    /// Notifies the receiver by SendMessage, disables the collider, and restores the base floor's
    /// user skill. It then runs the hero, drop and card cleanup, moves the panel off screen at x =
    /// -1000 and turns off the fade and main panel.
    /// </summary>
    void ScrollUpEnd()
    {
        if (null != m_reciveGO)
        {
            m_reciveGO.SendMessage(m_functionName);
        }

        GetComponent<BoxCollider>().enabled = false;        
        
        if (Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT))
        {
            Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT).ShowUserSkill(true);
        }

        
        HeroMng.GetInstance().RunRemoveList();
        OverLookMng.GetInstance().ReStart();

        clearDropItems();

        AllDestroyCard();    

        ObjectMng.GetInstance().RemoveDropItem();
        UIMng.SELF.ClearMyBaseHeros();   
             
        Vector3 v = transform.localPosition;
        v.x = -1000f;
        transform.localPosition = v;
        m_Background.GetComponent<TweenAlpha>().enabled = false;
        m_MainPanel.SetActive(false);
    }

    /// <summary>
    /// Picks the share text by mode. Attack results are checked first and split on whether the
    /// revenge target is PVE. After that the venture tab decides, and any other case uses the
    /// default text.
    /// </summary>
    void OnShare()
    {
        string strShare;
        if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
        {
            if (PanelInvade.m_nInvasionRevangePlayer.playerType == InvasionPlayerType.PVE)
            {
                strShare = StringMng.GetInstance().Get(6221);
            }
            else
            {
                strShare = StringMng.GetInstance().Get(6222);
            }
        }
        else if (PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.SUPERVENTURE)
        {
            strShare = StringMng.GetInstance().Get(6220);
        }
        else if (PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.ENDLESSVENTURE)
        {
            strShare = StringMng.GetInstance().Get(6219);
        }
        else
        {
            strShare = StringMng.GetInstance().Get(6218);
        }

        ShareMng.SELF.StartShare(strShare);
    }
}
