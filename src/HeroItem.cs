using UnityEngine;

/// <summary>
/// One row of the hero list (PanelHeroInfo). It shows the hero's card, name, level and power;
/// tapping the card opens the hero detail. On the sell tab the row also carries a check that adds
/// the hero to PanelHeroInfo.m_SellList or takes it out.
/// </summary>
public class HeroItem : MonoBehaviour
{
	private HeroData m_HeroData;
	private PanelHeroInfo.HERO_TAB m_Tab;

	/// <summary>
	/// Rows are reused while the list scrolls, so everything is set again for the new hero.
	/// </summary>
	public void InitControl(HeroData hero, PanelHeroInfo.HERO_TAB tab)
	{
		m_HeroData = hero;
		m_Tab = tab;

		transform.FindChild("Card").GetComponent<HeroCardMaker>().showCard(null, hero, CARD_TYPE.HERO_ITEM);

		transform.FindChild("Label_Name").GetComponent<UILabel>().text = hero.m_HeroXML.strHeroName;
		transform.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv.", hero.iLV);
		transform.FindChild("Label_Power").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(hero.GetHeroAtkPower());

		// Heroes standing on a floor show which one.
		Transform floorLabel = transform.FindChild("Label_Floor");
		floorLabel.gameObject.SetActive(hero.iFloorNum != -1);
		if (hero.iFloorNum != -1)
			floorLabel.GetComponent<UILabel>().text = StringMng.GetInstance().SumString(hero.iFloorNum, "F");

		Transform sell = transform.FindChild("Button_Sell");
		sell.gameObject.SetActive(m_Tab == PanelHeroInfo.HERO_TAB.SELL);
		sell.GetComponent<UIButtonMessage>().target = gameObject;
		sell.GetComponent<UIButtonMessage>().functionName = "OnSellCheck";
		sell.FindChild("Check").gameObject.SetActive(PanelHeroInfo.m_SellList.ContainsKey(hero.iHandle));
	}

	/// <summary>
	/// The list is changed before SellLabelUpdate, which enables the sell button from its count.
	/// </summary>
	void OnSellCheck()
	{
		if (m_Tab != PanelHeroInfo.HERO_TAB.SELL || UIMng.SELF.PanelHeroInfoObject == null)
			return;

		bool bCheck = !PanelHeroInfo.m_SellList.ContainsKey(m_HeroData.iHandle);
		if (bCheck)
			PanelHeroInfo.m_SellList.Add(m_HeroData.iHandle, m_HeroData);
		else
			PanelHeroInfo.m_SellList.Remove(m_HeroData.iHandle);

		transform.FindChild("Button_Sell").FindChild("Check").gameObject.SetActive(bCheck);
		UIMng.SELF.PanelHeroInfoUI.SellLabelUpdate(m_HeroData.m_HeroXML.iSellPrice, bCheck);
	}
}
