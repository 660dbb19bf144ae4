/*
 * Drives placing one gear on a floor and the button panel shown while it is selected.
 * SetControlObject starts a session: it stores the gear, its grid size, ceiling flag and odd
 * width, the floor and the starting x, and for an existing gear calls SetRestrict with false on
 * its cells. While the gear is dragged, GetBatchPos snaps x to the 0.1 grid, turns it into a pivot
 * column and cell codes of row * 100 + column, and asks the floor whether the gear fits, which
 * sets m_bAssign. OnOK, Reset, OnSave and the Gear*Set methods end the session, send a move packet
 * when needed, mark cells again and call Init, which clears the shared state. OneKeyDeploy fills a
 * floor with the strongest unplaced heroes and gears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObjectArrangeControl : MonoBehaviour
{
	
	public struct stOccupy
	{
		public bool bOccupy;
		public Vector2 vStart;
	};
	
	/// <summary>
	/// Caches the child buttons by name; m_BtnList order (level up, enchant, evolution, info) is
	/// the left-to-right order SetButtonPos uses, and the gap between its first two entries, as
	/// placed in the scene, replaces the default BTN_WIDTH.
	/// </summary>
	void Awake()
	{
		m_BtnEnchant = transform.FindChild("ButtonEnchant");
		m_BtnInfo = transform.FindChild("ButtonInfo");
		m_BtnMove = transform.FindChild("ButtonMove");
		m_BtnSave = transform.FindChild("ButtonSave");
		m_BtnLevelUp= transform.FindChild("ButtonLevel");
		m_BtnEvolution = transform.FindChild("ButtonEvolution");

		m_LeftSprite = m_BtnMove.FindChild("Sprite_Left").gameObject;
		m_RightSprite= m_BtnMove.FindChild("Sprite_Right").gameObject;
		
		m_BtnList.Add(m_BtnLevelUp);
		m_BtnList.Add(m_BtnEnchant);
		m_BtnList.Add(m_BtnEvolution);
		m_BtnList.Add(m_BtnInfo);

		BTN_WIDTH = m_BtnList[1].localPosition.x - m_BtnList[0].localPosition.x;
		HALF_BTN_WIDTH = BTN_WIDTH / 2f;
		
		// Starts with every button hidden; with no active buttons SetButtonPos moves nothing.
		ShowButtons(false, false);
	}

	void Start()
	{
		m_BtnLevelUp.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1718);
		m_BtnEnchant.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1672);
		m_BtnInfo.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1670);
		m_BtnSave.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1984);
		m_BtnEvolution.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1368);
		m_BtnSave.FindChild("Label_New").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1122);
	}
	/// <summary>
	/// Finds the scene's instance lazily and caches it; this one returns null when none is found,
	/// so callers must check.
	/// </summary>
	public static ObjectArrangeControl GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(ObjectArrangeControl)) as ObjectArrangeControl;
			if (!instance)
			{
				Util.CustomLog("ObjectArrangeControl:There needs to be one active ObjectMng script on a GameObject in your scene.");
				return null;
			}
		}
		return instance;
	}
	/// <summary>
	/// Last accepted snapped x. -100 lies outside any grid position, so the first GetBatchPos call
	/// of a session always reruns the floor checks; SetControlObject resets it.
	/// </summary>
	float beforePivotPosX = -100f;
	
	public bool IsObjectsisNew()
	{
		return m_bObjectisNew;
	}
	
	/// <summary>
	/// Returns the snapped x for a drag to x and, when the spot changed, updates the arrows,
	/// m_bAssign and the floor's preview through SetMoveGear.
	/// </summary>
	public float GetBatchPos(float x, bool bFirst, bool bEvolution)
	{
		float pos = 0.0f;
		// Dragging back onto the last accepted x needs no new checks.
		if(x == beforePivotPosX) return x;
		if(m_iObjectIsOdd == 1)	//가로 개수 홀수인 놈은 0에서 양쪽 0.5 단위로 스냅을 한다 
		{
			// Odd width example: x = 0.23 truncates to 0.2 and gains 0.05, giving 0.25; x = -0.23
			// gives -0.25, so odd-width positions end in a half cell.
			pos  = (int)(x / UNIT_SIZE) * UNIT_SIZE; 
			pos +=  (x >= 0f ? HALF_SIZE : -(HALF_SIZE));
		}
		else
		{
			//목표한 기어가 건설될 시점에 처음 클릭한 위치와 지금 타겟 칸 차이가 있기 때문에  이 함수가 호출되면 변하는 오차가 있다 
			//그 오차를 옆칸으로 이동하여 발생한 것인지 처음부터 오차가 있는 것인지 구분할 필요가 있다 
			//순간빠르게 뽑을때 시간내에 OK가 실행되지 못하는 가능성에 대비하여  바닥을 빠져나갈땐 이전 좌표로 이동
			if(bFirst)// 처음 설치 시 스냅을 하지 않고 호출된 위치를 그대로 넘긴다 
				pos = x;
			else//그 외에는 0.1 단위로 스냅을 한다 
				pos  = (int)(x / UNIT_SIZE) * UNIT_SIZE; 
		}
		
		// Compares in hundredths so float noise on the same snapped spot does not rerun the
		// checks; evolution drags skip the floor and return the snapped x.
		if(m_floor != null && (int)(pos * 100) != (int)(beforePivotPosX * 100) && !bEvolution)
		{
			// A position that puts any cell off the grid falls back to the last accepted x, so the
			// gear stops at the edge.
			if(IsFobidArea(pos))
			{
				pos	= beforePivotPosX;
			}
			else
			{
				// -0.55 is the smallest x accepted here; findPivotGrid maps it to column 0 (0.05 /
				// 0.1 = 0.5, truncated).
				if(pos < -0.55f)
				{
					pos = -0.55f;
				}

				int pivot   = findPivotGrid(pos);
				beforePivotPosX = pos;
				// The arrows show whether the floor allows a step each way from this pivot, and
				// m_bAssign keeps whether the floor accepted the gear at these cells; OnOK, Reset
				// and GearRepositionSet read it.
				m_LeftSprite.SetActive(m_floor.IsLeftMove(pivot));
				m_RightSprite.SetActive(m_floor.IsRightMove(pivot));
				m_bAssign = m_floor.SetMoveGear(GetOccpuyList(pivot));
				SetAssignBtn(m_bAssign);
			}
			
		}
		return pos;
	}
	void SetAssignBtn(bool bAssign)
	{
	}
	/// <summary>
	/// Only the column part (code % 100) is checked, against 0..11. A negative column borrows from
	/// the row: row 5 column -1 gives 499, remainder 99, so it is caught too, as is column 12 (512
	/// gives 12).
	/// </summary>
	private bool IsFobidArea(float posX)
	{
		int nPibot = findPivotGrid(posX);
		List<int> listOccupy = GetOccpuyList(nPibot);


		bool bFobid = false;
		foreach(int i in listOccupy)
		{
			if(i % 100 < 0 || i % 100 > 11)
			{ 
				bFobid = true;
				break;
			}
		}

		return bFobid;
	}
	public void SetObjectPos(float pos)
	{
		if(m_controlObject)m_controlObject.GetComponent<IGear>().SetPosition(pos);
	}
	
	/// <summary>
	/// Marks the cells under the gear's current position through Floor.SetRestrict; every session
	/// end that marks cells passes true.
	/// </summary>
	void SetOccupy(bool bOccupy)
	{
		int pibot = findPivotGrid();
		m_floor.SetRestrict(GetOccpuyList(pibot), bOccupy);
	}

	/// <summary>
	/// Builds one code per cell as row * 100 + column, starting width / 2 columns left of the
	/// pivot. Ceiling gears take rows counting up from 1, others rows counting down from 5.
	/// Example: width 3, height 2, not ceiling, pivot 6 gives startx 5 and 505, 506, 507, 405, 406,
	/// 407.
	/// </summary>
	List<int> GetOccpuyList(int pibot)
	{
		List<int> listOccupy = new List<int>();
		int startx = pibot - (m_iObjectWith / 2);
		
		if(m_bObjectIsCeilingType)
		{
			for(int j= 0 ; j < m_iObjectHeight ;j++)
			{
				for(int i=0 ; i < m_iObjectWith; i++)
				{
					listOccupy.Add((j+1) *100 + startx + i );
				}
			}
		}
		else
		{
			for(int j= 0 ; j < m_iObjectHeight ;j++)
			{
				for(int i=0 ; i < m_iObjectWith; i++)
				{
					listOccupy.Add((5-j) *100 + startx + i);
				}
			}
		}
		
		return listOccupy;
	}

	/// <summary>
	/// Same layout as above, for any size and ceiling flag instead of the controlled gear's.
	/// </summary>
	List<int> GetOccpuyList(int pibot, int Height, int With, bool bCeiling)
	{
		List<int> listOccupy = new List<int>();
		int startx = pibot - (With / 2);

		if(bCeiling)
		{
			for(int j= 0 ; j < Height ; j++)
			{
				for(int i=0 ; i < With; i++)
				{
					listOccupy.Add((j+1) *100 + startx + i);
				}
			}
		}
		else
		{
			for(int j= 0 ; j < Height ; j++)
			{
				for(int i=0 ; i < With; i++)
				{
					listOccupy.Add((5-j) *100 + startx + i);
				}
			}
		}
		return listOccupy;
	}
	/// <summary>
	/// Cell codes for any gear from its own grid size and current world x, independent of the
	/// session.
	/// </summary>
	public List<int> GetOccupyList(GameObject gear)
	{
		int pibot = findPivotGrid(gear.transform.position.x);
		
		int iObjectHeight = gear.GetComponent<IGear>().GetGridHeight();
		int iObjectWith = gear.GetComponent<IGear>().GetGridWidth(); 
		bool bOjectIsCeilingType = gear.GetComponent<IGear>().GetGridCeilingType();
		
		return GetOccpuyList(pibot,iObjectHeight, iObjectWith, bOjectIsCeilingType);
	}
	
	/// <summary>
	/// Pivot column of the controlled gear; the overload below does the same for any x.
	/// </summary>
	int findPivotGrid()
	{
		float x = ((m_controlObject.transform.position.x + (1f*UNIT_SIZE*6)) / UNIT_SIZE);
		return (int)x;
	}
	
	/// <summary>
	/// Shifts x by six cells (0.6) so the grid starts at column 0, then truncates toward zero.
	/// Example: x = 0.25 gives 0.85 / 0.1 = 8.5, column 8; x = -0.65 still gives 0 and x = -0.75
	/// gives -1.
	/// </summary>
	int findPivotGrid(float x)
	{
		float x2 = (x + (1f*UNIT_SIZE*6)) ;
		float x3 = (x2 / UNIT_SIZE);
		return (int)x3;
	}

	/// <summary>
	/// Places the panel 0.25 world units above the floor and hands the gear to the move control.
	/// </summary>
	void SetMoveButton()
	{
		Vector3 v3Pos = m_floor.transform.position;
		v3Pos.y += 0.25f;
		transform.position = v3Pos;
		m_BtnMove.gameObject.SetActive(true);
		m_BtnMove.GetComponentInChildren<GearMoveControl>().SetControlObject(m_controlObject);
	}
	
	Transform m_BtnEnchant;
	Transform m_BtnInfo;
	Transform m_BtnMove;
	Transform m_BtnSave;
	Transform m_BtnLevelUp;
	
	Transform m_BtnEvolution;
	
	GameObject m_BtnLevelUpSpr;
	
	GameObject m_BtnEnchantSpr;
	
	GameObject m_BtnEvolutionSpr;
	
	GameObject m_LeftSprite;
	GameObject m_RightSprite;
	/// <summary>
	/// Grid cell width in world units; GetBatchPos snaps to it and findPivotGrid divides by it.
	/// </summary>
	const float UNIT_SIZE = 0.1f;
	const float HALF_SIZE= 0.05f;
	static ObjectArrangeControl instance;
	GameObject m_controlObject;
	int m_iObjectWith;
	int m_iObjectHeight;
	/// <summary>
	/// 1 when the controlled gear's width is odd, 0 when even; chooses the snapping rule in
	/// GetBatchPos and the starting x of a new gear.
	/// </summary>
	int m_iObjectIsOdd;
	bool m_bObjectIsCeilingType;
	bool m_bObjectisNew;
	/// <summary>
	/// Whether the floor accepted the gear at its current cells, from the last SetMoveGear result.
	/// </summary>
	bool m_bAssign;
	Floor m_floor;
	/// <summary>
	/// The gear's x when the session started; OnOK and GearRepositionSet put an existing gear back
	/// here when the move is not accepted.
	/// </summary>
	float m_vFirstPos;

	List<Transform> m_BtnList = new List<Transform>();
	
	/// <summary>
	/// Defaults; Awake replaces the width with the spacing measured in the scene.
	/// </summary>
	float BTN_WIDTH = 130f;
	float HALF_BTN_WIDTH = 65f;
	GearMng.GearData m_GearTable;

	/// <summary>
	/// Buttons counted by ShowButtons; SetButtonPos derives the left start from it.
	/// </summary>
	int m_iAbleButtonCount = 0;
	bool isInitButton;

	/// <summary>
	/// A new gear keeps only Move and Save. For an existing gear, level up, enchant and evolution
	/// each show only when the player has unlocked them, are enabled by the gear's own limits, and
	/// get a lighting effect, created once as a child and then reused, when the gear's CanLvUp,
	/// CanEnchant or CanEvolution check passes.
	/// </summary>
	void ShowButtons(bool bShow, bool bSave)
	{
		m_BtnEnchant.gameObject.SetActive(bShow);
		m_BtnInfo.gameObject.SetActive(bShow);
		m_BtnMove.gameObject.SetActive(bShow);
		m_BtnSave.gameObject.SetActive(bShow);
		m_BtnLevelUp.gameObject.SetActive(bShow);
		m_BtnEvolution.gameObject.SetActive(bShow);
		
		if(bShow && m_bObjectisNew)
		{
			m_BtnLevelUp.gameObject.SetActive(false);
			m_BtnEnchant.gameObject.SetActive(false);

			m_BtnInfo.gameObject.SetActive(false);
			m_BtnEvolution.gameObject.SetActive(false);
			m_iAbleButtonCount = 0;
		}
			
		if(bShow && !m_bObjectisNew)
		{
			m_iAbleButtonCount = 0;
			if(PlayerData.CURRENTPLAYER.IsGearLvUpAble())
			{
				// The count is rebuilt from 0 on each display of an existing gear.
				m_iAbleButtonCount++;
				m_BtnLevelUp.gameObject.SetActive(true);
				m_BtnLevelUp.GetComponent<UIButton>().isEnabled = !m_GearTable.IsMaxLv();
								
				if(m_GearTable.CanLvUp())
				{
					if(!m_BtnLevelUpSpr)
					{
						m_BtnLevelUpSpr = NGUITools.AddChild(m_BtnLevelUp.gameObject, UIMng.SELF.ButtonLightingObject);
						m_BtnLevelUpSpr.transform.localPosition = new Vector3(0f,0f,-1f);
					}
					
					m_BtnLevelUpSpr.gameObject.SetActive(true);
					
					m_BtnLevelUpSpr.transform.FindChild("Sprite_New").GetComponent<SpriteMng>().Play(null);
				}
				else
				{
					if(m_BtnLevelUpSpr) 
						m_BtnLevelUpSpr.gameObject.SetActive(false);
				}
			}
			else
			{
				m_BtnLevelUp.gameObject.SetActive(false);
			}
			
			if(PlayerData.CURRENTPLAYER.IsEnchantAble())
			{
				m_iAbleButtonCount++;
				m_BtnEnchant.gameObject.SetActive(true);
				m_BtnEnchant.GetComponent<UIButton>().isEnabled = !m_GearTable.isMaxLimit();
			
				if(m_GearTable.CanEnchant())
				{
					if(!m_BtnEnchantSpr)
					{
						m_BtnEnchantSpr = NGUITools.AddChild(m_BtnEnchant.gameObject, UIMng.SELF.ButtonLightingObject);
						m_BtnEnchantSpr.SetActive(true);
						m_BtnEnchantSpr.transform.localPosition = new Vector3(0f,0f,-1f);
					}
					
					m_BtnEnchantSpr.gameObject.SetActive(true);
					
					m_BtnEnchantSpr.transform.FindChild("Sprite_New").GetComponent<SpriteMng>().Play(null);
				}
				else
				{
					if(m_BtnEnchantSpr) 
						m_BtnEnchantSpr.gameObject.SetActive(false);
				}
			}
			else
			{
				m_BtnEnchant.gameObject.SetActive(false);
			}
			
			
			if(PlayerData.CURRENTPLAYER.IsEvolutionAble())
			{
				m_iAbleButtonCount++;				
				m_BtnEvolution.gameObject.SetActive(true);				
				m_BtnEvolution.GetComponent<UIButton>().isEnabled = m_GearTable.isEvolutionAble();
			
				if(m_GearTable.CanEvolution())
				{
					if(!m_BtnEvolutionSpr)
					{
						m_BtnEvolutionSpr = NGUITools.AddChild(m_BtnEvolution.gameObject, UIMng.SELF.ButtonLightingObject);
						m_BtnEvolutionSpr.transform.localPosition = new Vector3(0f,0f,-1f);
					}
					
					m_BtnEvolutionSpr.gameObject.SetActive(true);
					
					m_BtnEvolutionSpr.transform.FindChild("Sprite_New").GetComponent<SpriteMng>().Play(null);
				}
				else
				{
					if(m_BtnEvolutionSpr) 
					m_BtnEvolutionSpr.gameObject.SetActive(false);
				}
			}
			else
			{
				m_BtnEvolution.gameObject.SetActive(false);
			}
		}
		
		// Layout runs last so it sees the final active states.
		SetButtonPos();
	}
	
	void SetButtonPos()
	{
		// Example with count 3 and width 130: start is -195, so active buttons go to -195, -65, 65
		// and on, each 130 further right in m_BtnList order; activeInHierarchy means nothing moves
		// while the panel itself is inactive.
		float startPosX = m_iAbleButtonCount * -HALF_BTN_WIDTH;
		Vector3 pos;
		for(int i=0 ; i < m_BtnList.Count ; i++)
		{	
			if(m_BtnList[i].gameObject.activeInHierarchy)
			{
				pos = m_BtnList[i].localPosition;
				pos.x = startPosX;
				m_BtnList[i].localPosition = pos;
				
				startPosX += BTN_WIDTH;
			}
		}
	}
	
	
	void SetPanelPos()
	{
		SetMoveButtonPos();
		m_BtnMove.GetComponentInChildren<GearMoveControl>().SetControlObject(m_controlObject);
	}
	/// <summary>
	/// Runs every frame after camera movement so the panel follows the floor and gear while the
	/// view scrolls.
	/// </summary>
	void LateUpdate()
	{
		SetMoveButtonPos();
	}
	/// <summary>
	/// Maps world points from the scroll camera into the UI camera's space through screen
	/// coordinates. The panel sits 0.4 below the floor, the move button 0.15 above the gear and the
	/// save button 0.27 above that, with z fixed at -4.
	/// </summary>
	void SetMoveButtonPos()
	{
		if(m_controlObject == null)
			return;
		if(!SceneMng.ScrollCamera)
			return;

		Vector3    v3ResultPos = m_floor.transform.position;
		
		Vector3    v3ScreenPos = SceneMng.ScrollCamera.WorldToScreenPoint(v3ResultPos);
		Vector3    v3UIPos = SceneMng.m_GUICamera.ScreenToWorldPoint(v3ScreenPos);
		
		v3UIPos.y -= 0.4f;
		v3UIPos.z = -4f;
		
		transform.position = v3UIPos;

		v3ResultPos = m_controlObject.transform.position;

		v3ScreenPos = SceneMng.ScrollCamera.WorldToScreenPoint(v3ResultPos);
		v3UIPos = SceneMng.m_GUICamera.ScreenToWorldPoint(v3ScreenPos);
		
		v3UIPos.y += 0.15f;
	
		m_BtnMove.transform.position = v3UIPos;
		
		v3UIPos.y += 0.27f;
		v3UIPos.z = -4f;

		m_BtnSave.transform.position = v3UIPos;
	}
	
	/// <summary>
	/// True from SetControlObject until Init clears the gear.
	/// </summary>
	public bool IsObjectArrangeing()
	{
		return m_controlObject != null;
	}
	
	/// <summary>
	/// Invoked by name as the yes callback of OnSave's confirm box; asks the server to move the
	/// gear to floor index 255, the value BestGearMake and OnOK treat as off any floor, and waits
	/// for the success or failure reply.
	/// </summary>
	public void SendSaveBag()
	{
		IGear gear = m_controlObject.GetComponent<IGear>() as IGear;
		
		CS_MOVE_GEAR pakcet = new CS_MOVE_GEAR(gear.GetHandle(), 255, 0f);
					ConnectMng.GetInstance().SendPacket(pakcet, new string[]{"SC_MOVE_GEAR", "SC_MOVE_GEAR_FAILED"});	
	}

	/// <summary>
	/// A new gear is dropped locally without a packet; an existing gear needs confirmation and
	/// cannot be stored while dead. The floor menu resets in both cases unless the new-gear branch
	/// exits on a missing floor.
	/// </summary>
	public void OnSave()
	{
		if(IsObjectsisNew())
		{
			if(m_floor == null)
				return;
			
			m_floor.GearColliderEnable(true);
			if(m_controlObject)
			m_controlObject.GetComponent<IGear>().SetClear();
			Init();

			Util.GetInstance().Optimization();
		}
		else
		{
			IGear gear = m_controlObject.GetComponent<IGear>() as IGear;
			if(gear.IsDeath())
			{
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1255));
				return;
			}
			MsgBoxMng.GetInstance().ShowMessageBoxYesNo(this.gameObject, "SendSaveBag", string.Empty, StringMng.GetInstance().Get(1257));
		}

		FloorMenu.GetInstance().Reset();
	}
	/// <summary>
	/// Ends the session. The visibility and name label calls use m_controlObject and m_bObjectisNew
	/// before they are cleared, and the grid is hidden before m_floor is dropped, so both must
	/// still be set when this runs.
	/// </summary>
	void Init()
	{
		if(!m_bObjectisNew)
		{
			TouchMng.GetInstance().SetObjectVisible(m_controlObject.GetComponent<IGear>().GetHandle(), true, TouchMng.TOUCH_TYPE.GEAR);
		}
		m_controlObject.GetComponent<IGear>().CheckNameLabel_Force();
		m_bObjectisNew = false;
		m_controlObject = null;
		m_GearTable = null;

		TouchMng.m_bGearControl = false;
		m_floor.ShowGrid(false);
		m_floor = null;
		
		ShowButtons(false, false);
	}

	/// <summary>
	/// Cancels placement. A new gear that does not fit leaves everything as is; otherwise the panel
	/// is hidden first, and with a floor and gear present the cells under the gear's current spot
	/// are marked again before Init.
	/// </summary>
	public void Reset()
	{
		if(IsObjectsisNew() && !m_bAssign)
			return;
		
		m_iAbleButtonCount = 0;
		this.gameObject.SetActive(false);

		if(m_floor == null)
			return;
		
		if(m_controlObject == null)
			return;

		if(TouchMng.m_bGearControl)
		{
			FloorMenu.GetInstance().SetModeInit();
			FloorMenu.GetInstance().Reset();
		}
		m_floor.GearColliderEnable(true);
		SetOccupy(true);
		m_floor.GetComponentInChildren<Floor>().SetRestricGridBone(false);
		Init();
	}

	public void RemoveControlObject()
	{
		if(m_floor == null	|| m_controlObject == null)
			return ;
		m_floor.RemoveGearList(m_controlObject);
		Destroy(m_controlObject);
		
	}


	/// <summary>
	/// Confirms placement, with the same early exits as Reset.
	/// </summary>
	public void OnOK()
	{
		if(IsObjectsisNew() && !m_bAssign)
			return;

		m_iAbleButtonCount = 0;
		this.gameObject.SetActive(false);

		if(m_floor == null)
			return;
		
		if(m_controlObject == null)
			return;

		if(TouchMng.m_bGearControl)
		{
			FloorMenu.GetInstance().SetModeInit();
			FloorMenu.GetInstance().Reset();
			UIMng.SELF.HideFloorBatch();			
		}

		m_floor.GearColliderEnable(true);
		// Cells are marked only when the floor accepted the gear.
		if(m_bAssign)
			SetOccupy(true);
		m_floor.GetComponentInChildren<Floor>().SetRestricGridBone(false);

		// A new gear is always sent to the server and added to the floor list at its current x.
		if(IsObjectsisNew())
		{
			//서버에 패킷전송
			CS_MOVE_GEAR pakcet = new CS_MOVE_GEAR(m_controlObject.GetComponent<IGear>().GetHandle(), m_floor.GetFloorIndex(), m_controlObject.transform.position.x);
							ConnectMng.GetInstance().SendPacket(pakcet
															, new string[]{"SC_MOVE_GEAR", "SC_MOVE_GEAR_FAILED"});
			m_floor.AddGearList(m_controlObject
			                    , m_controlObject.GetComponent<IGear>().GetHandle()
			                    , m_controlObject.transform.position.x
			                    , -1);
		}
		else
		{
			// An existing gear that did not move (exact float match with the start x) or whose
			// floor index is 255 ends the session without a packet.
			if(m_vFirstPos.CompareTo(m_controlObject.GetComponent<IGear>().GetX()) == 0 
			   || m_controlObject.GetComponent<IGear>().GetFloorIndex() == 255)
			{
				GearRepositionSet();
				return;
			}

			if(m_bAssign)
			{
				CS_MOVE_GEAR pakcet = new CS_MOVE_GEAR(m_controlObject.GetComponent<IGear>().GetHandle()
				                                       , m_floor.GetFloorIndex()
				                                       , m_controlObject.transform.position.x);
								ConnectMng.GetInstance().SendPacket(pakcet, new string[]{"SC_MOVE_GEAR", "SC_MOVE_GEAR_FAILED"});	
			}
			else
			{
				m_controlObject.GetComponent<IGear>().SetPosition(m_vFirstPos);
				GearRepositionSet();
			}
		}
	}
	
	public void GearNewSet()
	{	
		// The handle is registered as with other callers, and x is passed in hundredths.
		m_floor.AddGearList(m_controlObject
			, m_controlObject.GetComponent<IGear>().GetHandle()
			, m_controlObject.transform.position.x * 100
			, -1); 
		
		Init();
	}
	/// <summary>
	/// Ends the session with the gear at its final spot; only an existing gear that does not fit is
	/// first moved back to its start. m_floor must still be set.
	/// </summary>
	public void GearRepositionSet()
	{
		if(m_controlObject == null)
			return;

		if(!m_bAssign && !m_bObjectisNew)
		{
			m_controlObject.GetComponent<IGear>().SetPosition(m_vFirstPos);
		}
		
		m_floor.GearColliderEnable(true);
		SetOccupy(true);
		Init();
	}
	/// <summary>
	/// Ends the session without marking cells.
	/// </summary>
	public void GearDestroySet()
	{
		Init();
		Util.GetInstance().Optimization();
	}
	
	/// <summary>
	/// Starts a session for one gear on one floor. m_bObjectisNew and m_GearTable are set before
	/// ShowButtons because it reads both; m_vFirstPos is read last, after any initial SetPosition,
	/// so it holds the start x used to undo a rejected move.
	/// </summary>
	public void SetControlObject(GameObject controlObject, Floor floor, bool bNew)
	{	
		this.gameObject.SetActive(true);
		TouchMng.m_bGearControl = true;
		
		
		m_controlObject = controlObject;

		m_controlObject.GetComponent<IGear>().SetGearEdit();
		m_controlObject.GetComponent<IGear>().ActiveLabel_Force();
		
		m_iObjectHeight = m_controlObject.GetComponent<IGear>().GetGridHeight();
		m_iObjectWith = m_controlObject.GetComponent<IGear>().GetGridWidth();
		m_bObjectIsCeilingType = m_controlObject.GetComponent<IGear>().GetGridCeilingType();
		m_iObjectIsOdd = m_iObjectWith %2;
		
		// Forces the first GetBatchPos of this session to run the floor checks.
		beforePivotPosX = -100f;
		
		m_floor = floor;
		
		if(m_floor == null)
		{
			Debug.Log("ObjectArrangeControl.SetControlObject:: Floor is NULL");
		}
		
		m_floor.ShowGrid(true);
		m_GearTable = GearMng.GetInstance().GetGearInfoHandle(m_controlObject.GetComponent<IGear>().GetHandle());
		
		m_bObjectisNew = bNew;
		ShowButtons(true, !bNew);
		
		// An existing gear's cells get SetRestrict with false when it is picked up; the session
		// end marks them again with true.
		if(!bNew)
		{

			List<int> listOccupy = GetOccpuyList(findPivotGrid(m_controlObject.transform.position.x));
			m_floor.SetRestrict(listOccupy,false);
			m_controlObject.GetComponent<IGear>().SetPositionAtFirst(m_controlObject.transform.position.x);
		}	
		else
		{
			// A new gear starts just left of x = 0: -0.05 for odd widths, a half-cell position,
			// and -0.02 for even ones.
			float positionx = 0;
			if(m_iObjectIsOdd == 1)
			{
				positionx = -(HALF_SIZE);
			}
			else
			{
				positionx = -(HALF_SIZE) * 0.4f;
			}
			m_controlObject.GetComponent<IGear>().SetPosition( positionx );
		}
		
		// The floor's other gear colliders stay off and only this gear's is on until the session
		// end calls GearColliderEnable(true).
		m_floor.GearColliderEnable(false);
		m_controlObject.GetComponent<IGear>().ColliderEnable(true);
		
		SetPanelPos();
		m_vFirstPos = m_controlObject.GetComponent<IGear>().GetX();
		
	}



	/// <summary>
	/// Refuses at or above the gear's end level; otherwise opens the level tab and hides the
	/// placement UI, the same steps OnEnchant, OnEvolution and OnInfo take for their panels.
	/// </summary>
	public void OnLevelUp()
	{
		if(m_GearTable.LvLogic >= m_GearTable.m_GearXML.nEndLv)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
			return;
		}

		UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.LEVEL, m_GearTable, PanelGearManage.CALL_TYPE.NONE);
		TouchMng.GetInstance().Reset();
		UIMng.SELF.HideFloorBatch();
	}
	public void OnEnchant()
	{
		if(m_GearTable.isMaxLimit())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
			return;
		}
		
		UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.ENCHANT, m_GearTable, PanelGearManage.CALL_TYPE.NONE);
		TouchMng.GetInstance().Reset();
		UIMng.SELF.HideFloorBatch();
		
	}
	
	public void OnEvolution()
	{
		UIMng.SELF.ShowGearManage(PanelGearManage.MANAGE_TAB.EVOLUTION, m_GearTable, PanelGearManage.CALL_TYPE.NONE);
		TouchMng.GetInstance().Reset();
		UIMng.SELF.HideFloorBatch();
	}
	
	public void OnInfo()
	{
		// Looks the gear data up again by handle instead of using m_GearTable.
		UIMng.SELF.ShowGearDetail(GearMng.GetInstance().GetGearInfoHandle(m_controlObject.GetComponent<IGear>().GetHandle()));
		TouchMng.GetInstance().Reset();
		UIMng.SELF.HideFloorBatch();
	}
	
	void GoLevelupItem()
	{
		UIMng.SELF.ShowMiniShop(50028, MiniItemShopUI.CALL_TYPE.NONE);
	}
	void SendLevelup()
	{

	}
	/// <summary>
	/// Same local drop as OnSave's new-gear branch, without its floor check or menu reset.
	/// </summary>
	public void SetGearBag()
	{
		m_floor.GearColliderEnable(true);
		if(m_controlObject)
		m_controlObject.GetComponent<IGear>().SetClear();
		Init();
		
		Util.GetInstance().Optimization();
	}

	//튜토리얼 전용
	public void TutorialGearMake(int nGearCount)
	{
		// Places entry nGearCount of GearMng's gear list at the controlled gear's current x; the
		// cells are marked before the floor list and the stored position are updated.
		m_floor.GearColliderEnable(true);
		SetOccupy(true);
		float fPos;
		// The floor list takes x in hundredths (0.25 becomes 25); the gear's position, as elsewhere,
		// in units.
		fPos = m_controlObject.transform.position.x * 100.0f;
		m_floor.AddGearList(m_controlObject
			, GearMng.GetInstance().GetGearList()[nGearCount].iHandle
			, fPos
			, (int)GearMng.GetInstance().GetGearList()[nGearCount].m_GearXML.GearGrade ); 
		
		// Taken before GearRepositionSet, whose Init clears m_floor; the build then starts on this
		// top floor.
		Floor LastFloor = Floor.GetTopFloor();
		
		GearRepositionSet();
		LastFloor.GearMakeStart(GearMng.GetInstance().GetGearList()[nGearCount].iHandle);
		
		GearMng.GetInstance().UpdateGearPosition(GearMng.GetInstance().GetGearList()[nGearCount].iHandle, 4, fPos / 100f);
	}
	/// <summary>
	/// Fills the floor: heroes up to 2 in total, and on non-base floors gears up to 3. During the
	/// tutorial's add-gear step heroes are skipped. Example: a floor with 1 gear and 4 free
	/// positions gets gears at the first two.
	/// </summary>
	public void OneKeyDeploy()
	{
		if(m_floor.IsFloorType(Floor.FloorType.BASE))
		{
			if(!(NewTutorialMng.bRunning && NewTutorialMng.m_nTutorialStep == (int)NewTutorialMng.TUTORIAL_STEP.ADD_GEAR))
			{
				BaseFloorHeroMake(2 - m_floor.GetSummonHeroCount() );
			}
		}
		else
		{ 
			if(!(NewTutorialMng.bRunning && NewTutorialMng.m_nTutorialStep == (int)NewTutorialMng.TUTORIAL_STEP.ADD_GEAR))
			{
				BestHeroMake(2 - m_floor.GetSummonHeroCount() );
			}
			
			List<float> pos = m_floor.ModifyGearsPos();
			// i is the number of free gear slots out of 3, fixed when the loop starts; n stops at
			// that or at the positions available.
			for(int i = 3 - m_floor.GetGearCount(), n = 0; n < pos.Count && n < i; n++)
			{
				BestGearMake(pos[n]);
			}
			// Returns at once when no gear is under control; otherwise ends the session for the
			// last gear placed.
			GearRepositionSet();
		}
		FloorMenu.GetInstance().ResetAllFloorMenu();
	}
	/// <summary>
	/// Each round sends one packet for the strongest hero not on a floor (iFloorNum -1) with a user
	/// skill. The local list is not changed here, so exceptions keeps a hero picked earlier from
	/// winning again; a round with no candidate ends the rest.
	/// </summary>
	void BaseFloorHeroMake(int count)
	{
		if(count <= 0)return;
		
		List<HeroData> heros = HeroMng.GetInstance().GetHeroList();
		HeroData bestHero = null;
		List<int> exceptions = new List<int>();
		for(int j = 0; j < count; j++)
		{										
			for(int i = 0; i < heros.Count; i++)
			{ 
				if(heros[i].iFloorNum == -1 && heros[i].iUserSkillID != 0)
				{  
					if(bestHero == null) 
					{
						if(!exceptions.Contains(heros[i].iHandle))bestHero = heros[i];
					}
					else 
					{
						if(heros[i].GetHeroAtkPower() > bestHero.GetHeroAtkPower() 
						&& !exceptions.Contains(heros[i].iHandle) ) bestHero = heros[i];
					}
				} 
			}
			
			if(bestHero == null)return;
					
			exceptions.Add(bestHero.iHandle);
			CS_HERO_FLOOR pakcet = new CS_HERO_FLOOR(m_floor.GetFloorIndex(), bestHero.iHandle);
						ConnectMng.GetInstance().SendPacket(pakcet, new string[]{"SC_HERO_FLOOR"} );
				
			bestHero = null;
		}
	}
	
	/// <summary>
	/// Same selection as BaseFloorHeroMake, without the user skill requirement.
	/// </summary>
	void BestHeroMake(int count)
	{
		if(count <= 0)return;
		
		List<HeroData> heros = HeroMng.GetInstance().GetHeroList();
		HeroData bestHero = null;
		List<int> exceptions = new List<int>();
		for(int j = 0; j < count; j++)
		{										
			for(int i = 0; i < heros.Count; i++)
			{ 
				if(heros[i].iFloorNum == -1)
				{   
					if(bestHero == null) 
					{
						if(!exceptions.Contains(heros[i].iHandle))bestHero = heros[i];
					}
					else 
					{
						if(heros[i].GetHeroAtkPower() > bestHero.GetHeroAtkPower() 
						&& !exceptions.Contains(heros[i].iHandle) ) bestHero = heros[i];
					}
				} 
			}
			
			if(bestHero == null)return;
					
			exceptions.Add(bestHero.iHandle);
			CS_HERO_FLOOR pakcet = new CS_HERO_FLOOR(m_floor.GetFloorIndex(), bestHero.iHandle);
						ConnectMng.GetInstance().SendPacket(pakcet, new string[]{"SC_HERO_FLOOR"} );
				
			bestHero = null;
		}

	}
	/// <summary>
	/// Picks the strongest gear with floor index 255 and does nothing when none exists. The lines
	/// after AddGear move and record m_controlObject, so it must refer to the added gear by then.
	/// </summary>
	void BestGearMake(float fPos)
	{
		List<GearMng.GearData> gears = GearMng.GetInstance().GetGearList();
		GearMng.GearData bestGear = null;
		for(int i = 0; i < gears.Count; i++)
		{ 
			if(gears[i].iFloorIndex == 255 )
			{   
				if(bestGear == null) bestGear = gears[i]; 
				else if(gears[i].GetAtkPower() > bestGear.GetAtkPower()) bestGear = gears[i];
			} 
		} 
		
		if(bestGear == null) return;
		
		m_floor.AddGear(bestGear.iHandle, bestGear.iID, bestGear.LvLogic, bestGear.LimitLogic);				
		GetInstance().SetObjectPos(fPos);
		m_floor.GearColliderEnable(true);
		SetOccupy(true);
		float fPos2;
		// The floor list takes x in hundredths (0.25 becomes 25); the gear's position, as elsewhere,
		// in units.
		fPos2 = m_controlObject.transform.position.x * 100.0f;
		m_floor.AddGearList(m_controlObject
			, bestGear.iHandle
			, fPos2
			, (int)bestGear.m_GearXML.GearGrade ); 
		
		GearMng.GetInstance().UpdateGearPosition(bestGear.iHandle, 4, fPos2 / 100f);
		
	}
	public void SetFloor(Floor floor)
	{
		m_floor = floor;
	}
};
