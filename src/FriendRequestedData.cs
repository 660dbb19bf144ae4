/*
 * Fills one row for a friend request this player has sent. Awake caches the cancel caption, the
 * labels and the HeroCard already under Hero/NewHeroCard. SetPrefabData names the row with the key
 * that OnCancle parses for FriendSearch.CancleReqFriend.
 */
using UnityEngine;
using TooEncryption;

public class FriendRequestedData : MonoBehaviour
{
    private UILabel Button_Cancle;

    private UILabel Label_Level;
    private UILabel Label_Name;

    private HeroCard m_HeroCard;

    void Awake()
    {
        Button_Cancle = transform.FindChild("Button_Cancle").FindChild("Label").GetComponent<UILabel>();

        Label_Level = transform.FindChild("Label_Level").GetComponent<UILabel>();
        Label_Name = transform.FindChild("Label_Name").GetComponent<UILabel>();

        m_HeroCard = transform.FindChild("Hero").FindChild("NewHeroCard").GetComponent<HeroCard>();
    }

    /// <summary>
    /// labelName comes before labelLevel here, the reverse of the friend-list row, and table is
    /// passed to SetCardData as given.
    /// </summary>
    public void SetPrefabData(string prefabName, string labelName, string labelLevel, HeroData table)
    {
        this.name = prefabName;
        Button_Cancle.text = StringMng.GetInstance().Get(1122);
        Label_Level.text = labelLevel;
        Label_Name.text = labelName;

        m_HeroCard.SetCardData(table,CARD_TYPE.FRIEND);
    }

    // The row's cancel button takes back the request to the row's player (the row is named after its key).
    void OnCancle()
    {
        UIMng.SELF.GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().CancleReqFriend(int.Parse(name));
    }
}
