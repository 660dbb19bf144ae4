/*
 * Manages one gear item's level-up, enchant and evolution tabs beside a horizontally paged list of
 * the player's gear. InitControl caches the prefab's child transforms, points the tab buttons at
 * this object and greys them out, then builds the slot list from GearMng and scrolls to the page
 * that holds the given gear before selecting it. Selecting a slot or switching tab goes through
 * DisablePanel and then AblePanel, which shows the sub-panel for m_Tab and hands it m_GearTable.
 * After a result arrives, UpdateTable refreshes the active sub-panel and removes spent enchant
 * material from the list. It then floats stat-change labels by comparing current stats against
 * those SaveStat stored earlier. The static m_Call decides which panel OnClose reopens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * '장비관리' 패널 구현(강화/진화 포함)
 * - panel: panel_gear_manage.prefab
*/

public class PanelGearManage : MonoBehaviour
{
	/// <summary>
	/// Selects the visible sub-panel; AblePanel and DisablePanel treat LEVEL and DEFAULT
	/// identically.
	/// </summary>
	public enum MANAGE_TAB
	{
		LEVEL = 0,
		ENCHANT,
		EVOLUTION,
		DEFAULT,
	};
	//패널을 호출한곳
	public enum CALL_TYPE
	{
		/// <summary>
		/// OnClose uses this value: DETAIL reopens gear detail, LIST reopens the gear list, and
		/// NONE and INFO_AND_DETAIL reopen nothing.
		/// </summary>
		NONE = 0,
		DETAIL,
		LIST,
		INFO_AND_DETAIL,
	};
	//스태틱
	public static CALL_TYPE m_Call = CALL_TYPE.NONE;
	/// <summary>
	/// Registers a 0.2 scale tween on this panel's object through UIMng.
	/// </summary>
	private void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);
	}
	//타입, 장비정보테이블, 부른곳
	public void InitControl(MANAGE_TAB mType, GearMng.GearData table, CALL_TYPE cType)
	{
		//패널을 호출한 타입 교체
		m_Call = cType;
		// Only this overload writes the static m_Call. The two-argument overload keeps whatever
		// caller was stored last, and OnHome resets it to NONE.
		InitControl(mType, table);
	}
	//타입, 장비정보테이블
	public void InitControl(MANAGE_TAB mType, GearMng.GearData table)
	{
		//인스턴스 초기화
		m_Tab = mType;
		// AddGearSlotList reads m_GearTable.iHandle to find the starting page and selection, so
		// the table passed in must not be null.
		m_GearTable = table;

		// These names must match children of the prefab. A missing child yields null here and a
		// NullReferenceException at its first use below.
		m_PanelBack = transform.FindChild("PanelBack");
		m_PanelLevel = transform.FindChild("PanelLevelUp");
		m_PanelEnchant = transform.FindChild("PanelEnchant");
		m_PanelEvolution = transform.FindChild("PanelEvolution");
		m_PanelConfirm = transform.FindChild("PanelConfirm");
		m_PanelInfo = transform.FindChild("PanelInfo");
		m_PanelSlot = transform.FindChild("PanelSlot");
		m_PanelResource = transform.FindChild("PanelResource");
		m_PanelButton = transform.FindChild("PanelButton");
		m_PanelNotice = transform.FindChild("PanelNotice");
		m_Grid = transform.FindChild("PanelGearList").FindChild("List").FindChild("Grid");
		m_Select = transform.FindChild("PanelGearList").FindChild("List").FindChild("SelectObject");
		m_DragScript = transform.FindChild("PanelGearList").FindChild("List").GetComponent<UIDraggablePanel2>();

		// Level and enchant start hidden; AblePanel later turns on the one that matches m_Tab.
		m_PanelLevel.gameObject.SetActive(false);
		m_PanelEnchant.gameObject.SetActive(false);

		// m_PanelGearMiss is assigned in the inspector rather than found by name. Its button
		// captions are filled from the string table.
		m_PanelGearMiss.transform.FindChild("Button_GetBaseGear").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(9002);
		m_PanelGearMiss.transform.FindChild("Button_GetAdvancedGear").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(9003);

		//패널 버튼 텍스트 세팅
		m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1671);
		m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1672);
		m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1368);


		// Order matters: SetButton greys every tab and DisablePanel hides the panels of other
		// tabs. AddGearSlotList then ends in OnSelectSlot, which reaches AblePanel and brightens
		// only the current tab.
		SetButton();
		DisablePanel();

		AddGearSlotList();
	}	// InitControl

	//장착중이면서 버린 장비가 아닌 장비들을 슬롯리스트에 추가
	private void AddGearSlotList()
	{
		// Every gear returned by GetGearList is copied in, then sorted in MANAGE order, so list
		// indices are the sorted positions.
		m_SlotList.Clear();

		foreach (GearMng.GearData gear in GearMng.GetInstance().GetGearList())
		{
			m_SlotList.Add(gear);
		}

		GearMng.GetInstance().RunSort(GearMng.SORT_UI.MANAGE, m_SlotList);

		// The draggable panel builds items lazily; it calls SetGridData with an index into
		// m_SlotList for each visible item.
		m_DragScript.Init(m_SlotList.Count, SetGridData);

		m_DragScript.onPressDown = new UIDraggablePanel.OnPressDown(OnPressDown);
		m_DragScript.onPressUp = new UIDraggablePanel.OnPressUp(OnPressUp);

		for (int i = 0; i < m_SlotList.Count; ++i)
		{
			if (m_SlotList[i].iHandle == m_GearTable.iHandle)
			{
				// Pages hold four cells, and i / 4 is integer division before Floor. For example,
				// i = 9 gives 2, times 4 is 8, so x = -8 × cellWidth (-800 at width 100), the page
				// starting at index 8.
				float slot_x = -(Mathf.Floor(i / 4) * 4.0f) * m_Grid.GetComponent<UIGrid>().cellWidth;
				m_DragScript.ForceMove(new Vector3(slot_x, 0.0f, 0.0f));

				break;
			}
		}

		// m_SelectHandle starts at -1, so the first call proceeds. If this instance is
		// reinitialised with the already selected handle, OnSelectSlot returns before AblePanel
		// runs.
		OnSelectSlot(m_GearTable.iHandle);
	}

	/// <summary>
	/// Stores the list position at touch start so OnPressUp can measure the swipe.
	/// </summary>
	private void OnPressDown()
	{
		//그리드 위치 잡아준 것
		m_PrePos = m_DragScript.transform.localPosition;
	}

	private void OnPressUp()
	{
		//그리드 위치 잡아준 것
		Vector3 curPos = m_DragScript.transform.localPosition;

		// Momentum scrolling is stopped so the page snap below decides the final position.
		m_DragScript.StopScroll();

		//정해진 거리까지 움직이려고했으면
		if ((curPos.x - m_PrePos.x) > (m_Grid.GetComponent<UIGrid>().cellWidth / 2.0f))
		{
			OnLeft();
		}
		//정해진 거리까지 움직이려고했으면
		else if ((curPos.x - m_PrePos.x) < (-m_Grid.GetComponent<UIGrid>().cellWidth / 2.0f))
		{
			OnRight();
		}
		//못움직이구나, 원래 자리로!
		else
		{
			m_DragScript.QuickMove(m_PrePos);
		}
	}

	// 그리드 아이리스트아이템 초기화
	private void SetGridData(UIListItem item, int index)
	{
		if (m_SlotList.Count - 1 < index || index < 0)
			Debug.LogError("index out of range: " + index);

		// Naming the grid object after the gear handle lets OnSelectSlot and UpdateSelect find it
		// with FindChild.
		item.Target.name = m_SlotList[index].iHandle.ToString();

		item.Target.GetComponent<GearCard>().SetCardData(m_SlotList[index], GearCard.CALL_TYPE.GEAR_MANAGE);

		// Cards are shown at 70% scale (m_card_scale).
		item.Target.transform.localScale = m_card_scale;
	}

	//슬롯 선택됨
	public void OnSelectSlot(int selectHandle)
	{
		//동일한게 재선택
		if (m_SelectHandle == selectHandle)
		{
			// Reselecting the current handle does nothing, so the sub-panel is not reinitialised.
			return;
		}

		//핸들정보 갱신해주고
		m_SelectHandle = selectHandle;

		//아이템 찾
		Transform itemSender = m_Grid.FindChild(selectHandle.ToString());

		//선택마커 오브젝트 위치값
		Vector3 groundPos = m_Select.localPosition;

		//해당 아이템이 있으면
		if (itemSender)
		{
			//선택마커 오브젝트 활성화
			m_Select.gameObject.SetActive(true);

			//위치 이동
			//선택비교
			groundPos.x = m_select_pos.x + m_Grid.GetComponent<UIGrid>().cellWidth * itemSender.GetComponent<cUIScrollListBase>().ListItem.Index;

			//자리 이동 완료
			m_Select.localPosition = groundPos;
		}

		// The marker above lands at m_select_pos.x + cellWidth × ListItem.Index, so index 5 at
		// width 100 gives -205 + 500 = 295. If the card has no live grid object, the marker keeps
		// its old position. The gear data is always refetched by handle before AblePanel uses it.
		m_GearTable = GearMng.GetInstance().GetGearInfoHandle(selectHandle);

		//강화, 진화, 레벨업 버튼 활성화
		AblePanel();
	}

	//오른쪽, 왼쪽아래
	private void OnLeft()
	{
		// -1 means the panel reports no first item, so there is no page to snap to.
		int firstindex = m_DragScript.GetFirstItemIndex();

		//재설정해야하는데
		if (-1 == firstindex)
			//return 기냥 끝
			return;

		// Snaps to the start of the page holding the first visible item, plus four cells, which
		// reveals the previous page. For firstindex 9 and width 100: slot_x = -800, target = -400,
		// showing indices 4 to 7.
		float slot_x = -(Mathf.Floor(firstindex / 4) * 4.0f) * m_Grid.GetComponent<UIGrid>().cellWidth;
		Vector3 targetPos = m_DragScript.transform.localPosition;

		targetPos.x = slot_x + m_Grid.GetComponent<UIGrid>().cellWidth * 4.0f;

		//제대로 잡아줌
		m_DragScript.QuickMove(targetPos);
	}

	//오른쪽, 오른쪽아래
	private void OnRight()
	{
		int firstindex = m_DragScript.GetFirstItemIndex();

		//재설정해야하는데
		if (-1 == firstindex)
			//return 기냥 끝
			return;

		// Same page start as OnLeft, minus four cells. For firstindex 9 and width 100 the target
		// is -1200, showing indices 12 to 15.
		float slot_x = -(Mathf.Floor(firstindex / 4) * 4.0f) * m_Grid.GetComponent<UIGrid>().cellWidth;
		Vector3 targetPos = m_DragScript.transform.localPosition;

		targetPos.x = slot_x - m_Grid.GetComponent<UIGrid>().cellWidth * 4.0f;

		m_DragScript.QuickMove(targetPos);
	}

	private void SetButton()
	{
		// Each button's click message is sent to this component; the method each one calls is set
		// on its UIButtonMessage.
		m_PanelBack.FindChild("Button_Back").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_Enchant").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_Evolution").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_Level").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelBack.FindChild("Button_Home").GetComponent<UIButtonMessage>().target = gameObject;

		// 디폴트는 모든탭 막음
		m_PanelBack.FindChild("Button_Level").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		// All three tabs begin greyed; AblePanel sets the current one to white.
		m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Enchant").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Evolution").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;

		// A tab the player has not unlocked is hidden entirely, not just greyed.
		if (!PlayerData.CURRENTPLAYER.IsGearLvUpAble())
			m_PanelBack.FindChild("Button_Level").gameObject.SetActive(false);

		if (!PlayerData.CURRENTPLAYER.IsEnchantAble())
			m_PanelBack.FindChild("Button_Enchant").gameObject.SetActive(false);

		if (!PlayerData.CURRENTPLAYER.IsEvolutionAble())
			m_PanelBack.FindChild("Button_Evolution").gameObject.SetActive(false);
	}

	private void AblePanel()
	{
		//패널 하나씩 활성화 or 비활성화 시키고
		//강화 진화 레벨 각자 특성에 따라 리소스와 정보를 보여줌
		m_PanelGearMiss.SetActive(false);

		switch (m_Tab)
		{
			// 강화
			case MANAGE_TAB.ENCHANT:
				{
					// Enchant uses the slot, gold-and-food and VIP discount resources, and hides
					// the gold-only level-up ones.
					m_PanelEnchant.gameObject.SetActive(true);
					m_PanelButton.FindChild("Button_Confirm").gameObject.SetActive(true);
					// 강화재료 자원 활성
					m_PanelResource.FindChild("GoldAndFood").gameObject.SetActive(true);
					m_PanelSlot.gameObject.SetActive(true);
					m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(true);

					// 레벨업 자원 비활성
					m_PanelButton.FindChild("ButtonLevel").gameObject.SetActive(false);
					m_PanelResource.FindChild("Gold").gameObject.SetActive(false);
					m_PanelResource.FindChild("VipDiscount_Gold").gameObject.SetActive(false);

					m_PanelInfo.FindChild("Label_Before").gameObject.SetActive(false);
					m_PanelInfo.FindChild("Label_After").gameObject.SetActive(false);
					m_PanelNotice.gameObject.SetActive(true);

					m_PanelBack.FindChild("Button_Enchant").FindChild("Background").GetComponent<UISprite>().color = Color.white;
					m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().color = Color.white;

					// 초기화 후, 해당 장비로 갱신
					m_PanelEnchant.GetComponent<PanelGearEnchant>().Reset();
					// Reset runs before InitControl so the previous gear's state is cleared before
					// the new gear is loaded.
					m_PanelEnchant.GetComponent<PanelGearEnchant>().InitControl(m_GearTable, m_PanelGearMiss);

					//이펙트 위치 초기화
					m_FxPos = PanelGearEnchant.m_FxPos;
				}
				break;
			// 진화
			case MANAGE_TAB.EVOLUTION:
				{
					m_PanelEvolution.gameObject.SetActive(true);
					// The enchant panel is reset on the evolution tab too, and the evolution panel
					// is reset before it receives the new gear.
					m_PanelEnchant.GetComponent<PanelGearEnchant>().Reset();

					// 패널 리셋을 먼저한다.
					m_PanelEvolution.GetComponent<PanelGearEvolution>().ResetPanel();

					m_PanelButton.FindChild("Button_Confirm").gameObject.SetActive(true);
					// 진화재료 자원 활성
					m_PanelResource.FindChild("GoldAndFood").gameObject.SetActive(true);
					m_PanelSlot.gameObject.SetActive(true);
					m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(true);

					// 레벨업 자원 비활성
					m_PanelButton.FindChild("ButtonLevel").gameObject.SetActive(false);
					m_PanelResource.FindChild("Gold").gameObject.SetActive(false);
					m_PanelResource.FindChild("VipDiscount_Gold").gameObject.SetActive(false);
					m_PanelNotice.gameObject.SetActive(true);

					// Only evolution shows the before/after labels.
					m_PanelInfo.FindChild("Label_Before").gameObject.SetActive(true);
					m_PanelInfo.FindChild("Label_After").gameObject.SetActive(true);

					m_PanelBack.FindChild("Button_Evolution").FindChild("Background").GetComponent<UISprite>().color = Color.white;
					m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().color = Color.white;

					m_PanelEvolution.GetComponent<PanelGearEvolution>().InitControl(m_GearTable, m_PanelGearMiss);
				}
				break;
			// 레벨업
			case MANAGE_TAB.LEVEL:
			// The level-up layout uses gold-only resources and the level button, and hides
			// material slots, the confirm button and the notice.
			case MANAGE_TAB.DEFAULT:
				{
					m_PanelLevel.gameObject.SetActive(true);

					m_PanelButton.FindChild("ButtonLevel").gameObject.SetActive(true);
					m_PanelResource.FindChild("Gold").gameObject.SetActive(true);
					m_PanelResource.FindChild("VipDiscount_Gold").gameObject.SetActive(true);

					// 레벨업 UI에 강화재료에 대한 정보는 없다!!

					m_PanelSlot.gameObject.SetActive(false);

					m_PanelButton.FindChild("Button_Confirm").gameObject.SetActive(false);
					m_PanelResource.FindChild("GoldAndFood").gameObject.SetActive(false);
					m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
					m_PanelNotice.gameObject.SetActive(false);

					m_PanelInfo.FindChild("Label_Before").gameObject.SetActive(false);
					m_PanelInfo.FindChild("Label_After").gameObject.SetActive(false);

					m_PanelBack.FindChild("Button_Level").FindChild("Background").GetComponent<UISprite>().color = Color.white;
					m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().color = Color.white;

					// The level panel has no gear-shortage panel and no reset step; it is simply
					// initialised with the gear.
					m_PanelLevel.GetComponent<PanelGearLevel>().InitControl(m_GearTable);

					//이펙트 위치 초기화
					m_FxPos = PanelGearLevel.m_FxPos;
				}
				break;
		}
	}

	/// <summary>
	/// Called after m_Tab already holds the new tab. It hides the panels of the other two tabs and
	/// greys their buttons.
	/// </summary>
	private void DisablePanel()
	{
		// 패널 비활성화
		switch (m_Tab)
		{
			case MANAGE_TAB.ENCHANT:
				{
					// On the enchant tab the enchant panel is reset rather than hidden, because
					// AblePanel will show it again.
					m_PanelEnchant.GetComponent<PanelGearEnchant>().ResetPanel();	// 패널 리셋
					m_PanelLevel.gameObject.SetActive(false);
					m_PanelEvolution.gameObject.SetActive(false);

					m_PanelBack.FindChild("Button_Level").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Evolution").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
				}
				break;
			case MANAGE_TAB.EVOLUTION:
				{
					m_PanelLevel.gameObject.SetActive(false);
					m_PanelEnchant.gameObject.SetActive(false);

					m_PanelBack.FindChild("Button_Level").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Level").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Enchant").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
				}
				break;
			case MANAGE_TAB.LEVEL:
			case MANAGE_TAB.DEFAULT:
				{
					m_PanelEnchant.gameObject.SetActive(false);
					m_PanelEvolution.gameObject.SetActive(false);

					m_PanelBack.FindChild("Button_Enchant").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Evolution").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
					m_PanelBack.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
				}
				break;
		}
	}

	private void OnLevel()
	{
		// max면 안내 메세지 출력
		if (m_GearTable.IsMaxLv())
		{
			// At max level the notice is shown, but the tab still switches.
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1202));
		}
		ChangePanel(MANAGE_TAB.LEVEL);
	}

	private void OnEnchant()
	{
		if (m_GearTable.isMaxLimit())
		{
			// At the enchant limit the notice is shown, and the tab still switches.
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
		}
		ChangePanel(MANAGE_TAB.ENCHANT);
	}

	private void OnEvolution()
	{
		ChangePanel(MANAGE_TAB.EVOLUTION);
	}

	/*
	 * 강화, 진화, 레벨업 버튼 클릭시, 각각 패널 활성화
	 */
	private void ChangePanel(MANAGE_TAB cType)
	{
		// Choosing the active tab again is ignored, so its panel keeps its state.
		if (m_Tab == cType)
		{
			return;
		}

		// Effects and floating labels from the old tab are cleared before switching.
		CancelSfx();

		//다른 패널로 대체
		m_Tab = cType;

		//전 패널은 비활성화 시키고
		DisablePanel();
		//새로운 패널 활성화
		AblePanel();
	}

	/*
	 * X 버튼 클릭시 패널 비활성화.
	 */
	private void OnClose()
	{
		// 강화 데이터 초기화 위해, panelGearEnchant에 패널 파괴 알림
		if (m_PanelEnchant.gameObject.activeInHierarchy)
		{
			// The enchant panel is reset only when it is visible, so unfinished material selection
			// is discarded.
			m_PanelEnchant.GetComponent<PanelGearEnchant>().ResetPanel();
		}

		UIMng.SELF.HideGearManage();

		// The panel is hidden first, then the caller recorded in m_Call is reopened. With
		// CALL_TYPE.DETAIL, gear info is also shown unless UIMng reports a floor batch.
		switch (m_Call)
		{
			case CALL_TYPE.DETAIL:
				if (!UIMng.SELF.IsFloorBatch())
					UIMng.SELF.ShowGearInfo();
				UIMng.SELF.ShowGearDetail(m_GearTable);
				break;

			case CALL_TYPE.LIST:
				UIMng.SELF.ShowGearList(PanelGearInfo.GEAR_TAB.NONE);
				break;
			case CALL_TYPE.NONE:
				break;
		}
	}

	public void UpdateTable(GearMng.GearData table)
	{
		m_GearTable = table;

		//레벨업 패널
		if (m_PanelLevel.gameObject.activeInHierarchy)
		{
			//바닥의 아이콘을 바꿔주자
			if (!(table.CanLvUp()) && table.iFloorIndex != 0xFF)
				Floor.GetFloorByStair(table.iFloorIndex).updateGearButtons();

			// At max level the sub-panel switches to its top-level notice instead of refreshing
			// gear info.
			if (table.IsMaxLv())
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1124));
				m_PanelLevel.GetComponent<PanelGearLevel>().ShowTopLevelNotice(table);
			}
			else
				m_PanelLevel.GetComponent<PanelGearLevel>().SetGearInfo(table);

			//startpos, middlepos, endpos 초기화
			m_StartPos = PanelGearLevel.m_StartPos;
			m_MiddlePos = PanelGearLevel.m_MiddlePos;
			m_EndPos = PanelGearLevel.m_EndPos;
			ShowGearEffect();

		}
		if (m_PanelEnchant.gameObject.activeInHierarchy)
		{
			// The slot list is updated before the limit check, so consumed material leaves the
			// list in both branches.
			UpdateAfterEnchant();

			// At the enchant limit only the notice is shown and no stat labels float.
			if (table.isMaxLimit())
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1129));
				m_PanelEnchant.GetComponent<PanelGearEnchant>().ShowTopEnchantNotice(table);
			}
			else
			{
				//startpos, middlepos, endpos 초기화
				m_StartPos = PanelGearEnchant.m_StartPos;
				m_MiddlePos = PanelGearEnchant.m_MiddlePos;
				m_EndPos = PanelGearEnchant.m_EndPos;
				ShowGearEffect();
				m_PanelEnchant.GetComponent<PanelGearEnchant>().SetGearInfo(table);
			}
		}
	}

	private void UpdateAfterEnchant()
	{
		//강화 재료 장비정보 제거
		int deleteHandle = m_PanelEnchant.GetComponent<PanelGearEnchant>().GetDeleteHandle();

		//제거할 핸들이 있다면, 제거처리
		if (-1 != deleteHandle)
		{
			// When the material's card exists in the grid it is removed through RemoveItem.
			// Otherwise only the panel's item count drops, since no object represents it.
			for (int i = 0; i < m_SlotList.Count; ++i)
			{
				if (m_SlotList[i].iHandle == deleteHandle)
				{
					m_SlotList.Remove(m_SlotList[i]);

					//그리드에서 아이템 찾아보고..
					Transform itemSender = m_DragScript.transform.FindChild("Grid").FindChild(deleteHandle.ToString());

					if (itemSender)
					{
						//draggablepanel2 index 소멸처리
						//그리드에서 제거
						m_DragScript.RemoveItem(itemSender.GetComponent<cUIScrollListBase>().ListItem);
					}
					else
						m_DragScript.SubItemCount();
				}
			}
		}

		for (int i = 0; i < m_SlotList.Count; ++i)
		{
			if (m_SlotList[i].iHandle == m_SelectHandle)
			{
				// Redraws the selected card so its new stats appear.
				m_DragScript.RefreshData(i);
				break;
			}
		}

		UpdateSelect();
	}

	public void UpdateSelect()
	{
		Transform itemSender = m_Grid.FindChild(m_SelectHandle.ToString());

		//선택마커 오브젝트 위치값
		Vector3 groundPos = m_Select.localPosition;

		//선택된 거
		int selectedIndex = -1;

		// If the selection is no longer in the list, selectedIndex stays -1 and the marker sits
		// one cell left of m_select_pos (-305 at width 100).
		for (int i = 0; i < m_SlotList.Count; ++i)
		{
			if (m_SlotList[i].iHandle == m_SelectHandle)
			{
				selectedIndex = i;
				break;
			}
		}

		//위치 이동
		//선택비교
		groundPos.x = m_select_pos.x + m_Grid.GetComponent<UIGrid>().cellWidth * selectedIndex;

		m_Select.localPosition = groundPos;

		// If the selected card now lies before the first visible index, the list pages back to
		// bring it into view.
		if (itemSender && (itemSender.GetComponent<cUIScrollListBase>().ListItem.Index < m_DragScript.GetFirstItemIndex()))
			OnLeft();
	}

	public void EnchantItemRecount()
	{
		// Forwards the recount to the enchant sub-panel.
		m_PanelEnchant.GetComponent<PanelGearEnchant>().ItemRecount();
	}

	/*
	 * 홈 버튼 클릭시.
	 */
	private void OnHome()
	{
		// Unlike OnClose, Home clears m_Call, so no previous panel is reopened.
		m_Call = CALL_TYPE.NONE;

		// 강화 데이터 초기화 위해, panelGearEnchant에 패널 파괴 알림
		if (m_PanelEnchant.gameObject.activeInHierarchy)
		{
			m_PanelEnchant.GetComponent<PanelGearEnchant>().ResetPanel();
		}

		UIMng.SELF.HideGearManage();
	}

	public void SaveStat()
	{
		// Must run before the gear's stats change; ShowGearEffect compares against these static
		// values.
		m_fBeforeAP = m_GearTable.fDamageShow;
		m_fBeforeCri = m_GearTable.fCriticalShow;
	}

	/*
	 * 레벨이 변한경우 패널안에 있는 인포 업!(활성화 되어있을때)
	 */
	public void ShowGearEffect()
	{
		m_EffectList.Clear();

		// 데미지, 크리 체크
		if (m_GearTable.fDamageShow.CompareTo(m_fBeforeAP) != 0)
			m_EffectList.Add(CHANGE_ATK);

		if (m_GearTable.fCriticalShow.CompareTo(m_fBeforeCri) != 0)
			m_EffectList.Add(CHANGE_CRI);

		// The coroutine is started by name so CancelSfx can stop it with
		// StopCoroutine("EffectStart").
		StartCoroutine("EffectStart");
	}

	private IEnumerator EffectStart()
	{
		string effectStr;

		for (int i = 0; i < m_EffectList.Count; i++)
		{
			int stat = 0;
			effectStr = string.Empty;

			switch (m_EffectList[i])
			{
				case CHANGE_ATK:
					// Both values are truncated to int before subtracting, so 12.7 becoming 15.2
					// shows 15 - 12 = 3.
					stat = (int)m_GearTable.fDamageShow - (int)m_fBeforeAP;
					effectStr = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1869), " + ", stat.ToString());
					break;

				case CHANGE_CRI:
					stat = (int)m_GearTable.fCriticalShow - (int)m_fBeforeCri;
					effectStr = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1685), " + ", stat.ToString());
					break;
			}

			// Labels are parented to this panel and tracked in m_LabelList so DeleteLabel can
			// destroy them; each one starts 0.4 s after the previous.
			GameObject label = NGUITools.AddChild(gameObject, EffectLabelPrefab);

			label.transform.localScale = m_EffectScale;

			label.GetComponent<LabelEffect>().InitControl(
				m_StartPos,
				m_MiddlePos,
				m_EndPos,
				effectStr
				);

			m_LabelList.Add(label);

			yield return new WaitForSeconds(0.4f);
		}
	}
	public void ShowSfx(bool success)
	{
		//SOUND & EFFECT
		if (success)
		{
			SoundMng.GetInstance().PlaySound("sys_message");

			int sfxHandle = 0;
			// The effect handle depends on which sub-panel is visible. Success plays effects for
			// enchant and level-up, failure only for enchant.
			if (m_PanelEnchant.gameObject.activeInHierarchy)
			{
				sfxHandle = 80082;
			}
			else if (m_PanelLevel.gameObject.activeInHierarchy)
			{
				sfxHandle = 80083;
			}

			if (sfxHandle > 0)
			{
				// Stored so CancelSfx can force-destroy it early.
				m_Sfx = ObjectMng.GetInstance().CreateSfx(sfxHandle, m_FxPos);
			}
		}
		else
		{
			int sfxHandle = 0;
			if (m_PanelEnchant.gameObject.activeInHierarchy)
			{
				sfxHandle = 80080;
			}

			if (sfxHandle > 0)
			{
				m_Sfx = ObjectMng.GetInstance().CreateSfx(sfxHandle, m_FxPos);
			}
		}
	}

	public void CancelSfx()
	{
		// 이펙트 오브젝트 있으면 파기한다.
		if (m_Sfx)
		{
			m_Sfx.GetComponent<CSfx>().ForceDestroy();
		}

		// Label spawning stops first, so no new label appears after DeleteLabel clears the list.
		StopCoroutine("EffectStart");
		StartCoroutine("DeleteLabel");

		m_Sfx = null;
	}

	private IEnumerator DeleteLabel()
	{
		// Destruction waits one frame before running.
		yield return null;

		for (int i = 0; i < m_LabelList.Count; i++)
		{
			Destroy(m_LabelList[i]);
		}
		m_LabelList.Clear();
	}

	public bool CheckMaterial(int handle1, int handle2)
	{
		// handle1 is the gear being enchanted and handle2 is the material gear.
		GearMng.GearData gear1 = GearMng.GetInstance().GetGearInfoHandle(handle1);
		GearMng.GearData gear2 = GearMng.GetInstance().GetGearInfoHandle(handle2);

		//확인창 메세지 초기화
		m_ConfirmMessage = StringMng.GetInstance().Get(2119);

		//강화재료로 사용하는 장비가 LVUP되어있을때.
		if (gear2.iLvShow != 1)
		{
			// Each warning that applies is appended to the base message, in order.
			m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(2120));
		}

		//강화재료로 사용하는 장비에 재료강화부여가 되어있을때.
		if (gear2.iLimitShow > 0)
		{
			m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(2121));
		}

		if (gear1.m_GearXML.GearGrade < gear2.m_GearXML.GearGrade)
		{
			m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(25001));
		}

		//강화하는 장비가 영웅이상이고, 강화재료로 사용하는 장비가 우월이면
		//강화하는 장비가 전설이상이고, 강화재료로 사용하는 장비가 영웅이면
		//에 강화 경고 메세지 대입
		if (((int)gear2.m_GearXML.GearGrade > 2 && (int)gear1.m_GearXML.GearGrade < 4) 
			|| ((int)gear2.m_GearXML.GearGrade > 3 && (int)gear1.m_GearXML.GearGrade < 5))
		{
			m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(2042));
		}

		//기본메세지에 변화가 없었다.
		if (m_ConfirmMessage.CompareTo(StringMng.GetInstance().Get(2119)) == 0)
		{
			// Returns false when no warning was appended, and true when a confirmation with
			// warnings is needed.
			return false;
		}

		return true;

	}

	public void ShowConfirmMessage(GameObject target, string yesFunc, bool isEnchant)
	{
		// Relies on CheckMaterial having filled m_ConfirmMessage; this call appends the closing
		// string. Calling it again without HideConfirm appends that string a second time.
		m_PanelConfirm.gameObject.SetActive(true);

		m_PanelConfirm.FindChild("Button_No").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1122);
		m_PanelConfirm.FindChild("Button_OK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);


		m_PanelConfirm.FindChild("Button_OK").GetComponent<UIButtonMessage>().target = target;
		//재료장비의 상태에 따른 경고메세지 처리를 위해 func이름을 상황별로 다르게 둠
		m_PanelConfirm.FindChild("Button_OK").GetComponent<UIButtonMessage>().functionName = yesFunc;

		m_ConfirmMessage = StringMng.GetInstance().SumString(m_ConfirmMessage, StringMng.GetInstance().Get(2123));

		m_PanelConfirm.FindChild("Label_Message").GetComponent<UILabel>().text = m_ConfirmMessage;
	}

	public void HideConfirm()
	{
		m_PanelConfirm.gameObject.SetActive(false);

		// Clearing here means the next confirmation starts from CheckMaterial's base string.
		m_ConfirmMessage = string.Empty;
	}

	//Transform
	private Transform m_PanelLevel;
	/// <summary>
	/// Sub-panel roots found by name in InitControl.
	/// </summary>
	private Transform m_PanelEnchant;
	private Transform m_PanelEvolution;
	private Transform m_PanelConfirm;
	private Transform m_PanelBack;
	private Transform m_PanelInfo;
	private Transform m_PanelSlot;
	private Transform m_PanelResource;
	private Transform m_PanelButton;
	private Transform m_PanelNotice;

	//wrapcontent
	private Transform m_Grid;

	//select handle user picked - gear pos only not UID
	private int m_SelectHandle = -1;

	//select object item
	private Transform m_Select;

	//tab state
	private MANAGE_TAB m_Tab = MANAGE_TAB.DEFAULT;

	/// <summary>
	/// Paged gear list; it also drives swipe snapping and item removal.
	/// </summary>
	private UIDraggablePanel2 m_DragScript;

	//slotlist - 장착 안한 장비, 버린장비는 제외
	private List<GearMng.GearData> m_SlotList = new List<GearMng.GearData>();

	/// <summary>
	/// The gear currently managed; replaced by OnSelectSlot and UpdateTable.
	/// </summary>
	private GearMng.GearData m_GearTable;

	//tween
	private Vector3 m_card_scale = new Vector3(0.7f, 0.7f, 1.0f);
	/// <summary>
	/// Marker x for list index 0; each index adds one cellWidth.
	/// </summary>
	private Vector3 m_select_pos = new Vector3(-205.0f, -1.0f, -10.0f);

	//얼마나 이동?
	private Vector3 m_PrePos = Vector3.zero;

	//강화, 레벨업시 오브젝트
	public GameObject EffectLabelPrefab;

	//강화 이펙트 표시
	private List<int> m_EffectList = new List<int>();
	private List<GameObject> m_LabelList = new List<GameObject>();
	/// <summary>
	/// Scale applied to each floating stat label.
	/// </summary>
	private Vector3 m_EffectScale = new Vector3(28.0f, 28.0f, 1.0f);

	// 장비부족 패널
	public GameObject m_PanelGearMiss;

	private Vector3 m_StartPos;
	private Vector3 m_MiddlePos;
	private Vector3 m_EndPos;

	/// <summary>
	/// Effect spawn point copied from the active sub-panel in AblePanel.
	/// </summary>
	private Vector3 m_FxPos;

	/// <summary>
	/// Last spawned effect; null when none is pending.
	/// </summary>
	private GameObject m_Sfx;

	/// <summary>
	/// Static, so the before-values are shared by every instance and kept between openings.
	/// </summary>
	public static float m_fBeforeAP;
	public static float m_fBeforeCri;

	//장비강화시 효과적용할 대상
	private const int CHANGE_ATK = 10000;
	/// <summary>
	/// Effect-list codes; EffectStart switches on them to pick the stat text.
	/// </summary>
	private const int CHANGE_CRI = 10001;
	private const float AUTO_TIME = 1.0f;

	/// <summary>
	/// Hold the same string-table ids that CheckMaterial and ShowConfirmMessage pass as literals.
	/// </summary>
	private const int STR_CONFIRM_BASE = 2119;
	private const int STR_LVUP_MAT = 2120;
	private const int STR_ENCHANT_MAT = 2121;
	private const int STR_SKILL_MAT = 2122;
	private const int STR_CONFIRM_ENCHANT = 2123;

	private string m_ConfirmMessage = string.Empty;	// 강화재료 선택 시, 확인창 메세지.
};
