/*
 * Keeps the client-side friend data behind a social screen. It turns server result rows, which
 * arrive as ArrayLists of Hashtables, into FriendData records. It stores them in four dictionaries
 * keyed by friend key and pushes each update on to the friend UI through UIMng. Search results
 * wait in m_FindList and are handed out five at a time through m_ShowList by MakeShowList;
 * m_ShowList is also refilled directly by SetFindedFriend and SetMyReqList. Received requests stay
 * in m_RequestList until SetAgree resolves them. m_FriendList is re-sorted by m_SortKind whenever
 * it is reloaded or the sort kind changes, and GetInstance shares one scene instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SocialMng : MonoBehaviour
{
    /// <summary>
    /// Selects the key SortFriendList orders by after the login flag. m_SortKind starts at
    /// ATK_POWER because that is the enum's zero value.
    /// </summary>
    public enum FRIEND_SORT
    {
        ATK_POWER,
        LEVEL,
        NAME,
    }

    private static SocialMng instance;

    public const bool SORT_LEVEL = false;
    public const bool SORT_NAME = true;

    /// <summary>
    /// Display data for one friend's hero, filled by SetData and passed whole to the friend info
    /// and attack-support UI. SocialMng reuses a single instance, so each call overwrites the hero
    /// shown before.
    /// </summary>
    public class FriendHeroInfo
    {
        public string skillName;
        public string skillDesc;
        public string heroSprite;
        public HeroMng.HERO_TYPE type;
        public HeroMng.HERO_ROLE role;
        public int cost;
        public HeroMng.HERO_GRADE Grade;
        public int id;
        public int level;
        public int skillLv;
        public int limit;

        public string name = string.Empty;
        public HeroData hTable;


        public FriendHeroInfo()
        {

        }

        /// <summary>
        /// Resolves hero and skill details from the hero and skill tables. Hero id 0 stands for "no
        /// hero" and skips every table lookup.
        /// </summary>
        public void SetData(int _id, int _level, int _skillLv, int _limit, int _skillid, int _grade)
        {
            if (_id != 0)
            {
                hTable = HeroMng.GetInstance().GetGuessHero(_id, _level, _limit, _skillid, _skillLv);
            }
            else
            {
                hTable = null;
            }

            name = string.Empty;
            id = _id;
            level = _level;
            skillLv = _skillLv;
            limit = _limit;
            // With id 0 only name, id, level, skillLv and limit are reset. The skill, grade, type,
            // role, cost and sprite fields keep whatever the previous call on this reused object
            // stored.
            if (_id != 0)
            {
                skillName = SkillTable.GetInstance().GetSkillName(_skillid);
                skillDesc = SkillTable.GetInstance().GetSkillDesc(_skillid, _skillLv);

                name = hTable.m_HeroXML.strHeroName;

                // Grade is read from GetHeroXML(id), not from the hTable returned above.
                Grade = HeroMng.GetInstance().GetHeroXML(id).Hero_Grade;
                type = hTable.m_HeroXML.Hero_Type;
                role = hTable.m_HeroXML.Hero_Role;
                cost = hTable.m_HeroXML.iCost;
                heroSprite = hTable.m_HeroXML.strImageName;
            }

            
        }
    }

    /// <summary>
    /// One row of friend-related server data, used alike by the search, sent-request,
    /// received-request and friend lists. FriendKey is the dictionary key in all four.
    /// </summary>
    public class FriendData
    {
        public string Name;
        public int Level;
        public int HeroID;
        public int HeroHandle;
        public int FriendKey;
        /// <summary>
        /// Set only by SetRequestList, from the row's KEY column; other loaders leave it 0.
        /// </summary>
        public int MailKey;
        /// <summary>
        /// Only SetFriendList passes real MONTH and DAY values; every other loader passes 0 for
        /// both.
        /// </summary>
        public int Month;
        public int Day;

        public int iEnchant;            // 각성
        public string SkillDesc;        // 스킬 설명
        public int iSkillLv;            // 스킬 레벨
        public string SkillName;        // 스킬 이름

        public int iUserSkillID;
        public int iUserSkillLV;

        public int iAtkPower;           // 공격력

        public HeroData hTable;
        public int iHeroLevel;

        public string strLogoutTime;
        /// <summary>
        /// Primary sort key in all three sorts, with higher values placed first.
        /// </summary>
        public int isLogin;

        public FriendData(int _key, string _name, int _level, int _heroHandle, int _heroID, int _Month, int _Day,
                            int _Enchant, int _skillID, int _skillLV, int _hLevel, int _uSkillID, int _uSkillLv, string _Logout, int _login)
        {
            Name = _name;
            Level = _level;
            HeroID = _heroID;
            HeroHandle = _heroHandle;
            FriendKey = _key;
            Month = _Month;
            Day = _Day;
            iEnchant = _Enchant;
            iHeroLevel = _hLevel;
            // A skill id of 0 leaves SkillName and SkillDesc null and iSkillLv at 0.
            if (_skillID != 0)
            {
                iSkillLv = _skillLV;
                // 스킬 이름
                SkillName = SkillTable.GetInstance().GetSkillName(_skillID);
                // 스킬 설명
                SkillDesc = SkillTable.GetInstance().GetSkillDesc(_skillID, _skillLV);
            }
            iUserSkillID = _uSkillID;
            iUserSkillLV = _uSkillLv;
            strLogoutTime = _Logout;
            isLogin = _login;

            // Hero id 0 gives iAtkPower 0, so such a friend sorts after any friend with positive
            // power in the ATK_POWER order when both share a login state.
            if (_heroID != 0)
            {
                hTable = HeroMng.GetInstance().GetGuessHero(_heroID, _hLevel, _Enchant, _skillID, _skillLV, _uSkillID, _uSkillLv);
                iAtkPower = hTable.GetHeroAtkPower();
            }
            else
            {
                hTable = null;
                iAtkPower = 0;
            }
        }
    }

    /// <summary>
    /// Confirmed friends, rebuilt wholesale by SetFriendList and trimmed one at a time by
    /// SetKickFriend.
    /// </summary>
    private Dictionary<int, FriendData> m_FriendList = new Dictionary<int, FriendData>();

    /// <summary>
    /// Search results not yet handed out; MakeShowList moves them into m_ShowList in pages.
    /// </summary>
    private Dictionary<int, FriendData> m_FindList = new Dictionary<int, FriendData>();
    /// <summary>
    /// Page size for MakeShowList.
    /// </summary>
    private const int SHOW_MAX = 5;
    /// <summary>
    /// Shared by search paging, direct search results and the player's own request list; whichever
    /// method filled it last decides what GetShowList and GetShowListName see.
    /// </summary>
    private Dictionary<int, FriendData> m_ShowList = new Dictionary<int, FriendData>();

    private Dictionary<int, FriendData> m_RequestList = new Dictionary<int, FriendData>();

    private FriendHeroInfo m_FriendHeroInfo = new FriendHeroInfo();

    public static SocialMng GetInstance()
    {
        // UnityEngine.Object's bool conversion also treats a destroyed object as null, so a
        // destroyed instance is looked up again.
        if (instance == false)
        {
            instance = FindObjectOfType(typeof(SocialMng)) as SocialMng;

            if (instance == false)
            {
                // Only logs; the caller still receives null.
                Debug.LogError("There needs to be one active SocialMng script on a GameObject in your scene.");
            }
        }

        return instance;
    }

    /// <summary>
    /// Updates the month and day stored for an existing friend; an unknown key changes nothing and
    /// is only logged.
    /// </summary>
    public void ChangeDayTime(int key, int Month, int Day)
    {
        if (m_FriendList.ContainsKey(key)) 
        {
            m_FriendList[key].Month = Month;
            m_FriendList[key].Day = Day;
        }
        else
        {
            Debug.LogError("SocialMng.ChangeDayTime key not found. Key = " + key);
        }
    }

    /// <summary>
    /// Returns an empty string for an unknown key, after logging.
    /// </summary>
    public string GetFriendName(int key)
    {
        if (m_FriendList.ContainsKey(key))
        {
            return m_FriendList[key].Name;
        }
        else
        {
            Debug.LogError("SocialMng.ChangeDayTime key not found. Key = " + key);
        }

        return string.Empty;
    }

    public void DeleteFriendList(int key)
    {
        if (m_FriendList.ContainsKey(key))
        {
            m_FindList.Remove(key);
        }
    }

    /// <summary>
    /// Moves at most SHOW_MAX entries from m_FindList into a cleared m_ShowList. With 12 pending
    /// results, successive calls return 5, 5 and 2 entries, and then an empty dictionary.
    /// </summary>
    public Dictionary<int, FriendData> MakeShowList()
    {
        m_ShowList.Clear();

        int cnt = 0;
        foreach (KeyValuePair<int, FriendData> kvp in m_FindList)
        {
            m_ShowList.Add(kvp.Key, kvp.Value);
            cnt++;

            if (cnt == SHOW_MAX)
                break;
        }

        // Removal happens in a second loop because a Dictionary cannot be changed while it is
        // being enumerated.
        foreach (KeyValuePair<int, FriendData> kvp in m_ShowList)
        {
            m_FindList.Remove(kvp.Key);
        }

        // Returns the shared field itself, so the next call clears what the caller holds.
        return m_ShowList;
    }

    public void SetFindedFriend(System.Collections.ArrayList _array)
    {
        bool bFind = false;
        // An empty result leaves the current m_ShowList untouched, and the UI is told that nothing
        // was found.
        if (_array.Count != 0)
        {
            m_ShowList.Clear();
            bFind = true;
        }
   

        foreach (Hashtable Data in _array)
        {
            // Each row must carry every column read here, with integer text where int.Parse is
            // used. A missing column gives a null from the Hashtable indexer, and ToString then
            // throws.
            FriendData fdata = new FriendData(int.Parse(Data["FKEY"].ToString()) 
                            , Data["FNAME"].ToString()
                            , int.Parse(Data["LV"].ToString())
                            , int.Parse(Data["HHANDLE"].ToString())
                            , int.Parse(Data["HID"].ToString())
                            , 0
                            , 0
                            , int.Parse(Data["LIMIT"].ToString()) //각성 
                            , int.Parse(Data["SKID"].ToString())
                            , int.Parse(Data["SKLV"].ToString())
                            , int.Parse(Data["HLV"].ToString())
                            , int.Parse(Data["UID"].ToString())
                            , int.Parse(Data["ULV"].ToString())
                            , Data["LOGOUT"].ToString()
                            , int.Parse(Data["LF"].ToString())
                            );
            m_ShowList.Add(fdata.FriendKey, fdata);
        }

        UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().SetFindFriend(bFind);
    }

    public void RemoveFindedFriend(int key)
    {
        if (m_ShowList.ContainsKey(key))
        {
            m_ShowList.Remove(key);
        }

        DeleteFriendList(key);
    }

    /// <summary>
    /// SetData runs before the check, so m_FriendHeroInfo is overwritten even when the error is
    /// logged and no info is shown.
    /// </summary>
    public void SetFriendHeroInfo(int id, int lv, int sklv, int limit, int skill, int grade)
    {
        m_FriendHeroInfo.SetData(id, lv, sklv, limit, skill, grade);
        if (id == 0 || grade == 0)
        {
            Debug.LogError("SocialMng.SetFriendHeroInfo Error");
        }
        else
        {
            UIMng.SELF.GetFriendScript().ShowInfo(m_FriendHeroInfo);
        }
    }

    /// <summary>
    /// Fills the shared hero info for the attack-support UI and keeps a separate HeroData for
    /// GetFriendTable.
    /// </summary>
    public void SetAttackSupportHeroInfo(int id, int lv, int sklv, int limit, int skill, int grade)
    {
        m_FriendHeroInfo.SetData(id, lv, sklv, limit, skill, grade);
        // With id 0 the table is cleared and the UI is not notified.
        if ( id != 0)
        {
            m_friendTable = HeroMng.GetInstance().GetGuessHero(id, lv, limit);
            UIMng.SELF.AttackSupportHeroInfo(m_FriendHeroInfo);
        }
        else
        {
            m_friendTable = null;


        }
    }

    /// <summary>
    /// Replaces the whole pending search list. The UI list is reset and OnSearch runs only when at
    /// least one row arrived.
    /// </summary>
    public void AddFindList(System.Collections.ArrayList array)
    {
        m_FindList.Clear();
        foreach (Hashtable Data in array)
        {
            // A repeated FKEY keeps the first row and skips the rest.
            if (m_FindList.ContainsKey(int.Parse(Data["FKEY"].ToString())))
            {
                continue;
            }
            
            FriendData fdata = new FriendData(int.Parse(Data["FKEY"].ToString())
                            , Data["FNAME"].ToString()
                            , int.Parse(Data["LV"].ToString())
                            , int.Parse(Data["HHANDLE"].ToString())
                            , int.Parse(Data["HID"].ToString())
                            , 0
                            , 0
                            , int.Parse(Data["LIMIT"].ToString()) //각성 
                            , int.Parse(Data["SKID"].ToString())
                            , int.Parse(Data["SKLV"].ToString())
                            , int.Parse(Data["HLV"].ToString())
                            , int.Parse(Data["UID"].ToString())
                            , int.Parse(Data["ULV"].ToString())
                            , Data["LOGOUT"].ToString()
                            , int.Parse(Data["LF"].ToString())
                            );
            if (m_FindList.ContainsKey(fdata.FriendKey) == false)
            {
                m_FindList.Add(fdata.FriendKey, fdata);
            }
        }

        if (m_FindList.Count != 0)
        {
            // 친구찾기 리스트 초기화
            UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().ClearList();

            // 검색된 리스트 보여주기
            UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().OnSearch();
        }
    }


    /// <summary>
    /// Refills m_ShowList with the rows handed to the UI's OnMyRequest.
    /// </summary>
    public void SetMyReqList(System.Collections.ArrayList array)
    {
        m_ShowList.Clear();
        foreach (Hashtable Data in array)
        {
            FriendData tmp = new FriendData(int.Parse(Data["FKEY"].ToString())
                                , Data["FNAME"].ToString()
                                , int.Parse(Data["LV"].ToString())
                                , int.Parse(Data["HHANDLE"].ToString())
                                , int.Parse(Data["HID"].ToString())
                                , 0
                                , 0
                                , int.Parse(Data["LIMIT"].ToString())   //각성
                                , int.Parse(Data["SKID"].ToString())
                                , int.Parse(Data["SKLV"].ToString())
                                , int.Parse(Data["HLV"].ToString())
                                , int.Parse(Data["UID"].ToString())
                                , int.Parse(Data["ULV"].ToString())
                                , Data["LOGOUT"].ToString()
                                , int.Parse(Data["LF"].ToString())
                                );
            // A duplicate key is logged and dropped, so the first row for each key is kept.
            if (m_ShowList.ContainsKey(tmp.FriendKey))
            {
                Debug.LogError("SocialMng.SetMyReqList FKEY 중복 : " + tmp.FriendKey);
            }
            else
            {
                m_ShowList.Add(tmp.FriendKey, tmp);
            }

            
        }

        UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().OnMyRequest(m_ShowList);
    }

    /// <summary>
    /// Received requests use other column names: SKEY and SNAME for the sender, and USKID and USKLV
    /// for the user skill. FriendKey therefore holds the sender's key.
    /// </summary>
    public void SetRequestList(System.Collections.ArrayList array)
    {
        m_RequestList.Clear();
        foreach (Hashtable Data in array)
        {
            FriendData tmp = new FriendData(int.Parse(Data["SKEY"].ToString())
                                , Data["SNAME"].ToString()
                                , int.Parse(Data["LV"].ToString())
                                , int.Parse(Data["HHANDLE"].ToString())
                                , int.Parse(Data["HID"].ToString())
                                , 0
                                , 0
                                , int.Parse(Data["LIMIT"].ToString()) //각성 
                                , int.Parse(Data["SKID"].ToString())
                                , int.Parse(Data["SKLV"].ToString())
                                , int.Parse(Data["HLV"].ToString())
                                , int.Parse(Data["USKID"].ToString()) //유저스킬 
                                , int.Parse(Data["USKLV"].ToString())
                                , Data["LOGOUT"].ToString()
                                , int.Parse(Data["LF"].ToString())
                                );
            tmp.MailKey = int.Parse(Data["KEY"].ToString());
            if (m_RequestList.ContainsKey(tmp.FriendKey))
            {
                Debug.LogError("SocialMng.SetRequestList SKEY 중복 : " + tmp.FriendKey);
            }
            else
            {
                m_RequestList.Add(tmp.FriendKey, tmp);
            }
        }

        UIMng.SELF.GetFriendScript().GetRequestObj().GetComponent<FriendRequest>().SetRequestList(m_RequestList);
    }

    /// <summary>
    /// Reports the outcome of answering a received request. An unknown key is ignored entirely.
    /// </summary>
    public void SetAgree(int key, string reason, bool bSucc)
    {
        if (m_RequestList.ContainsKey(key))
        {
            if (bSucc)
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2130, new string[] { m_RequestList[key].Name }));
            }
            else if(reason.CompareTo("Over") == 0)
            {
            	MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1362));
            }
            else if(reason.CompareTo("fOver") == 0)
            {
            	MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1363, new string[] { m_RequestList[key].Name }));
            }
            else if(reason.CompareTo("DELETE") == 0)
            {
            	MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1666, new string[] { m_RequestList[key].Name }));
            }

            // The request is removed on success and on failure alike, before the UI entry is
            // updated.
            m_RequestList.Remove(key);
            
            UIMng.SELF.GetFriendScript().GetRequestObj().GetComponent<FriendRequest>().SetAgree(key, bSucc);

            // When the last request has been handled, the Friend new-marker is set to 0 and the
            // menu image is refreshed.
            if (m_RequestList.Count == 0)
            {
                NewMng.SELF.SetNew(NewMng.Type.Friend, 0);
                NewMng.SELF.SetMenuNewImage();
            }
        }
    }

    /// <summary>
    /// An unknown key is ignored. Otherwise the friend is dropped locally and the list UI removes
    /// that entry and recounts.
    /// </summary>
    public void SetKickFriend(int key)
    {
        if (m_FriendList.ContainsKey(key))
        {
            m_FriendList.Remove(key);
            
            UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetKick(key);
            UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetFriendCount();
        }
    }

    /// <summary>
    /// Rebuilds the friend list, then sorts it and refreshes the count; SortFriendList is what
    /// hands the new list to the UI.
    /// </summary>
    public void SetFriendList(System.Collections.ArrayList array)
    {
        m_FriendList.Clear();
        foreach (Hashtable Data in array)
        {
            FriendData tmp = new FriendData(int.Parse(Data["FKEY"].ToString())
                                , Data["FNAME"].ToString()
                                , int.Parse(Data["LV"].ToString())
                                , int.Parse(Data["HHANDLE"].ToString())
                                , int.Parse(Data["HID"].ToString())
                                , int.Parse(Data["MONTH"].ToString())
                                , int.Parse(Data["DAY"].ToString())
                                , int.Parse(Data["LIMIT"].ToString())       // 각성 
                                , int.Parse(Data["SKID"].ToString())        // 스킬 ID
                                , int.Parse(Data["SKLV"].ToString())        // 스킬 레벨
                                , int.Parse(Data["HLV"].ToString())
                                , int.Parse(Data["UID"].ToString())        
                                , int.Parse(Data["ULV"].ToString())        // 스킬 레벨
                                , Data["LOGOUT"].ToString()
                                , int.Parse(Data["LF"].ToString())
                                );
            // A duplicate FKEY is logged and dropped, keeping the first row.
            if (m_FriendList.ContainsKey(tmp.FriendKey))
            {
                Debug.LogError("SocialMng.SetFriendList FKEY 중복 : " + tmp.FriendKey);
            }
            else
            {
                m_FriendList.Add(tmp.FriendKey, tmp);
            }
        }

        SortFriendList();
        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetFriendCount();
    }

    public string GetShowListName(int key)
    {
        if (m_ShowList.ContainsKey(key))
        {
            return m_ShowList[key].Name;
        }

        Debug.LogError("SocialMng.GetShowListName Not Fount key : " + key);
        return string.Empty;
    }

    public bool IsFriend(int key)
    {
        return m_FriendList.ContainsKey(key);
    }



    /// <summary>
    /// Returns the live dictionary, not a copy, so callers see later reloads and can change its
    /// contents.
    /// </summary>
    public Dictionary<int, FriendData> GetFriendList()
    {
        return m_FriendList;
    }


    public Dictionary<int, FriendData> GetShowList()
    {
        return m_ShowList;
    }


    public Dictionary<int, FriendData> GetRequestList()
    {
        return m_RequestList;
    }

    public int GetFindListCount()
    {
        return m_FindList.Count;
    }

    /// <summary>
    /// Changing the kind immediately re-sorts and re-pushes the friend list.
    /// </summary>
    public void SetSortKind(FRIEND_SORT sortType)
    {
        m_SortKind = sortType;

        SortFriendList();
    }

    public FRIEND_SORT GetSortKind()
    {
        return m_SortKind;
    }

    /// <summary>
    /// Builds m_sortList with the sort matching m_SortKind and hands it to the friend list UI.
    /// </summary>
    private void SortFriendList()
    {
        if(m_SortKind == FRIEND_SORT.ATK_POWER)
        {
            SortPowerDescend();

        }
        else if (m_SortKind == FRIEND_SORT.NAME)
        {
            SortNameDescend();
        }
        else if (m_SortKind == FRIEND_SORT.LEVEL)
        {
            SortLevelDescend();
        }

        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetFriendList(m_sortList);        
    }
    /// <summary>
    /// A snapshot of m_FriendList taken at the last sort. Later changes to the dictionary do not
    /// show up here until the next sort.
    /// </summary>
    List<KeyValuePair<int, FriendData>> m_sortList;

    FRIEND_SORT m_SortKind;
    /// <summary>
    /// Set only by SetAttackSupportHeroInfo and returned by GetFriendTable.
    /// </summary>
    HeroData m_friendTable;

    /// <summary>
    /// Orders friends by isLogin, highest first, then by attack power, highest first. With A (login
    /// 1, power 500), B (login 1, power 800) and C (login 0, power 900), the result is B, A, C.
    /// </summary>
    public void SortPowerDescend()
    {
        // The pairs are copied into a List because a Dictionary has no order to sort. List.Sort is
        // unstable, so entries that compare equal may come out in any order.
        m_sortList = new List<KeyValuePair<int, FriendData>>(m_FriendList);
        m_sortList.Sort(
            delegate(KeyValuePair<int, FriendData> n1, KeyValuePair<int, FriendData> n2)
            {
                int r = n2.Value.isLogin.CompareTo(n1.Value.isLogin);
                if (r == 0)
                {
                    r = n2.Value.iAtkPower.CompareTo(n1.Value.iAtkPower);
                }

                return r;
            });

        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetFriendList(m_sortList);
    }
    /// <summary>
    /// Orders by isLogin, highest first, then by name in ascending string.CompareTo order, so "Ann"
    /// comes before "Bob" within the same login state.
    /// </summary>
    public void SortNameDescend()
    {
        m_sortList = new List<KeyValuePair<int, FriendData>>(m_FriendList);
        m_sortList.Sort(
            delegate(KeyValuePair<int, FriendData> n1, KeyValuePair<int, FriendData> n2)
            {
                int r = n2.Value.isLogin.CompareTo(n1.Value.isLogin);
                if (r == 0)
                {
                    r = n1.Value.Name.CompareTo(n2.Value.Name);
                }

                return r;
            });

        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetFriendList(m_sortList);
    }
    /// <summary>
    /// Orders by isLogin, highest first, then by player Level, highest first.
    /// </summary>
    public void SortLevelDescend()
    {
        m_sortList = new List<KeyValuePair<int, FriendData>>(m_FriendList);
        m_sortList.Sort(
            delegate(KeyValuePair<int, FriendData> n1, KeyValuePair<int, FriendData> n2)
            {
                int r = n2.Value.isLogin.CompareTo(n1.Value.isLogin);
                if (r == 0)
                {
                    r = n2.Value.Level.CompareTo(n1.Value.Level);
                }

                return r;
            });

        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().SetFriendList(m_sortList);
    }

    public HeroData GetFriendTable()
    {
        return m_friendTable;
    }
}
