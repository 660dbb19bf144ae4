/*
 * Maps twelve server protocol names to handlers that parse keys from a Hashtable packet and hand
 * them to SocialMng or to the FriendSearch and FriendList components reached through UIMng's
 * friend script. Most handlers forward a single list or key; the make-friend handler also updates
 * the search list and picks a message from the REASON text.
 */
using System.Collections;
using UnityEngine;

public class FriendProcessor : GeneralProcessor
{
    protected override void InitEventMap()
    {
        base.InitEventMap();
    }

    protected override void InitProtocolMap()
    {
        m_ProtocolMap["SC_REMOVE_REQFRIEND"] = new ProtocolHandler(ON_SC_REMOVE_REQFRIEND);
        m_ProtocolMap["SC_REJECT_REQFRIEND"] = new ProtocolHandler(ON_SC_REJECT_REQFRIEND);
        m_ProtocolMap["SC_BPSENDFRIEND"] = new ProtocolHandler(ON_SC_BPSENDFRIEND);
        m_ProtocolMap["SC_LOOKFRIEND"] = new ProtocolHandler(ON_SC_LOOKFRIEND);
        m_ProtocolMap["SC_FRIENDHERO"] = new ProtocolHandler(ON_SC_FRIENDHERO);
        m_ProtocolMap["SC_MAKEFRIEND"] = new ProtocolHandler(ON_SC_MAKEFRIEND);
        m_ProtocolMap["SC_RANDOMFRIENDS"] = new ProtocolHandler(ON_SC_RANDOMFRIENDS);
        m_ProtocolMap["SC_REQ_FRIEND_LIST"] = new ProtocolHandler(ON_SC_REQ_FRIEND_LIST);
        m_ProtocolMap["SC_MAIL_FRIEND_LIST"] = new ProtocolHandler(ON_SC_MAIL_FRIEND_LIST);        
        m_ProtocolMap["SC_FRIEND_OK_NO"] = new ProtocolHandler(ON_SC_FRIEND_OK_NO);
        m_ProtocolMap["SC_ALL_FRIENDSLIST"] = new ProtocolHandler(ON_SC_ALL_FRIENDSLIST);
        
        m_ProtocolMap["SC_KICK_FRIEND"] = new ProtocolHandler(ON_SC_KICK_FRIEND);
    }

    #region Callback Handlers

    private void ON_SC_REMOVE_REQFRIEND(Hashtable GPakcet)
    {        
         UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().RemoveReqFriend(int.Parse(GPakcet["FKEY"].ToString()));
    }

    /// <summary>
    /// Same removal as SC_REMOVE_REQFRIEND, but skipped when GetFriendScript returns null, so this
    /// packet is handled with no friend UI present.
    /// </summary>
    private void ON_SC_REJECT_REQFRIEND(Hashtable GPakcet)
    {
        if(UIMng.SELF.GetFriendScript() != null)
        {
             UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().RemoveReqFriend(int.Parse(GPakcet["FKEY"].ToString()));
        }        
    }

    private void ON_SC_BPSENDFRIEND(Hashtable GPakcet)
    {
        // OPT equal to 1 skips recording MONTH and DAY for the friend; any other value records
        // them, and HelloEnd receives the key and OPT in both cases.
        int fKey = int.Parse(GPakcet["FKEY"].ToString());
        int Type = int.Parse(GPakcet["OPT"].ToString());
        if (Type != 1)  //한번만하기 
            SocialMng.GetInstance().ChangeDayTime(fKey, int.Parse(GPakcet["MONTH"].ToString()), int.Parse(GPakcet["DAY"].ToString()));
        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().HelloEnd(fKey, Type);
    }

    private void ON_SC_LOOKFRIEND(Hashtable GPakcet)
    {
        // The direct casts here and in the list handlers below throw InvalidCastException if the
        // value is not an ArrayList; a missing key passes null through.
        SocialMng.GetInstance().SetFindedFriend( (ArrayList)GPakcet["FRIENDS"]);
    }

    private void ON_SC_FRIENDHERO(Hashtable GPakcet)
    {
        // Six fields are parsed and passed in the order ID, LV, SKLV, Limit, SKILL, Grade; one
        // missing or non-numeric field throws before SocialMng is called.
        SocialMng.GetInstance().SetFriendHeroInfo(int.Parse(GPakcet["ID"].ToString()), int.Parse(GPakcet["LV"].ToString()), int.Parse(GPakcet["SKLV"].ToString()), int.Parse(GPakcet["Limit"].ToString()), int.Parse(GPakcet["SKILL"].ToString()), int.Parse(GPakcet["Grade"].ToString()));
    }

    private void ON_SC_MAKEFRIEND(Hashtable GPakcet)
    {
        // The search list and its refresh are touched only when the friend UI exists; the message
        // below is shown either way.
        if(UIMng.SELF.GetFriendScript() != null)
        {
            // 친구 검색에서 제거
             UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().RemoveList(int.Parse(GPakcet["FKEY"].ToString()),
            bool.Parse(GPakcet["BABLE"].ToString()), GPakcet["REASON"].ToString());

            // 만약 남은 거없이 갯수가 없으면 UI10번 쿼리가 없으므로 자동으로 다시 쿼리. 
            if (UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().SearchFriendCount() <= 0)
            {
                UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().OnRefresh();
            }
        }

        // REASON picks one of five strings by exact match; the friend's name is filled into the
        // already, Ralready and fOver messages, and any other REASON shows no box.
        string Reason = GPakcet["REASON"].ToString();
        string fName = GPakcet["FNAME"].ToString();

        if (Reason.CompareTo("already") == 0)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1364, fName));
        else if (Reason.CompareTo("Ralready") == 0)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1365, fName));
        else if (Reason.CompareTo("Over") == 0)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1362));
        else if (Reason.CompareTo("fOver") == 0)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1363, fName));
        else if (Reason.CompareTo("ten") == 0)
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1366));
    }

    private void ON_SC_RANDOMFRIENDS(Hashtable GPakcet)
    {
        // Reads the FRIEND key, while the search-result handler above reads FRIENDS; Hashtable
        // keys must match exactly.
        SocialMng.GetInstance().AddFindList((ArrayList)GPakcet["FRIEND"]);
    }

    private void ON_SC_REQ_FRIEND_LIST(Hashtable GPakcet)
    {
        SocialMng.GetInstance().SetMyReqList((ArrayList)GPakcet["FRIEND"]);
    }

    private void ON_SC_MAIL_FRIEND_LIST(Hashtable GPakcet)
    {
        SocialMng.GetInstance().SetRequestList((ArrayList)GPakcet["MAIL"]);
    }

    private void ON_SC_FRIEND_OK_NO(Hashtable GPakcet)
    {
        // bool.Parse accepts True or False in any letter case and throws FormatException on other
        // text.
        SocialMng.GetInstance().SetAgree(int.Parse(GPakcet["TOKEY"].ToString()), GPakcet["REASON"].ToString(), bool.Parse(GPakcet["BOK"].ToString()));
    }

    private void ON_SC_ALL_FRIENDSLIST(Hashtable GPakcet)
    {
        SocialMng.GetInstance().SetFriendList((ArrayList)GPakcet["FRIEND"]);
        
    }

    private void ON_SC_KICK_FRIEND(Hashtable GPakcet)
    {
        SocialMng.GetInstance().SetKickFriend(int.Parse(GPakcet["FKEY"].ToString()));
    }

    #endregion
}
