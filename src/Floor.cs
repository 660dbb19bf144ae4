/*
 * Tracks one storey of a tower as a Unity component. Each instance whose type is not NONE adds
 * itself to the static `instances` list in Awake and leaves it in OnDestroy, and the static
 * helpers walk that list to find floors by position, index or top. A floor owns its summoned
 * heroes, its gears (kept in a GearInfo.CGearInfo) and the hero-tagged movers currently inside its
 * trigger. Hero data flows through SetData → SetHeros → AddHero, and gear data through SetGears →
 * AddGear; each change refreshes the toolbar buttons, the two user-skill buttons and the heroes'
 * hold positions. Guardian floors share one static 6×12 occupancy grid, with cells encoded as
 * row*100+col, which drives the gear-placement preview. The geometry helpers work from the
 * BoxCollider bounds and from a facing direction that alternates with floor parity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Floor : MonoBehaviour
{
	/// <summary>
	/// Facing direction of the floor, assigned in SetFloor from parity: even floor indices face
	/// LEFT and odd ones face RIGHT.
	/// </summary>
	enum Direction
	{
		RIGHT = 0,
		LEFT,
	};
	
	/// <summary>
	/// Kind of floor. NONE floors are never registered in `instances`, and much of the behaviour
	/// below branches on BASE or GUARDIAN.
	/// </summary>
	public enum FloorType
	{
		NONE = 0,
		BASE,
		GOLD,
		FOOD,
		METAL,
		QUEST,
		GUARDIAN,
	};
	
	/// <summary>
	/// Lowest floor index passed to CalcAttackFloor so far. It starts at 999 so that the first real
	/// floor is lower, and it is only ever decreased.
	/// </summary>
	public static int AttackFloor = 999;
	/// <summary>
	/// Set when the invasion alarm plays on floor index BASE_FLOOR_COUNT+1. It is cleared when that
	/// floor's enemy list empties on trigger exit, or by RespawnHeroAll2, so the alarm sounds once
	/// per incursion.
	/// </summary>
	private		bool	m_bAlram = false;
	private		FloorData	m_floorData = null;
	/// <summary>
	/// Entries can be destroyed Unity objects, which compare equal to null, so counts go through
	/// GetSummonHeroCount rather than Count.
	/// </summary>
	protected List<CHero> m_SummonHero = new List<CHero>();  // 몇층인지 알고 해당 층이 지닌 히어로 CHero를 갖고 있음
	/// <summary>
	/// Assigned only in Init, and only for GUARDIAN floors. On other floor types it stays null,
	/// which is why its uses are guarded.
	/// </summary>
	private     FloorToolBar  m_floorBar = null;
	/// <summary>
	/// Names (row*100+col as strings) of already-occupied cells under the gear span around the last
	/// pivot. SetGridnColorChange paints them red, and the next CheckOverlap restores their colour.
	/// </summary>
	private List<string> m_OccupyList = new List<string>();

	public Color			m_Diffuse;
	public FloorType		m_FloorType = FloorType.NONE;
	public GameObject		RestrictPrefab;
	public GameObject       m_Wharf;                     // 선착장 오브젝트

	/// <summary>
	/// True while AddGear(int, int, int, int) is placing a new gear; this stops OnPressUI from
	/// showing the no-mode tip. GearColliderEnable clears it.
	/// </summary>
	private		bool		m_bAddingGearFlag = false;
	
	/// <summary>
	/// Offset between raw floor indices and the numbers shown on guardian floors. For example,
	/// index 7 is labelled 4, and the alarm floor is index 4.
	/// </summary>
	public static	int		BASE_FLOOR_COUNT = 3;
	/// <summary>
	/// Kept in Awake order. GetTopFloor takes the last entry and GetNextFloor reads entry index-1,
	/// so both rely on the list order matching floor numbering.
	/// </summary>
	public static List<Floor> instances = new List<Floor> ();
	public static List<CHero> MyBaseFloorHeros = null;
	
	/// <summary>
	/// Set on press. Update clears bPressMenu once the pointer moves more than 10 pixels
	/// vertically, so the release is then treated as a drag and not a menu tap.
	/// </summary>
	private bool bPress = false;
	private bool bPressMenu = false;
	
	private int	m_nFloor;
	private Direction 			m_Direction;
	
	/// <summary>
	/// Filled by OnTriggerEnter with living hero-tagged movers and emptied by OnTriggerExit or
	/// ClearEnemyList. It is created in Awake and set to null in OnDestroy.
	/// </summary>
	protected List <IMover> m_EnemyList;						// 오브젝트 이동체
	private 	GearInfo.CGearInfo m_GearList;
	private GameObject m_FloorLabel;
	private GameObject m_FloorLabelBack;
	private GameObject m_RestricPanel;
	
	/// <summary>
	/// Screen position at press time, compared against the current position in Update to detect
	/// dragging.
	/// </summary>
	private Vector3				m_pressMousePos;
	
	/// <summary>
	/// False while the restrict grid is shown. SetVisible then keeps the guardian floor name
	/// hidden.
	/// </summary>
	private bool m_bNameFlag = true;
	
	protected Transform 		myTransform;
	
	private bool m_bRent  = false;
	/// <summary>
	/// Lineup slot for the next hero placed; SetFloorHeroPos cycles it 0, 1, 0, 1 and so on.
	/// </summary>
	private int n_CreatePosIndex = 0;
	private	GameObject	m_Range;
	/// <summary>
	/// Original localScale of the Range Background, read in Awake. SetRange always scales from this
	/// value, so repeated calls do not compound.
	/// </summary>
	private	Vector3		m_RangScale = Vector3.zero;
	private	UISprite	floorSprite;
	/// <summary>
	/// Last visibility applied by SetVisible, used to skip toggling the sprite when nothing
	/// changed.
	/// </summary>
	private	bool		bShow = true;
	
	// 기어 움직임 충돌 체크
	private List<int>	eraseGrid = new List<int>();

	/// <summary>
	/// Two lineup slots. The first hero stands at x 0, z -1.0 and the second at x 0.4, z -1.5; on
	/// left-facing floors x is negated to -0.4.
	/// </summary>
	private static float[] CreatePosX = new float[]{ 0.0f, 0.4f };
	private static float[] CreatePosZ = new float[]{ -1.0f, -1.5f };
	
	/// <summary>
	/// Hands this floor to ObjectArrangeControl and hides the no-mode tip. OnFloorMenu and the
	/// new-gear AddGear overload both end by calling it.
	/// </summary>
	public void OnFloorMenuBtnClicked()
	{
		// 천층 만층해도 다음층 히어로 배치 툴메뉴 자동등장용
		Util.CustomLog("------------------------------------OnFloorMenuBtnClicked");
		ObjectArrangeControl.GetInstance().SetFloor( this );
		if(null != m_floorBar)
			m_floorBar.ShowNoModeTip(false);
	}

	/// <summary>
	/// Applies a resource reward only when nFloor is lower than any floor reported before. Floor 0
	/// fills gold and food to the maximum; any other floor adds one share of resources.
	/// </summary>
	public static void CalcAttackFloor(int nFloor)
	{
		if(AttackFloor > nFloor)
		{
			AttackFloor = nFloor;
			// The share is 1 divided by the number of floors above the base. For example, top
			// floor index 8 gives 100/(8-3) = 20, then 20*0.01 = 0.2.
			float fRate = 100.0f / ((float)(GetTopFloor().GetFloorIndex() - BASE_FLOOR_COUNT));
			fRate *= 0.01f;

			if(nFloor == 0)
			{
				PanelBattleTop.GetInstance().SetMaxGoldFood();
			}
			else
			{
				PanelBattleTop.GetInstance().AddResourceByRate(fRate);
			}
				
		}
	}
	
	/// <summary>
	/// Walks floors from top to bottom, forcing each hero's button check and each floor's gear
	/// name-label check.
	/// </summary>
	public static void CheckNameButtons()
	{
		for(int i=instances.Count - 1; i>=0; i--)
		{
			List<CHero> heroList = instances[i].GetSummonHero();
			for(int j=0; j<heroList.Count; ++j)
			{
				if(null != heroList[j] && null != heroList[j])
				{
					heroList[j].CheckButton_Force();
				}
			}
			
			instances[i].m_GearList.NameLabelCheck ();
		}
	}
	
	/// <summary>
	/// Clears every enemy list, destroys heroes on every floor and destroys guardian floors. The
	/// loop runs backwards because OnDestroy is called directly, which removes the floor from
	/// `instances` at once rather than when the engine later destroys the object; going backwards
	/// keeps the indices still to be visited valid.
	/// </summary>
	public static void Reset()
	{
		AllClearEnemyList();
		
		for(int i=instances.Count - 1; i>=0; i--)
		{
			instances[i].DestroyAllSummonHero();
			
			if(instances[i].IsFloorType(FloorType.GUARDIAN))
			{
				NGUITools.Destroy(instances[i].gameObject);
				instances[i].OnDestroy();
			}
		}
	}

		
	/// <summary>
	/// Rounds the point and each collider's bounds centre to one decimal (the extents are not
	/// rounded), then returns the first floor whose bounds contain the point, or null. For example,
	/// (0.04, 1.26, 0) becomes (0.0, 1.3, 0.0).
	/// </summary>
	public static Floor GetFloor(Vector3 vPos)
	{
		vPos		= Util.Round (vPos, 1);
		for(int i=0; i<instances.Count; i++)
		{
			Bounds bounds = instances[i].GetComponent<BoxCollider>().bounds;
			bounds.center = Util.Round (bounds.center, 1);
			if(bounds.Contains(vPos))
			{
				return instances[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Excluding resource floors subtracts a fixed 2 from the registered count, so 10 registered
	/// floors give 8.
	/// </summary>
	public static int GetTotalFloor(bool bIncludeResourceFloor)
	{
		if(bIncludeResourceFloor)
			return instances.Count;
		
		return instances.Count - 2;
	}
	
	public static void AllClearEnemyList()
	{
		for(int i=0; i<instances.Count; i++)
		{
			instances[i].ClearEnemyList();
		}
	}
	
	public static void AllGearLateUpdate()
	{
		for(int i=0; i<instances.Count; i++)
		{
			instances[i].GearLateUpdate();
		}
	}

	/// <summary>
	/// Returns the last registered floor, or null when none exist.
	/// </summary>
	public static Floor GetTopFloor()
	{
		if (instances.Count == 0)
			return null;
		return instances[instances.Count-1];
	}
	
	/// <summary>
	/// Maps floor index N to instances[N-1]. Forward moves to N-1 and returns null at floor 1;
	/// backward moves to N+1 and returns null past the last floor. For example, from floor 5,
	/// forward returns instances[3] and backward returns instances[5].
	/// </summary>
	public static Floor GetNextFloor(Floor floor, bool isForward) 
	{
		int index = floor.GetFloorIndex();
		if (isForward == true)
        {
          	index -= 1;
	
			if (index <= 0 || index > instances.Count)
				return null;
				
            return instances[index-1];
        }
	
		index += 1;
		if(index > instances.Count)
			return null;
		
		return instances[index-1];	
	}
	
	/// <summary>
	/// Linear search by floor index; returns null when no floor has that index.
	/// </summary>
	public static Floor GetFloorByStair(int st)
	{
		for(int i = 0; i < instances.Count; ++i)
		{
			if(instances[i].GetFloorIndex() == st)
				return instances[i];
		}
		return null;
	}

	public static void showFloorsToolbar(bool beShow)
	{
		for(int i = 0; i < instances.Count; ++i)
		{
			instances[i].showToolBar(beShow);
		}
		
	}

	/// <summary>
	/// Has no effect on floors without a toolbar, which means every non-guardian floor.
	/// </summary>
	public void showToolBar(bool beShow)
	{
		if(m_floorBar)
		{
			m_floorBar.gameObject.SetActive(beShow);
	
		}
	}
	public static void AllRespawnHero2()
	{
	}
	
	public void SetButton()
	{
	}
	
	public void SetTutorialBtn()
	{
		// Expects a child named Button_Get under the floor.
		Transform gone = transform.FindChild("Button_Get");
		gone.gameObject.SetActive(true);
	}
	
	public void GetTutorialResource ()
	{
		Transform gone = transform.FindChild("Button_Get");
		gone.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns the first hero object whose handle matches, or null.
	/// </summary>
	private GameObject GetHeroObj(int handle)
	{
		for(int i=0; i<m_SummonHero.Count; ++i)
		{
			if( m_SummonHero[i].GetHeroData().iHandle == handle )
			{
				return m_SummonHero[i].gameObject;
			}
		}
		
		return null;
	}
	
	// 해당 층에 히어로 소환
	public void SetData(FloorData data, bool isMyFloor)
	{
		// Applies the data, which rebuilds the heroes, before showing or hiding the toolbar.
		SetData(data);
		showToolBar(isMyFloor);	// 자신 층이면 레벨업 바가 노출 되어야함
	}
	
	public FloorData GetFloorData()
	{
		return m_floorData;
	}
	
	/// <summary>
	/// The data is stored first because later calls read it: AddGear checks IsMainFloor and Update
	/// gates on it. Heroes get touch colliders only on the main floor.
	/// </summary>
	public void SetData (FloorData data)
	{
		m_floorData = data;

		// 단순히 클래스 받아서 모델 변환
		SetHeros(data.GetHeros(), data.IsMainFloor());
	}

	/// <summary>
	/// AddGear already refreshes the buttons for each gear; this adds one final refresh if at least
	/// one gear was created.
	/// </summary>
	public void SetGears( List<GearMng.GearData> gears )
	{
		bool update = false;
		for(int i = 0; i < gears.Count; i++)
		{
		  	if(AddGear(gears[i]))
				update = true;
		}
		if(update)
			updateGearButtons();
	}

	/// <summary>
	/// Destroys all current heroes so the list is rebuilt from the data. Hold positions and buttons
	/// are refreshed only if at least one hero was added. n_CreatePosIndex is not reset, so the
	/// lineup slots continue from where they stopped.
	/// </summary>
	public void SetHeros (List<HeroData> heros, bool enableTouch)
	{
		DestroyAllSummonHero();
		
		bool update = false;
		for(int i = 0; i < heros.Count; i++)
		{
		  	if(AddHero(heros[i], enableTouch))
				update = true;
		}
		if(update)
		{
		  SetWharfPosition();
		  updateHeroButtons();
		}
	}

	// 히어로 오브젝트 및 데이터 생성
	public bool AddHero(HeroData heroData, bool enableTouch)
	{
		// Any existing hero with this handle is cleared first. ClearSummonHero removes only the
		// first match, so the GetHeroObj check below still rejects the add if another copy
		// remains.
		if(heroData == null)
			return false;
		//先清除相关绑定
		ClearSummonHero(heroData.iHandle);
		//避免重复创建
		int heroHandle = heroData.iHandle;

		if(GetHeroObj(heroData.iHandle) != null)
			return false;

		// If ObjectMng fails to create the object, the method returns false before touching the
		// list.
		GameObject heroObj = ObjectMng.GetInstance().AddHeroObj(this, heroData, true);
		if ( !heroObj ) return false;

		CHero cHeroObj = heroObj.GetComponent<CHero>();
		// 자료구조에 추가
		m_SummonHero.Add(cHeroObj);
		heroObj.SetActive(true);
		
		// 파수꾼이면 특별한 처리 필요
		if(IsFloorType(FloorType.GUARDIAN))
		{
			// On guardian floors the background comes from the hero with the smallest lTime. With
			// entries lTime 30 and 50 and a new hero at 50, the loop swaps to 30 at i=0 and keeps
			// it. The floor name and role, by contrast, come from the hero just added.
			if(m_SummonHero.Count > 1)
			{
				for(int i = 0; i < m_SummonHero.Count; i++)
				{
					if(cHeroObj.GetHeroData().lTime > m_SummonHero[i].GetHeroData().lTime)
					{
						cHeroObj = m_SummonHero[i];
					}
				}
			}

			HeroMng.HERO_TYPE type = cHeroObj.GetHeroData().m_HeroXML.Hero_Type;
			string heroGrade = type.ToString();
			string survivalTxt = cHeroObj.GetHeroData().m_HeroXML.strFloorHeroBackground;
			// The sprite name is "summon_floor_" plus that hero's background text, looked up in
			// the base_floor atlas.
			heroGrade = "summon_floor_" + survivalTxt;
			string atlas = "base_floor";
			// Rent status follows the hero just added, and is set only on guardian floors.
			m_bRent = heroData.bRent;
			floorSprite.atlas =  Resources.Load(atlas, typeof(UIAtlas)) as UIAtlas;
			floorSprite.spriteName = heroGrade;
			
			SetFloorName(heroData.m_HeroXML.strFloorName, heroData.GetHeroGradeColor());
			SetHeroRole(heroData.m_HeroXML.Hero_Role);
		}
		
		if(enableTouch)
			TouchMng.GetInstance().AddHeroCollider(heroHandle, heroObj);

		// Takes the next lineup slot, then rebinds the skill buttons to the updated list.
		SetFloorHeroPos(heroObj);

		SetUserSkill();
		
		return true;
	}
	
	private void RespawnHero2(int nHeroHandle)
	{
	}
	
	/// <summary>
	/// Skips destroyed entries and returns the first hero with the handle, or null.
	/// </summary>
	public CHero GetCHeroByHandle(int handle)
	{
		for(int i = 0; i < m_SummonHero.Count; i++)
		{
			if(m_SummonHero[i] && m_SummonHero[i].GetHeroData().iHandle == handle)
			{
				return m_SummonHero[i];
			}
		}
		return null;
	}
	
	// 히어로 처리되었을 때 처리해줘야하는 행동
	public void SummonHeroDataChange(HeroData hTable)
	{
		// Pushes the new data to the matching hero; does nothing when no hero on this floor has
		// that handle.
		CHero hChanged = GetCHeroByHandle(hTable.iHandle);
		
		if(hChanged != null)
		{
			hChanged.SetHeroData(hTable);
			
		}
	}
	
	public FloorToolBar GetFloorToolBar()
	{
		return m_floorBar;
	}
	
	public bool IsRentHero()
	{
		return m_bRent;
	}

	/// <summary>
	/// Resets the alarm flag, then recomputes hold positions and skill buttons from the current
	/// heroes.
	/// </summary>
	public void RespawnHeroAll2()
	{
		// 알람오기전에 일단 멈추고 조만간 보자
		m_bAlram = false;
		
		for(int i = 0; i < m_SummonHero.Count; i++)
		{
		}
		
		SetWharfPosition();
		SetUserSkill();
	}
	
	/// <summary>
	/// Left-facing floors negate X. For example, the first hero on a left floor goes to x 0, z
	/// -1.0, the second to x -0.4, z -1.5, and a third wraps back to slot 0.
	/// </summary>
	private void SetFloorHeroPos(GameObject hero)
	{
		if(IsDirectionLeft())
		{
			hero.GetComponent<IMover>().SetX(-CreatePosX[n_CreatePosIndex]);
			hero.GetComponent<IMover>().SetLineUpZ(CreatePosZ[n_CreatePosIndex]);
		}
		else
		{
			hero.GetComponent<IMover>().SetX(CreatePosX[n_CreatePosIndex]);
			hero.GetComponent<IMover>().SetLineUpZ(CreatePosZ[n_CreatePosIndex]);
		}
			
		n_CreatePosIndex++;
		
		if(n_CreatePosIndex >= CreatePosX.Length)
			n_CreatePosIndex = 0;
	}
	
	/// <summary>
	/// Removes the hero from the list before ClearUserSkill, then destroys it and its touch
	/// collider. On guardian floors, fewer than two remaining heroes restore the plain summon_floor
	/// sprite from the UI atlas. The skill buttons and hero buttons are refreshed even when no hero
	/// matched.
	/// </summary>
	public void ClearSummonHero(int nHeroHandle)
	{
		CHero cHero = GetCHeroByHandle(nHeroHandle);
		if(cHero != null)
		{
			m_SummonHero.Remove(cHero);
			ClearUserSkill(cHero.gameObject);	
			cHero.ReturnPool_NameLabel();
			Destroy(cHero.gameObject);	
			
			TouchMng.GetInstance().DeleteCollider(nHeroHandle, TouchMng.TOUCH_TYPE.HERO);
			
			if(IsFloorType(FloorType.GUARDIAN))
			{
				if(m_SummonHero.Count < 2)
				{
					floorSprite.atlas = Resources.Load("UI", typeof(UIAtlas)) as UIAtlas;
					floorSprite.spriteName = "summon_floor";
				}
				if(m_floorBar)
					m_floorBar.ShowFloorName(false);
			}
		}
		SetUserSkill();
		updateHeroButtons();
	}
	
	/// <summary>
	/// Assigns hold slots by attack type. One hero gets MELEE1 or RANGE1. Two heroes of the same
	/// type get slots 1 and 2 of that type. Mixed types give the first hero slot 1 of its type and
	/// the second hero slot 2 of its type.
	/// </summary>
	private void SetWharfPosition()
	{
		int count = GetSummonHeroCount();
		if(count < 1)
			return;
		if(count >= 2)
		{
			if(m_SummonHero[0] != null)
			{
				IMover hero = m_SummonHero[0].gameObject.GetComponent<IMover>();
				HeroMng.HERO_ATK_TYPE type = hero.GetHeroData().m_HeroXML.AtkType;
				if(m_SummonHero[1] != null)
				{
					IMover hero2 = m_SummonHero[1].gameObject.GetComponent<IMover>();
					HeroMng.HERO_ATK_TYPE type2 = hero2.GetHeroData().m_HeroXML.AtkType;
					
					if(type == type2)
					{
						if(type == HeroMng.HERO_ATK_TYPE.MELEE)
						{
							hero.SetHoldPosition(HOLD_POS.MELEE1);
		                    hero2.SetHoldPosition(HOLD_POS.MELEE2);
						}
						else
						{
							hero.SetHoldPosition(HOLD_POS.RANGE1);
		                    hero2.SetHoldPosition(HOLD_POS.RANGE2);
						}
					}
					else
					{
						if(type == HeroMng.HERO_ATK_TYPE.MELEE)
						{
							hero.SetHoldPosition(HOLD_POS.MELEE1);
						}
						else
						{
							hero.SetHoldPosition(HOLD_POS.RANGE1);
						}

						if(type2 == HeroMng.HERO_ATK_TYPE.MELEE)
						{
							hero2.SetHoldPosition(HOLD_POS.MELEE2);
						}
						else
						{
							hero2.SetHoldPosition(HOLD_POS.RANGE2);
						}
					}
				}
				else
				{
					// When entry 1 is null, only a melee first hero is given a slot here.
					if(type == HeroMng.HERO_ATK_TYPE.MELEE)
					{
						hero.SetHoldPosition(HOLD_POS.MELEE1);
					}
				}
			}
			else if(m_SummonHero[1] != null)
			{
				IMover hero2 = m_SummonHero[1].gameObject.GetComponent<IMover>();
				HeroMng.HERO_ATK_TYPE type2 = hero2.GetHeroData().m_HeroXML.AtkType;
				if(type2 == HeroMng.HERO_ATK_TYPE.MELEE)
				{
					hero2.SetHoldPosition(HOLD_POS.MELEE1);
				}
				else
				{
					hero2.SetHoldPosition(HOLD_POS.RANGE1);
				}
			}
		}
		else
		{
			IMover hero = m_SummonHero[0].gameObject.GetComponent<IMover>();
			HeroMng.HERO_ATK_TYPE type = hero.GetHeroData().m_HeroXML.AtkType;
			if(type == HeroMng.HERO_ATK_TYPE.MELEE)
			{
				hero.SetHoldPosition(HOLD_POS.MELEE1);
			}
			else
			{
				hero.SetHoldPosition(HOLD_POS.RANGE1);
			}
		}
	}
	
	/// <summary>
	/// Toggles the child objects UserSkillButton1 and UserSkillButton2.
	/// </summary>
	public void ShowUserSkill(bool bShow)
	{
		string floorButton = "UserSkillButton";
		for(int i = 0; i < 2; i++)
		{
			GameObject floorSkill = transform.FindChild(floorButton + (i+1)).gameObject;
			if(floorSkill)
				floorSkill.gameObject.SetActive(bShow);
		}
	}
	
	/// <summary>
	/// Applies to BASE floors only. It resets any skill button whose master is the given hero, or
	/// which has no master, back to the SummonHero action with the need_hero image.
	/// </summary>
	private void ClearUserSkill(GameObject go)
	{
		if(!IsFloorType(FloorType.BASE))
			return;
		
		string floorButton = "UserSkillButton";
		for(int i = 0; i < 2; i++)
		{
			GameObject floorSkill = transform.FindChild(floorButton + (i+1)).gameObject;
			if(floorSkill)
			{
				if(floorSkill.GetComponent<FloorUserSkill>().GetMasterGO() == null || floorSkill.GetComponent<FloorUserSkill>().GetMasterGO() == go)
				{
					floorSkill.GetComponent<FloorUserSkill>().Clear();
					floorSkill.GetComponent<FloorUserSkill>().GetComponent<UIButtonMessage>().functionName = "SummonHero";
					floorSkill.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "need_hero";
				}
			}
		}
	}
	
	/// <summary>
	/// Applies to BASE floors outside ATTACK games. Button i is bound to hero i: a filled slot gets
	/// SelectHero and that hero's skill image, an empty slot gets SummonHero. For example, with one
	/// hero, button 1 selects it and button 2 summons.
	/// </summary>
	public void SetUserSkill()
	{
		if(!IsFloorType(FloorType.BASE))
			return;
		if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
			return;
		
		for(int i = 0; i < 2; i++)
		{
			Transform skillButton = myTransform.FindChild("UserSkillButton" + (i + 1));
			if(m_SummonHero.Count <= i || m_SummonHero[i] == null)
			{
				skillButton.GetComponent<FloorUserSkill>().Clear();
				skillButton.GetComponent<FloorUserSkill>().GetComponent<UIButtonMessage>().functionName = "SummonHero";
				skillButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "need_hero";
			}
			else
			{
				skillButton.GetComponent<FloorUserSkill>().GetComponent<UIButtonMessage>().functionName = "SelectHero";
				skillButton.GetComponent<FloorUserSkill>().SetSkillImage(m_SummonHero[i].gameObject,
					                                                 m_SummonHero[i].GetHeroData().iUserSkillID);
			}
		}
	}
	
	private void SetFloorName(string floorName, Color color)
	{
		if(m_floorBar != null)
		{
			m_floorBar.SetFloorName(floorName, color);
		}
	}
	
	private void SetHeroRole(HeroMng.HERO_ROLE role)
	{
	}
	
	public void SetTimeLabel(int time)
	{
	}
	
	/// <summary>
	/// The maximum is two non-null heroes.
	/// </summary>
	public bool IsSummonHeroMaxCount()
	{
		return (GetSummonHeroCount() >= 2) ? true : false;
	}
	
	/// <summary>
	/// Counts only non-null entries, so the result can be lower than m_SummonHero.Count when
	/// entries have been destroyed.
	/// </summary>
	public int GetSummonHeroCount()
	{
		int count = 0;
		for(int i = 0; i < m_SummonHero.Count; i++)
			if(m_SummonHero[i] != null)
				count++;
		
		return count;
	}
	
	/// <summary>
	/// Returns the live list itself, so changes made by callers change this floor's heroes.
	/// </summary>
	public List<CHero> GetSummonHero()
	{
		return m_SummonHero;
	}
		
	public bool IsFloorType(FloorType type)
	{
		if(m_FloorType == type)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Creates the restrict panel only once, as a child of the floor at local z -35, then paints
	/// the occupied cells.
	/// </summary>
	public void SetAddRestric()
	{
		if (!m_RestricPanel) {
			m_RestricPanel = NGUITools.AddChild (gameObject, RestrictPrefab);
			Vector3 vLocalPos = m_RestricPanel.transform.localPosition;
			vLocalPos.z = -35;
			m_RestricPanel.transform.localPosition = vLocalPos;
			InitRestricGrid ();
		}
	}

	/// <summary>
	/// Removes the touch collider before dropping the gear from the list, then refreshes the
	/// buttons.
	/// </summary>
	public void SetDestoyGearFinish(int handle)
	{
		TouchMng.GetInstance().DeleteCollider(handle, TouchMng.TOUCH_TYPE.GEAR);
		
		GameObject gear = m_GearList.GetGearObj(handle);
		m_GearList.RemoveGear(handle);
		updateGearButtons();
	}

	public void ForceDestroyGear(int handle) {
		TouchMng.GetInstance ().DeleteCollider (handle, TouchMng.TOUCH_TYPE.GEAR);
		m_GearList.ForceRemoveGear (handle);
		updateGearButtons();
	}

	/// <summary>
	/// GetGear must find the handle, because the collider position is read from that gear's
	/// transform before the list entry moves.
	/// </summary>
	public void SetRepositionGear(int handle, float xPos) {
		TouchMng.GetInstance().UpdateColliderPosition(handle, GetGear(handle).GetComponent<IGear>().GetMyTransform(), TouchMng.TOUCH_TYPE.GEAR);
		m_GearList.RepositionGear (handle, xPos);
		updateGearButtons();
	}

	public GearInfo.CGearInfo GetGearInfo ()
	{
		return m_GearList;
	}

	public int GetGearCount()
	{
		return m_GearList.GetCount();
	}

	// 3타일을 확보해야 배치가능 하므로
	public bool GearAddAble()
	{
		// A floor has 10 grid units and each gear subtracts its grid count. For example, two
		// 3-cell gears leave 4 units, so placement is allowed; three such gears leave 1, so it is
		// refused.
		int nOpenGridCount = 10;
		foreach( GearInfo.CGearInfo.Info stGear in m_GearList.gearList )
		{
			nOpenGridCount -= stGear.GetGridCount();
		}

		if(nOpenGridCount >= 3)
			return true;
		
		return false;
	}

	/// <summary>
	/// Black marks occupied cells, green marks a valid preview cell and red marks an occupied cell
	/// under the current gear span.
	/// </summary>
	private static Color cOccupy	= new Color( 0.0f, 0.0f, 0.0f, 1.0f );
	private static Color cNotOccupy	= new Color( 0.0f, 0.7f, 0.0f, 1.0f );
	private static Color cMultiOccupy	= new Color( 0.7f, 0.0f, 0.0f, 1.0f );
	
	/// <summary>
	/// m_bOccupyGrid is static and therefore shared by every floor; it is indexed [row, col]. Cell
	/// ids are row*100+col, so 305 means row 3, column 5, which only works while iGridX stays below
	/// 100.
	/// </summary>
	public static int iGridX = 12;
	public static int iGridY = 6;
	public static bool[,] m_bOccupyGrid = new bool[iGridY, iGridX];

	/// <summary>
	/// Hides every panel cell, then shows the occupied ones in black. Panel children are found by
	/// their cell-id name.
	/// </summary>
	private void InitRestricGrid()
	{
		m_RestricPanel.SetActive (true);
		
		// 초기화 필요
		ClearRestric ();

		for( int i = 0; i < iGridY; i++ )
		{
			for( int j = 0; j < iGridX; j++ )
			{
				if( m_bOccupyGrid[i,j] )
				{
					int iIndex				= i * 100 + j;
					Transform transObj		= m_RestricPanel.transform.FindChild (iIndex.ToString () );
					
					transObj.GetComponent<UISprite>().color	= cOccupy;
					transObj.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the first iGridX*iGridY (72) sprites found under the panel.
	/// </summary>
	void ClearRestric ()
	{
		if (m_RestricPanel) {
			UISprite[] sprites = m_RestricPanel.transform.GetComponentsInChildren<UISprite> ();
			for (int i = 0, imax = iGridX * iGridY; i < imax; i++) {
				sprites[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Decodes each cell id and writes bShow into the shared occupancy grid.
	/// </summary>
	private void SetGridOccupy(List<int> list, bool bShow)
	{
		foreach( int iGrid in list )
		{
			m_bOccupyGrid[iGrid / 100, iGrid % 100] = bShow;
		}
	}
	
	/// <summary>
	/// Showing the grid hides guardian names, stops gear attacks, moves the shared FloorGrid object
	/// onto this floor (y offset -30, z -37) and wipes the whole shared occupancy grid. Hiding
	/// restarts the gears and hides the grid but leaves the occupancy values as they are.
	/// </summary>
	public void SetRestricGridBone( bool bShow )
	{
		m_bNameFlag = !bShow;
		SetEnableGear(!bShow);
		
		if(bShow)
		{
			FloorGrid.g_FloorGrid.SetActive(true);
			Vector3 vFloorPos	= transform.localPosition;
			vFloorPos.y += -30;
			vFloorPos.z = -37;
			FloorGrid.g_FloorGrid.transform.localPosition = vFloorPos;
			for( int i = 0; i < iGridY; i++ )
			{
				for( int j = 0; j < iGridX; j++ )
				{
					m_bOccupyGrid[i,j] = false;
				}
			}
		}
		else
		{
			FloorGrid.g_FloorGrid.SetActive(false);
		}
	}
	
	/// <summary>
	/// Applies to guardian floors only. When showing, the order matters: SetRestricGridBone wipes
	/// the grid, InitGridArray refills it from the gears and side columns, and SetAddRestric then
	/// paints it. Hiding destroys the panel and the direction arrow.
	/// </summary>
	public void ShowGrid( bool bShow )
	{
		if(m_FloorType != FloorType.GUARDIAN)
			return;
		
		SetRestricGridBone(bShow);

		Vector3 vLocalPos	= myTransform.localPosition;
		if(bShow)
		{
			// 파수꾼 층이 움직임 가능한 타일 셋팅
			InitGridArray();

			SetAddRestric();

			if(m_Direction == Direction.RIGHT)
			{
				FloorGrid.g_AllowRight.gameObject.SetActive(true);
				Vector3 vAllowPos = FloorGrid.g_AllowRight.transform.localPosition;
				// Moves the arrow to the floor's height while keeping its own x and z.
				vAllowPos.y = vLocalPos.y;
				FloorGrid.g_AllowRight.transform.localPosition = vAllowPos;
			}
			else
			{
				FloorGrid.g_AllowLeft.gameObject.SetActive(true);
				Vector3 vAllowPos = FloorGrid.g_AllowLeft.transform.localPosition;
				vAllowPos.y = vLocalPos.y;
				FloorGrid.g_AllowLeft.transform.localPosition = vAllowPos;
			}
		}
		else
		{
			NGUITools.Destroy(m_RestricPanel);
			m_RestricPanel = null;
			if(m_Direction == Direction.RIGHT)
			{
				FloorGrid.g_AllowRight.gameObject.SetActive(false);
			}
			else
			{
				FloorGrid.g_AllowLeft.gameObject.SetActive(false);
			}
			
		}
	}
	
	// 파수꾼 층이 움직임 가능한 타일 셋팅
	private void InitGridArray()
	{
		// 각 기어 점유 타일 On
		foreach( GearInfo.CGearInfo.Info stGear in m_GearList.gearList )
		{
			// Marks every cell reported as occupied by each gear on this floor.
			List<int> list = ObjectArrangeControl.GetInstance().GetOccupyList( stGear.m_Gear );
			foreach(int iGrid in list)
			{
				m_bOccupyGrid[iGrid / 100, iGrid % 100] = true;
			}
		}
		SetRestricSide();
	}

	/// <summary>
	/// Blocks three side columns in rows 1 to 5, leaving row 0 free. Odd floors block columns 0 to
	/// 2 and even floors block columns 9 to 11; for example, floor 5 blocks columns 0, 1 and 2.
	/// </summary>
	private void SetRestricSide()
	{
		if(m_nFloor % 2 == 1)
		{
			for(int j = 1; j < iGridY; j++)
			{
				for(int i = 0; i < iGridX; i++)
				{
					if(i == 0 || i == 1 || i == 2)
						m_bOccupyGrid[j, i] = true;
				}
			}
		}
		else
		{
			for(int j = 1; j < iGridY; j++)
			{
				for(int i = 0; i < iGridX; i++)
				{
					if(i == 9 || i == 10 || i == 11)
						m_bOccupyGrid[j, i] = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Commits a placement in three steps: repaint the cells, write the occupancy, then forget the
	/// preview cells.
	/// </summary>
	public void SetRestrict( List<int> list, bool bShow )
	{
		// 그리드 모습 변신 카드
		SetGrid (list, bShow);
		
		// 그리드 실체 점유
		SetGridOccupy(list, bShow);
		
		eraseGrid.Clear();
	}
	
	private void SetGrid(List<int> list, bool bShow)
	{
		// When hiding, the previous preview cells are hidden first.
		if(!bShow)
			SetBeforeGearGrid();
		
		SetGridnColorChange(list, bShow, true);
	}
	
	/// <summary>
	/// Paints the listed cells black (occupied) or green (free) and shows or hides them according
	/// to bShow. Every overlap cell in m_OccupyList is then repainted red regardless.
	/// </summary>
	private void SetGridnColorChange(List<int> list, bool bShow, bool bOccpupy)
	{
		int imax = list.Count;
		for(int i = 0; i < imax; i++)
		{
			Transform transObj		= m_RestricPanel.transform.FindChild (list[i].ToString());
			Color c = bOccpupy ? cOccupy : cNotOccupy;
			transObj.GetComponent<UISprite>().color	= c;
			transObj.gameObject.SetActive(bShow);
		}
		
		for(int i = 0; i < m_OccupyList.Count; i++)
		{
			Transform transObj		= m_RestricPanel.transform.FindChild(m_OccupyList[i]);
			transObj.GetComponent<UISprite>().color	= cMultiOccupy;
		}
	}

	// 그리드중 하나라도 겹치면 false
	public bool SetMoveGear(List<int> list)
	{
		// The move fails as soon as any cell is already occupied, but the shape is still previewed
		// through SetCurrentGrid.
		bool bAssign = true;

		foreach(int iGrid in list)
		{
			// Decodes a cell id; for example, 204 gives row 2, column 4.
			int row = iGrid / 100;
			int col = iGrid % 100;
			
			string strDebug = string.Empty;
			if(m_bOccupyGrid[row,col])
			{
				bAssign = false;
				break;
			}
		}

		SetCurrentGrid(list, bAssign);
		
		return bAssign;
	}
	
	/// <summary>
	/// Refreshes the overlap highlight around the pivot first. A left move needs column pivot-2 to
	/// exist and be free in rows 1 to 5. For example, pivot 3 checks column 1, and pivot 1 returns
	/// false.
	/// </summary>
	public bool IsLeftMove(int pivot)
	{
		CheckOverlap(pivot);
		
		if(pivot - 2 < 0)
			return false;
		
		for( int i = 1; i < iGridY; i++ )
		{
			if(m_bOccupyGrid[i, pivot-2])
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// First restores each previously flagged cell to black or green according to occupancy, then
	/// rebuilds the list from occupied cells in columns pivot-1 to pivot+1, rows 1 to 5. The pivot
	/// must be between 1 and 10, and the restrict panel must exist.
	/// </summary>
	public void CheckOverlap(int pivot)
	{
		for(int i = 0; i < m_OccupyList.Count; i++)
		{
			Transform transObj = m_RestricPanel.transform.FindChild(m_OccupyList[i]);
			int row = int.Parse(m_OccupyList[i])/100;
			int col = int.Parse(m_OccupyList[i])%100;
			Color c = m_bOccupyGrid[row, col] ? cOccupy : cNotOccupy;
		
			transObj.GetComponent<UISprite>().color = c;
		}
		
		m_OccupyList.Clear();
		for(int j = 1; j < iGridY; j++)
		{
			for(int i = pivot-1; i <= pivot+1; i++)
			{
				if(m_bOccupyGrid[j,i])
				{	
					m_OccupyList.Add( (j * 100 + i).ToString());
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of IsLeftMove: pivot 9 checks column 11, and pivot 10 returns false.
	/// </summary>
	public bool IsRightMove(int pivot)
	{
		CheckOverlap (pivot);
		
		if(pivot + 2 >= iGridX)
			return false;
		
		for( int i = 1; i < iGridY; i++ )
		{
			if(m_bOccupyGrid[i, pivot+2])
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Hides the last preview cells and forgets them.
	/// </summary>
	private void SetBeforeGearGrid()
	{
		SetGridnColorChange(eraseGrid, false, true);
		eraseGrid.Clear();
	}
	
	/// <summary>
	/// A valid shape hides the old preview and shows the new cells in green. An invalid shape shows
	/// only its free cells in the occupied colour, while overlap cells stay red.
	/// </summary>
	private void SetCurrentGrid(List<int> list, bool bAssign)
	{
		if(bAssign)
		{
			SetBeforeGearGrid();
			// eraseGrid now refers to the caller's list object itself, so the Clear in
			// SetBeforeGearGrid later empties that same list.
			eraseGrid = list;
			SetGridnColorChange(list, bAssign, false);
		}
		else
		{
			SetBeforeGearGrid();
			List<int> freeGrid = new List<int>();
			foreach(int iGrid in list)
			{
				if(m_bOccupyGrid[iGrid / 100, iGrid % 100] == false)
					freeGrid.Add(iGrid);
			}
			SetGrid(freeGrid, true);
			eraseGrid = freeGrid;
		}
	}
	
	// 주어진 그리드모양이 유닛 콜라이더랑 충돌인가 검사
	public bool IsIntersectsEnemy ()
	{
		// Counts enemies whose mover box collider intersects this floor's collider; true when at
		// least one does.
		int iIntersectsEnemy = 0;
		Bounds bounds = GetComponent<BoxCollider>().bounds;
		for(int i=0; i<m_EnemyList.Count; i++)
		{
			if(m_EnemyList[i] != null)
			{
				if (m_EnemyList[i].GetComponent<IMover>().GetBoxCollider().bounds.Intersects(bounds))
				{
					iIntersectsEnemy++;
				}
			}
		}
		
		return (iIntersectsEnemy > 0);
	}
	
	public bool IsInEnemy()
	{
		return m_EnemyList.Count > 0;
	}

	public List<IMover> GetEnemyList()
	{
		return m_EnemyList;
	}
	
	public void SetBuildStart()
	{
		if(m_FloorType != FloorType.GUARDIAN)
			return;
	}
	
	public void SetBuildLoad(long _sTime, long _dTime, bool _bCon)
	{
	}
	
	public void OnPressUI()
	{
		// Records the press and pointer position. The no-mode tip is shown unless a gear is
		// currently being added.
		bPress = true;
		bPressMenu = true;
		
		m_pressMousePos = Input.mousePosition;
		
		if(!m_bAddingGearFlag && null != m_floorBar)
			m_floorBar.ShowNoModeTip(true);
	}
	
	/// <summary>
	/// Only a press that Update did not turn into a drag toggles the menu, and never in ATTACK
	/// games: it opens the menu when none is on, otherwise it resets all menus and hides the batch
	/// UI. Touch state is reset unless ObjectArrangeControl holds new objects.
	/// </summary>
	public void OnReleaseUI()
	{
		if(bPress)
		{
			if(bPressMenu)
			{
				if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
				{
					if(!FloorMenu.GetInstance().IsFloorMenuOn())
					{
						OnFloorMenu();
					}
					else
					{
						FloorMenu.GetInstance().ResetAllFloorMenu();
						UIMng.SELF.HideFloorBatch();
					}
				}
			}
		}
		
		if(!ObjectArrangeControl.GetInstance().IsObjectsisNew())
		{
			TouchMng.GetInstance().Reset();
		}
		bPress = false;
		bPressMenu = false;
	}
	
	public void OnFloorMenu()
	{
		// Ignored while GuardMng.RunningPack is true. A second tap on this floor's open menu in
		// control mode tries to pick a gear; otherwise the menu opens for this floor.
		if (GuardMng.RunningPack () == true)
			return;

		// 이미 떠 있는 메뉴를 다시 선택했을시 처리
		if (FloorMenu.GetInstance ().IsFloorMenuOn (this)) {
			
			if(FloorMenu.GetInstance().IsControlMode())
			{
				ControlGear();
			}
		}
		else 
		{
			FloorMenu.GetInstance().SetFloorMenu(this);
		}
		OnFloorMenuBtnClicked();
	}
	
	
	private void ControlGear()
	{
		// Only a gear that is ready is handed to the arrange control.
		GameObject gear = GetClickedObject("Gear");
		if(gear != null && gear.GetComponent<IGear>().IsGearStateReady())
		{
			// 할매버그 수정
			ObjectArrangeControl.GetInstance().SetControlObject( gear, this, false );
		}
	}
	
	/// <summary>
	/// Starts or stops the attack invoke on every live gear object in the list.
	/// </summary>
	public void SetEnableGear( bool bEnable )
	{
		foreach( GearInfo.CGearInfo.Info stGear in m_GearList.gearList )
		{
			GameObject objGear = stGear.GetGearObj();
			if( objGear != null )
			{
				if( bEnable )
					objGear.GetComponent<IGear>().StartAttackInvoke();
				else
					objGear.GetComponent<IGear>().StopAttackInvoke();
			}
		}
	}
	
	/// <summary>
	/// Reached through the static AllGearLateUpdate, once per floor.
	/// </summary>
	private void GearLateUpdate()
	{
		foreach( GearInfo.CGearInfo.Info stGear in m_GearList.gearList )
		{
			GameObject objGear = stGear.GetGearObj();
			if( objGear != null )
				objGear.GetComponent<IGear>().OnceLateUpdate();
		}
	}
	
	// 배치 모드시 관련 초기화
	public void SetFloorMenuInit()
	{
		FloorMenu.GetInstance ().SetModeInit ();
	}
	
	private void OnDrag(Vector2 delta)
	{
	}
	
	public void ShowRange(bool bShow)
	{
		m_Range.SetActive(bShow);
	}
	
	/// <summary>
	/// Scales the background height by floor count; for example, a stored y of 0.5 with 3 floors
	/// gives 1.5.
	/// </summary>
	public void SetRange(int nFloorCount)
	{
		if(m_Range == null)
			return;
		
		Vector3 vScale = m_RangScale;
		vScale.y *= nFloorCount;
		
		m_Range.transform.FindChild("Background").localScale = vScale;
	}
	
	/// <summary>
	/// Registers the floor, creates the enemy and gear lists, caches guardian labels and sprite,
	/// gives FOOD and GOLD floors a self-targeted button and wires the optional Range child.
	/// </summary>
	void Awake()
	{
		myTransform = transform;
		
		if(m_FloorType != FloorType.NONE)
			instances.Add(this);
		
		// 메델 타입 따로 저장할 클래스 두기

		m_EnemyList = new List<IMover> ();
		m_GearList	= new GearInfo.CGearInfo ();
		// Guardian floors keep their scale tween disabled and their labels hidden until
		// StartEffect or SetFloor turns them on.
		if (m_FloorType == FloorType.GUARDIAN) {
			GetComponent<TweenScale>().enabled = false;
			if(null != m_floorBar)
			   m_floorBar.ShowFloorName(false);

			m_FloorLabel = myTransform.FindChild("FloorLabel").gameObject;
			m_FloorLabel.SetActive(false);
			m_FloorLabelBack = myTransform.FindChild("LabelBack").gameObject;
			m_FloorLabelBack.SetActive(false);

			floorSprite = myTransform.FindChild("FloorSprite").GetComponent<UISprite>();
		}

		if(m_FloorType == FloorType.FOOD || m_FloorType == FloorType.GOLD)
		{
			// SetResourceFunc later retargets this button, so it depends on the component being
			// added here.
			UIButtonMessage buttonMsg = gameObject.AddComponent<UIButtonMessage>();
			buttonMsg.target = gameObject;
		}
		
		
		Transform tf = transform.FindChild("Range");
		if(tf)
		{
			m_Range		= tf.gameObject;
			// Stores the unscaled background size for SetRange before hiding the range.
			m_RangScale = m_Range.transform.FindChild("Background").localScale;
			m_Range.SetActive(false);
			GameObject go = UIMng.SELF.UserSkillRangeObject;
			if(go != null)
				m_Range.transform.FindChild("Background").GetComponent<UIButtonMessage>().target = go;
		}

	}
	
	private void SetResourceFunc()
	{
		// Only FOOD and GOLD floors have this component, added in Awake.
		UIButtonMessage buttonMsg = gameObject.GetComponent<UIButtonMessage>();
		buttonMsg.target = SceneMng.GetInstance().gameObject;
		buttonMsg.functionName = "ShowResourceUp";
	}
	
	public void StartEffect ()
	{
		// Starts the build effect from an invisible state: label alpha 0 (Commit pushes the tk2d
		// text colour change), sprite alpha 0, then the tweens are enabled.
		Color na = m_FloorLabel.GetComponent<tk2dTextMesh> ().color;
		na.a = 0;
		m_FloorLabel.GetComponent<tk2dTextMesh>().color = na;
		m_FloorLabel.GetComponent<tk2dTextMesh> ().Commit ();
		
		myTransform.FindChild("FloorSprite").GetComponent<UISprite>().alpha = 0;
		GetComponent<TweenScale>().enabled	= true;
		myTransform.FindChild("FloorSprite").GetComponent<TweenAlpha>().enabled = true;
	}
	
	public void CreateFinish ()
	{
		// Plays the finish sound, shakes the scroll camera when one exists and restores the label
		// alpha to 1.
		SoundMng.GetInstance().PlaySound("floor_done");
		if( SceneMng.ScrollCamera )
		{
			Util.GetInstance().ShakePosition( SceneMng.ScrollCamera.gameObject, 0.0f, 0.02f, 0.3f );
		}
		
		Color na = m_FloorLabel.GetComponent<tk2dTextMesh> ().color;
		na.a = 1;
		m_FloorLabel.GetComponent<tk2dTextMesh>().color = na;
		m_FloorLabel.GetComponent<tk2dTextMesh> ().Commit ();
		
		ObjectMng.GetInstance ().CreateSfx (80017, this.gameObject, false, false, false);
	}

	void OnDestroy()
	{
		// Matches Awake: only floors that are not NONE were registered.
		if(m_FloorType != FloorType.NONE)
			instances.Remove(this);

		DestroyAllSummonHero();
		// Later calls on this floor that use these lists meet null; RemoveFloorEnemyList checks
		// for that.
		m_EnemyList = null;
		m_GearList = null;
	}
	
	/// <summary>
	/// Destroys the hero objects and empties the list. Unlike ClearSummonHero, it does not touch
	/// colliders or skill buttons.
	/// </summary>
	public void DestroyAllSummonHero()
	{
		for(int i = 0; i < m_SummonHero.Count; i++)
		{
			if(m_SummonHero[i] != null)
			{
				Destroy(m_SummonHero[i].gameObject);
			}
		}
		m_SummonHero.Clear();
	}
	
	public Vector3 GetWharfPos()
	{
		return m_Wharf.transform.position;
	}
	
	public void Init()
	{
		// Lets dragging the wharf scroll the camera. On guardian floors it also finds the ToolBar
		// and registers this floor with it, which must happen before any toolbar-dependent call.
		if( m_Wharf != null && SceneMng.ScrollCamera)
		{
			m_Wharf.GetComponent<UIDragCamera>().draggableCamera = SceneMng.ScrollCamera.GetComponent<UIDraggableCamera> ();
		}

		if (m_FloorType == FloorType.GUARDIAN) {
			m_floorBar = myTransform.FindChild("ToolBar").GetComponent<FloorToolBar>();
			m_floorBar.setFoor(this);

		}
	}
	
	/// <summary>
	/// For guardian floors: with no heroes the number label follows bVisible and the name stays
	/// hidden; with heroes the name shows only when bVisible and m_bNameFlag are both true. The
	/// floor sprite is toggled only when visibility changes and a toolbar exists.
	/// </summary>
	private void SetVisible(bool bVisible)
	{
		if(m_FloorType == FloorType.GUARDIAN)
		{
			if(GetSummonHeroCount() == 0)
			{
				if(m_FloorLabel)
				{
					m_FloorLabel.SetActive(bVisible);
					m_FloorLabelBack.SetActive(bVisible);
				}
				if(m_floorBar != null)
					m_floorBar.ShowFloorName(false);
			}
			else if( m_floorBar != null)
			{
				m_floorBar.ShowFloorName(m_bNameFlag ? bVisible : false);
			}
			if(m_FloorLabel)
			{
				m_FloorLabel.SetActive(bVisible);
				m_FloorLabelBack.SetActive(bVisible);
			}
		}
		
		if(bShow == bVisible)
			return;
		
		if(m_floorBar)
			floorSprite.enabled = bVisible;
		
		bShow = bVisible;
	}
	
	void Update()
	{
		// Runs only on the main floor, or on a BASE floor that has no data yet.
		if(m_floorData == null && m_FloorType != FloorType.BASE)
			return;
		
		if(m_floorData != null && !m_floorData.IsMainFloor())
		{
			return;
		}
		
		if(myTransform == null)
		{
			Util.CustomLog("myTransform = null!");
			return;
		}
		
		if(SceneMng.ScrollCamera == null)
		{
			Util.CustomLog("SceneMng.m_ScrollCamera = null");
			return;
		}
		
		float distance = Vector3.Distance(SceneMng.ScrollCamera.transform.position, myTransform.position);
		// A floor more than 1.5 world units from the scroll camera is hidden.
		if(distance > 1.5f)
		{
			SetVisible(false);
		}
		else
		{
			SetVisible(true);
		}
		
		if(m_FloorType == FloorType.NONE)
			return;
		
		if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
			return;
		
		if(!ObjectArrangeControl.GetInstance())
		{
			Util.CustomLog("ObjectArrangeControl.GetInstance()=null>>>>" + m_floorData.GetFloorIndex());
			return;
		}

		
		if(bPressMenu)
		{
			if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
			{
				Vector3 vNewMousePos = Input.mousePosition;
				float fMove = Mathf.Abs(m_pressMousePos.y - vNewMousePos.y);
				// A vertical move over 10 pixels cancels the menu tap, resets the menus and touch
				// state on guardian and base floors, and resets the toolbar buttons.
				if(fMove > 10.0f)
				{
					if(m_FloorType == FloorType.GUARDIAN || m_FloorType == FloorType.BASE)
					{
						if(FloorMenu.GetInstance().gameObject.activeSelf)
							FloorMenu.GetInstance().Reset();
						TouchMng.GetInstance().Reset ();

						UIMng.SELF.HideFloorBatch();
					}

					if(m_floorBar != null)
						m_floorBar.resetButtonStatus();
						
					bPressMenu = false;
				}
			}
		}
	}
	
	public void SetFloor(int nFloor)
	{
		// For example, floor 7 faces RIGHT (odd), and on a guardian floor its label reads 7-3 =
		// "4".
		m_nFloor		= nFloor;
		m_Direction		= (m_nFloor % 2 == 0) ? Direction.LEFT : Direction.RIGHT;
		
		if( m_FloorType == FloorType.GUARDIAN )
		{
			m_FloorLabel.GetComponent<tk2dTextMesh>().text	= ( m_nFloor - BASE_FLOOR_COUNT ).ToString();
			m_FloorLabel.SetActive( true );
			m_FloorLabelBack.SetActive( true );
			m_FloorLabel.GetComponent<tk2dTextMesh>().Commit ();
		}
	}
	
	private GameObject GetClickedObject(string tagName)
	{
		if(!SceneMng.ScrollCamera)
			return null;
		GameObject prevObj = null;
		
		// Returns the first hit carrying the tag in array order; Physics.RaycastAll does not sort
		// its hits by distance.
		Ray ray = SceneMng.ScrollCamera.ScreenPointToRay(Input.mousePosition);
	    RaycastHit[] hits;
		hits = Physics.RaycastAll(ray);
		
		foreach ( RaycastHit hit  in hits )		
		{
			prevObj			= hit.collider.gameObject;
			if( prevObj != null && prevObj.tag == tagName )
				return prevObj;
		}
		return null;
	}
	
	public bool IsDirectionLeft()
	{
		return (m_Direction == Direction.LEFT) ? true : false;
	}
	
	// 몇층인지 리턴
	public int GetFloorIndex()
	{
		return m_nFloor;
	}
	
	public float GetFloorX()
	{
		return myTransform.position.x;
	}
	
	public float GetFloorWidth()
	{
		return GetComponent<BoxCollider>().size.x;
	}
	
	public float GetFloorHeight()
	{
		return GetComponent<BoxCollider>().size.y;

	}
	
	/// <summary>
	/// Clamps x so an object of width fBoundX stops at the far edge of the floor in its facing
	/// direction. For example, with floor x 0 and width 2 on a left floor, fPosX 0.9 and bound 0.4
	/// give checkPos 1.1 &gt; 1, so it returns 1 - 0.2 = 0.8.
	/// </summary>
	public float Calc (float fPosX, float fBoundX)
	{
		// 층의 앞/뒤 50%는 인정
		float calcValue = 0.50f;
		float halfTileSize = GetComponent<BoxCollider> ().bounds.size.x * calcValue;

		// 이미 나갔을때만 처리
		if (IsDirectionLeft ()) {
			float checkPos	= fPosX + fBoundX * 0.5f;
			if(myTransform.position.x + halfTileSize < checkPos)
			{
				return myTransform.position.x + halfTileSize - fBoundX * 0.5f;
			}
		} else {
			float checkPos	= fPosX - fBoundX * 0.5f;
			if(myTransform.position.x - halfTileSize > checkPos)
			{
				return myTransform.position.x - halfTileSize + fBoundX * 0.5f;
			}
		}
		
		return fPosX;
	}
	
	// 히어로가 이층에서 벗어나는지 검사
	public bool IsOverFloorRight (float fPosX, float fBoundX)
	{
		// The object's right edge is compared with the floor centre plus width times 0.45 on left
		// floors, or 0.5 otherwise. For example, width 2 on a left floor sets the limit at x+0.9.
		float checkPos	= fPosX + fBoundX * 0.5f;
		float calcValue = 0.5f;

		if (IsDirectionLeft ()) 
		{
			calcValue = 0.45f;
		}
		if(myTransform.position.x + GetComponent<BoxCollider>().bounds.size.x * calcValue < checkPos)
		{
			return true;
		}
		return false;
	}
	
	public bool IsOverFloorLeft (float fPosX, float fBoundX)
	{
		// Mirror of IsOverFloorRight; the 0.45 factor applies on right-facing floors.
		float checkPos		= fPosX - fBoundX * 0.5f;
		float calcValue 	= 0.5f;

		if (!IsDirectionLeft ()) {
			calcValue = 0.45f;
		}
		if(myTransform.position.x - GetComponent<BoxCollider>().bounds.size.x * calcValue > checkPos)
		{
			return true;
		}
		return false;
	}
	
	public bool IsInFloor(float fPosX, float fBoundX)
	{
		// maxX holds the object's left edge and minX its right edge, so the result is true only
		// when the object lies fully inside the floor. For example, floor 0 of width 2 with the
		// object at 0.9 and width 0.4 gives a right edge of 1.1 > 1, so false.
		float maxX = fPosX - fBoundX * 0.5f;
		float minX = fPosX + fBoundX * 0.5f;
		float halfTileSize	= GetComponent<BoxCollider>().bounds.size.x * 0.5f;
		float checkMaxX		= myTransform.position.x + halfTileSize;
		float checkMinX		= myTransform.position.x - halfTileSize;
		if(checkMaxX < minX)
			return false;
		
		if(checkMinX > maxX)
			return false;
		return true;
	}

	public bool IsInFloor (float fPosX, float fBoundX, bool isForward)
	{
		// Returns false only once the object's trailing edge has passed the far end of the floor
		// for its direction.
		if (m_Direction == Direction.RIGHT) {
			float checkPos = fPosX - fBoundX * 0.5f;
			if(myTransform.position.x + GetComponent<BoxCollider>().bounds.size.x * 0.5f < checkPos)
			{
				return false;
			}
		} else if (m_Direction == Direction.LEFT) {
			float checkPos = fPosX + fBoundX * 0.5f;
			if(myTransform.position.x - GetComponent<BoxCollider>().bounds.size.x * 0.5f > checkPos)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsInFloorMilitiaMan (float fPosX, float fBoundX)
	{
		// True once any part of the object has crossed the near edge on the side where militia
		// start.
		if (m_Direction == Direction.RIGHT) {
			float checkPos = fPosX + fBoundX * 0.5f;
			if(myTransform.position.x - GetComponent<BoxCollider>().bounds.size.x * 0.5f < checkPos)
			{
				return true;
			}
		} else if (m_Direction == Direction.LEFT) {
			float checkPos = fPosX - fBoundX * 0.5f;
			if(myTransform.position.x + GetComponent<BoxCollider>().bounds.size.x * 0.5f > checkPos)
			{
				return true;
			}
		}
		return false;
	}

	public float GetFloorY()
	{
		// Bottom of the collider.
		return myTransform.position.y - GetComponent<BoxCollider>().bounds.size.y * 0.5f;
	}
	
	/// <summary>
	/// Right floors start at the left edge and left floors at the right edge, at the bottom. For
	/// example, a floor at (2, 5) of size (4, 1) facing right gives (0, 4.5).
	/// </summary>
	public Vector3 GetStartPos()
	{
		Vector3 vSize		= GetComponent<BoxCollider>().bounds.size;
		float fHalfFloorSize= vSize.x * 0.5f;
		float fHalfHeight	= vSize.y * 0.5f;
		
		float fPosY			= myTransform.position.y - fHalfHeight;
		float fPosX			= 0;
		if(m_Direction == Direction.RIGHT)
		{
			fPosX			= myTransform.position.x - fHalfFloorSize;
		}
		else
		{
			fPosX			= myTransform.position.x + fHalfFloorSize;
		}
		
		Vector3 pos;
		pos.x	= fPosX;
		pos.y	= fPosY;
		pos.z	= myTransform.position.z;
		
		return pos;
	}
	
	/// <summary>
	/// Starts at the opposite end from GetStartPos.
	/// </summary>
	public Vector3 GetMilitiaManStartPos ()
	{
		Vector3 vSize		= GetComponent<BoxCollider>().bounds.size;
		float fHalfFloorSize= vSize.x * 0.5f;
		float fHalfHeight	= vSize.y * 0.5f;
		
		float fPosY			= myTransform.position.y - fHalfHeight;
		float fPosX			= 0;
		if(m_Direction == Direction.LEFT)
		{
			fPosX			= myTransform.position.x - fHalfFloorSize;
		}
		else
		{
			fPosX			= myTransform.position.x + fHalfFloorSize;
		}
		
		Vector3 pos;
		pos.x	= fPosX;
		pos.y	= fPosY;
		pos.z	= myTransform.position.z;
		
		return pos;
	}
	
	/// <summary>
	/// Bottom centre of the floor.
	/// </summary>
	public Vector3 GetPos()
	{
		Vector3 vSize		= GetComponent<BoxCollider>().bounds.size;
		float fHalfHeight	= vSize.y * 0.5f;
		
		float fPosY			= myTransform.position.y - fHalfHeight;
		float fPosX			= myTransform.position.x;
		
		Vector3 pos;
		pos.x	= fPosX;
		pos.y	= fPosY;
		pos.z	= myTransform.position.z;
		
		return pos;
	}
	
	public void HideMenu()
	{
	}

	public int GetNewGearHandle()
	{
		return m_GearList.CreateHandle ();
	}
	
	public int GetGearHandle(GameObject gearObj)
	{
		return m_GearList.GetGearHandle(gearObj);
	}
	
	public GameObject GetGear(int nHandle)
	{
		return m_GearList.GetGearObj(nHandle);
	}
	
	public void GearMakeStart(int handle)
	{
		// If the gear object is missing, the method returns before any collider or gear setup.
		GameObject gear = m_GearList.GetGearObj(handle);
		GearMng.GearData data = GearMng.GetInstance().GetGearInfoHandle( handle );
		// gear가 없을수도 있다
		if(gear == null)
		{
			return;
		}
		
		// 제작 완료되면 삭제요청하는 버튼 리턴
		TouchMng.GetInstance().AddGearCollider(handle, gear);
		
		// 기어 데이터 셋팅
		gear.GetComponent<IGear>().ShowCompleteGuage();
		gear.GetComponent<IGear>().SetHandle(handle);
		gear.GetComponent<IGear>().SetLevel(data.iLvShow);
		gear.GetComponent<IGear>().SetGearExp(0);

		updateGearButtons();
	}
	
	// 현재 층 기어 리스트에 추가
	public void AddGearList( GameObject gearObj, int handle, float posX , int grade)
	{
		// 이미 있는지 검사
		for(int i = 0; i < m_GearList.GetCount(); i++ )
		{
			// A handle already in the list is ignored.
			if(m_GearList.gearList[i].GetHandle() == handle)
				return;
		}
		
		// 리스트에 추가
		m_GearList.Add(gearObj, handle, posX , grade);
		updateGearButtons();
	}
	
	public void RemoveGearList(GameObject gameObject)
	{
		m_GearList.RemoveGear(gameObject);
		updateGearButtons();
	}
	
	private IEnumerator CheckNoModeTip()
	{
		// Shows the no-mode tip after 2.2 seconds; it is started by name from GearColliderEnable.
		yield return new WaitForSeconds( 2.2f );
		if(null != m_floorBar)
			m_floorBar.ShowNoModeTip(true);
		StopCoroutine("CheckNoModeTip");
	}
	
	// 기어 충돌 체크 끄기, 켜기
	public void GearColliderEnable(bool bEnable)
	{
		// Enables or disables every gear's collider, ends adding mode and starts the tip timer
		// again.
		foreach( GearInfo.CGearInfo.Info stGear in m_GearList.gearList )
		{
			GameObject objGear = stGear.GetGearObj();
			if( objGear != null )
			{
				objGear.GetComponent<IGear>().ColliderEnable(bEnable);
			}
		}
		
		m_bAddingGearFlag = false;
		StartCoroutine("CheckNoModeTip");
	}

	public void ClearEnemyList ()
	{
		m_EnemyList.Clear ();
	}

	private void OnTriggerEnter(Collider collider)
	{
		// 히어로
		if(IMover.IsAttackType(collider.tag, OType.MoverType.HERO))
		{		
			// Dead movers are ignored; living ones are tracked before the alarm checks.
			IMover temp = collider.gameObject.GetComponent<IMover>();
			if(temp.IsDeath())
				return;

			m_EnemyList.Add (temp);

			// 5층이상 되도 함성 울리게
			if(GetTotalFloor(false) <= 3)
				return;

			// The alarm sounds only in NORMAL games with more than 3 non-resource floors, only on
			// floor index BASE_FLOOR_COUNT+1, and only once until cleared. GetFloorByStair(4)
			// resolves to this same floor, so the warning appears when the camera is more than 1
			// unit away from it.
			if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
				return;

			if(!m_bAlram)
			{
				if(GetFloorIndex() - BASE_FLOOR_COUNT == 1)
				{	
					m_bAlram = true;
					SoundMng.GetInstance ().PlaySound ("invasion_alarm");
					// 4층 모습이 화면에 나오리만큼 가까우면 게임매니저에서 경보 숨길 예정
					if(SceneMng.ScrollCamera)
					{
						float distance = Vector3.Distance(SceneMng.ScrollCamera.transform.position, GetFloorByStair(4).myTransform.position);
						if(distance > 1.0f)
							SceneMng.GetInstance().ShowVentureWarning();
					}
				}
			}
		}
	}
	
	private void OnTriggerExit(Collider collider)
	{
		// 히어로
		if(IMover.IsAttackType(collider.tag, OType.MoverType.HERO))
		{
			RemoveFloorEnemyList(collider.gameObject.GetComponent<IMover>());
		}
		
		// Re-arms the alarm once the alarm floor is empty.
		if(m_EnemyList.Count == 0 && GetFloorIndex() - BASE_FLOOR_COUNT == 1)
			m_bAlram = false;
	}
	
	// 이거 꼭 4층 검사하지 않아도 되니까 떼낸다.
	public void RemoveFloorEnemyList( IMover mover )
	{
		// Guards against the list having been set to null in OnDestroy.
		if( null != m_EnemyList && m_EnemyList.Contains( mover ) )
		{
			m_EnemyList.Remove( mover );
		}
	}
	
	public bool AddGear(GearMng.GearData gear)
	{
		// Restores a saved, completed gear at its stored position. m_floorData must already be
		// set, since the touch collider is added only on the main floor. The gear is listed with
		// grade -1.
		GameObject gearObj = ObjectMng.GetInstance().AddGear(this, gear);

		// 오브젝트 매니져에서 실패했을경우 리턴
		if(gearObj == null)
			return false;
		
		// 완료된 엘리베이터 기어 데이터 셋팅
		IGear gearClass = gearObj.GetComponent<IGear>();
		gearClass.InitPostion(gear.fGearPos);
		gearClass.SetCompleted();
		
		if(m_floorData.IsMainFloor())
			TouchMng.GetInstance().AddGearCollider(gear.iHandle, gearObj);

		gearClass.CheckNameLabel_Force();

		m_GearList.Add(gearObj, gear.iHandle, gear.fGearPos, -1);
		updateGearButtons();
		
		return true;
	}
	
	public void AddGear(int iHandle, int iID, int iLevel, int iLimit)
	{
		GameObject gearObj	= ObjectMng.GetInstance().AddGear( this, iHandle, iID, iLevel, iLimit );
		
		// 기존에 배치된 기새 리스트
		Vector3 vLocalPos	= gearObj.transform.localPosition;
		float[] stdGearPos = GetStdGearPos();
		// GetFirstValidGearPos returns 0 when no slot is free. Since no standard slot equals 0,
		// that unambiguously means the floor is full; the gear is then put at slot 1 and left for
		// manual arrangement.
		vLocalPos.x		= GetFirstValidGearPos();
		
		ObjectArrangeControl.GetInstance().SetControlObject( gearObj, this, true );
		
		if( Mathf.Approximately(vLocalPos.x, 0.0f) )
		{
			vLocalPos.x = stdGearPos[1];
			gearObj.GetComponentInChildren<IGear>().SetPosition( vLocalPos.x );
		}
		else
		{
			gearObj.GetComponentInChildren<IGear>().SetPosition( vLocalPos.x );
			
			// Otherwise the position is confirmed at once, except during tutorial step 1.
			if(!NewTutorialMng.bRunning || NewTutorialMng.m_nTutorialStep != 1)
			{
				// 엘베 붙여진 곳 바로 확정  이거 난데 왜했지
				// 어드 밸리를 새로 하기하다보니 조건 추가함 ㅜ
				ObjectArrangeControl.GetInstance().OnOK();
			}
		}
		
		
		m_bAddingGearFlag = true;
		
		OnFloorMenuBtnClicked();
		HideMenu();
	}
	
	public void AddEvolutionGear(int handle, int id, int level, int Limit, float gearPos, int gGrade)
	{
		GameObject gearObj	= ObjectMng.GetInstance().AddGear( this, handle, id, level, Limit );
		// The order matters: GearMakeStart looks the gear up in the list, so AddGearList must come
		// first or setup is skipped.
		AddGearList( gearObj, handle, gearPos, gGrade );		
		GearMakeStart( handle );
		gearObj.GetComponent<IGear>().SetEvolutionPosition( gearPos );
		gearObj.GetComponent<IGear>().OnceLateUpdate();
	}

	public void ResetBarButton()
	{
		if(m_floorBar != null)
			m_floorBar.resetButtonStatus();
	}

	public void ResetFloorMenu()
	{
		// Menus are left alone while an object is being arranged.
		if(ObjectArrangeControl.GetInstance() && ObjectArrangeControl.GetInstance().IsObjectArrangeing())
		{
			return;
		}
		FloorMenu.GetInstance().ResetAllFloorMenu();
	}	
    public void OnHeroSelected(GameObject heroObj)
    {
        if (m_floorBar)
        {
            m_floorBar.onHeroSelected(heroObj);
        }
    }
    public void OnGearSelected(GameObject gearObj)
    {
        if (m_floorBar)
        {
            m_floorBar.onGearSelected(gearObj);
        }
    }
    public void updateHeroButtons()
    {
        if (m_floorBar == null)
            return;
        m_floorBar.updateHeroButtons();
    }
    public void updateGearButtons()
    {
        if (m_floorBar == null)
        {
            Util.CustomLog("楼层机关部署：floor bar is null");
            return;
        }
        m_floorBar.updateGearButtons();
    }
    
	/// <summary>
	/// 获取该层级部署的英雄总战斗力
	/// </summary>
	public int getHerosPower()
	{
		// Sums the attack power of the non-null heroes that have data; for example, 120 + 80 =
		// 200.
		if(null == m_SummonHero || m_SummonHero.Count == 0)
			return 0;
		int pwr = 0;
		CHero csh;
		for(int i =0;i<m_SummonHero.Count;++i){
			if(null == m_SummonHero[i]) continue;
			csh = m_SummonHero[i].GetComponent<CHero>();
			if(csh && csh.GetHeroData() != null){
				pwr += csh.GetHeroData().GetHeroAtkPower();
			}
		}
		return pwr;
	}
    /// <summary>
    /// 获取该层级部署的机关的战斗力
    /// </summary>
	public int getGearsPower()
	{
		if(null == m_GearList || m_GearList.GetCount()==0)
			return 0;
		GameObject go;
		IGear ig;
		// Gear power is summed as a float and truncated once at the end; for example, 10.6 + 20.7
		// = 31.3 gives 31.
		float gearsPower = 0;
		for(int i = 0;i<m_GearList.gearList.Count;++i){
			go = m_GearList.gearList[i].m_Gear;
			ig = go.GetComponent<IGear>();
			if(ig){
				gearsPower += ig.GetGearData().GetAtkPower();
			}
		}
		return (int)gearsPower;
	}
	/// <summary>
	/// 层级综合战斗力：层级的伤害总值。包含所有在该层级部署的英雄与机关。
	/// </summary>
	public int getFloorPower()
	{
		return getHerosPower() + getGearsPower();
	}

	/// <summary>
	/// 获取该层级的机关标准布局：左【2】，左【1】，右【1】.
	/// </summary>
	/// <returns>The direction left1 right2.</returns>
	public float[] GetStdGearPos()
	{
		// Three slots 0.3 apart, shifted by facing. Left floors use -0.45, -0.15, 0.15; right
		// floors use -0.15, 0.15, 0.45.
		float[] xs= new float[3];
		if(IsDirectionLeft()){
			xs[0] = -0.45f;
			xs[1] = -0.15f;
			xs[2] =  0.15f;
		}else{
			xs[0] = -0.15f;
			xs[1] =  0.15f;
			xs[2] =  0.45f;
		}
		return xs;
	}

	/// <summary>
	/// 创建匹配函数：遍历已创建的机关，根据其位置顺序存放与标准位置的偏离量【1.修正偏离量】，最偏离的位置存入：一个该层的顺序列表【2.新生成机关的位置】
	/// </summary>
	/// <returns>The gears position.</returns>
	public List<float> ModifyGearsPos ()
	{
		// Snaps each gear within 0.11 of a slot onto it, checking slot 2, then 1, then 0, and
		// sends CS_MOVE_GEAR only when it actually moved. Gears already exactly on a slot are
		// skipped, and gears far from every slot keep their position. It returns the slots no gear
		// claimed; for example, a single gear at 0.2 on a right floor snaps to 0.15 and leaves
		// [-0.15, 0.45].
		float[] sGearPos = GetStdGearPos();

		List<float> temp = new List<float>();
		for (int i = 0, ty = sGearPos.Length; i < ty; i++) {
			temp.Add(sGearPos[i]);
				}

		foreach (GearInfo.CGearInfo.Info stGear in m_GearList.gearList) 
		{
			float currentPos = stGear.GetGearObj().transform.localPosition.x;
			if (Mathf.Abs (sGearPos[2] - currentPos) <= 0.11f) 
			{
				temp.Remove (sGearPos[2]);
				if (Mathf.Approximately (sGearPos[2], currentPos))
					continue;

				currentPos = sGearPos[2];
				CS_MOVE_GEAR packet = new CS_MOVE_GEAR (stGear.GetHandle (), GetFloorIndex (), sGearPos[2]);
				ConnectMng.GetInstance ().SendPacket (packet, new string[] {"SC_MOVE_GEAR","SC_MOVE_GEAR_FAILED"});
			} 
			else if (Mathf.Abs (sGearPos[1] - currentPos) <= 0.11f) 
			{
				temp.Remove (sGearPos[1]);
				if (Mathf.Approximately (sGearPos[1], currentPos))
					continue;

				currentPos = sGearPos[1];
				CS_MOVE_GEAR packet = new CS_MOVE_GEAR (stGear.GetHandle (), GetFloorIndex (), sGearPos[1]);
				ConnectMng.GetInstance ().SendPacket (packet, new string[] {"SC_MOVE_GEAR","SC_MOVE_GEAR_FAILED"});
			} 
			else if (Mathf.Abs (sGearPos[0] - currentPos) <= 0.11f) 
			{
				temp.Remove (sGearPos[0]);
				if (Mathf.Approximately (sGearPos[0], currentPos))
					continue;

				currentPos = sGearPos[0];
				CS_MOVE_GEAR packet = new CS_MOVE_GEAR (stGear.GetHandle (), GetFloorIndex (), sGearPos[0]);
				ConnectMng.GetInstance ().SendPacket (packet, new string[] {"SC_MOVE_GEAR","SC_MOVE_GEAR_FAILED"});
			}
				
			stGear.GetGearObj ().GetComponent<IGear> ().ForcePosition (currentPos);
		}

		return temp;
	}

	/// <summary>
	/// 找到第一个可放置机关的位置（从左【2】到右【1】）
	/// </summary>
	/// <returns>The first valid gear position.</returns>
	private float GetFirstValidGearPos()
	{
		// A slot counts as free when no gear is within 0.21 of it; since slots are 0.3 apart, one
		// gear blocks at most one slot. For example, a gear at -0.15 on a right floor blocks slot
		// 0, so 0.15 is returned. If every slot is blocked, 0 is returned.
		float[] sGearPos = GetStdGearPos();

		float current0Pos = 0;
		bool bValid = true;

		for(int i=0, ty = sGearPos.Length; i < ty; i++ )
		{
			bValid = true;
			
			foreach( GearInfo.CGearInfo.Info stGear in m_GearList.gearList )
			{
				// 이미 위치에 기어가 있으면 true -> false
				if(System.Math.Abs(stGear.GetGearObj().transform.localPosition.x - sGearPos[i]) < 0.21f)
				{
					bValid = false;
					break;
				}
			}
			
			if(bValid)
			{
				current0Pos = sGearPos[i];
				break;
			}
		}

		return current0Pos;
	}
}
