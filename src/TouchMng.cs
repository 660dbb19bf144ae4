/*
 * Keeps two dictionaries of proxy objects keyed by handle, one for heroes and one for gears,
 * created under the HeroTouch and GearTouch children. UpdateColliderPosition moves them to follow
 * their owners. OnTouchEvent raycasts through the scroll camera, records the touched floor, fills
 * m_PickList, and opens the hero or gear menu for the entry at m_iEventCount after a 0.1 second
 * delay. NextStep walks to the next entry. Reset cancels pending menus, empties the list, and
 * hides both menus and the bobbing touch icon that LateUpdate keeps above the chosen hero.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 

/// <summary>
/// Makes an invisible proxy collider for each hero or gear handle and turns taps on them into a
/// pick list that drives the hero and gear menus. Every entry point does nothing unless the game
/// type is NORMAL (the player's own floors).
/// </summary>
public class TouchMng : MonoBehaviour {
	public enum TOUCH_TYPE{
		HERO = 0,
		GEAR = 1,
	}
	
	private static TouchMng instance;

	/// <summary>
	/// Bob range and speed for the touch icon. An offset rises at m_MoveSpeed per second until it
	/// passes m_MaxYPos, then falls until it drops below m_MinYPos, with IconStatus 0 meaning
	/// rising and 1 falling. At 0.5 per second and 0.02 second frames the offset moves 0.01 a
	/// frame, so it turns after about two frames.
	/// </summary>
	public float m_MaxYPos = 0.01f; 
	public float m_MinYPos = 0;
	public float m_MoveSpeed = 0.5f;
	public float m_FirstPos;
	private int IconStatus;
	private float movePos;

	/// <summary>
	/// Index into m_PickList of the entry whose menu is shown. PickListClear sets it back to 0.
	/// </summary>
	private int m_iEventCount;
	private bool beTourchIconShow;
	/// <summary>
	/// Handles of the hero and gear whose menus are open, or -1 when none is open.
	/// </summary>
	private int m_iHeroHandle = -1;
	private int m_iGearHandle = -1;
	public GameObject m_TouchPrefab;
	public GameObject m_HeroMenuPrefab;
	public GameObject m_TouchIcon;
	
	private GameObject m_HeroMenu;
	
	private Dictionary<int, GameObject> m_HeroTouchList = new Dictionary<int, GameObject>();
	private Dictionary<int, GameObject> m_GearTouchList = new Dictionary<int, GameObject>();
	
	private List<GameObject> m_PickList = new List<GameObject>();

	/// <summary>
	/// Static so other classes can read whether a menu has control. Change it through SetControl so
	/// that Floor.CheckNameButtons runs.
	/// </summary>
	public static bool m_bControl = false;
	public static Floor m_TouchFloor;
	
	/// <summary>
	/// Finds the scene's TouchMng on first use and caches it. It logs an error and returns null
	/// when there is none.
	/// </summary>
	public static TouchMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(TouchMng)) as TouchMng;
			if(!instance)
				Debug.LogError("There needs to be one active TouchMng script on a GameObject in your scene.");
		}
		return instance;
	}
	
	public static bool m_bGearControl = false;
	

	
	/// <summary>
	/// LateUpdate runs after every Update, so the icon is placed from the hero's position for this
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		UpdateTouchIcon();
	}
	
	public void AddHeroCollider(int handle, GameObject obj)
	{
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;

		// A handle that already has a proxy is ignored, so repeated calls keep the first proxy.
		if(m_HeroTouchList.ContainsKey(handle) == true)
			return;

		
		GameObject SampleObject = NGUITools.AddChild(transform.FindChild("HeroTouch").gameObject, m_TouchPrefab);
		SampleObject.name = handle.ToString();
		
		// The proxy is registered even if SetCollider returns early for lack of a scroll camera.
		// In that case it keeps the prefab's placement.
		SetCollider(SampleObject, obj);
		
		m_HeroTouchList.Add(handle, SampleObject);
	}
	
	public void AddGearCollider(int handle, GameObject obj)
	{
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;

		if(m_GearTouchList.ContainsKey(handle) == true)
			return;
		
		GameObject SampleObject = NGUITools.AddChild(transform.FindChild("GearTouch").gameObject, m_TouchPrefab);
		SampleObject.name = handle.ToString();
		
		SetCollider(SampleObject, obj);
		
		m_GearTouchList.Add(handle, SampleObject);
	}
	
	public void DeleteCollider(int handle, TOUCH_TYPE type)
	{
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;

		if(handle == -1)
			return;
		
		// Any open hero menu is closed first, whatever handle or type is being deleted.
		if(m_HeroMenu != null)
		{
			HideHeroMenu();
		}
		
		if(type == TOUCH_TYPE.GEAR)
		{
			if(m_GearTouchList.ContainsKey(handle) == true)
			{
				GameObject.Destroy(m_GearTouchList[handle]);
				m_GearTouchList.Remove(handle);
			}
		} 
		else if(type == TOUCH_TYPE.HERO)
		{
			if(m_HeroTouchList.ContainsKey(handle) == true)
			{
				GameObject.Destroy(m_HeroTouchList[handle]);
				m_HeroTouchList.Remove(handle);
			}
		}
	}
	
	public void UpdateColliderPosition(int handle, Transform mTran, TOUCH_TYPE type)
	{
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;

		// Negative handles, such as the -1 used for none, are ignored.
		if(handle < 0)
			return;
		
		if(type == TOUCH_TYPE.HERO)
		{
			if(m_HeroTouchList.ContainsKey(handle) == true)
			{
				if(m_HeroTouchList[handle] != null)
				{	
					m_HeroTouchList[handle].transform.position = mTran.position;	
					m_HeroTouchList[handle].transform.localScale = mTran.localScale;	
				}
			}
		}
		else if(type == TOUCH_TYPE.GEAR)
		{
			if(m_GearTouchList.ContainsKey(handle) == true)
			{
				GameObject obj = m_GearTouchList[handle];
				if(obj != null)
				{
					obj.transform.position = mTran.position;	
					obj.transform.localScale = mTran.localScale;
				}
			}
		}
	}
	
	public void SetObjectVisible(int handle, bool flag, TOUCH_TYPE type)
	{
		if (handle < 0)
			return; 
		
		// Proxies are not toggled while ObjectArrangeControl is missing or reports new objects.
		if(ObjectArrangeControl.GetInstance() == null || ObjectArrangeControl.GetInstance().IsObjectsisNew() == true)
			return;
		
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;

		if(type == TOUCH_TYPE.HERO)
		{
			if(m_HeroTouchList[handle] != null)
				m_HeroTouchList[handle].SetActive(flag);
			else
				Util.CustomLogError("TouchMng.SetObjectVisible:::m_HeroTouchList[handle]为空："+handle);
		}
		else if(type == TOUCH_TYPE.GEAR)
		{
			if(m_GearTouchList !=null && m_GearTouchList[handle] != null)
				m_GearTouchList[handle].SetActive(flag);
			else
				Util.CustomLogError("TouchMng.SetObjectVisible:::m_GearTouchList[handle]为空："+handle);

			
		}
	}
	
	/// <summary>
	/// Without a scroll camera the proxy is left as created.
	/// </summary>
	private void SetCollider(GameObject go, GameObject obj)
	{
		if(!SceneMng.ScrollCamera)
			return;

		go.GetComponent<UIDragCamera>().draggableCamera = SceneMng.ScrollCamera.GetComponent<UIDraggableCamera>();

		Vector3 mPos = obj.transform.position;
		// The proxy sits 1 unit lower on z than its owner. It copies the owner's box collider size
		// and centre but is only 0.01 deep. Its UIButtonMessage targets this manager.
		mPos.z -= 1f;
		go.transform.position = mPos;
		go.transform.localScale = obj.transform.localScale;
		
		Vector3 mSize = obj.GetComponent<BoxCollider>().size;
		mSize.z = 0.01f;
		go.GetComponent<BoxCollider>().size = mSize;
		
		go.GetComponent<BoxCollider>().center = obj.GetComponent<BoxCollider>().center;
		
		go.GetComponent<UIButtonMessage>().target = gameObject;
		
	}
	
	void OnTouchEvent()
	{
		Util.CustomLog("***************************************--------------------TouchMng: OnTouchEvent");

		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;
		

		// Taps are ignored while a sub menu is shown, while GuardMng.RunningPack() is true, or
		// while arranged objects are new.
		if(SceneMng.m_bSubMenuShow == true)
			return;
		
		if(GuardMng.RunningPack() == true)
			return;
		
		if(ObjectArrangeControl.GetInstance().IsObjectsisNew() == true)
			return;
		
		//多点无法点击 
		if(Input.touchCount > 1)
			return;
		
		if(!SceneMng.ScrollCamera)
			return;

		m_FirstPos = SceneMng.ScrollCamera.transform.localPosition.y;
		
		//点击列表扩充并使得使用图层检测
		Ray ray = SceneMng.ScrollCamera.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit[] hits =Physics.RaycastAll(ray);
		// A tap while a previous pick is active first clears it, along with the floor menu and
		// floor batch, before the new hits are read.
		if(m_PickList.Count > 0)
		{
			Reset();
			FloorMenu.GetInstance().Reset();
			UIMng.SELF.HideFloorBatch();
		}


		
		// Only the first MODEL-layer hit is picked, since later ones see a non-empty list, and a
		// collider with both CHero and IGear is added twice. Every floor hit overwrites
		// m_TouchFloor, so the last one in the hit array wins.
		foreach (RaycastHit hit in hits){ 
			//在model层的主角或员工被触碰
			if(hit.collider.gameObject.layer == LayerMask.NameToLayer("MODEL") && m_PickList.Count == 0)
			{
				//主角
				if(hit.collider.GetComponent<CHero>() != null) 
				{
					m_PickList.Add(hit.collider.gameObject);
				}
				//员工
				if(hit.collider.GetComponent<IGear>() != null)
				{
					m_PickList.Add(hit.collider.gameObject);
				}
			} 
			if(hit.collider.GetComponent<Floor>() != null)
			{
				m_TouchFloor = hit.collider.GetComponent<Floor>();
				FloorMenu.GetInstance().SetFloorMenu(m_TouchFloor);
			}
		}
		
		//pickList当前一次点击碰到的所有角色或者员工
		if(m_PickList.Count > 0)
		{
			// The deploy panel shows at once, but the menu opens after 0.1 seconds. Reset cancels
			// that pending call if another pick comes first.
			if(m_PickList[m_iEventCount].GetComponent<CHero>() != null)
			{
				//主角菜单事件有延迟
				Invoke("ShowHeroMenu", 0.1f);
				UIMng.SELF.ShowHeroDeploy(m_TouchFloor, m_PickList[m_iEventCount].GetComponent<CHero>().GetHeroData());
			}

			if(m_PickList[m_iEventCount].GetComponent<IGear>() != null)
			{
				Invoke("ShowGearMenu", 0.1f);
				UIMng.SELF.ShowGearDeploy(m_TouchFloor, m_PickList[m_iEventCount].GetComponent<IGear>().GetGearData());

			}
		}
	}
	
	public void SetGearPickObject(GameObject obj)
	{
		if(obj.GetComponent<IGear>() == null)
		   return;
		
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;
		
		if(SceneMng.m_bSubMenuShow == true)
			return;

		if(GuardMng.RunningPack() == true)
			return;

		if(ObjectArrangeControl.GetInstance().IsObjectsisNew() == true)
			return;

		// Replaces any current pick with this gear alone and opens its menu at once, without the
		// delay. The floor is set after the menu opens.
		Reset();
		
		m_PickList.Add(obj);
		
		ShowGearMenu();

		if(GuardMng.RunningPack() == false)
		{
			m_TouchFloor = obj.GetComponent<IGear>().GetFloor();
			FloorMenu.GetInstance().SetFloorMenu(m_TouchFloor);
		}
	}
	
	public void SetHeroPickObject(GameObject obj)
	{
		if(obj.GetComponent<CHero>() == null)
			return;

		if(GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
			return;

		if(SceneMng.m_bSubMenuShow == true)
			return;	

		if(GuardMng.RunningPack() == true)
			return;

		if(ObjectArrangeControl.GetInstance().IsObjectsisNew() == true)
			return;

		Reset();
			
		// ShowHeroMenu reads m_PickList at m_iEventCount, which Reset has just set to 0, so the
		// object must be added before the call.
		m_PickList.Add(obj);
		
		ShowHeroMenu();

		if(GuardMng.RunningPack() == false)
		{
			m_TouchFloor = obj.GetComponent<CHero>().GetFloor();
			FloorMenu.GetInstance().SetFloorMenu(m_TouchFloor);
		}
	}
	
	public void Reset()
	{
		// Cancelling the delayed calls first keeps them from indexing the list after PickListClear
		// empties it.
		CancelInvoke("ShowHeroMenu");
		CancelInvoke("ShowGearMenu");
		PickListClear();
		HideHeroMenu();
		HideGearMenu();
		HideTouchIcon();
	}
	
	public void NextStep()
	{
		// Moves to the next picked object. With one entry the index becomes 1, equal to the count,
		// so everything is reset. Otherwise both menus close before the next one opens.
		m_iEventCount ++;

		if(m_iEventCount >= m_PickList.Count)
		{
			Reset();
			return;
		}

		if(m_PickList[m_iEventCount].GetComponent<CHero>() != null)
		{
			HideHeroMenu();
			HideGearMenu();
			ShowHeroMenu();
		}
		
		if(m_PickList[m_iEventCount].GetComponent<IGear>() != null)
		{
			HideHeroMenu();
			HideGearMenu();
			ShowGearMenu();
		}
	}
	
	public void PickListClear()
	{
		m_iEventCount = 0;
		m_PickList.Clear();
	}
	
	public void ShowHeroMenu()
	{
		// The null check lets a second call, such as the delayed Invoke after a direct pick, leave
		// the open menu alone.
		if(m_HeroMenu == null)
		{
			PlayPickVoice_Hero();
			SetControl (true);
			m_iHeroHandle = m_PickList[m_iEventCount].GetComponent<CHero>().GetHandle();
			
			// The hero stops moving and its proxy is hidden while the menu is open. HideHeroMenu
			// resumes the move and shows the proxy again.
			m_PickList[m_iEventCount].GetComponent<IMover>().SetAction(Action.ActionType.ACTION_MOVE_STOP);
			SetObjectVisible (m_iHeroHandle, false, TOUCH_TYPE.HERO);
			
			ShowTouchIcon();
			
			m_HeroMenu = NGUITools.AddChild(SceneMng.m_FloorPanel, m_HeroMenuPrefab);
			
			m_HeroMenu.GetComponent<HeroMenu>().InitControl(m_PickList[m_iEventCount]);
			
		}
	}
	
	public void HideHeroMenu()
	{
		if(m_HeroMenu != null)
		{
			// The hero is found on m_TouchFloor by the stored handle, so the touched floor must
			// still be set when the menu closes.
			CHero hero = m_TouchFloor.GetCHeroByHandle(m_iHeroHandle);
			if(hero != null)
			{	
				hero.ContinueMove();
			}
			SetObjectVisible (m_iHeroHandle, true, TOUCH_TYPE.HERO);
			HideTouchIcon();
			
			m_iHeroHandle = -1;
			
			Destroy(m_HeroMenu);
			FloorMenu.GetInstance().SetModeInit();
			FloorMenu.GetInstance().Reset();
			
			SetControl(false);
			
			m_HeroMenu = null;
		}
	}
	
	public void SetControl(bool flag)
	{
		m_bControl = flag;
		Floor.CheckNameButtons();
	}
	
	public bool IsControl()
	{
		return m_bControl;
	}
	
	public void ShowGearMenu()
	{
		// No menu object is made here. The picked gear is handed to ObjectArrangeControl, and
		// HideGearMenu calls its Reset.
		if(m_bGearControl == false)
		{
			PlayPickVoice_Gear();
			SetControl (true);
			m_iGearHandle = m_PickList[m_iEventCount].GetComponent<IGear>().GetHandle();
			SetObjectVisible (m_iGearHandle, false, TOUCH_TYPE.GEAR);
			
			ObjectArrangeControl.GetInstance().SetControlObject(
			m_PickList[m_iEventCount], m_PickList[m_iEventCount].GetComponent<IGear>().GetFloor(), false);
		}
	}
	private void PlayPickVoice_Hero()
	{
		// A voice_pick of "0" means no voice. Otherwise the part from the last underscore on is
		// removed, and the rest is passed with "_", "0" and a random number to SumString to form
		// the voice name.
		string v = m_PickList[m_iEventCount].GetComponent<CHero>().GetHeroData().m_HeroXML.voice_pick;
		if(!v.Equals("0"))
		{
			int index = v.LastIndexOf("_");
			v = v.Remove(index);
			int rValue = MersenTwister.RandomRange(1,4);
			string voiceName = StringMng.GetInstance().SumString(v,"_","0",rValue.ToString());
			SoundMng.GetInstance().PlayVoice(voiceName);
		}
	}
	private void PlayPickVoice_Gear()
	{
		string v = m_PickList[m_iEventCount].GetComponent<IGear>().GetGearData().m_GearXML.voice_pick;
		if(!v.Equals("0"))
		{
			int index = v.LastIndexOf("_");
			v = v.Remove(index);
			int rValue = MersenTwister.RandomRange(1,3);
			string voiceName = StringMng.GetInstance().SumString(v,"_","0",rValue.ToString());
			SoundMng.GetInstance().PlayVoice(voiceName);
		}
	}
	
	public void HideGearMenu()
	{
		// Unlike HideHeroMenu this has no guard, so every Reset calls ObjectArrangeControl's Reset
		// and clears control.
		ObjectArrangeControl.GetInstance().Reset();
		SetControl (false);
		m_iGearHandle = -1;
	}
	
	public void ShowTouchIcon()
	{
		m_TouchIcon.SetActive(true);
		beTourchIconShow = true;
		
		// Places the icon 0.3 above the picked object at z -3. UpdateTouchIcon then moves it to z
		// -5 above the hero each frame.
		Vector3 pos = m_PickList[m_iEventCount].transform.position;
		pos.z = -3f;
		pos.y = pos.y +0.3f;
		
		m_TouchIcon.transform.position = pos;
	}
	
	public void HideTouchIcon()
	{
		if(beTourchIconShow == true)
		{
			beTourchIconShow = false;
			m_TouchIcon.SetActive(false);
		}
	}
	
	private void UpdateTouchIcon()
	{
		if(m_TouchIcon.activeInHierarchy == false)
			return;

		if(m_TouchFloor == null)
			return;

		// The icon only moves while a hero with m_iHeroHandle is on the touched floor, so it
		// follows hero picks only.
		CHero hero = m_TouchFloor.GetCHeroByHandle(m_iHeroHandle);
		if(hero == null)
			return;

		Vector3 pos = hero.transform.position;
		pos.z = -5f;
		switch(IconStatus)
		{
			case 0:
				movePos = movePos + (m_MoveSpeed*Time.deltaTime);
				if(movePos > m_MaxYPos)
				{
					IconStatus = 1;
				}
				break;
			case 1:
				movePos = movePos - (m_MoveSpeed*Time.deltaTime);
				if(movePos < m_MinYPos)
				{
					IconStatus = 0;
				}
				break;
				
		}

		// For example, an offset of 0.01 puts the icon 0.31 above the hero.
		pos.y = pos.y + 0.3f + movePos;
		
		m_TouchIcon.transform.position = pos;
	}
	
	public void ShowTutorialHeroMenu()
	{
		Reset();
		// The top floor has to hold a hero with this fixed handle. Otherwise .gameObject throws.
		// It is the touched floor, as HideHeroMenu looks the hero up there.
		m_TouchFloor = Floor.GetTopFloor();
		m_PickList.Add(m_TouchFloor.GetCHeroByHandle(17179998).gameObject);
		ShowHeroMenu();
	} 
	
	public HeroMenu GetHeroMenu()
	{
		return m_HeroMenu.GetComponent<HeroMenu>();
	}
}
