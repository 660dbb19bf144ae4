using UnityEngine;

/// <summary>
/// Small menu that TouchMng puts over a hero picked on a floor: hero info, level up, taking the
/// hero off the floor, or going on to the next object under the tap. TouchMng owns and destroys
/// it (HideHeroMenu).
/// </summary>
public class HeroMenu : MonoBehaviour
{
	private HeroData m_HeroData;

	public void InitControl(GameObject heroObj)
	{
		m_HeroData = heroObj.GetComponent<CHero>().GetHeroData();

		// Stands over the hero; z stays the menu's own so it draws in front of the floor.
		Vector3 pos = transform.position;
		pos.x = heroObj.transform.position.x;
		pos.y = heroObj.transform.position.y;
		transform.position = pos;

		SetButton(transform.FindChild("Button_Info"), "OnInfo");
		SetButton(transform.FindChild("Button_Level"), "OnLevel");
		SetButton(transform.FindChild("Button_Pop"), "OnPop");
		SetButton(transform.FindChild("Button_Next"), "OnNext");

		transform.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1141);
		transform.FindChild("Button_Level").gameObject.SetActive(PlayerData.CURRENTPLAYER.IsHeroLvUpAble());
		// Only a hero standing on a floor can be taken off.
		transform.FindChild("Button_Pop").gameObject.SetActive(m_HeroData.iFloorNum != -1);
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	void OnInfo()
	{
		UIMng.SELF.ShowHeroDetail(m_HeroData);
	}

	void OnLevel()
	{
		HeroData hero = m_HeroData;
		TouchMng.GetInstance().Reset();
		UIMng.SELF.ShowHeroManage(PanelHeroManage.MANAGE_TAB.LEVEL, hero);
	}

	/// <summary>
	/// FloorMenu sends CS_HERO_FLOOR_POP; HeroProcessor takes the hero off when the reply comes.
	/// </summary>
	void OnPop()
	{
		int handle = m_HeroData.iHandle;
		TouchMng.GetInstance().Reset();
		FloorMenu.GetInstance().SendHeroPop(handle);
	}

	void OnNext()
	{
		TouchMng.GetInstance().NextStep();
	}
}
