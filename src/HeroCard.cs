/*
 * Shows one hero card and passes clicks on it to the panel that owns it. Init sets the card's
 * button and collider on or off by card type and picks the click message. SetCardData calls Init
 * first, then fills the frame, stars, race, skill, enchant, role and image from a HeroData. Click
 * handlers find the owning panel a fixed number of parents up and pass it the slot number parsed
 * from the card's name. SetCardEffect and ClearCardEffect add and remove a repeating sprite
 * animation on the Back child.
 */
using UnityEngine;


public class HeroCard : MonoBehaviour
{
    private Transform mTrans;
    private Transform mGodFrame;

    /// <summary>
    /// Set by Init; decides which case OnDescription handles and whether the Deploy badge is shown.
    /// </summary>
    private CARD_TYPE m_cardType;
    private UISpriteAnimation m_uiAnim;

    public Transform starsPanel;
    public UILabel race;

    public UISprite heroImage;
	public UISprite enchant;
	public UISprite profession;
	public UISprite skillIcon;
	public UISprite skillBackground;

    public UISprite starBackground;
	public UISprite raceBackground;

    public UISprite top;
    public UISprite left;
    public UISprite right;
    public UISprite bottom;

    public UILabel godRace;

    private UIButtonMessage Btn_Back;

    private Vector3 vScale;

    /// <summary>
    /// Overwritten in Awake with the star panel's scene position; SetStars keeps its y and z and
    /// replaces only x.
    /// </summary>
    Vector3 m_PanelStarsPos = new Vector3(-51.0f, 71.0f, -34.0f);

    private HeroData m_HeroData;

	void Awake()
	{
        vScale.x = 34.0f;
        vScale.y = 34.0f;
        vScale.z = 1.0f;

        Btn_Back = transform.GetComponent<UIButtonMessage>();

        m_PanelStarsPos = starsPanel.localPosition;

        mTrans = transform;
        mGodFrame = mTrans.FindChild("GodFrame");
	}

    public void SetMoveToPos()
    {
        if (GetComponent<TweenPosition>())
        {
            GetComponent<TweenPosition>().to = transform.localPosition;
        }
    }

    public void Init(CARD_TYPE type)
    {
        m_cardType = type;

        // Every type except BUTTON first has its button and collider turned off, and the branches
        // below turn them back on. A type with no branch, such as NORMAL, ends up not clickable,
        // while BUTTON keeps the state it already had.
        if (m_cardType != CARD_TYPE.BUTTON)
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = false;
            // The collider is null-checked here, but the branches below use it without a check, so
            // those card types need a BoxCollider.
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
            }
        }

        if (m_cardType == CARD_TYPE.TWEEN)
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;

            // The scale tween starts from x scale 0 and runs for 0.12 seconds, so the card widens
            // from nothing.
            TweenScale ts = (TweenScale)gameObject.AddComponent("TweenScale");
            ts.duration = 0.12f;
            ts.from.x = 0.0f;
            ts.from.y = 1.0f;
            ts.from.z = 1.0f;
        }
        else if (m_cardType == CARD_TYPE.EVOLUTION)
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        else if (m_cardType == CARD_TYPE.DETAIL ||
            m_cardType == CARD_TYPE.VENTURE)
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        else if (m_cardType == CARD_TYPE.DEPLOY)
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;
            // Deploy, manage and enchant cards replace the button's message with their own handler
            // name.
            gameObject.GetComponent<UIButtonMessage>().functionName = "OnSelectAtDeploy";
        }
        else if (m_cardType == CARD_TYPE.HERO_MANAGE)
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;
            gameObject.GetComponent<UIButtonMessage>().functionName = "OnSelectAtManage";
        }
        else if (m_cardType == CARD_TYPE.ENCHANT)
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;
            gameObject.GetComponent<UIButtonMessage>().functionName = "OnSelectAtEnchant";
        }
        else if( m_cardType == CARD_TYPE.HERO_ITEM )
        {
            gameObject.GetComponent<UIButtonMessage>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;

            // The drag component is added only once, so calling Init again does not add copies.
            if( !gameObject.GetComponent<UIDragPanelContents>() )
            {
                gameObject.AddComponent<UIDragPanelContents>();
            }
        }
    }

    public void SetCardData(HeroData hero)
    {
        string temP = string.Empty;

        // The one-argument form always uses NORMAL, which leaves the card not clickable.
        SetCardData(hero, CARD_TYPE.NORMAL);
    }

    public void SetCardData(HeroData hero, CARD_TYPE cType)
    {
        // A null hero hides the skill, enchant and role and clears the race text, but leaves the
        // frame, image, stars and stored hero data as they were.
        if (null == hero)
        {
            skillIcon.gameObject.SetActive(false);
            skillBackground.gameObject.SetActive(false);
            enchant.gameObject.SetActive(false);
            profession.gameObject.SetActive(false);

            race.text = string.Empty;
            return;
        }

        m_HeroData = hero;
        Init(cType);

        // Quality 2 uses the god layout: the god frame and god race label replace the normal race
        // label and the star row.
        if (hero.m_HeroXML.quality == 2)
        {
            race.gameObject.SetActive(false);
            mGodFrame.gameObject.SetActive(true);
            starsPanel.gameObject.SetActive(false);
            godRace.text = HeroMng.GetInstance().GetHeroTypeName(hero.m_HeroXML.Hero_Type);
            starBackground.spriteName = HeroMng.GetInstance().GetHeroGodStarBackgroundSpriteName(hero.m_HeroXML.Hero_Grade);
        }
        else
        {
            race.gameObject.SetActive(true);
            mGodFrame.gameObject.SetActive(false);
            starsPanel.gameObject.SetActive(true);
            race.text = HeroMng.GetInstance().GetHeroTypeName(hero.m_HeroXML.Hero_Type);
            starBackground.spriteName = HeroMng.GetInstance().GetHeroCardStarBackgroundSpriteName(hero.m_HeroXML.Hero_Grade);
            SetStars(hero.m_HeroXML.Hero_Grade);
        }

        // A skill ID of zero or less means no user skill, so the icon and its background are
        // hidden.
        if (hero.iUserSkillID <= 0)
        {
            skillIcon.gameObject.SetActive(false);
            skillBackground.gameObject.SetActive(false);
        }
        else
        {
            skillIcon.gameObject.SetActive(true);
            skillBackground.gameObject.SetActive(true);
            skillIcon.spriteName = SkillTable.GetInstance().GetSkillIcon(hero.iUserSkillID);
        }

		enchant.gameObject.SetActive(true);
		// iLimit indexes UiString.Enchant directly, so it must be within that array's bounds.
		enchant.spriteName = UiString.Enchant[hero.iLimit];
        
		// All four frame edges use the same grade, with suffixes a, b, c and d for top, left,
		// bottom and right.
		top.spriteName = HeroMng.GetInstance().GetHeroCardFrameSpriteName(hero.m_HeroXML.Hero_Grade, "a");
		left.GetComponent<UISprite>().spriteName = HeroMng.GetInstance().GetHeroCardFrameSpriteName(hero.m_HeroXML.Hero_Grade, "b");
		bottom.GetComponent<UISprite>().spriteName = HeroMng.GetInstance().GetHeroCardFrameSpriteName(hero.m_HeroXML.Hero_Grade, "c");
		right.GetComponent<UISprite>().spriteName = HeroMng.GetInstance().GetHeroCardFrameSpriteName(hero.m_HeroXML.Hero_Grade, "d");

		skillBackground.spriteName = HeroMng.GetInstance().GetHeroCardSkillBackgroundSpriteName(hero.m_HeroXML.Hero_Grade);
		raceBackground.spriteName = HeroMng.GetInstance().GetHeroCardRaceBackgroundSpriteName(hero.m_HeroXML.Hero_Grade);

		// heroImage and profession are null-checked, so a card prefab may leave them unassigned;
		// the other sprites are used without a check.
		if (null != heroImage)
		{
            heroImage.atlas = hero.LoadHeroAtlas();
            heroImage.spriteName = hero.m_HeroXML.strImageName;
		}

		if (null != profession)
		{
			profession.gameObject.SetActive(true);
			profession.spriteName = HeroMng.GetInstance().GetRoleSpriteName(hero.m_HeroXML.Hero_Role);
		}

		if (m_cardType == CARD_TYPE.DEPLOY || m_cardType == CARD_TYPE.HERO_MANAGE)
		{
			// -1 in both the attack slot and the floor number means the hero is not placed, so the
			// badge is hidden.
			if (m_HeroData.iAtkslot == -1 && m_HeroData.iFloorNum == -1)
			{
				transform.FindChild("Deploy").gameObject.SetActive(false);
			}
			else
			{
				transform.FindChild("Deploy").gameObject.SetActive(true);

				// When a hero has an attack slot, that decides the icon over its floor number.
				if (m_HeroData.iAtkslot != -1)
				{
                    transform.FindChild("Deploy").FindChild("Sprite").GetComponent<UISprite>().spriteName = "icon_invasion_s";

					// The floor is shown relative to the base floors. With 3 base floors, floor 5
					// shows as 2 through string 2115, floor 3 gives 0 and uses string 24005, and
					// floor 2 gives -1 and uses string 2117.
					int nValue = m_HeroData.iFloorNum - Floor.BASE_FLOOR_COUNT;
                	string strValue = nValue.ToString();

					if (nValue == -1)
						transform.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2117);
					else if (nValue == 0)
						transform.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24005);
					else
						transform.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2115, strValue);

				}
				else
				{
					transform.FindChild("Deploy").FindChild("Sprite").GetComponent<UISprite>().spriteName = "icon_defence_s";
					int nValue = m_HeroData.iFloorNum - Floor.BASE_FLOOR_COUNT;
					string strValue = nValue.ToString();
					
					// This branch has no -1 case, so a relative floor of -1 is formatted through
					// string 2115 like any other number.
					if (nValue == 0)
						transform.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(24005);
					else
						transform.FindChild("Deploy").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2115, strValue);
				}
			}
		}
    }

    void SetStars(HeroMng.HERO_GRADE grade)
    {
        // The star row is centred in the panel's collider width; the row's width is the star count
        // times the gap between Star1 and Star2.
        float fPanelWidth = starsPanel.GetComponent<BoxCollider>().size.x;
        float fStarGap = starsPanel.FindChild("Star2").localPosition.x - starsPanel.FindChild("Star1").localPosition.x;

        // Expects children Star1 to Star6; grade g shows g + 1 of them, so grade 2 shows Star1 to
        // Star3.
        for (int i = 0; i < 6; i++)
        {
            if (i < (int)grade + 1)
            {
                starsPanel.FindChild("Star" + (i + 1).ToString()).gameObject.SetActive(true);
                starsPanel.FindChild("Star" + (i + 1).ToString()).GetComponent<UISprite>().spriteName = "hero_star_01";
            }
            else
            {
                starsPanel.FindChild("Star" + (i + 1).ToString()).gameObject.SetActive(false);
            }
        }

        Vector3 vPos = m_PanelStarsPos;
        // For example, a panel width of 120, a gap of 20 and grade 2 give x = (120 - 60) / 2 = 30.
        vPos.x = (fPanelWidth - fStarGap * ((int)grade + 1)) / 2.0f;
        starsPanel.localPosition = vPos;
    }

	private void SetActiveChild( bool bActive )
	{
		Transform[] arrTrans = gameObject.GetComponentsInChildren< Transform >();

		foreach( Transform t in arrTrans )
		{
			t.gameObject.SetActive( bActive );
		}
	}

    public void ClearCardEffect()
    {
        GameObject go = transform.FindChild("Back").gameObject;

        if (go.GetComponent<UISpriteAnimation>())
        {
            // Stops the repeating restart before removing the animation it drives.
            CancelInvoke("Loop");
            Destroy(go.GetComponent<UISpriteAnimation>());
        }
    }

    public void SetCardEffect(string strPrefix)
    {
        GameObject go = transform.FindChild("Back").gameObject;

        // An animation already attached makes this return early, so a second call keeps the first
        // prefix and adds no second repeating restart.
        if (go.GetComponent<UISpriteAnimation>())
        {
            return;
        }

        m_uiAnim = (UISpriteAnimation)go.AddComponent("UISpriteAnimation");
        m_uiAnim.framesPerSecond = 12;
        m_uiAnim.namePrefix = strPrefix;
        // The animation plays once, and Loop restarts it every 2 seconds, starting 2 seconds after
        // this call.
        m_uiAnim.loop = false;

        InvokeRepeating("Loop", 2.0f, 2.0f);
    }

    void Loop()
    {
        if (m_uiAnim)
        {
            m_uiAnim.Reset();
        }
    }

    void OnDescription()
    {
        if (m_cardType == CARD_TYPE.TWEEN)
        {
            // Tween cards pass their own object name to the HeroGacha two parents up.
            transform.parent.parent.GetComponent<HeroGacha>().OnSelectSlot(name);
        }
        else if (m_cardType == CARD_TYPE.DETAIL || m_cardType == CARD_TYPE.HERO_ITEM)
        {
            UIMng.SELF.ShowHeroDetail(m_HeroData);
        }
        else if (m_cardType == CARD_TYPE.VENTURE || m_cardType == CARD_TYPE.FRIEND)
        {
            // Venture and friend cards open the hero detail with the extra flag set to true.
            UIMng.SELF.ShowHeroDetail(m_HeroData, true);
        }
    }

    void OnSelectAtEnchant()
    {
        // The slot number is the card object's name parsed as an integer, so these handlers need
        // cards with numeric names.
        transform.parent.parent.parent.GetComponent<PanelHeroEnchant>().OnSelectSlot( int.Parse( gameObject.name ) );   
    }

    void OnSelectAtEvolution()
    {
        transform.parent.parent.parent.GetComponent<PanelHeroEvolution>().OnSelectSlot( int.Parse( gameObject.name ) );
    }

    void OnSelectAtDeploy()
    {
        transform.parent.parent.parent.GetComponent<HeroDeploy>().OnSelectSlot( int.Parse( gameObject.name ) );
    }

    void OnSelectAtManage()
    {
        // Manage cards sit one level deeper than enchant, evolution and deploy cards, so the panel
        // is found four parents up instead of three.
        transform.parent.parent.parent.parent.GetComponent<PanelHeroManage>().OnSelectSlot(int.Parse(gameObject.name));
    }
}
