/*
 * Fills one search-result row and sends a friend request from it. Awake caches the labels, the
 * request button's Transform and a HeroCard, which it builds with the Hero child's own
 * HeroCardMaker when none exists. It also disables the card's collider. SetPrefabData writes the
 * texts, shows the hero or a new HeroData(true), and renames the GameObject to prefabName.
 * OnRequestFriend parses that name as the key for FriendSearch.RequestFriend.
 */
using UnityEngine;
using TooEncryption;

public class FriendSearchData : MonoBehaviour
{
    private UILabel Label_Request;

    private UILabel Label_Level;
    private UILabel Label_Name;
    private UILabel Label_AtkPower;
    private UILabel Label_LoginTime;

    private Transform Button_Request;

    private HeroCard m_HeroCard;
    private GameObject m_NoHero;

    void Awake()
    {
        Button_Request =  transform.FindChild("Button_Request");
        Label_Request = transform.FindChild("Button_Request").FindChild("Label").GetComponent<UILabel>();

        Label_Level = transform.FindChild("Label_Level").GetComponent<UILabel>();
        Label_Name = transform.FindChild("Label_Name").GetComponent<UILabel>();
        Label_AtkPower = transform.FindChild("Label_AtkPower").GetComponent<UILabel>();
        Label_LoginTime = transform.FindChild("Label_LoginTime").GetComponent<UILabel>();

        m_NoHero = transform.FindChild("Sprite_NoHero").gameObject;
        if (!transform.FindChild("Hero").gameObject.GetComponentInChildren<HeroCard>())
        {
            m_HeroCard = transform.FindChild("Hero").GetComponent<HeroCardMaker>().addUI(null).GetComponent<HeroCard>();
        }
        else
        {
            m_HeroCard = transform.FindChild("Hero").gameObject.GetComponentInChildren<HeroCard>();
        }
        m_HeroCard.transform.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// labelName comes before labelLevel, as in the sent-request row, and prefabName must parse as
    /// an int.
    /// </summary>
    public void SetPrefabData(string prefabName, string labelName, string labelLevel, HeroData table, string _logout,int isLogin)
    {
        this.name = prefabName;
        Label_Request.text = StringMng.GetInstance().Get(1286);
        Label_Level.text = labelLevel;
        Label_Name.text = labelName;

        if (table != null)
        {
            m_HeroCard.gameObject.SetActive(true);
            m_NoHero.SetActive(false);
            Label_AtkPower.text = table.GetHeroAtkPower().ToString();
            m_HeroCard.SetCardData(table, CARD_TYPE.FRIEND);
        }
        else
        {
            // The card is shown in both branches, but the no-hero sprite is hidden only when a
            // hero is given.
            m_HeroCard.gameObject.SetActive(true);
            HeroData _blankHeroData = new HeroData(true);
            m_HeroCard.SetCardData(_blankHeroData, CARD_TYPE.FRIEND);
            Label_AtkPower.text = _blankHeroData.GetHeroAtkPower().ToString();
        }
        m_HeroCard.transform.GetComponent<BoxCollider>().enabled = false;

        // Only the offline branch changes the label colour; the online branch leaves the label's
        // colour as it is.
        if (isLogin > 0)
            Label_LoginTime.text = StringMng.GetInstance().Get(2114);
        else 
        {
            Label_LoginTime.text = StringMng.GetInstance().Get(2014, new string[] { _logout });
            Label_LoginTime.color = UIMng.DISABLE_COLOR;
        }
        
        // Only the x scale is checked, and when it differs from 1 the whole scale is set to (1, 1,
        // 1).
        if (Button_Request.localScale.x != 1f)
            Button_Request.localScale = new Vector3(1f, 1f, 1f);
        
    }

    // The row's request button asks the row's player (the row is named after its key).
    void OnRequestFriend()
    {
        UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().RequestFriend(int.Parse(name));
    }
}
