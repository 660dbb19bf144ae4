/*
 * Loads the venture table from XML into packs grouped by PackID and race, and then runs one pack
 * as a timed chain of monster spawns. GetInstance finds the scene component and parses the XML.
 * Each row becomes one wave in its mode's list, and its MID/MCount columns become that wave's
 * units. InitPack destroys the previous monsters and selects the pack and mode. LoadMonster
 * preloads every monster inactive, in spawn order, and assigns drop cards. RunPack starts the
 * chain: CallMonster activates the next preloaded monster, and SetNextData advances the
 * wave/unit/copy cursor and schedules the next call with Invoke. After the last spawn, a
 * two-second poll reports success, or ShowQuestFail reports a loss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuperVenturePack : MonoBehaviour
{
    public class SuperVentureInfo
    {
        public int id;
        public int race;
        public int restTimes;
        public System.TimeSpan cd;
    }

    /// <summary>
    /// Caps how many MIDn/MCountn column pairs are read from one XML row.
    /// </summary>
    private const int MAX_PACK = 50;
    /// <summary>
    /// The XML Mode column is 1-based, and parsing subtracts one to get these indices.
    /// </summary>
    static public int SuperVentureNormal = 0;
    static public int SuperVentureHard = 1;
    static public int SuperVentureExtreme = 2;
    static public int SuperVentureModeMax = 3;

    static private SuperVenturePack instance;

    /// <summary>
    /// Set by InitPack and SetOn, cleared by SetOff, and read through IsOn.
    /// </summary>
    private bool m_IsOn = false;

    private int m_HpLv;
    private int m_AttackLv;
    private int m_DefenseLv;
    private int m_MonsterLv;

    /// <summary>
    /// Filled in InitArray by StringMng.SumString from "MID" or "MCount" and the 1-based index n,
    /// then used as the XML element names for the unit columns.
    /// </summary>
    private string[] m_strID = new string[MAX_PACK];
    private string[] m_strCount = new string[MAX_PACK];

    public List<stPackList> m_PackList;  // 무한던전 몬스터 철장 정보

    /// <summary>
    /// The pack that FindPackList selected; LoadMonster, RunPack and the spawn chain all
    /// dereference it, so a matching InitPack must come first.
    /// </summary>
    private stPackList m_curPackList;

    /// <summary>
    /// Position in m_packMonster of the next monster to activate; preloading and
    /// ReleaseMonsterPackModel reset it to zero.
    /// </summary>
    private int m_nAddMonsterCount = 0;
    /// <summary>
    /// The spawn cursor is wave index, unit index within the wave, and copies already spawned of
    /// that unit; CancelPack sets all three to -1.
    /// </summary>
    private int m_curWaveNum = 0;
    private int m_curUnitNum1 = 0;
    private int m_curUnitNum2 = 0;

    public float m_fMonsterRegenTime = 0;
    
    /// <summary>
    /// Holds the preloaded monsters in the same wave, unit and copy order that SetNextData walks.
    /// </summary>
    private List<GameObject> m_packMonster;

    private float fNextTime = 0;

    System.Collections.ArrayList m_gearExp = new System.Collections.ArrayList();

    /// <summary>
    /// Makes sure a loss is reported only once per run; RunPack clears it.
    /// </summary>
    public bool m_bQuestFail = false;

    /// <summary>
    /// In WaveOrder, fWaveInterval delays the first spawn of this wave, fTime separates copies of
    /// its first unit, and fRegenTime paces its later units.
    /// </summary>
    public class stWave   // 몬스터철장의 웨이브 정보
    {
        public float fTime;
        public float fRegenTime;
        public int iWaveNum;
        public bool bBoss;
        public float fWaveInterval;
        public int hpLv;

        public List<stUnit> UnitList = new List<stUnit>();

        public void AddUnit(stUnit unit)
        {
            UnitList.Add(unit);
        }
    }

    /// <summary>
    /// One pack for one PackID and race, with a separate wave list per mode; WaveList points at
    /// whichever one SetPackList chose last.
    /// </summary>
    public class stPackList
    {
        public List<stWave> WaveList;
        public List<stWave> WaveList_N = new List<stWave>();
        public List<stWave> WaveList_H = new List<stWave>();
        public List<stWave> WaveList_E = new List<stWave>();

        public int iPackID;
        public int iCost;
        public int iRace;
        public int m_curMode;
        /// <summary>
        /// Read back through GetCurVentureType.
        /// </summary>
        public string strType = "ONCE";

        /// <summary>
        /// Appends, so a wave's position in the list is its arrival order, not its Group number.
        /// </summary>
        public void AddList(stWave pack, int mode)
        {
            if (mode == SuperVenturePack.SuperVentureNormal)
                WaveList_N.Add(pack);
            else if (mode == SuperVenturePack.SuperVentureHard)
                WaveList_H.Add(pack);
            else if (mode == SuperVenturePack.SuperVentureExtreme)
                WaveList_E.Add(pack);
            else
                Util.CustomLogError("Class stPackList.AddList Mode Error!!!");
        }

        /// <summary>
        /// Addresses the wave by position, so it only reaches the intended wave when rows arrived
        /// in Group order.
        /// </summary>
        public void AddUnit(int mode, int wave, stUnit unit)
        {
            if (mode == SuperVenturePack.SuperVentureNormal)
                WaveList_N[wave].AddUnit(unit);
            else if (mode == SuperVenturePack.SuperVentureHard)
                WaveList_H[wave].AddUnit(unit);
            else if (mode == SuperVenturePack.SuperVentureExtreme)
                WaveList_E[wave].AddUnit(unit);
            else
                Util.CustomLogError("Class stPackList.AddUnit Mode Error!!!");
        }

        /// <summary>
        /// An unknown mode only logs, leaving WaveList as it was.
        /// </summary>
        public void SetPackList(int mode)
        {
            m_curMode = mode;
            if (mode == SuperVenturePack.SuperVentureNormal)
                WaveList = WaveList_N;
            else if (mode == SuperVenturePack.SuperVentureHard)
                WaveList = WaveList_H;
            else if (mode == SuperVenturePack.SuperVentureExtreme)
                WaveList = WaveList_E;
            else
                Util.CustomLogError("Class stPackList.SetPackList Mode Error!!!");
        }
    }

    public struct stUnit    // 몬스터철장의 웨이브의 토벌몬스터 정보
    {
        public int iMosterID;
        public int iCount;
    }

    /// <summary>
    /// Looks the component up lazily and parses the XML only when a lookup succeeds. With no
    /// component in the scene it logs and returns null, and it searches again on the next call.
    /// </summary>
    public static SuperVenturePack GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(SuperVenturePack)) as SuperVenturePack;

            if (!instance)
            {
                Util.CustomLogError("There needs to be one active SuperVenturePack script on a GameObject in your scene.");
            }
            else
            {
                instance.LoadXmlData();
            }          
        }
        return instance;
    }

    /// <summary>
    /// ParsingXml reads m_PackList and the column-name arrays built here, so Start must have run
    /// before GetInstance first loads the data.
    /// </summary>
    void Start()
    {
        InitArray();
    }

    public void SetOn()
    {
        m_IsOn = true;
    }

    public void SetOff()
    {
        m_IsOn = false;
    }

    public bool IsOn()
    {
        return m_IsOn;
    }

    private void InitArray()
    {
        m_PackList = new List<stPackList>();
        m_packMonster = new List<GameObject>();

        for (int i = 0; i < MAX_PACK; ++i)
        {
            m_strID[i] = StringMng.GetInstance().SumString("MID", i + 1);
            m_strCount[i] = StringMng.GetInstance().SumString("MCount", i + 1);
        }
    }

    /// <summary>
    /// 무한던전 몬스터 철장 이름 반환
    /// </summary>
    static public string GetSuperVentureName(int id, int race)
    {
        // Ids 1 and 2 pick a string by race, ids 3 to 6 have one string each, and any other id or
        // race falls through to an empty string.
        switch (id)
        {
            case 1:
                {
                    switch (race)
                    {
                        case (int)HeroMng.HERO_TYPE.Fairy:
                            return StringMng.GetInstance().Get(5062);
                        case (int)HeroMng.HERO_TYPE.Golem:
                            return StringMng.GetInstance().Get(5063);
                        case (int)HeroMng.HERO_TYPE.Human:
                            return StringMng.GetInstance().Get(5064);
                        case (int)HeroMng.HERO_TYPE.Demigod:
                            return StringMng.GetInstance().Get(5065);
                        case (int)HeroMng.HERO_TYPE.Dragon:
                            return StringMng.GetInstance().Get(5066);
                        case (int)HeroMng.HERO_TYPE.All:
                            return StringMng.GetInstance().Get(5067);
                    }
                }
                break;
            case 2:
                {
                    switch (race)
                    {
                        case (int)HeroMng.HERO_TYPE.Fairy:
                            return StringMng.GetInstance().Get(5068);
                        case (int)HeroMng.HERO_TYPE.Golem:
                            return StringMng.GetInstance().Get(5069);
                        case (int)HeroMng.HERO_TYPE.Human:
                            return StringMng.GetInstance().Get(5070);
                        case (int)HeroMng.HERO_TYPE.Demigod:
                            return StringMng.GetInstance().Get(5071);
                        case (int)HeroMng.HERO_TYPE.Dragon:
                            return StringMng.GetInstance().Get(5072);
                        case (int)HeroMng.HERO_TYPE.All:
                            return StringMng.GetInstance().Get(5089);
                    }
                }
                break;
            case 3:
                return StringMng.GetInstance().Get(5058);

            case 4:
                return StringMng.GetInstance().Get(5060);

            case 5:
                return StringMng.GetInstance().Get(5059);

            case 6:
                return StringMng.GetInstance().Get(5061);
        }

        return string.Empty;
    }

    /// <summary>
    /// 무한던젼 몬스터 철장 보상목록 반환
    /// </summary>
    static public string GetSuperVentureRewardDescription(int id, int race)
    {
        // Same id and race layout as GetSuperVentureName, returning the reward text keys.
        switch (id)
        {
            case 1:
                {
                    switch (race)
                    {
                        case (int)HeroMng.HERO_TYPE.Fairy:
                            return StringMng.GetInstance().Get(5078);
                        case (int)HeroMng.HERO_TYPE.Golem:
                            return StringMng.GetInstance().Get(5079);
                        case (int)HeroMng.HERO_TYPE.Human:
                            return StringMng.GetInstance().Get(5080);
                        case (int)HeroMng.HERO_TYPE.Demigod:
                            return StringMng.GetInstance().Get(5081);
                        case (int)HeroMng.HERO_TYPE.Dragon:
                            return StringMng.GetInstance().Get(5082);
                        case (int)HeroMng.HERO_TYPE.All:
                            return StringMng.GetInstance().Get(5083);
                    }
                }
                break;
            case 2:
                {
                    switch (race)
                    {
                        case (int)HeroMng.HERO_TYPE.Fairy:
                            return StringMng.GetInstance().Get(5084);
                        case (int)HeroMng.HERO_TYPE.Golem:
                            return StringMng.GetInstance().Get(5085);
                        case (int)HeroMng.HERO_TYPE.Human:
                            return StringMng.GetInstance().Get(5086);
                        case (int)HeroMng.HERO_TYPE.Demigod:
                            return StringMng.GetInstance().Get(5087);
                        case (int)HeroMng.HERO_TYPE.Dragon:
                            return StringMng.GetInstance().Get(5088);
                        case (int)HeroMng.HERO_TYPE.All:
                            return StringMng.GetInstance().Get(5089);
                    }
                }
                break;
            case 3:
                return StringMng.GetInstance().Get(5074);

            case 4:
                return StringMng.GetInstance().Get(5076);

            case 5:
                return StringMng.GetInstance().Get(5075);

            case 6:
                return StringMng.GetInstance().Get(5077);
        }

        return string.Empty;
    }

    /// <summary>
    /// Fetches the table through XmlMng, parses it into m_PackList, then empties the document.
    /// </summary>
    public void LoadXmlData()
    {
        Util.LogTimeStart("XML Start: Superventure");

        System.Xml.XmlDocument xmlDoc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Superventure, true);
        ParsingXml(xmlDoc);
        xmlDoc.RemoveAll();

        xmlDoc = null;

        Util.LogTimeEnd("XML End: Superventure");
    }

    /// <summary>
    /// Rows that share PackID and race merge into one stPackList, and each row adds one wave to the
    /// list for its Mode.
    /// </summary>
    void ParsingXml(System.Xml.XmlDocument data)
    {
        m_PackList.Clear();

        System.Xml.XmlElement xmlRoot = data.DocumentElement;
        System.Xml.XmlNodeList itemList = xmlRoot.ChildNodes;
        foreach (System.Xml.XmlElement itemNode in itemList)
        {
            int iDataType = -1;

            // Race text is matched against the enum names plus "All"; an unmatched race keeps -1.
            if (itemNode["Race"].InnerText == HeroMng.HERO_TYPE.Fairy.ToString())
                iDataType = (int)HeroMng.HERO_TYPE.Fairy;
            else if (itemNode["Race"].InnerText == HeroMng.HERO_TYPE.Golem.ToString())
                iDataType = (int)HeroMng.HERO_TYPE.Golem;
            else if (itemNode["Race"].InnerText == HeroMng.HERO_TYPE.Human.ToString())
                iDataType = (int)HeroMng.HERO_TYPE.Human;
            else if (itemNode["Race"].InnerText == HeroMng.HERO_TYPE.Demigod.ToString())
                iDataType = (int)HeroMng.HERO_TYPE.Demigod;
            else if ( itemNode["Race"].InnerText == HeroMng.HERO_TYPE.Dragon.ToString() )
                iDataType = (int)HeroMng.HERO_TYPE.Dragon;
            else if (itemNode["Race"].InnerText == "All")
                iDataType = (int)HeroMng.HERO_TYPE.All;

            // Finds a pack already built for this PackID and race, so later rows add waves to it
            // rather than creating a duplicate.
            stPackList beforePack = FindBeforePackList(int.Parse(itemNode["PackID"].InnerText), iDataType);

            // Group and Mode are 1-based in the XML. For a Mode 1, Group 2 row, index is 1 and
            // iMode is 0.
            int index = int.Parse(itemNode["Group"].InnerText) - 1;
            int iMode = int.Parse(itemNode["Mode"].InnerText) - 1;

            if (beforePack == null)
            {
                beforePack = new stPackList();
                beforePack.iPackID = int.Parse(itemNode["PackID"].InnerText);

                // A pack is never stored with PackID 0, so every row with PackID 0 is dropped
                // here.
                if (beforePack.iPackID == 0) continue;

                beforePack.iRace = iDataType;
                // Cost is taken from the first row of each pack only.
                beforePack.iCost = int.Parse(itemNode["Cost"].InnerText);
                m_PackList.Add(beforePack);
            }

            stWave controlPack = new stWave();
            controlPack.fTime = float.Parse(itemNode["MTime"].InnerText);
            controlPack.fRegenTime = float.Parse(itemNode["MTimeR"].InnerText);
            // Every parsed wave gets bBoss false; the boss wave images and the last-wave message
            // read this flag.
            controlPack.bBoss = false;
            controlPack.fWaveInterval = float.Parse(itemNode["WaveInterval"].InnerText);
            controlPack.iWaveNum = index;
            beforePack.AddList(controlPack, iMode);

            // Reads MID1/MCount1, MID2/MCount2 and so on, stopping at the first missing MIDn
            // column or the first MIDn of 0. A nonzero MIDn needs a matching MCountn column to
            // parse.
            for (int i = 0; i < MAX_PACK; ++i)
            {
                if (null == itemNode[m_strID[i]])
                    break; 

                if (int.Parse(itemNode[m_strID[i]].InnerText) == 0)
                    break;

                stUnit unit;
                unit = new stUnit();
                unit.iMosterID = int.Parse(itemNode[m_strID[i]].InnerText);
                unit.iCount = int.Parse(itemNode[m_strCount[i]].InnerText);
                beforePack.AddUnit(iMode, index,unit);
            }
        }
    }

    /// <summary>
    /// Logs a pack's waves for every mode unless on the live server; packID is a position in
    /// m_PackList, not an iPackID value.
    /// </summary>
    void dataTest(int packID)
    {
        if (GameMng.IsLiveServer())
            return;

        stPackList beforePack = m_PackList[packID];

        Util.CustomLog("Cost : " + beforePack.iCost);
        Util.CustomLog("PackID : " + beforePack.iPackID);

        List<stWave> packList = m_PackList[packID].WaveList_N;
        foreach(stWave pack in packList)
        {
            Util.CustomLog("fTime : " + pack.fTime);
            Util.CustomLog("fRegenTime : " + pack.fRegenTime);
            Util.CustomLog("iWaveNum : " + pack.iWaveNum);
            Util.CustomLog("bBoss : " + pack.bBoss);
            Util.CustomLog("fWaveInterVal : " + pack.fWaveInterval);
            foreach (stUnit unit in pack.UnitList)
            {	
                Util.CustomLog("iMosterID : " + unit.iMosterID);
                Util.CustomLog("iCount : " + unit.iCount);
            }
        }
        packList = m_PackList[packID].WaveList_H;
        foreach (stWave pack in packList)
        {
            Util.CustomLog("fTime : " + pack.fTime);
            Util.CustomLog("fRegenTime : " + pack.fRegenTime);
            Util.CustomLog("iWaveNum : " + pack.iWaveNum);
            Util.CustomLog("bBoss : " + pack.bBoss);
            Util.CustomLog("fWaveInterVal : " + pack.fWaveInterval);
            foreach (stUnit unit in pack.UnitList)
            {
                Util.CustomLog("iMosterID : " + unit.iMosterID);
                Util.CustomLog("iCount : " + unit.iCount);
            }
        }
        packList = m_PackList[packID].WaveList_E;
        foreach (stWave pack in packList)
        {
            Util.CustomLog("fTime : " + pack.fTime);
            Util.CustomLog("fRegenTime : " + pack.fRegenTime);
            Util.CustomLog("iWaveNum : " + pack.iWaveNum);
            Util.CustomLog("bBoss : " + pack.bBoss);
            Util.CustomLog("fWaveInterVal : " + pack.fWaveInterval);
            foreach (stUnit unit in pack.UnitList)
            {
                Util.CustomLog("iMosterID : " + unit.iMosterID);
                Util.CustomLog("iCount : " + unit.iCount);
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// 몬스터가 전부 죽었을시 시간제 실행함수 호출중단
    /// </summary>
    private void CalcMonsterLiveCount()
    {
        // A base tree given up or killed ends the run as a loss.
        if (!CBaseTree.bLive)
        {
            CancelInvoke("CalcMonsterLiveCount");
            ShowQuestFail();
            return;
        }

        // The loop stops at the first active monster, so count reaches the list size only when
        // every monster is inactive. An empty list counts as finished.
        int count = 0;
        foreach (GameObject monster in m_packMonster)
        {
            if (monster.activeSelf) break;
            ++count;
        }

        if (count >= m_packMonster.Count)
        {
            CancelInvoke("CalcMonsterLiveCount");
            StartCoroutine(FinishVenture());
        }
    }

    /// <summary>
    /// Waits three seconds before reporting success, or no time during the tutorial or when
    /// ObjectMng reports no drop items. The report passes the full monster count and the boss
    /// count.
    /// </summary>
    IEnumerator FinishVenture()
    {
        float fDelay = 3f;

        if (NewTutorialMng.bRunning || !ObjectMng.GetInstance().IsDropItem() )
            fDelay = 0f;

        yield return new WaitForSeconds(fDelay);

        DropMng.GetInstance().SendFinishSuperVenture(m_curPackList.iPackID, m_curPackList.iRace, true, m_curPackList.m_curMode, m_packMonster.Count, GetDeadBossCount());
    }

    /// <summary>
    /// Counts bosses among all preloaded monsters without checking their state.
    /// </summary>
    public int GetDeadBossCount()
    {
        int count = 0;
        foreach (GameObject monster in m_packMonster)
        {
            if (MoverTable.GetInstance().IsBoss(monster.GetComponent<IMover>().GetMoverID()))
                ++count;
        }

        return count;
    }

    public string GetCurVentureType()
    {
        return m_curPackList.strType;
    }

    /// <summary>
    /// Does nothing if a loss was already reported or no pack is selected. During the tutorial it
    /// only sets the flag. Otherwise it reports monsters whose IsDeath is true and the bosses among
    /// them.
    /// </summary>
    public void ShowQuestFail()
    {

        if (m_bQuestFail == true ||
            m_curPackList == null)
            return;

        m_bQuestFail = true;

        if (NewTutorialMng.bRunning)
        {
        }
        else
        {
            int count = 0;
            int deadBossCount = 0;

            foreach (GameObject monster in m_packMonster)
            {
                if (monster.GetComponent<IMover>().IsDeath())
                {
                    ++count;
                    if (MoverTable.GetInstance().IsBoss(monster.GetComponent<IMover>().GetMoverID()))
                        ++deadBossCount;
                }
            }

            DropMng.GetInstance().SendFinishSuperVenture(m_curPackList.iPackID, m_curPackList.iRace, false, m_curPackList.m_curMode, count, deadBossCount);
        }
    }

    /// <summary>
    /// The -1 cursor makes CaclWaveNum return early; the pending CallMonster and polling invokes
    /// are cancelled.
    /// </summary>
    public void CancelPack()
    {
        // 철장몬스터 무효화 정보 리셋
        m_curUnitNum1 = -1;
        m_curUnitNum2 = -1;
        m_curWaveNum = -1;

        CancelInvoke("CallMonster");
        CancelInvoke("CalcMonsterLiveCount");
    }

    /// <summary>
    /// The previous run's monsters are destroyed before the new pack is picked, so m_packMonster
    /// holds only the new pack's monsters once LoadMonster runs.
    /// </summary>
    public void InitPack(int id, int race, int mode)
    {
        m_IsOn = true;

        ReleaseMonsterPackModel();

        // If nothing matches, only a log line is written and m_curPackList keeps its earlier
        // value.
        FindPackList(id, race, mode);
    }

    public void LoadMonster(int hpLv, int attackLv, int deffenseLV, int monsterLv)
    {
        m_HpLv = hpLv;
        m_AttackLv = attackLv;
        m_DefenseLv = deffenseLV;
        m_MonsterLv = monsterLv;

        // The coroutine yields once per monster, so the log below runs before preloading finishes.
        StartCoroutine(PreLoadMonsterPackModel());
        Util.CustomLog("WaveCount = " + m_curPackList.WaveList.Count);
    }

    /// <summary>
    /// Needs a non-empty WaveList, since wave 0 is read for the boss image.
    /// </summary>
    public void RunPack()
    {
        // 첫째 웨이브 준비 시간으로 사용할 변수
        float fPreWaveTime = 1;


        // All three cursor values at zero is what WaveOrder treats as the very first spawn.
        m_curWaveNum = 0;
        m_curUnitNum1 = 0;
        m_curUnitNum2 = 0;
        m_bQuestFail = false;

        // Endless ventures skip the countdown panel set-up, but the wait still happens.
        if ( EndlessVenture.GetInstance().IsEndlessVenture() == false )
        {
            UIMng.SELF.ShowVentureWave();
            UIMng.SELF.PanelVentureWaveUI.SetTotalCountTime(fPreWaveTime);
            UIMng.SELF.PanelVentureWaveUI.StartWave();
            UIMng.SELF.PanelVentureWaveUI.SetWaveText(0.ToString() + "/" + m_curPackList.WaveList.Count.ToString());

            UIMng.SELF.PanelVentureWaveUI.SetWaveImage(m_curPackList.WaveList[0].bBoss);
        }

        StartCoroutine(StartWave(fPreWaveTime));
    }

    IEnumerator StartWave(float fWait)
    {
        yield return new WaitForSeconds(fWait);

        WaveOrder();
    }

    /// <summary>
    /// Picks the delay before the next CallMonster from the cursor. The first spawn is immediate, a
    /// new wave waits fWaveInterval, copies of the first unit wait fTime, and later units wait
    /// fRegenTime.
    /// </summary>
    private void WaveOrder()
    {
        // After CallMonster here, SetNextData has already advanced the cursor and scheduled the
        // next call, so the UI lines read the updated wave index.
        if (m_curUnitNum1 == 0 && m_curUnitNum2 == 0 && m_curWaveNum == 0)
        {
            CallMonster();

            UIMng.SELF.PanelVentureWaveUI.SetTotalCountTime(0);
            UIMng.SELF.PanelVentureWaveUI.SetWaveText((m_curWaveNum+1).ToString() + "/" + m_curPackList.WaveList.Count.ToString());

            if (m_curWaveNum + 1 <= m_curPackList.WaveList.Count - 1)
            {
                UIMng.SELF.PanelVentureWaveUI.SetWaveImage(m_curPackList.WaveList[m_curWaveNum + 1].bBoss);
            }
            else
            {
                UIMng.SELF.PanelVentureWaveUI.SetWaveImage(m_curPackList.WaveList[m_curWaveNum].bBoss);
            }

            // The countdown restarts only when waves remain after this one.
            if (m_curPackList.WaveList.Count != m_curWaveNum+1)
            {
                UIMng.SELF.PanelVentureWaveUI.SetTotalCountTime(GetNextWaveRemainTime(m_curWaveNum));
                UIMng.SELF.PanelVentureWaveUI.StartWave();
            }
        }
        else if (m_curUnitNum1 == 0 && m_curUnitNum2 == 0)
        {
            // The wave label, the countdown and the wave's first spawn all fire after the same
            // interval, in this order.
            Invoke("CaclWaveNum", m_curPackList.WaveList[m_curWaveNum].fWaveInterval);
            Invoke("CaclWaveTimeSecond", m_curPackList.WaveList[m_curWaveNum].fWaveInterval);
            Invoke("CallMonster", m_curPackList.WaveList[m_curWaveNum].fWaveInterval);
        }
        else if (m_curUnitNum1 == 0)
        {
            Invoke("CallMonster", m_curPackList.WaveList[m_curWaveNum].fTime);
        }
        else if (m_curWaveNum != -1)
        {
            // The -1 check keeps a cancelled run from scheduling more spawns.
            Invoke("CallMonster", m_curPackList.WaveList[m_curWaveNum].fRegenTime);
        }
    }

    /// <summary>
    /// Runs as a new wave starts. On the last wave it plays the last-wave sound and a message that
    /// depends on bBoss. Otherwise it restarts the countdown and shows the next wave's image.
    /// </summary>
    private void CaclWaveTimeSecond()
    {
        if (m_curPackList.WaveList.Count <= m_curWaveNum + 1)
        {
            SoundMng.GetInstance().PlaySound("last_wave");
            if (m_curPackList.WaveList[m_curPackList.WaveList.Count-1].bBoss)
            {
                UIMng.SELF.ShowSystemMessage(StringMng.GetInstance().Get(1986));
            }
            else
            {
                UIMng.SELF.ShowSystemMessage(StringMng.GetInstance().Get(1985));
            }
        }
        else
        {
            UIMng.SELF.PanelVentureWaveUI.SetTotalCountTime(GetNextWaveRemainTime(m_curWaveNum));
            UIMng.SELF.PanelVentureWaveUI.StartWave();

            if (m_curWaveNum + 1 <= m_curPackList.WaveList.Count - 1)
            {
                UIMng.SELF.PanelVentureWaveUI.SetWaveImage(m_curPackList.WaveList[m_curWaveNum + 1].bBoss);
            }
            else
            {
                UIMng.SELF.PanelVentureWaveUI.SetWaveImage(m_curPackList.WaveList[m_curWaveNum].bBoss);
            }
        }
    }

    /// <summary>
    /// Shows the 1-based wave label: index 2 of 5 reads "3/5".
    /// </summary>
    private void CaclWaveNum()
    {
        if (m_curWaveNum < 0)
        {
            return;
        }

        UIMng.SELF.PanelVentureWaveUI.SetWaveText((m_curWaveNum+1).ToString() + "/" + m_curPackList.WaveList.Count.ToString());
        UIMng.SELF.PanelVentureWaveUI.SetWaveImage(m_curPackList.WaveList[m_curWaveNum].bBoss);
    }

    private void CalcWaveTime()
    {
        UIMng.SELF.PanelVentureWaveUI.SetTotalCountTime(fNextTime);
        UIMng.SELF.PanelVentureWaveUI.StartWave();
    }

    private void CallMonster()
    {
        // Monsters are released in the order they were preloaded, which follows the wave and unit
        // order in SetNextData. A release past the end of the list is skipped if preloading is incomplete.
        if (m_nAddMonsterCount < m_packMonster.Count)
        {
            m_packMonster[m_nAddMonsterCount].SetActive(true);

            m_packMonster[m_nAddMonsterCount].GetComponent<IMover>().ContinueMove();
        }
        // The index advances even when no monster was activated, so the cursor stays in step with
        // the schedule.
        m_nAddMonsterCount++;

        SetNextData();
    }

    /// <summary>
    /// Walks copies, then units, then waves. For a wave with units [A×2, B×1], the calls go A#1
    /// then fTime, A#2 then fRegenTime, B#1, then the next wave.
    /// </summary>
    private void SetNextData()
    {
        m_curUnitNum2++;

        // Assumes each wave has at least one unit, since UnitList is indexed directly.
        if (m_curPackList.WaveList[m_curWaveNum].UnitList[m_curUnitNum1].iCount <= m_curUnitNum2)
        {
            m_curUnitNum2 = 0;
            m_curUnitNum1++;

            if (m_curPackList.WaveList[m_curWaveNum].UnitList.Count <= m_curUnitNum1)
            {
                m_curUnitNum1 = 0;
                m_curWaveNum++;

                // After the last wave, the cursor returns to zero and polling for survivors starts
                // two seconds later, repeating every two seconds.
                if (m_curPackList.WaveList.Count <= m_curWaveNum)
                {
                    m_curWaveNum = 0;
                    InvokeRepeating("CalcMonsterLiveCount", 2, 2);
                }
                else
                {
                    WaveOrder();
                }
            }
            else
            {
                WaveOrder();
            }
        }
        else
        {
            WaveOrder();
        }
    }

    private bool CheckBossWave()
    {
        return m_curPackList.WaveList[m_curWaveNum].bBoss;
    }

    /// <summary>
    /// Returns 0 for an index outside the list. Example: next wave interval 5, fTime 2, fRegenTime
    /// 1, units [A×3, B×2] gives 5 + 2×1 + 1×2 + 1×1 = 10.
    /// </summary>
    private float GetNextWaveRemainTime(int curWave)
    {
        if (curWave < 0)
            return 0f;

        if (m_curPackList.WaveList.Count <= curWave)
            return 0f;

        float remainTime = 0f;
        
        stWave wave = m_curPackList.WaveList[curWave];

        // 다음 소환 대기시간,
        if (m_curPackList.WaveList.Count > curWave + 1)
            remainTime += m_curPackList.WaveList[curWave + 1].fWaveInterval;


        // The last wave adds no next interval, only its own unit and copy terms.
        remainTime += wave.fTime * ( wave.UnitList.Count - 1); // 현재 보스출현 시간

        foreach (stUnit unit in wave.UnitList)
        {
            remainTime += wave.fRegenTime * ( unit.iCount - 1 ); // 현재 몹 소환시간
        }

        return remainTime;
    }

    // 몬스터철장 미리 생성
    #region PreLoadMonsterPackModel
    IEnumerator PreLoadMonsterPackModel()
    {
        // Restarting at zero ties spawn index 0 to the first monster created below.
        m_nAddMonsterCount = 0;
        // Each loaded monster gets a lineup depth 0.01 lower than the one before: -0.1, -0.11,
        // -0.12, and so on.
        float fLineUpZ = -0.1f;

        // Every monster is created at level 10 with the stored HP, attack and defense levels.
        int nMonsterLevel = 10;

        int nHpLv = m_HpLv;
        int nAttackLv = m_AttackLv;
        int nDefenseLv = m_DefenseLv;
        

        int iTotalMonster = 0;

        for (int i = 0; i < m_curPackList.WaveList.Count; ++i)
        {
            foreach (stUnit unit in m_curPackList.WaveList[i].UnitList)
            {
                for (int j = 0; j < unit.iCount; ++j)
                {
                    GameObject monster = ObjectMng.GetInstance().AddMonster(unit.iMosterID, nMonsterLevel, nHpLv, nAttackLv, nDefenseLv);
                    
                    // A failed AddMonster is neither stored nor counted, so the list can end up
                    // shorter than the schedule.
                    if (monster)
                    {
                        monster.GetComponent<IMover>().SetLineUpZ(fLineUpZ);
                        monster.SetActive(false);
                        m_packMonster.Add(monster);
                        iTotalMonster++;
                        fLineUpZ += -0.01f;

                        UIMng.SELF.VentureLoadingUI.AddCount();
                    }
                    
                    // Yields after each attempt, spreading monster creation over frames.
                    yield return null;
                }
            }
        }

        // Drop cards go to distinct random monsters: each pick removes that monster's index from
        // the pool.
        List<int> DropIndex = new List<int>();

        for (int i = 0; i < iTotalMonster; ++i)
        {
            DropIndex.Add(i);
        }


        // The card count is capped at the monster count; with 5 monsters and a maximum of 8, each
        // monster gets one card.
        int nMaxDropCard = DropMng.GetInstance().GetDropMaxCount();

        if (nMaxDropCard > iTotalMonster)
            nMaxDropCard = iTotalMonster;

        for (int i = 0; i < nMaxDropCard; ++i)
        {
            int nRandomIndex = MersenTwister.RandomRange(0, DropIndex.Count);
            
            DropMng.Generate.CardData data = DropMng.GetInstance().PopDropCard();
            m_packMonster[DropIndex[nRandomIndex]].GetComponent< IMover>().SetDropCard(data);
            DropIndex.RemoveAt(nRandomIndex);
        }
    }
    #endregion

    // 몬스터철장 리스트 불러오기
    #region FindPackList
    private void FindPackList(int id, int race, int mode)
    {
        // The first pack matching id and race wins, and its WaveList is switched to the requested
        // mode on that shared object.
        foreach (stPackList pack in m_PackList)
        {
            if (pack.iPackID == id && pack.iRace == race)
            {
                pack.SetPackList(mode);
                m_curPackList = pack;
                return;
            }
        }
        Util.CustomLog("Not Found Pack");
    }

    /// <summary>
    /// Unlike FindPackList, this neither changes the mode nor the current pack; parsing uses it to
    /// merge rows.
    /// </summary>
    private stPackList FindBeforePackList(int id, int race)
    {
        foreach (stPackList pack in m_PackList)
        {
            if (pack.iPackID == id && pack.iRace == race)
            {
                return pack;
            }

        }
        return null;
    }
    #endregion

    #region ReleaseMonsterPack
    /// <summary>
    /// Destroys every preloaded monster and resets the activation index, ready for a new pack.
    /// </summary>
    public void ReleaseMonsterPackModel()
    {
        for (int i = 0; i < m_packMonster.Count; ++i)
        {
            Destroy(m_packMonster[i].gameObject);
            m_packMonster[i] = null;
        }
        m_packMonster.Clear();
        m_nAddMonsterCount = 0;
    }

    #endregion

    /// <summary>
    /// Sums iCount over all waves of the current mode. Waves [A×3, B×2] and [C×1] give 6, which can
    /// exceed the preloaded count if creation failed.
    /// </summary>
    public int GetMonsterTotalCount()
    {
        int count = 0;

        for (int i = 0; i < m_curPackList.WaveList.Count; i++)
        {
            foreach(stUnit unit in m_curPackList.WaveList[i].UnitList)
            {
                for (int j = 0; j < unit.iCount; j++)
                    count++;
            }
        }

        return count;
    }

    public bool IsActiveEnable(int id)
    {
        foreach (stPackList pack in m_PackList)
        {
            // Only the first pack with this id is checked, whatever its race. Cost must be
            // strictly below Mobility, so cost 10 with Mobility 10 returns false.
            if (pack.iPackID == id )
                return pack.iCost < PlayerData.CURRENTPLAYER.Mobility;
        }
        return false;
    }

    /// <summary>
    /// Returns the pack without selecting it or changing its mode.
    /// </summary>
    public stPackList GetVenturePack(int id, int race)
    {
        foreach (stPackList pack in m_PackList)
        {
            if (pack.iPackID == id && pack.iRace == race)
            {
                return pack;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps the _ht2 value of a new GEAREXP built from floor, handle and experience.
    /// </summary>
    public void AddGearExp(int nFloor, int nHandle, int nExp)
	{
        GEAREXP ge = new GEAREXP(nFloor, nHandle, nExp);
        m_gearExp.Add(ge._ht2);
	}
}
