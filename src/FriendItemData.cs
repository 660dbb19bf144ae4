/*
 * Fills one friend-list row and forwards its button clicks. Awake caches the labels, the hello
 * button and a HeroCard, and builds the card with the NewHeroCard child's HeroCardMaker when none
 * exists yet. It must run before SetPrefabData, which uses every cached field. SetPrefabData
 * writes the hero, level, name and login status and renames the GameObject to prefabName. OnHello
 * and OnSetting parse that name back as an int key, and OnDetail shows the HeroData kept from the
 * last non-null fill.
 */
using UnityEngine;
using TooEncryption;

public class FriendItemData : MonoBehaviour
{
    private UIButton Btn_Hello;

    private UILabel Label_AtkPower;
    private UILabel Label_LoginTime; 

    private UILabel Label_Hello;
    private UILabel Label_Setting;

    private UILabel Label_Level;
    private UILabel Label_Name;

    private HeroCard m_HeroCard;
    private GameObject m_NoHero;

    private HeroData m_HeroData;

    void Awake()
    {
        Btn_Hello = transform.FindChild("Button_Hello").GetComponent<UIButton>();
        Label_Hello = transform.FindChild("Button_Hello").FindChild("Label").GetComponent<UILabel>();
        Label_Setting = transform.FindChild("Button_Setting").FindChild("Label").GetComponent<UILabel>();

        Label_AtkPower = transform.FindChild("Label_AtkPower").GetComponent<UILabel>();
        Label_Level = transform.FindChild("Label_Level").GetComponent<UILabel>();
        Label_Name = transform.FindChild("Label_Name").GetComponent<UILabel>();
        Label_LoginTime = transform.FindChild("Label_LoginTime").GetComponent<UILabel>();

        // When no HeroCard is found the lookup returns null, which Unity's bool conversion treats
        // as false, so a card is built only when none is there yet.
        if (!transform.FindChild("NewHeroCard").gameObject.GetComponentInChildren<HeroCard>())
        {
            m_HeroCard = transform.FindChild("NewHeroCard").GetComponent<HeroCardMaker>().addUI(null).GetComponent<HeroCard>();
        }
        else
        {
            m_HeroCard = transform.FindChild("NewHeroCard").gameObject.GetComponentInChildren<HeroCard>();
        }

        m_NoHero = transform.FindChild("Sprite_NoHero").gameObject;

        // These captions are set once; every SetPrefabData call replaces the hello caption again.
        Label_Hello.text = StringMng.GetInstance().Get(1289);
        Label_Setting.text = StringMng.GetInstance().Get(1240);
    }

    /// <summary>
    /// prefabName must parse as an int, or the button handlers throw FormatException. An isLogin
    /// above zero picks the online text, and zero or less formats _logout into the offline text.
    /// </summary>
    public void SetPrefabData(string prefabName, bool helloEnable, string labelLevel, string labelName, HeroData table, string _logout, int isLogin)
    {
        if (table != null)
        {
            m_NoHero.SetActive(false);
            m_HeroCard.gameObject.SetActive(true);
            // Only a non-null table replaces m_HeroData, so after a null fill OnDetail uses the
            // earlier hero, or null on a fresh row.
            m_HeroData = table;
            Label_AtkPower.text = table.GetHeroAtkPower().ToString();
            m_HeroCard.SetCardData(table, CARD_TYPE.FRIEND);
            m_HeroCard.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            // With no hero, a new HeroData(true) is drawn and its attack power printed, and the
            // no-hero sprite and card visibility keep their current state.
            HeroData _blankHeroData = new HeroData(true);

            m_HeroCard.SetCardData(_blankHeroData, CARD_TYPE.FRIEND);
            Label_AtkPower.text = _blankHeroData.GetHeroAtkPower().ToString();
        }

        this.name = prefabName;
        if (helloEnable)
        {
            Label_Hello.text = StringMng.GetInstance().Get(16001);
            Btn_Hello.isEnabled = true;
        }
        else
        {
            Label_Hello.text = StringMng.GetInstance().Get(16002);
            Btn_Hello.isEnabled = false;
        }
        Label_Level.text = labelLevel;
        Label_Name.text = labelName;
        if (isLogin > 0)
            Label_LoginTime.text = StringMng.GetInstance().Get(2114);
        else
            Label_LoginTime.text = StringMng.GetInstance().Get(2014, new string[] { _logout });
    }

    void OnDetail() 
    {
        UIMng.SELF.ShowHeroDetail(m_HeroData,true);
    }

    // The row's greeting and settings buttons: the friend list answers for the row's friend (the row is named after its key).
    void OnHello()
    {
        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().OnHello(int.Parse(name));
    }

    void OnSetting()
    {
        UIMng.SELF.GetFriendScript().GetFriendObj().GetComponent<FriendList>().OnSetting(int.Parse(name));
    }
}
