/*
 * Drives the toolbar for one Floor: two hero slots, three gear slots, a power label, a selection
 * highlight, level-up badges and a hint shown while the floor has no hero and no gear. setFoor
 * must run before the update methods, which read m_floor without checking it. updateHeroButtons
 * and updateGearButtons rebuild the slot buttons from the floor, then refresh power, the hint and
 * the badges. Click handlers open the hero or gear deploy UI and move the highlight through
 * onButtonSelected. The selection callbacks map a picked object back to its button.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorToolBar : MonoBehaviour
{
    public GameObject m_FloorNameLabel;
    public GameObject m_FloorNameBg;
    public GameObject m_powerBar;
    public GameObject m_powerLabel;
    public GameObject m_selectedSprite;
    public GameObject m_hero1Btn;
    public GameObject m_hero2Btn;
    public GameObject m_gear1Btn;
    public GameObject m_gear2Btn;
    public GameObject m_gear3Btn;
    public GameObject m_noModeTips;

    private GameObject m_selectedBtn;
    private Floor m_floor;
    /// <summary>
    /// Gears sorted left to right by world x, so button 1 is the leftmost gear. It stays null until
    /// updateGearButtons first runs.
    /// </summary>
    private List<GameObject> m_gearList;
    private int m_iHeroCount;

	void Awake()
    {
        ShowFloorName(false);
	}

    private bool m_noHero = true;
    private bool m_noGear = true;
    /// <summary>
    /// Last power written to the label; -1 makes the first updatePower always write.
    /// </summary>
    private int m_power = -1;

    public void updatePower()
    {
        int power = m_floor ? m_floor.getFloorPower() : 0; 
        if(m_power != power)
        {
            m_powerLabel.GetComponent<UILabel>().text = power.ToString();
            m_power= power;
        }
    }

    public void ShowNoModeTip(bool show)
    {
        m_noModeTips.SetActive( show && m_noHero && m_noGear );
    }

    public void CheckFloorGearHeros()
    {
        m_noModeTips.SetActive( m_noHero && m_noGear );
    }

    public void updateHeroButtons()
    {
        // Cleared to false again by setHeroButton when any slot shows a hero, so it must be set to
        // true before those calls.
        m_noHero = true;

        m_iHeroCount = 0;
        // Null entries are empty summon slots and are not counted.
        List<CHero> heros = m_floor.GetSummonHero();
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i] != null)
            {
                m_iHeroCount++;
            }
        }

        setHeroButton(m_hero1Btn, m_iHeroCount > 0 ? getHeroObjByIndex(0) : null);
        setHeroButton(m_hero2Btn, m_iHeroCount > 1 ? getHeroObjByIndex(1) : null);

        updatePower();
        CheckFloorGearHeros();
        CheckLvUp();
    }
    
    public void updateGearButtons()
    {
        if (m_gearList == null)
        {
            m_gearList = new List<GameObject>();
        }
        m_gearList.Clear();

        GearInfo.CGearInfo floorGearInfo = m_floor.GetGearInfo();

        GameObject gear;
        bool inserted = false;
        // Insertion sort by x. For gears at x 5, 2 and 8, the list becomes 2, 5, 8. A gear whose x
        // equals an existing one goes after it, because the comparison is strict.
        for (int i = 0; i < floorGearInfo.gearList.Count; i++)
        {
            inserted = false;
            gear = floorGearInfo.gearList[i].m_Gear;
            for (int j = 0; j < m_gearList.Count; j++)
            {
                if (m_gearList[j].transform.position.x > gear.transform.position.x)
                {
                    inserted = true;
                    m_gearList.Insert(j, gear);
                    break;
                }
            }
            if (!inserted)
            {
                m_gearList.Add(gear);
            }
        }

        int gcount = m_gearList.Count;
        // Only the first three sorted gears get buttons; each slot is enabled only when a gear
        // exists for it.
        setGearButtonEnabled(m_gear1Btn, (gcount > 0), gcount > 0? m_gearList[0] : null);
        setGearButtonEnabled(m_gear2Btn, (gcount > 1), gcount > 1? m_gearList[1] : null);
        setGearButtonEnabled(m_gear3Btn, (gcount > 2), gcount > 2? m_gearList[2] : null);

        updatePower();
        m_noGear = (gcount==0);
        CheckFloorGearHeros();
        CheckLvUp();
    }

    public void setHeroButton(GameObject button, GameObject heroObj)
    {
        CHero hero = heroObj ? heroObj.GetComponent<CHero>() : null;

        UISprite bg = button.transform.FindChild("Background").GetComponent<UISprite>();
        // An empty slot shows the deploy_user background with its icon hidden.
        bg.spriteName = hero? "deploy_shape_02" : "deploy_user";

        UnityEngine.Transform transIcon = button.transform.FindChild("Icon");
        transIcon.gameObject.SetActive(hero != null);
        if (hero)
        {
            UISprite icon = transIcon.GetComponent<UISprite>();
            // The hero's role value indexes the role icon names in UiString.Hero_Floor_Role.
            icon.spriteName= UiString.Hero_Floor_Role[(int)hero.GetHeroData().m_HeroXML.Hero_Role];

            m_noHero = false;
        }
    }

    void setGearButtonEnabled(GameObject button, bool enabled, GameObject gearObj)
    {
        UISprite bg = button.transform.FindChild("Background").GetComponent<UISprite>();
        bg.spriteName = enabled? "deploy_shape_02" : "deploy_setting";

        button.transform.FindChild("Icon").gameObject.SetActive(enabled);
        if (enabled)
        {
            UISprite icon = button.transform.FindChild("Icon").GetComponent<UISprite>();
            IGear gear = gearObj.GetComponent<IGear>();
            // The icon sprite is "deploy_" followed by the gear's nStrType.
            icon.spriteName= "deploy_"+gear.GetGearData().m_GearXML.nStrType;
            icon.MakePixelPerfect();
        }
    }

    public void setFoor(Floor floor)
    {
        m_floor = floor;
    }

    void updateButtonStatus()
    {

    }
    GameObject getHeroObjByIndex(int index)
    {
        if(m_floor==null)
        {
            return null;
        }

        List<CHero> heros = m_floor.GetSummonHero();
        // Counts only non-null heroes. For slots [null, A, B], index 0 returns A and index 1
        // returns B.
        int heroIndex = 0;
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i] != null)
            {
                if (heroIndex == index)
                {
                    return heros[i].gameObject;
                }
                heroIndex++;
            }
        }
        return null;
    }

    GameObject getGearObjByPosIndex(int index)
    {
        if (m_floor == null || m_gearList == null || m_gearList.Count<=index || index<0)
        {
            return null;
        }
        return m_gearList[index];
    }

    public void OnHeroButtonClick(GameObject button)
    {
        // A second click on the already selected button does nothing.
        if (m_selectedBtn == button)
        {
            return;
        }

        if (m_floor==null)
        {
            Util.CustomLog("jdoe> m_floor=" + m_floor);
            return;
        }

        FloorMenu.GetInstance().Reset();
        TouchMng.GetInstance().Reset();

        GameObject heroObject = getHeroObjByIndex(button == m_hero1Btn? 0: 1);
        Util.CustomLog("jdoe> floor bar> OnHeroButton1Click:" + button + ", hero:" + heroObject);
        if (heroObject != null)
        {
            TouchMng.GetInstance().SetHeroPickObject(heroObject);

            UIMng.SELF.ShowHeroDeploy(m_floor, heroObject.GetComponent<CHero>().GetHeroData());
        }
        else
        {
            // With two heroes already placed, an empty-slot click does nothing and the highlight
            // stays put. m_iHeroCount comes from the last updateHeroButtons.
            if (m_iHeroCount >= 2)
            {
                return;
            }
            FloorMenu.GetInstance().SetFloorMenu(m_floor);

            UIMng.SELF.ShowHeroDeploy(m_floor, null);
        }

        onButtonSelected(button);
    }

    public void OnGearButtonClick(GameObject button)
    {
        if (m_selectedBtn == button)
        {
            return;
        }

        // Any button other than gear 2 or gear 3 maps to the first gear position.
        int gearPosIndex = 0;
        if (button == m_gear2Btn)
        {
            gearPosIndex = 1;
        }
        else if (button == m_gear3Btn)
        {
            gearPosIndex = 2;
        }
        Util.CustomLog("jdoe> floor bar> OnGearButtonClick:" + button);
        GameObject gearObject = getGearObjByPosIndex(gearPosIndex);

        FloorMenu.GetInstance().Reset();
        TouchMng.GetInstance().Reset();

        if (gearObject != null)
        {
			Util.CustomLog("-------机关部署：ObjectArrangeControl.GetInstance().IsObjectArrangeing()=" + ObjectArrangeControl.GetInstance().IsObjectArrangeing());
			Util.CustomLog("-------机关部署：FloorMenu.GetInstance().IsFloorMenuOn()=" + FloorMenu.GetInstance().IsFloorMenuOn());
            TouchMng.GetInstance().SetGearPickObject(gearObject);
            UIMng.SELF.ShowGearDeploy(m_floor, gearObject.GetComponent<IGear>().GetGearData());
        }
        else
        {
            // The menus are already reset by this point. A floor that holds three gears returns
            // without opening the deploy UI.
            if (m_floor.GetGearInfo().GetCount() >= 3)
            {
                return;
            }
            FloorMenu.GetInstance().SetFloorMenu(m_floor);
            UIMng.SELF.ShowGearDeploy(m_floor, null);
        }

        onButtonSelected(button);
    }

    public void CheckLvUp()
    {
        //hero
        if (getHeroObjByIndex(0) && getHeroObjByIndex(0).GetComponent<CHero>().GetHeroData().CanLvUp())
        {
            m_hero1Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(true);
        }
        else
        {
            m_hero1Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(false);
        }

        if (getHeroObjByIndex(1) && getHeroObjByIndex(1).GetComponent<CHero>().GetHeroData().CanLvUp())
        {
            m_hero2Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(true);
        }
        else
        {
            m_hero2Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(false);
        }

        //gear
        if (getGearObjByPosIndex(0) && getGearObjByPosIndex(0).GetComponent<IGear>().GetGearData().CanLvUp())
        {
            m_gear1Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(true);
        }
        else
        {
            m_gear1Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(false);
        }

        if (getGearObjByPosIndex(1) && getGearObjByPosIndex(1).GetComponent<IGear>().GetGearData().CanLvUp())
        {
            m_gear2Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(true);
        }
        else
        {
            m_gear2Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(false);
        }

        if (getGearObjByPosIndex(2) && getGearObjByPosIndex(2).GetComponent<IGear>().GetGearData().CanLvUp())
        {
            m_gear3Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(true);
        }
        else
        {
            m_gear3Btn.transform.FindChild("Panel").FindChild("LvUp").gameObject.SetActive(false);
        }
    }

    void onButtonSelected(GameObject button)
    {
        if (m_selectedBtn == button)
        {
            return;
        }

        m_selectedBtn = button;

        // A null button hides the highlight. onGearSelected and onHeroSelected pass null for
        // positions without a button.
        if (m_selectedBtn == null)
        {
            m_selectedSprite.SetActive(false);
            return;
        }

        m_selectedSprite.SetActive(true);
        Vector3 newPos = m_selectedSprite.transform.position;
        // Only x follows the button, so the highlight keeps its own height and depth.
        newPos.x = button.transform.position.x;
        m_selectedSprite.transform.position = newPos;

        CheckLvUp();
    }

    public void resetButtonStatus()
    {
        if (m_selectedBtn != null)
        {
            m_selectedBtn = null;
            m_selectedSprite.SetActive(false);
        }
    }

    public void onGearSelected(GameObject gear)
    {
        // Uses the x-sorted gear list, so the button matches what updateGearButtons assigned. A
        // gear that is not found gives -1 and clears the selection.
        int pos = m_gearList.IndexOf(gear);
        GameObject button = null;
        if (pos == 0)
            button = m_gear1Btn;
        else if (pos == 1)
            button = m_gear2Btn;
        else if (pos == 2)
            button = m_gear3Btn;
        onButtonSelected(button);
    }

    public void onHeroSelected(GameObject hero)
    {
        // Uses the raw summon-hero list position, null slots included, not the non-null count used
        // by getHeroObjByIndex.
        int pos = m_floor.GetSummonHero().IndexOf(hero.GetComponent<CHero>());
        GameObject button = null;
        if (pos == 0)
            button = m_hero1Btn;
        else if (pos == 1)
            button = m_hero2Btn;
        onButtonSelected(button);
    }

    public void SetFloorName( string floorName, Color color )
    {
        m_FloorNameLabel.SetActive(true);
        m_FloorNameLabel.GetComponent<UILabel>().text = floorName;		// floor name
        m_FloorNameLabel.GetComponent<UILabel>().color = color;		// floor name
        m_FloorNameBg.SetActive(true);			// floor bg
    }

    public void ShowFloorName(bool beShow)
    {
        m_FloorNameLabel.SetActive(beShow);
        m_FloorNameBg.SetActive(beShow);
    }
}
