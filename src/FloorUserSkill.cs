/*
 * Runs a skill button for the hero stored by SetSkillImage. Holding the button longer than half a
 * second opens the skill info panel. A tap either selects that hero for deployment or, when no
 * hero is set, offers to summon one. SetSkillImage must run first: it stores the hero and skill
 * data that the long press and selection read. Clear resets only the visuals.
 */
using UnityEngine;

public class FloorUserSkill : MonoBehaviour
{
    SkillTable.SkillDB m_skillDB;
    GameObject m_go;
	
	//long pressed
	bool bPress = false;
	/// <summary>
	/// Real time, so the hold is still measured when the game's time scale is changed.
	/// </summary>
	float fStartPressTime;

	void OnPressSkillInfo()
    {
        // Without a hero there is nothing to describe, so any press in progress is cancelled.
        if (m_go == null)
        {
            bPress = false;
            return;
        }

		// 普通状态，按下去时
		if (!bPress)
			fStartPressTime = Time.realtimeSinceStartup;

        // Repeated press messages keep the first start time, so the half-second count does not
        // restart.
        bPress = true;
    }

	void OnReleaseSkillInfo()
    {
        bPress = false;
    }
	
	void Update()
	{
		if (bPress && Time.realtimeSinceStartup - fStartPressTime > 0.5f)
        {
            // While the floor menu or object arranging is active, bPress stays true. The panel
            // then opens as soon as they close, if the button is still held.
            if (FloorMenu.GetInstance() != null && FloorMenu.GetInstance().IsFloorMenuOn())
            {
                return;
            }

            if (ObjectArrangeControl.GetInstance() != null && ObjectArrangeControl.GetInstance().IsObjectArrangeing())
            {
                return;
            }

            // Cleared before showing the panel, so one hold opens the panel only once.
            bPress = false;
            UIMng.SELF.ShowUserSkillInfo(m_skillDB.m_strIcon, m_skillDB.m_iID, m_go.GetComponent<CHero>().GetUserSkillLevel(), m_go.GetComponent<CHero>().GetHeroData().m_HeroXML.iSkillMaxLv);
		}
	}

	void Awake()
	{
		transform.FindChild("Range").gameObject.SetActive(false);
		transform.FindChild ("LevelImage").gameObject.SetActive(false); 
	}

	void SummonHero()
    {
        // Ignored while the floor menu is open.
        if (FloorMenu.GetInstance().IsFloorMenuOn())
        {
            return;
        }

		if(PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetHeroSkillOpenLevel())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6002));
			return;
		}

		if (HeroMng.GetInstance().GetIdleUserSkillHeroList().Count > 0)
		{
			// The floor menu and the empty hero deploy open on the floor numbered
			// BASE_FLOOR_COUNT.
			Floor firstFloor = Floor.GetFloorByStair( Floor.BASE_FLOOR_COUNT );
			FloorMenu.GetInstance().SetFloorMenu(firstFloor);
			UIMng.SELF.ShowHeroDeploy(firstFloor, null);
		}
		else
		{
			GameObject	_buyObject = UIMng.SELF.UserSkillMsgBoxObject;
			_buyObject.SetActive(true);
			// The shared message box's two buttons are pointed at this object, so their messages
			// come here.
			_buyObject.transform.FindChild("Panel").FindChild("Button_HeroList").GetComponent<UIButtonMessage>().target = gameObject;
			_buyObject.transform.FindChild("Panel").FindChild("Button_Back").GetComponent<UIButtonMessage>().target = gameObject;

			_buyObject.transform.FindChild("Panel").FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1888);
			_buyObject.transform.FindChild("Panel").FindChild("Button_HeroList").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24006);
			_buyObject.transform.FindChild("Panel").FindChild("Button_Back").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1890);
		}
	}

	void OnSummonClose()
	{
		UIMng.SELF.UserSkillMsgBoxObject.SetActive(false);
	}

	void OnSummon()
	{
		UIMng.SELF.UserSkillMsgBoxObject.SetActive(false);
		// Closes the box, then jumps to the hero shop.
		UIMng.SELF.Jump(UIMng.WhatCanDo.HeroShop);
	}

	void Start()
	{
		if (SceneMng.ScrollCamera != null)
			GetComponent<UIDragCamera>().draggableCamera = SceneMng.ScrollCamera.GetComponent<UIDraggableCamera>();

		transform.FindChild("Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2100);
	}
	void SelectHero()
    {
        if (UIMng.SELF.IsShowSkillInfo())
        {
            return;
        }

		if(m_go)
		{
            TouchMng.GetInstance().SetHeroPickObject(m_go);
            // The hero deploy panel opens on the same floor that SummonHero uses.
            UIMng.SELF.ShowHeroDeploy(Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT), m_go.GetComponent<CHero>().GetHeroData());
		}
	}

	public GameObject GetMasterGO()
	{
		return m_go;
	}

	public void SetSkillImage (GameObject go, int nUserSkillID)
	{
		// m_skillDB is stored before the background check. If that check returns early, m_go keeps
		// its previous value.
		m_skillDB = SkillTable.GetInstance().GetData(nUserSkillID);

		UISlicedSprite mySprite = transform.FindChild("Background").GetComponent<UISlicedSprite>();
		if(mySprite == null)
			return;

		ReferSkill.ReferSkillDB _referData = ReferSkill.GetInstance().GetData(m_skillDB.m_iReferID1);
		if(_referData != null)
		{
			transform.FindChild ("Notice").gameObject.SetActive(false);
			transform.FindChild("Range").gameObject.SetActive(true);
			// Targets other than all heroes, floor 1 and floor 3 leave Range visible with whatever
			// text it already had.
			if(_referData.m_iTarget == REFERSKILL.TARGET.ALL_HEROS)
				transform.FindChild("Range").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2101);
			else if(_referData.m_iTarget == REFERSKILL.TARGET.FLOOR1_E || _referData.m_iTarget == REFERSKILL.TARGET.FLOOR1_H)
				transform.FindChild("Range").GetComponent<UILabel>().text = "1f";
			else if(_referData.m_iTarget == REFERSKILL.TARGET.FLOOR3_E || _referData.m_iTarget == REFERSKILL.TARGET.FLOOR3_H)
				transform.FindChild("Range").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2099);
		}

		transform.FindChild ("LevelImage").gameObject.SetActive(true); 
		transform.FindChild ("LevelImage").GetComponent<UISprite>().spriteName = StringMng.GetInstance().SumString("skill", go.GetComponent<CHero>().GetUserSkillLevel());

		// The hero is stored last, so the long press and SelectHero only use it once the images
		// are set.
		m_go = go;
		mySprite.spriteName = m_skillDB.m_strIcon;
	}

	public void Clear()
	{
		// Restores the default visuals only; m_go and m_skillDB stay set, so a long press still
		// works after Clear.
		transform.FindChild ("Notice").gameObject.SetActive(true);
		transform.FindChild("Range").gameObject.SetActive(false);
		transform.FindChild ("LevelImage").gameObject.SetActive(false); 
	}
}
