/*
 * Fills a panel for one summoned hero, found by handle in HeroMng, with its card, name and hero
 * skill; InitControl points the close button at this object, whose OnClose hides the panel.
 */
using UnityEngine;

/// <summary>
/// Info panel for one hero from the summon screen: its card, name and skill.
/// </summary>
public class HeroGachaInfo : MonoBehaviour
{
	public void InitControl()
	{
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
	}

	public void SetHeroInfo(int handle)
	{
		HeroData hero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
		// An unknown handle returns early and leaves the panel showing whatever it held before.
		if (hero == null)
			return;
		GetComponent<HeroCardMaker>().showCard(hero);
		transform.FindChild("Label_Name").GetComponent<UILabel>().text = hero.m_HeroXML.strHeroName;
		transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(hero.iSkillID);
		transform.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillDesc(hero.iSkillID, hero.iSkillLv);
	}

	private void OnClose()
	{
		UIMng.SELF.HideHeroGachaInfo();
	}
}
