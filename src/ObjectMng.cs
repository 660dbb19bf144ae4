/*
 * Central scene manager that spawns game objects through ModelMng.LoadPrefab, configures them,
 * parents most under m_ObjectRoot and keeps lists of monsters, heroes, gears and drop items so
 * they can be stopped, recovered or cleared in bulk. A single instance is found lazily by
 * GetInstance, and Awake must create the four lists before any add or bulk method runs. Effect and
 * sprite creators first ask IsShowSfx, and some also skip positions outside the camera viewport,
 * returning null in those cases. The pool helpers at the end wrap the PoolManager pool named Pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts;

/// <summary>
/// 각종 필요한 오브젝트를 raw하게 생성하고 관리 하는 클래스
/// </summary>
public class ObjectMng : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned by CreateGuagebar with Instantiate, not loaded through ModelMng.
	/// </summary>
	public GameObject	m_GearGuageSlider				= null;
	public GameObject	m_HeroSkillButton				= null;
	public GameObject	m_Chicken						= null;

	/// <summary>
	/// Parent transform for tracked units, gears, bars, labels and buttons; bombs, lasers, drop
	/// items and number HUDs are not parented here by this class.
	/// </summary>
	public GameObject	m_ObjectRoot					= null;

	// 몬스터 오브젝트 리스트
	private List<IMover> m_MonsterObject				= null;
	// 영웅 캐릭터 오브젝트 리스트
	private List<IMover> m_HeroObject					= null;
	// 건물 오브젝트 리스트
	private List<GameObject> m_GearObject				= null;
	// 모은 아이템 리스트(돈, 음식, 카드)
	private List<GameObject> m_DropItem					= null;



	//------------------------------------------------------------------------------------------------
	public void RemoveDropItem( GameObject go )
	{
		// Removes only the first matching reference and does nothing if the object is absent; the
		// object itself is not destroyed.
		m_DropItem.Remove(go);
	}
	


	
	/// <summary>
	/// Cached by GetInstance on its first successful lookup; nothing else in this class assigns it.
	/// </summary>
	private static ObjectMng instance = null;
	public static ObjectMng GetInstance()
	{
		if(!instance)
		{
			// FindObjectOfType finds only active objects, so a disabled manager leads to the error
			// log and a null result.
			instance = FindObjectOfType(typeof(ObjectMng)) as ObjectMng;
			if (!instance)
			{
				Debug.LogError ("ObjectMng:There needs to be one active ObjectMng script on a GameObject in your scene.");
				return null;
			}
		}
		
		return instance;
	}
	
	/// <summary>
	/// All four lists are created here, so calling any add, reset or bulk method before Awake
	/// throws on a null list.
	/// </summary>
	void Awake()
	{
		m_MonsterObject = new List<IMover>();
		m_HeroObject = new List<IMover>();
		m_GearObject = new List<GameObject>();
		m_DropItem = new List<GameObject>();
	}
	
	void OnDestroy()
	{
		
	}
	
	void Start()
	{

	}
	
	void Update()
	{
	}
	
	public List<IMover> GetMonsterList()
	{
		return m_MonsterObject;
	}
	
	public List<IMover> GetHeroList()
	{
		return m_HeroObject;
	}
	
	
	/// <summary>
	/// Reset all objects.
	/// </summary>
	public void Reset()
	{
		// Each loop walks backwards and uses Unity's bool conversion, so entries whose objects
		// were already destroyed are skipped rather than forced to die; each list is cleared
		// afterwards regardless. Drop items are left alone here; RemoveDropItem() handles them.
		for (int i = m_MonsterObject.Count - 1; i >= 0; i--)
		{
			if ((bool)m_MonsterObject[i])
			{
				m_MonsterObject[i].ForceDie();
				
				m_MonsterObject[i] = null;
			}
		}
		m_MonsterObject.Clear();
		
		for (int i = m_HeroObject.Count - 1; i >= 0; i--)
		{
			if ((bool)m_HeroObject[i])
			{
				m_HeroObject[i].GetComponent<IMover>().ForceDie();
				
				m_HeroObject[i] = null;
			}
		}
		m_HeroObject.Clear();
		
		for (int i = m_GearObject.Count - 1; i >= 0; i--)
		{
			if ((bool)m_GearObject[i])
			{
				// Gears are torn down through IGear.DestroyGear instead of ForceDie.
				m_GearObject[i].GetComponent<IGear>().DestroyGear();
				
				m_GearObject[i] = null;
			}
		}
		m_GearObject.Clear();			
	}


	public void RemoveDropItem()
	{
		// Each live item is destroyed through its DropResourceItem, or failing that its
		// DropCardItem; an item with neither component is only forgotten when the list is cleared.
		for (int i = m_DropItem.Count - 1; i >= 0; i--)
		{
			if ( m_DropItem[i] )
			{
				if ( m_DropItem[i].GetComponent<DropResourceItem>() )
					m_DropItem[i].GetComponent<DropResourceItem>().ForceDestroy();
				else if ( m_DropItem[i].GetComponent<DropCardItem>() )
					m_DropItem[i].GetComponent<DropCardItem>().ForceDestroy();
			}
		}
			
		m_DropItem.Clear();			
		
	}
	
	public void MoverContinueMove()
	{
		// Only the hero list is resumed; monsters are not touched.
		for (int i = 0; i < m_HeroObject.Count; i++)
		{
			if (m_HeroObject[i] != null)
			{
				m_HeroObject[i].ContinueMove();
			}
		}
	}
	
	public void AllGearSkillForceReady()
	{
		for (int i = 0; i < m_GearObject.Count; i++)
		{
			if (m_GearObject[i] != null)
			{
				m_GearObject[i].GetComponent<IGear>().SkillForceReady();
			}
		}
	}
	
	public void AllHeroCalcHP()
	{
		for (int i = 0; i < m_HeroObject.Count; i++)
		{
			if (m_HeroObject[i] != null)
			{
				m_HeroObject[i].CalcHP();
			}
		}
	}
	
	public void AllHeroRecovery()
	{
		for (int i = 0; i < m_HeroObject.Count; i++)
		{
			if (m_HeroObject[i] != null)
			{
				// Each non-null entry is expected to be a CHero; the as-cast gives null for any
				// other IMover.
				CHero hero = (m_HeroObject[i]as CHero);
				
				// Fight delegates를 지운다.
				hero.RemoveFightDelegates();
				// hold를 지운다.
				hero.MoveHoldPosition(false);
				// 회복
				hero.RecoveryHP();
				// Queue에서 액션을 꺼내서 초기화 한다.
				hero.ContinueMove();
				
				hero.SkillForceReady();
			}
		}
	}
		
	public void RemoveAllMonster()
	{
		// Monsters are killed and their game objects destroyed, then the list is emptied in one
		// step, since removing inside this forward loop would skip entries.
		for (int i = 0; i < m_MonsterObject.Count; i++)
		{
			if (m_MonsterObject[i] != null)
			{
				m_MonsterObject[i].ForceDie();
				
				Destroy(m_MonsterObject[i].gameObject);
			}
		}
		
		m_MonsterObject.Clear();
		
		
		// Only MILITIAMAN heroes are killed, destroyed and removed from the list; surviving heroes
		// stay tracked here.
		for (int i = 0; i < m_HeroObject.Count; i++)
		{
			if (m_HeroObject[i] != null)
			{
				if (m_HeroObject[i].GetMoverTypeX() == OType.MoverType.MILITIAMAN)
				{
					m_HeroObject[i].ForceDie();
					
					Destroy(m_HeroObject[i].gameObject);
				}				
			}
		}
		
		// RemoveAll also drops null entries, so the list ends up holding only the surviving
		// non-militia heroes.
		m_HeroObject.RemoveAll(h => h == null || h.GetMoverTypeX() == OType.MoverType.MILITIAMAN);
	}
	
	public void AllStop()
	{
		// Every monster and hero loses its target, but only those currently attacking are switched
		// to ACTION_MOVE_STOP, so moving units keep their current action. Gears lose all targets
		// and stop their attack invoke, which RestartGearAttackInvoke starts again.
		for (int i = 0; i < m_MonsterObject.Count; i++)
		{
			if (m_MonsterObject[i] != null)
			{
				m_MonsterObject[i].RemoveTargetObj();
				if (m_MonsterObject[i].IsAttack() )
				{
					m_MonsterObject[i].SetAction(Action.ActionType.ACTION_MOVE_STOP);
				}
			}
		}
		
		for (int i = 0; i < m_HeroObject.Count; i++)
		{
			if (m_HeroObject[i] != null)
			{
				m_HeroObject[i].RemoveTargetObj();
				if (m_HeroObject[i].IsAttack() )
				{
					m_HeroObject[i].SetAction(Action.ActionType.ACTION_MOVE_STOP);
				}
			}
		}
		
		for (int i = 0; i < m_GearObject.Count; i++)
		{
			if (m_GearObject[i] != null)
			{
				m_GearObject[i].GetComponent<IGear>().RemoveAllTargetObj();
				m_GearObject[i].GetComponent<IGear>().StopAttackInvoke();
			}
		}
	}
	
	public void GearExpBarActive(bool bFlag)
	{

	}
	
	public void GearLevelUpButton(bool bFlag)
	{
		// Shows or hides the level-up control on every live gear; AddMonster() hides it each time
		// it spawns.
		foreach(GameObject gear in m_GearObject)
		{
			if (gear != null)
			{
				gear.GetComponent<IGear>().SetLevelUpActive(bFlag);
			}
		}
	}
	
	
	public void RestartGearAttackInvoke()
	{
		foreach(GameObject gear in m_GearObject)
		{
			if (gear != null)
			{
				gear.GetComponent<IGear>().StartAttackInvoke();
			}
		}
	}
	
	public void AutoAddMonster()
	{
		// Toggle: the first call spawns through AddMonster every 0.25 s, starting 0.25 s after the
		// call, which adds four monsters per second; the next call cancels the repeat.
		float fTime = 0.25f;
		
		if (IsInvoking("AddMonster"))
		{
			CancelInvoke("AddMonster");			
		}
		else
		{
			InvokeRepeating("AddMonster", fTime, fTime);
		}
	}
	
	/// <summary>
	/// 적군을 생성한다.
	/// </summary>
	public GameObject AddMonster()
	{
		// Spawns the fixed model 70002 at level 1 with HP, attack and defence levels of 1 on the
		// top floor; returns null with nothing spawned when there is no top floor.
		Floor floor = Floor.GetTopFloor();
		
		if ( floor == null ) return null;
		
		// Both side effects happen before the prefab is loaded: GuardMng is told a pack is running
		// and gear level-up controls are hidden.
		GuardMng.SetRunningPack(true);
		GetInstance().GearLevelUpButton(false);

		GameObject retObj = ModelMng.GetInstance().LoadPrefab(70002);
		IMover mover = retObj.GetComponent<IMover>();
		mover.SetMoverData(70002, 1, MoverTable.GetInstance().GetData(70002), 1, 1, 1);
		mover.SetFloor(floor);
		// Offsets the line-up Z by -0.02; the parameterised overload sets no line-up Z.
		mover.SetLineUpZ( -0.02f );
			
		m_MonsterObject.Add(mover);
		
		retObj.transform.parent = m_ObjectRoot.transform;	
		
		return retObj;
	}
	
	/// <summary>
	/// 적군을 생성한다.
	/// </summary>
	public GameObject AddMonster(int iID, int nLevel, int nHpLv, int nAttackLv, int nDefenseLv)
	{
		// Unlike the parameterless overload, this one changes neither GuardMng nor the gear
		// level-up controls.
		Floor floor = Floor.GetTopFloor();
		
		if ( floor == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(iID);
		// A missing model logs the ID and returns null before anything is added to the monster
		// list.
		if (retObj == null )
		{
			Util.CustomLogError("Model ID Not Found = " + iID);
			return null;
		}
		
		IMover mover = retObj.GetComponent<IMover>();
		mover.SetMoverData(iID, nLevel, MoverTable.GetInstance().GetData(iID), nHpLv, nAttackLv, nDefenseLv);
		mover.SetFloor(floor);
		
		m_MonsterObject.Add(mover);
		
		retObj.transform.parent = m_ObjectRoot.transform;

		return retObj;
	}
	
	/// <summary>
	/// 일꾼 생성
	/// </summary>
	public void CreateBaseTree()
	{
		// Only one base tree at a time: it is created only while CBaseTree.bLive is false; one
		// still standing is made whole.
		if(!CBaseTree.bLive)
			// 일꾼나무 생성
			AddBaseTree(Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT).GetComponent<Floor>(), 60003);
		else if(CBaseTree.g_BaseTree != null)
			CBaseTree.g_BaseTree.GetComponent<CBaseTree>().Recover();
	}
	
	/// <summary>
	/// 일꾼나무 생성 처리
	/// </summary>
	private GameObject AddBaseTree(Floor floor, int iID)
	{
		// The tree is parented under the root but kept in none of the lists, so Reset and
		// RemoveAllMonster do not reach it.
		if ( floor == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(iID);
		
		IMover mover = retObj.GetComponent<IMover>();
		mover.SetMoverData(iID, 1, MoverTable.GetInstance().GetData(iID), 1, 1, 1);
		mover.SetFloor(floor);
		
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}
	
	/// <summary>
	/// 영웅을 생성한다.
	/// </summary>
	public GameObject AddHeroObj(Floor floor, HeroData heroData, bool bFloorBatchHeros)
	{
		// Returns null without spawning when the floor or hero data is null, or when the hero's
		// model ID has no prefab.
		if ( floor == null || heroData == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(heroData.GetMoveId());
		if ( retObj == null )	{ Debug.LogError("해당 인덱스가 model.xml에 없습니다. "+ heroData.GetMoveId()); return null; }
		
		IMover hero = retObj.GetComponent<IMover>();
		
		hero.SetFloorBatchHeros(bFloorBatchHeros);
		hero.SetHeroData(heroData);
		// With bFloorBatchHeros true the hero is placed on the given floor; otherwise the floor
		// argument is only null-checked and the hero goes to the top floor.
		if ( bFloorBatchHeros == true ) 		hero.SetFloor(floor);
		else									hero.SetFloor(Floor.GetTopFloor());
		
		m_HeroObject.Add(hero);
		
		
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}
	
	
	/// <summary>
	/// Bomb를 생성한다.
	/// </summary>
	public GameObject AddBomb(Floor floor, IMover targetObj)
	{
		// The floor is only null-checked; the bomb is attached to the target but neither tracked
		// nor parented here, so Reset leaves it alone. AddCannonBomb does the same with model
		// 22005 and CCannonBomb.
		if ( floor == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(24004);
		CBomb bomb = retObj.GetComponent<CBomb>();
		bomb.AttachObject(targetObj);
		
		return retObj;
	}
	
	/// <summary>
	/// Cannon Bomb를 생성한다.
	/// </summary>
	public GameObject AddCannonBomb(Floor floor, IMover targetObj)
	{
		if ( floor == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(22005);
		CCannonBomb bomb = retObj.GetComponent<CCannonBomb>();
		bomb.AttachObject(targetObj);
		
		return retObj;
	}
	
	
	//------------------------------------------------------------------------------------------------
	/// <summary>
	/// 자원 떨군다.
	/// </summary>
	public GameObject AddDropResource(Floor floor, GameObject targetObj, bool bGold)
	{
		// true drops gold and false drops food; both use prefab 100004 and differ only in the type
		// passed to Init, 0 or 1.
		if ( bGold )
		return DropGoldItem(floor, targetObj);
		
		return DropFoodItem(floor, targetObj);
	}
	
	/// <summary>
	/// 카드 떨군다.
	/// </summary>
	public GameObject AddDropCard(Floor floor, GameObject targetObj, DropMng.Generate.CardData daropData)
	{
		// The card item is tracked in m_DropItem so IsDropItem and RemoveDropItem() see it, and
		// its button message is routed to this manager, where ClickDropCardItem takes the clicked
		// object.
		if ( floor == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(100003);
		DropCardItem dci = retObj.GetComponent<DropCardItem>();
		dci.Init(targetObj, daropData);
		retObj.GetComponent<UIButtonMessage>().target = this.gameObject;
		
		m_DropItem.Add(retObj);
		
		return retObj;
	}
	
	private GameObject DropGoldItem(Floor floor, GameObject targetObj)
	{
		if ( floor == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(100004);
		DropResourceItem dri = retObj.GetComponent<DropResourceItem>();
		dri.Init(targetObj, 0/* 0 은 돈*/ );
	
		// Routes the button message to this manager, where ClickGoldItem or ClickFoodItem forwards
		// the click to the item's DropResourceItem.
		retObj.GetComponent<UIButtonMessage>().target = this.gameObject;
		m_DropItem.Add(retObj);
	
		return retObj;
	}
	
	private GameObject DropFoodItem(Floor floor, GameObject targetObj)
	{
		if ( floor == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(100004);
		DropResourceItem dri = retObj.GetComponent<DropResourceItem>();
		dri.Init(targetObj, 1/* 1 은 식량*/);

		retObj.GetComponent<UIButtonMessage>().target = this.gameObject;
		m_DropItem.Add(retObj);

		return retObj;
	}
	
	public bool IsDropItem()
	{
		// True as soon as one entry is still live; destroyed items left in the list compare equal
		// to null in Unity and do not count, so an empty list or one holding only destroyed items
		// gives false.
		for (int i = 0; i < m_DropItem.Count; i++)
		{
			if (m_DropItem[i] != null)
			{
				return true;
			}
		}
		return false;
	}
	public void ClickDropCardItem(GameObject pGo) 
	{
		pGo.GetComponent<DropCardItem>().OnClickItem();
	}
	
	public void ClickGoldItem(GameObject pGo) 
	{
		pGo.GetComponent<DropResourceItem>().OnClickItem();
	}
	
	public void ClickFoodItem(GameObject pGo) 
	{
		pGo.GetComponent<DropResourceItem>().OnClickItem();
	}

	//------------------------------------------------------------------------------------------------
	//------------------------------------------------------------------------------------------------
	
	/// <summary>
	/// Gear를 생성한다.
	/// </summary>
	public GameObject AddGear(Floor floor, GearMng.GearData gearData)
	{
		// Returns null when floor or data is null; the gear is tracked so Reset and the bulk gear
		// methods reach it.
		if ( floor == null || gearData == null ) return null;
		
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(gearData.iID);
	
		IGear gear = retObj.GetComponent<IGear>();
		gear.SetFloor(floor);
		gear.SetData(gearData);
		
		m_GearObject.Add(retObj);
		
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}
	
	/// <summary>
	/// Gear를 생성한다.
	/// </summary>
	public GameObject AddGear(Floor floor, int iHandle, int nIndex, int level, int enchant)
	{
		if ( floor == null) return null;
		
		// Here the model index doubles as the prefab ID; handle, floor and model index are set
		// before SetData receives index, level and enchant.
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(nIndex);
	
		IGear gear = retObj.GetComponent<IGear>();
		gear.SetHandle(iHandle);
		gear.SetFloor(floor);
		gear.SetModelIndex(nIndex);
		
		gear.SetData(nIndex, level, enchant);
		
		m_GearObject.Add(retObj);
		
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}
	
	//------------------------------------------------------------------------------------------------	
	
	public GameObject CreateSfxRandomPos(int nSfxIndex, GameObject attachObject, bool bAttach)
	{
		// Passes bCenter and bLoop as false, so the attach-object viewport check still applies and
		// a null result is passed on unchanged.
		GameObject goSfx = CreateSfx(nSfxIndex, attachObject, bAttach, false, false);
		if( goSfx == null) return null;

		Vector3 pos = goSfx.transform.position;
		// Each axis moves by xRandomF(0.4f) minus 0.2; a draw of 0.1 shifts it by -0.1, one of 0.3
		// by +0.1.
		pos.x += Util.GetInstance().xRandomF(0.4f) - 0.2f;
		pos.y += Util.GetInstance().xRandomF(0.4f) - 0.2f;
		
		goSfx.transform.position = pos;
		
		return goSfx;
	}
	
    public GameObject CreateSfx(int nSfxIndex, Vector3 vPos)
	{
		// show효과설정 못하는 폰이라면 loadSfx하지 않는다.

		if( !IsShowSfx(nSfxIndex) )	{ return null; }
		
		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nSfxIndex);

		if ( retObj == null ) return null;
		
		// A prefab may come with or without a CSfx; one is added when missing, and either way
		// InitPlay gets the same arguments. The other CreateSfx variants follow this pattern.
		if (retObj.GetComponent<CSfx>() == null)
		{
			CSfx sfx = retObj.AddComponent<CSfx>();
			
			sfx.InitPlay(vPos, nSfxIndex);
		}
		else
		{
			retObj.GetComponent<CSfx>().InitPlay(vPos, nSfxIndex);
		}
		
        return retObj;
    }

    /// <summary>
	/// 이팩트 : 골드 플러스 수치정보
	/// </summary>
	/// <param name="nSfxIndex"></param>
	/// <param name="vPos"></param>
    public GameObject CreateSfx(int nSfxIndex, Vector3 vPos, int incomeUp)
    {
        // show효과설정 못하는 폰이라면 loadSfx하지 않는다.
        if (!IsShowSfx(nSfxIndex)) { return null; }

        GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nSfxIndex);

        if (retObj == null) return null;
		
        //이펙트 오브젝트(retObj)의 하위 Text 오브젝트(FB_Plus1/UI매니저로 동적으로 이미지 할당)
        retObj.transform.FindChild("FB_Plus1").renderer.material.mainTexture = Resources.Load("Texture/+" + incomeUp) as Texture;


        if (retObj.GetComponent<CSfx>() == null)
        {
            CSfx sfx = retObj.AddComponent<CSfx>();

            sfx.InitPlay(vPos, nSfxIndex);
        }
        else
        {
            retObj.GetComponent<CSfx>().InitPlay(vPos, nSfxIndex);
        }

        return retObj;
    }

	public GameObject CreateSprite(int nIndex, GameObject parentGo)
	{
		if( !IsShowSfx(nIndex) )	{ return null; }
		
		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nIndex);

		if ( retObj == null ) return null;
		
		// When no SpriteMng exists in the children, the object is returned without being played.
		if (retObj.GetComponentInChildren<SpriteMng>())
		{
			retObj.GetComponentInChildren<SpriteMng>().Play(parentGo);
		}
		
        return retObj;
	}
	
	public GameObject CreateSprite(int nIndex, Vector3 vPos, Vector3 localScale)
	{
		if( !IsShowSfx(nIndex) )	{ return null; }
		
		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nIndex);

		if ( retObj == null ) return null;
		
		if (retObj.GetComponentInChildren<SpriteMng>())
		{
			retObj.GetComponentInChildren<SpriteMng>().Play(vPos, localScale);
		}
		
        return retObj;
	}
	
	private bool IsShowSfx(int nModelIndex)
	{
		// show효과설정 못하는 폰이라면 loadSfx하지 않는다.
		if( SystemOption.IsShowSFX )	{ return true; }	// 설정이 on일때는 무조건 on
		
		// Reached only when the SFX option is off: models with priority 0 are hidden and any other
		// priority is shown. For example, with the option off, priority 0 returns false and
		// priority 2 returns true.
		int nPriority = ModelMng.GetInstance().GetPriority( nModelIndex );
		
		if( nPriority == 0 )			{ return false; }	// 우선순위가 0인 효과만 show off되며 나머지는 on 임

		return true;
	}
	
	public GameObject CreateSfx(int nSfxIndex, Vector3 vPos, GameObject callObj, string func, bool bRealTime)
	{
		// show효과설정 못하는 폰이라면 loadSfx하지 않는다.
		if( !IsShowSfx(nSfxIndex) )	{ return null; }

		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nSfxIndex);

		if ( retObj == null ) return null;

		if (retObj.GetComponent<CSfx>() == null)
		{
			CSfx sfx = retObj.AddComponent<CSfx>();
			
			sfx.InitPlay(vPos, nSfxIndex, callObj, func, bRealTime);
		}
		else
		{
			// When the prefab already has a CSfx, the callback object, function and real-time flag
			// are passed on as well.
			retObj.GetComponent<CSfx>().InitPlay(vPos, nSfxIndex, callObj, func, bRealTime);
		}
		
        return retObj;	
	}
	
	public GameObject CreateNonPlaySfx(int nSfxIndex, Vector3 vPos, GameObject callObj, string func, bool bRealTime)
	{
		// show효과설정 못하는 폰이라면 loadSfx하지 않는다.
		if( !IsShowSfx(nSfxIndex) )	{ return null; }

		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nSfxIndex);

		if ( retObj == null ) return null;
		
		if (retObj.GetComponent<CSfx>() == null)
		{
			CSfx sfx = retObj.AddComponent<CSfx>();
			
			// Uses InitNonPlay, which takes the same arguments as the callback form of InitPlay.
			sfx.InitNonPlay(vPos, nSfxIndex, callObj, func, bRealTime);
		}
		else
		{
			// When the prefab already has a CSfx, the callback object, function and real-time flag
			// are passed on as well.
			retObj.GetComponent<CSfx>().InitNonPlay(vPos, nSfxIndex, callObj, func, bRealTime);
		}
		
        return retObj;	
	}
	
    public GameObject CreateSfx(int nSfxIndex, GameObject attachObject, bool bAttach, bool bCenter, bool bLoop)
	{
		
		// show효과설정 못하는 폰이라면 loadSfx하지 않는다.
		if( !IsShowSfx(nSfxIndex)	)	{ return null; }
		
		// A null attach object skips the viewport check and goes straight to loading.
		if(attachObject)
		{
			// 보이지 않는 화면에서 이펙트 생성하지 않음으로써 메모리를 줄임
			Axis axisDirection = Axis.Y;
			
			if(Util.GetInstance().IsInCameraViewPort(attachObject.transform.position, axisDirection) == false)
			{
				return null;
			}
		}

		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nSfxIndex);

		if ( retObj == null ) return null;
		
		if (retObj.GetComponent<CSfx>() == null)
		{
			CSfx sfx = retObj.AddComponent<CSfx>();
			
			sfx.InitPlay(attachObject, bAttach, nSfxIndex, bCenter, bLoop);
		}
		else
		{	
			retObj.GetComponent<CSfx>().InitPlay(attachObject, bAttach, nSfxIndex, bCenter, bLoop);
		}

        return retObj;		
	}
	
    public GameObject CreateSfx(int nSfxIndex, Vector3 vPos, float fTime)
	{
		// show효과설정 못하는 폰이라면 loadSfx하지 않는다.
		if( !IsShowSfx(nSfxIndex)	)	{ return null; }
		
		Axis axisDirection = Axis.Y;

		// The viewport check uses the spawn position itself, so an off-screen position returns
		// null before anything is loaded.
		if(Util.GetInstance().IsInCameraViewPort(vPos, axisDirection) == false) { return null; }

		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nSfxIndex);

		if ( retObj == null ) return null;
		
		if (retObj.GetComponent<CSfx>() == null)
		{
			CSfx sfx = retObj.AddComponent<CSfx>();
			
			sfx.InitPlay(vPos, nSfxIndex, fTime);
		}
		else
		{	
			retObj.GetComponent<CSfx>().InitPlay(vPos, nSfxIndex, fTime);
		}
		
        return retObj;
	}
	
    public GameObject CreateSfx(int nSfxIndex, GameObject attachObject, float fTime, bool bCenter)
	{
		// show효과설정 못하는 폰이라면 loadSfx하지 않는다.
		if( !IsShowSfx(nSfxIndex)	)	{ return null; }
		
		if(attachObject)
		{
			Axis axisDirection = Axis.Y;

			if(Util.GetInstance().IsInCameraViewPort(attachObject.transform.position, axisDirection) == false)
			{
				return null;
			}
		}
		
		GameObject retObj = null;
        retObj = ModelMng.GetInstance().LoadPrefab(nSfxIndex);

		if ( retObj == null ) return null;
		
		if (retObj.GetComponent<CSfx>() == null)
		{
			CSfx sfx = retObj.AddComponent<CSfx>();
			
			sfx.InitPlay(attachObject, nSfxIndex, fTime, bCenter);
		}
		else
		{	
			retObj.GetComponent<CSfx>().InitPlay(attachObject, nSfxIndex, fTime, bCenter);
		}
		
        return retObj;
	}
	//------------------------------------------------------------------------------------------------	
	//------------------------------------------------------------------------------------------------
	
	public GameObject CreateGuagebar()
	{
		GameObject retObj = Instantiate(m_GearGuageSlider) as GameObject;
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}
	
	public GameObject CreateHPbar(Color color)
	{
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(90006);
		// Tints the sprite at Slider/Foreground; the prefab must contain that child path.
		UISlicedSprite pSprite = retObj.transform.FindChild("Slider").FindChild("Foreground").GetComponent<UISlicedSprite>();
		pSprite.color = color;
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}

	public GameObject CreateHeroSkillButton()
	{
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(90005);
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}
	
	public GameObject CreateNameLabel()
	{
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(90009);
		retObj.transform.parent = m_ObjectRoot.transform;
		
		return retObj;
	}
	
	

	public GameObject CreateLaser()
	{
		// Returned without a parent; the caller places it.
		GameObject retObj = ModelMng.GetInstance().LoadPrefab(80088);
		
		return retObj;
	}


	
	public GameObject CreateLevel(bool bHaveSkill)
	{
		GameObject retObj = ModelMng.GetInstance().LoadPrefab( 90008);

		// The GearSkill child is shown only when the gear has a skill.
		retObj.transform.FindChild("GearSkill").gameObject.SetActive(bHaveSkill);

		retObj.transform.parent = m_ObjectRoot.transform;
						
		return retObj;
	}
	
	public GameObject CreateNumberHUD(Vector3 vPos, Color color, int nGold, string format)
	{
		GameObject retObj = ModelMng.GetInstance().LoadPrefab( 80087);

		retObj.transform.position = vPos;
		retObj.GetComponent<UILabel>().color = color;
		// The text is format applied to nGold, so a format of +{0} with 30 gives +30; the label is
		// destroyed after 2 seconds.
		retObj.GetComponent<UILabel>().text = String.Format(format, nGold);
		
		Destroy(retObj, 2.0f);
		
		return retObj;
	}
	
	// 자원수급 이팩트 오브젝트 생성
	public GameObject CreateDropResourceEffect()
	{
		GameObject retObj = ModelMng.GetInstance().LoadPrefab( 80086);

		return retObj;
	}

	/// <summary>
	/// Returns null for every index, and ReleaseObjectPool does nothing, so these two provide no
	/// pooling.
	/// </summary>
	public GameObject GetObjectPool(int nModelIndex)
	{	
		return null;
	}
		
	public void ReleaseObjectPool(int nModelIndex, GameObject gameObj)
	{
	}
	
	//////////////////////////////////////////////////////////
	// Spawn Pool Extension
	public static bool IsSpawned(Transform transform)
	{
		// With no pools registered every transform counts as not spawned; otherwise the pool named
		// Pool decides.
		if( PoolManager.Pools.Count == 0 )							{ return false; }
		// pool key name (PoolManager-ExamplePoolCode.cs)
		return PoolManager.Pools["Pool"].IsSpawned(transform); 
	}
	
	public static void PoolDespawn(Transform transform)
	{
		// Only transforms the pool reports as spawned are despawned; anything else is left as it
		// is.
		if( IsSpawned(transform) == false)							{ return; }
		if( PoolManager.Pools.Count == 0 )							{ return; }
		
		// 할당해지(pool key name "Pool" -> PoolManager-ExamplePoolCode.cs)
		PoolManager.Pools["Pool"].Despawn(transform);	
	}		
}
