/*
 * Fills one venture list entry from a SuperVentureInfo and sets how it looks for that day.
 * InitControl sets the name, reward text and card sprite. If the entry is for today, it shows the
 * remaining attempts and the challenge button. Otherwise it greys the card out and shows the
 * next-day marker. InitControl stores the info that OnChallenge later hands to
 * UIMng.SELF.ShowSuperVentureInfo, so it must run first.
 */
using UnityEngine;

public class SuperVentureItem : MonoBehaviour
{
    Transform m_Info;
    Transform m_CoolDown;
    Transform m_Card;
    Transform m_ButtonChallenge;

    SuperVenturePack.SuperVentureInfo m_SuperInfo;

    public void InitControl( SuperVenturePack.SuperVentureInfo info, bool isToday )
    {
        m_SuperInfo = info;

        m_Info = transform.FindChild("Info");
        m_CoolDown = m_Info.FindChild("CoolDown");
        m_Card = transform.FindChild("Card");
        m_ButtonChallenge = transform.FindChild("Challenge");

        // The name comes from the first data entry the loader returns for this id and race pair.
        m_Info.FindChild("Name").GetComponent<UILabel>().text = SuperVentureLoader.GetInstance().GetSuperVenture(info.id, info.race).data[0].iName_CH;
        m_Info.FindChild("Reward").GetComponent<UILabel>().text = SuperVenturePack.GetSuperVentureRewardDescription(info.id, info.race);
        // The sprite table is indexed by id minus one, so id 1 reads index 0, and id must be at
        // least 1 and within the table.
        m_Card.FindChild("Image").GetComponent<UISprite>().spriteName = UiString.SuperVentureName[info.id - 1];

        if (isToday)
        {
            // With zero or negative attempts left, the button is hidden and the label shows string
            // 15001 instead of a count.
            if (info.restTimes <= 0)
            {
                m_ButtonChallenge.gameObject.SetActive(false);
                m_Info.FindChild("RestTimes").GetComponent<UILabel>().text = StringMng.GetInstance().Get(15001);
            }
            else
            {
                // With attempts left, any positive cooldown hides the button, and only a zero
                // cooldown shows it.
                if (info.cd.Ticks > 0)
                {
                    m_ButtonChallenge.gameObject.SetActive(false);
                }
                else
                {
                    m_ButtonChallenge.gameObject.SetActive(true);
                }
                m_Info.FindChild("RestTimes").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5090, info.restTimes.ToString() );
            }

            transform.FindChild("OpenNextDay").gameObject.SetActive(false);
        }
        else
        {
            // For an entry that is not today's, the button and the attempts label are hidden, and
            // every card part and the background take UIMng.DISABLE_COLOR.
            m_ButtonChallenge.gameObject.SetActive(false);
            m_Info.FindChild("RestTimes").gameObject.SetActive(false);

	        m_Card.FindChild("a").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
	        m_Card.FindChild("b").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
	        m_Card.FindChild("c").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
	        m_Card.FindChild("d").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			m_Card.FindChild("Image").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;

            transform.FindChild("bg").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
            transform.FindChild("OpenNextDay").gameObject.SetActive(true); 
        }        
    }

    /// <summary>
    /// Uses the info stored by InitControl, so m_SuperInfo is null if InitControl has not run.
    /// </summary>
    void OnChallenge()
    {
        UIMng.SELF.ShowSuperVentureInfo(m_SuperInfo);
    }
}
