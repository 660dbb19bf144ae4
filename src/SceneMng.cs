/*
 * Manages the main game scene. Awake resets the loading counters, hides the game and floor grid,
 * and shows the title. After login it activates the game, finds the cameras and enters the main
 * scene, choosing a one-time intro or normal music. Update drives the loading bar from static
 * counters, then Delay2 dismisses the loading image and runs the attack or normal follow-ups.
 * Post-login popups are queued as event codes, shown one per EventShow call in ascending code
 * order, and followed by an attacked-status check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class SceneMng : MonoBehaviour
{
    /// <summary>
    /// Event codes double as display order, because the open list is sorted ascending: notice, then
    /// daily, then tutorial.
    /// </summary>
    public const int EVENT_NOTICE = 0;
    public const int EVENT_DAILY = 1;
    public const int EVENT_TUTORIAL = 2;

    /// <summary>
    /// Default denominator of the loading bar; m_nCurrentLoading is the numerator, and 0 leaves the
    /// bar untouched.
    /// </summary>
    public const int TOTAL_LOADING_DEFAULT_COUNT = 150;

    public static int m_nTotalLoading = TOTAL_LOADING_DEFAULT_COUNT;
    public static int m_nCurrentLoading = 0;

    static SceneMng instance;

    public GameObject m_GUIRoot;
    public GameObject m_Game;
    public GameObject m_FloorGrid;
    public GameObject m_ReStart;
    public GameObject m_TableMng;
    public GameObject m_ConstructionNew;
    public GameObject m_TopGUI;
    public static GameObject m_FloorPanel;

    public static bool m_bSubMenuShow = false;

    public static bool m_bLoginSucc = false;

    /// <summary>
    /// Filled by InitCameras; both properties below return this same camera.
    /// </summary>
    public static Camera _m_ScrollCamera = null;
    public static Camera m_GUICamera = null;

    public static Camera ScrollCamera
    {
        get
        {
            return _m_ScrollCamera;
        }
    }

    public static Camera m_ScrollCamera
    {
        get
        {
            return ScrollCamera;
        }
    }

    public float fSliderValue = 0.0f;
    public bool bLoadingDone = false;

    /// <summary>
    /// True while a camera tween runs; the tween's oncomplete callback clears it in TweenFinish.
    /// </summary>
    public static bool isTweening = false;

    CS_HERATBEAT packetHeartBeat = null;
    public GAMETYPE.GameType LoadingType = GAMETYPE.GameType.NORMAL;

    /// <summary>
    /// Found lazily on first use; if none exists an error is logged and null is returned.
    /// </summary>
    public static SceneMng GetInstance()
    {
        if (!instance)
        {
            instance = (SceneMng)FindObjectOfType(typeof(SceneMng));
            if (!instance)
                Debug.LogError("There needs to be one active SceneMng script on a GameObject in your scene.");
        }

        return instance;
    }

    /// <summary>
    /// Called from Awake; restores the loading counters and the XML loading state.
    /// </summary>
    static public void Reset()
    {
        Util.CustomLog("============= SceneMngReset() ======");
        m_nTotalLoading = TOTAL_LOADING_DEFAULT_COUNT;
        m_nCurrentLoading = 0;

        XmlMng.XML_LOADING_STATE = (XmlMng.XML_LOADING_STATE_TYPE.NONE);
    }

    public void SetCameraPos(float yPos, bool isTween)
    {
        if (!m_ScrollCamera)
        {
            return;
        }

        if (isTween)
        {
            isTweening = true;

            // Moves the local y over 0.3s with cubic ease-in, then calls TweenFinish on this
            // object.
            iTween.MoveTo(m_ScrollCamera.gameObject, iTween.Hash("y", yPos, "easeType", iTween.EaseType.easeInCubic, "loopType", iTween.LoopType.none, "time", 0.3f, "isLocal", true, "oncomplete", "TweenFinish", "oncompletetarget", gameObject));
        }
        else
        {
            // Jumps directly and keeps the camera's x and z.
            Vector3 newPos = m_ScrollCamera.transform.localPosition;
            newPos.y = yPos;
            m_ScrollCamera.transform.localPosition = newPos;

        }
    }

    void TweenFinish()
    {
        isTweening = false;
    }

    /// <summary>
    /// Has no yield, so these steps run as soon as it is called. The returned EnterMainScene
    /// enumerator does nothing until it is advanced, for example by StartCoroutine.
    /// </summary>
    public IEnumerator OnLoginSuccess(EnterMainSceneDelegate _delegate)
    {
        m_bLoginSucc = true;

        ObjectMng.GetInstance().CreateBaseTree();
        m_Game.SetActive(true);
        GameMng.GetInstance().LoadingFinish();

        CS_RBOX_INFO packetRBox = new CS_RBOX_INFO();
        ConnectMng.GetInstance().SendData(packetRBox);

        InitCameras();

        return EnterMainScene(_delegate);
    }

    public void ShowFloorGrid()
    {
        m_FloorGrid.SetActive(true);
    }

    public delegate void EnterMainSceneDelegate();

    /// <summary>
    /// The key combines server name, user id and _TOO_INTRO. DoEnterMainScene saves it when the
    /// intro is shown, so this is true at most until the first intro for that server and user on
    /// this device.
    /// </summary>
    bool IsNewRole()
    {
        string key = StringMng.GetInstance().SumString(ServerMng.SELF.ServerName, "_", PlayerData.CURRENTPLAYER.UserID, "_TOO_INTRO");
        return !PlayerPrefs.HasKey(key) && PlayerData.CURRENTPLAYER.Level == 1;
    }

    public void AfterLogin()
    {
        // Places the camera at the top edge of the top floor.
        GetInstance().SetCameraPos(Floor.GetTopFloor().transform.localPosition.y + Floor.GetTopFloor().GetFloorHeight(), false);
        if (!IsNewRole())
        {
            OpenEvent();
        }

        if (NewTutorialMng.m_nTutorialStep >= 1)
        {
            CResolution.GetInstance().UpdateResolution();
        }
    }

    /// <summary>
    /// DoEnterMainScene runs on the first MoveNext, then the routine yields one frame.
    /// </summary>
    public IEnumerator EnterMainScene(EnterMainSceneDelegate _delegate)
    {
        DoEnterMainScene(_delegate);

        yield return null;
    }

    public void DoEnterMainScene(EnterMainSceneDelegate _delegate = null)
    {
        GameMng.SetGameType(GAMETYPE.GameType.NORMAL);

        if (FloorMenu.GetInstance() != null)
            FloorMenu.GetInstance().Reset();

        m_FloorGrid.SetActive(true);

        FloorGrid grid = m_FloorGrid.GetComponent<FloorGrid>();
        grid.SetGuardianFloors(FloorMng.SELF.GetFloorTableData());

        GameMng.GetInstance().IsShowConstructionNew();

        m_FloorPanel = m_GUIRoot.transform.FindChild("PanelFloorMenu").gameObject;

        NewMng.SELF.SetMenuNewImage();

        // Creates the base tree only if it is not already alive; OnLoginSuccess may have created
        // it.
        if (!CBaseTree.bLive)
            ObjectMng.GetInstance().CreateBaseTree();

        UIMng.SELF.ShowMainPage(true);

        // The caller's delegate runs after the main page is shown and before music is chosen.
        if (_delegate != null)
            _delegate();

        ResourceMng.GetInstance().SetInVenture(false);
        GuardMng.SetRunningPack(false);

        // First-time path: hides the main page, plays pve music, opens the intro, and saves the
        // key so later entries take the else branch.
        if (IsNewRole())
        {
            string key = StringMng.GetInstance().SumString(ServerMng.SELF.ServerName, "_", PlayerData.CURRENTPLAYER.UserID, "_TOO_INTRO");
            UIMng.SELF.ShowMainPage(false);
            UIMng.SELF.ShowPanelDisable(true);

            SoundMng.GetInstance().StopMusic();
            SoundMng.GetInstance().PlayMusic("pve");

            UIMng.SELF.ShowPanelIntro();
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            SoundMng.GetInstance().StopMusic();
            SoundMng.GetInstance().PlayMusic("basic");
        }

        // Shows the user skill on the floor at stair BASE_FLOOR_COUNT if that floor exists.
        if (Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT))
            Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT).ShowUserSkill(true);
    }

    void SendHeartBeat()
    {
        SendJSon.Instance.WithoutCloseSendData(TOOSocket.GetInstance().Sock, packetHeartBeat._ht);
    }

    /// <summary>
    /// The main page is hidden for attack loading and shown otherwise. A delay of 0 or less shows
    /// the loading image at once; otherwise it appears after the delay, 1s by default.
    /// </summary>
    public void ShowLoadingImage(GAMETYPE.GameType type, float delayShowTime = 1.0f)
    {
        LoadingType = type;

        if (type == GAMETYPE.GameType.ATTACK)
            UIMng.SELF.ShowMainPage(false);
        else
            UIMng.SELF.ShowMainPage(true);

        SoundMng.GetInstance().SendMessage("StopMusic");

        if (delayShowTime <= 0.0f)
            UIMng.SELF.ShowLoadingImage();
        else
            StartCoroutine(Delay1(delayShowTime, type));

    }
    IEnumerator Delay1(float fShowTime, GAMETYPE.GameType type)
    {
        yield return new WaitForSeconds(fShowTime);
        UIMng.SELF.ShowLoadingImage();
    }

    /// <summary>
    /// HP and name buttons are recalculated before the wait, so they are ready when the loading
    /// image is removed.
    /// </summary>
    IEnumerator Delay2(float fShowTime)
    {
        ObjectMng.GetInstance().AllHeroCalcHP();
        Floor.CheckNameButtons();

        yield return new WaitForSeconds(fShowTime);

        UIMng.SELF.DestroyLoadingImage();

        if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
        {
            UIMng.SELF.ShowGameStartMessage(GameStartMessage.TYPE.ATTACK, 3.0f, null);
            SoundMng.GetInstance().PlaySound("mission_start");
        }
        else
        {
            // In normal mode the invasion panel is skipped on a level-up, which shows the unlock
            // list and clears the flag instead.
            if (!PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp)
                UIMng.SELF.ShowInvasion();
            GetInstance().SupportReqFriend();
            if (PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp)
            {
                UIMng.SELF.ShowUnLockList();
                PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp = false;
            }
            else
            {
                SoundMng.GetInstance().PlayMusic("basic");
            }
        }
        // Zeroed so the next loading bar starts empty.
        fSliderValue = 0.0f;
    }

    /// <summary>
    /// 战斗界面种closeui时触发
    /// </summary>
    public void OnFightEnterToMainUI()
    {
        Util.CustomLog("--------------->OnFightEnterToMainUI=-----------");

        // A one-shot flag: when set, this call only clears it and shows nothing.
        if (NewTutorialMng.bAfterInvadePVE)
        {
            NewTutorialMng.bAfterInvadePVE = false;
            return;
        }

        //首先判断是否弹升级解锁提示
        if (PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp)
        {
            UIMng.SELF.ShowUnLockList();
            PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp = false;
        }
        else
        {
            SoundMng.GetInstance().PlayMusic("basic");

            if (!PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp)
                UIMng.SELF.ShowInvasion();

            GetInstance().SupportReqFriend();
        }

    }

    public void DestroyLoadingImage()
    {
        if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            UIMng.SELF.ShowMainPage(false);
        else
            UIMng.SELF.ShowMainPage(true);

        // Update waits for this flag before finishing the loading bar.
        bLoadingDone = true;
    }

    public bool IsViewTitle()
    {
        return UIMng.SELF.PanelTitleObject != null;
    }

    public void StartTitle()
    {
        LogHelper.OnStartUILoadEnd();
        UIMng.SELF.ShowTitle();
    }

    void InitCameras()
    {
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name.Equals("CameraScroll"))
                _m_ScrollCamera = camera;
            else if (camera.name.Equals("CameraGUI"))
                m_GUICamera = camera;
        }

        // Gives the scroll camera the same viewport as the GUI camera.
        if (_m_ScrollCamera)
            _m_ScrollCamera.rect = m_GUICamera.rect;
    }

    public void DoTitleLoadingDone()
    {
        StartCoroutine(Done(0.5f));

        UIMng.SELF.ShowMainPage(true);
    }

    /// <summary>
    /// Polls every fShowTime until the player is in the game server: at 0.5s, twice a second. It
    /// then takes the same intro-or-events decision as IsNewRole, hiding the title on both paths.
    /// </summary>
    IEnumerator Done(float fShowTime)
    {
        SystemOption.Apply();
        yield return new WaitForSeconds(fShowTime);

        while (!PlayerData.CURRENTPLAYER.IsInGameServer())
            yield return new WaitForSeconds(fShowTime);

        string strIntro = StringMng.GetInstance().SumString(ServerMng.SELF.ServerName, "_", PlayerData.CURRENTPLAYER.UserID, "_TOO_INTRO");

        GetInstance().SetCameraPos(Floor.GetTopFloor().transform.localPosition.y + Floor.GetTopFloor().GetFloorHeight(), false);

        if (!PlayerPrefs.HasKey(strIntro) && PlayerData.CURRENTPLAYER.Level == 1)
        {
            UIMng.SELF.ShowMainPage(false);
            UIMng.SELF.ShowPanelDisable(true);

            SoundMng.GetInstance().StopMusic();
            SoundMng.GetInstance().PlayMusic("pve");

            UIMng.SELF.HideTitle();
            UIMng.SELF.ShowPanelIntro();
            PlayerPrefs.SetInt(strIntro, 1);
        }
        else
        {
            UIMng.SELF.HideTitle();
            Util.CustomLogError("--------------------------SceneMng done-PlayMusic：basic");
            SoundMng.GetInstance().SendMessage("PlayMusic", "basic");
            OpenEvent();
        }

        if(NewTutorialMng.m_nTutorialStep >= 1)
        {
            CResolution.GetInstance().UpdateResolution();
        }

        fSliderValue = 0.0f;
    }

    /// <summary>
    /// Prompts at most once per invasion end, and only for a nonzero support key who is not already
    /// a friend. Clearing m_IsInvasionEnd2 blocks a repeat prompt.
    /// </summary>
    public void SupportReqFriend()
    {
        //userkey==0 or friend yet, return
        if (!PanelInvade.m_IsInvasionEnd2)
            return;

        if (PanelInvade.m_nSupportPlayerKey == 0)
            return;

        if (PanelInvade.m_nSupportPlayerItem.IsFriend)
            return;

        string sContent = StringMng.GetInstance().Get(1931, PanelInvade.m_nSupportPlayerItem.name);
        // Passes this object and the name of SendFriend below as the prompt's handler.
        MsgBoxMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendFriend", string.Empty, sContent);

        PanelInvade.m_IsInvasionEnd2 = false;
    }

    void SendFriend()
    {
        Dictionary<int, SocialMng.FriendData> FriendList = SocialMng.GetInstance().GetFriendList();
        // Already-listed friends are skipped. The key is zeroed only after a request is sent, with
        // a reply expected as SC_MAKEFRIEND.
        if (!FriendList.ContainsKey(PanelInvade.m_nSupportPlayerKey))
        {
            //send packet, refresh list
            CS_MAKEFRIEND packet = new CS_MAKEFRIEND(PanelInvade.m_nSupportPlayerKey, PanelInvade.m_nSupportPlayerItem.name, PanelInvade.m_nSupportPlayerItem.Playerlevel, PanelInvade.m_nSupportPlayerItem.heroHandle, PanelInvade.m_nSupportPlayerItem.heroID);
            ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_MAKEFRIEND" });

            PanelInvade.m_nSupportPlayerKey = 0;
        }
    }

    public void RequestHeroGearList()
    {
        CS_INVEN_HEROINFOS packetHero = new CS_INVEN_HEROINFOS();
        ConnectMng.GetInstance().SendData(packetHero);

        CS_INVEN_GEARINFOS packetGear = new CS_INVEN_GEARINFOS();
        ConnectMng.GetInstance().SendData(packetGear);
    }

    public void OpenEvent()
    {
        RequestHeroGearList();

        // Notice is queued only with non-empty text, a player level at or above the notice level,
        // and tutorial step 9 or more. The tutorial entry is always queued.
        if (NoticeUI.m_strNotice != string.Empty && PlayerData.CURRENTPLAYER.Level >= ConstValueTable.GetInstance().GetNoticeLevel() && NewTutorialMng.m_nTutorialStep >= 9)
        {
            AddOpenList(EVENT_NOTICE);
        }

        AddOpenList(EVENT_TUTORIAL);

        CustomURL.ProcessPushMessageCustomURL();
        EventShow();
    }

    /// <summary>
    /// Queue of event codes, with OpenIndex as its cursor. Entries are not de-duplicated, so
    /// calling OpenEvent again before the queue drains adds them twice.
    /// </summary>
    List<int> m_OpenList = new List<int>();

    public void AddOpenList(int openNum)
    {
        m_OpenList.Add(openNum);
    }

    public void CheckAttackStatus()
    {
        Util.CustomLog("================================================检查玩家被入侵状态");
        if (PlayerData.CURRENTPLAYER.CanCheckAttackStatus())
        {
            CS_1ST_ATTACKED_NAME attackStatusPack = new CS_1ST_ATTACKED_NAME();
            ConnectMng.GetInstance().SendPacket(attackStatusPack, new string[] { "SC_1ST_ATTACKED_NAME" });
            PlayerData.CURRENTPLAYER.SetAttackChecked(true);
        }
    }

    int OpenIndex = 0;

    static System.Comparison<int> ll = delegate(int n1, int n2)
    {
        return n1.CompareTo(n2);
    };

    /// <summary>
    /// Each call shows one entry and advances the cursor. Once the cursor passes the end, the queue
    /// and cursor reset and the attacked status is checked. For [2,0]: sorted to [0,2], the first
    /// call shows the notice. The next call reaches the tutorial; if no tutorial is needed, it
    /// recurses, finds index 2 past the end, and resets.
    /// </summary>
    public void EventShow()
    {
        if (m_OpenList.Count <= OpenIndex)
        {
            m_OpenList.Clear();
            OpenIndex = 0;
            CheckAttackStatus();
            return;
        }

        //オープンするイベントに順番をつける
        m_OpenList.Sort(ll);

        bool isGoNext = false;

        switch (m_OpenList[OpenIndex])
        {
            case EVENT_NOTICE:
                UIMng.SELF.ShowGameNotice(NoticeUI.m_strNotice);
                OpenIndex++;
                break;
            case EVENT_DAILY:
                UIMng.SELF.ShowCalender();
                OpenIndex++;
                break;
            case EVENT_TUTORIAL:
                if (NewTutorialMng.GetInstance().CheckTutorial() == true)
                {
                    NewTutorialMng.GetInstance().InitControl();
                }
                else
                {
                    isGoNext = true;
                }
                OpenIndex++;
                break;
        }

        if (isGoNext)
            EventShow();
    }

    void Awake()
    {
        // Counters are reset before the title shows, so the title's loading starts from defaults.
        Reset();

        m_Game.SetActive(false);
        m_FloorGrid.SetActive(false);

        StartTitle();
    }

    void Start()
    {
        bLoadingDone = false;
        fSliderValue = 0.0f;

        m_bLoginSucc = false;
    }

    public void ShowConnect()
    {
        UIMng.SELF.ShowWaitingStatus(true);
    }

    public void HideConnect()
    {
        UIMng.SELF.ShowWaitingStatus(false);
    }

    void OnDestroy()
    {
        // Frees assets no longer referenced when this manager goes away.
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
        GameObject goLoading = UIMng.SELF.LoadingImageObject;

        float fValue;

        // The bar advances 100 units per second, capped at m_nCurrentLoading, as a fraction of
        // m_nTotalLoading, and never moves backwards. With total 150 and current 75: after 0.5s it
        // reads 50/150 ≈ 0.33, and it tops out at 0.5.
        if (goLoading && m_nCurrentLoading > 0)
        {
            fSliderValue += 100.0f * Time.deltaTime;
            if (fSliderValue > m_nCurrentLoading)
                fSliderValue = m_nCurrentLoading;

            fValue = 0.0f;
            fValue = fSliderValue / m_nTotalLoading;

            float fSliderValue2 = goLoading.transform.FindChild("Loading").GetComponent<UISlider>().sliderValue;
            if (fSliderValue2 > fValue)
                fValue = fSliderValue2;
            goLoading.transform.FindChild("Loading").GetComponent<UISlider>().sliderValue = fValue;

            // Finishing needs both DestroyLoadingImage's flag and a full bar, so m_nCurrentLoading
            // must reach m_nTotalLoading. The flag is cleared so Delay2 starts only once.
            if (bLoadingDone)
            {
                if (goLoading.transform.FindChild("Loading").GetComponent<UISlider>().sliderValue >= 1.0f)
                {
                    Util.CustomLog("------------------------->loading结束！！！！！！！！");
                    bLoadingDone = false;
                    ObjectMng.GetInstance().CreateBaseTree();
                    StartCoroutine(Delay2(1.5f));
                }
            }
        }

    }

    public void ShowInven()
    {
        if (GuardMng.RunningPack())
            return;

        UIMng.SELF.ShowInventory();
    }

    public void ShowOption()
    {
        UIMng.SELF.ShowOption();
    }

    public void ShowFriends()
    {
        // Peace mode blocks the friend list and shows a message instead.
        if (PlayerData.CURRENTPLAYER.IsPeaceMode())
        {
            string strMsg = StringMng.GetInstance().Get(1385);
            MsgBoxMng.GetInstance().ShowMessageBox(strMsg);
            return;
        }
        UIMng.SELF.ShowFriend(0);
    }

    public void ShowMastery()
    {
        if (GuardMng.RunningPack())
            return;

        UIMng.SELF.ShowMasteryUI();

        // The mastery UI still opens below level 100, with a message box shown over it.
        if (PlayerData.CURRENTPLAYER.Level < 100)
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1757));
    }

    public void ShowVentureWarning()
    {
        if (UIMng.SELF.PanelBattleTopObject != null)
            UIMng.SELF.PanelBattleTopObject.transform.FindChild("Menus").FindChild("Button_Warning").gameObject.SetActive(true);
    }

    public void OnTouchWarning()
    {
        // Jumps the camera to the floor at stair 4, then hides the warning button.
        SetCameraPos(Floor.GetFloorByStair(4).transform.localPosition.y, false);

        HideVentureWarning();
    }

    public void HideVentureWarning()
    {
        if (UIMng.SELF.PanelBattleTopObject != null)
            UIMng.SELF.PanelBattleTopObject.transform.FindChild("Menus").FindChild("Button_Warning").gameObject.SetActive(false);
    }

    public void OnTitleLoadingDone()
    {
        Title.bTitleLoadingDone = true;
    }
}
