/*
 * Fills one incoming friend-request row and sends the player's answer. Awake caches the labels and
 * finds the HeroCard under the Hero child. If there is none, it builds one with Hero/NewHeroCard's
 * HeroCardMaker, then turns the card's collider off. SetPrefabData sets the captions, level, name,
 * hero and login text and renames the GameObject to prefabName. OnAgree and OnReject parse that
 * name as the request key for FriendRequest.AgreeFriend, passing true or false.
 */
using UnityEngine;

public class FriendRequestData : MonoBehaviour
{
    private UILabel Label_Agree;
    private UILabel Label_Kick;

    private UILabel Label_Level;
    private UILabel Label_Name;
    private UILabel Label_LoginTime;

    private UILabel Label_AtkPower;

    private HeroCard m_HeroCard;
    private GameObject m_NoHero;

    void Awake()
    {
        Label_Agree = transform.FindChild("Button_Agree").FindChild("Label").GetComponent<UILabel>();
        Label_Kick = transform.FindChild("Button_Kick").FindChild("Label").GetComponent<UILabel>();

        Label_Level = transform.FindChild("Label_Level").GetComponent<UILabel>();
        Label_Name = transform.FindChild("Label_Name").GetComponent<UILabel>();
        Label_AtkPower = transform.FindChild("Label_AtkPower").GetComponent<UILabel>();
        Label_LoginTime = transform.FindChild("Label_LoginTime").GetComponent<UILabel>();
        m_NoHero = transform.FindChild("Sprite_NoHero").gameObject;
        if (!transform.FindChild("Hero").gameObject.GetComponentInChildren<HeroCard>())
        {            
            m_HeroCard = transform.FindChild("Hero").FindChild("NewHeroCard").GetComponent<HeroCardMaker>().addUI(null).GetComponent<HeroCard>();
        }
        else
        {
            m_HeroCard = transform.FindChild("Hero").gameObject.GetComponentInChildren<HeroCard>();
        }
        m_HeroCard.transform.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// A null table draws a new HeroData(true) instead and leaves the no-hero sprite as it was. An
    /// isLogin above zero picks the online text, otherwise _logout is formatted into the offline
    /// text. prefabName must parse as an int for the answer buttons.
    /// </summary>
    public void SetPrefabData(string prefabName, string labelLevel, string labelName, HeroData table,string _logout, int isLogin)
    {
        this.name = prefabName;
        Label_Agree.text = StringMng.GetInstance().Get(1298);
        Label_Kick.text = StringMng.GetInstance().Get(1299);
        Label_Level.text = labelLevel;
        Label_Name.text = labelName;

        if (table != null)
        {
            m_NoHero.SetActive(false);
            m_HeroCard.gameObject.SetActive(true);
            Label_AtkPower.text = table.GetHeroAtkPower().ToString();
            m_HeroCard.SetCardData(table,CARD_TYPE.FRIEND);
        }
        else
        {
            HeroData _blankHeroData = new HeroData(true);
            m_HeroCard.SetCardData(_blankHeroData, CARD_TYPE.FRIEND);
            Label_AtkPower.text = _blankHeroData.GetHeroAtkPower().ToString();
        }
        // The collider is turned off again after SetCardData, so each fill ends with it off.
        m_HeroCard.transform.GetComponent<BoxCollider>().enabled = false;
        if (isLogin > 0)
            Label_LoginTime.text = StringMng.GetInstance().Get(2114);
        else
            Label_LoginTime.text = StringMng.GetInstance().Get(2014, new string[] { _logout });
        // Here the login label is greyed in both cases, whereas the search row greys it only for
        // offline players.
        Label_LoginTime.color = UIMng.DISABLE_COLOR;
    }

    // The row's accept and decline buttons answer the request of the row's key (its name).
    void OnAgree()
    {
        UIMng.SELF.GetFriendScript().GetRequestObj().GetComponent<FriendRequest>().AgreeFriend(int.Parse(name), true);
    }

    void OnReject()
    {
        UIMng.SELF.GetFriendScript().GetRequestObj().GetComponent<FriendRequest>().AgreeFriend(int.Parse(name), false);
    }
}
