/*
 * Drives an evolution screen for one gear item: it shows the gear's current card and stats beside
 * a predicted evolved result, the gold and food cost after the VIP discount, and a scrollable list
 * of other gear that can be used as material. InitControl must run first, because it caches every
 * panel Transform that the other methods use; it then shows either the top-evolution view or the
 * normal view through SetGearInfo. SetGearInfo fills the material list through AddGearSlotList,
 * and the drag panel calls SetGridData for each item. OnSelectSlot stores the chosen material in
 * m_SelectHandle and moves the marker. OnConfirm checks that handle and the player's resources,
 * then sends the mix request and resets the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelGearEvolution : MonoBehaviour {
    Transform mTrans; //기본 Trans

    ///<summary>슬롯 프리팹</summary>
    public GameObject   m_GearSlotPrefab;

    /// <summary>
    /// The gear being evolved. InitControl, SetGearInfo and ShowTopEvolutionNotice replace it, and
    /// OnConfirm reads its handle and evolution checks.
    /// </summary>
    GearMng.GearData m_GearTable;
    /// <summary>
    /// Predicted gear after evolution, fetched in SetGearInfo from the evolution ID and current
    /// level logic; its stats fill the after column.
    /// </summary>
    GearMng.GearData m_GuessTable;

    //패널
    Transform m_PanelBack;   //백가드
    Transform m_PanelInfo;   //강화결과
    Transform m_PanelItems;  //강화재료
    Transform m_PanelResource;  //골드&밥
    Transform m_PanelStat;   //강화 값, 결과 값
    Transform m_PanelSlot;   //강화재료, 그라운드
    Transform m_PanelNotice; //조건값
    Transform m_PanelButton; //강화하기 버튼

    /// <summary>
    /// Grid holding the slot items. Each slot child is named by its gear handle, and OnSelectSlot
    /// relies on that name to find it.
    /// </summary>
    Transform m_Grid;
    UIDraggablePanel2 m_DragScript;
    /// <summary>
    /// Selection marker placed over the chosen slot; its label shows the selected gear's attack
    /// power.
    /// </summary>
    Transform m_Select;

    /// <summary>
    /// Optional menu shown when no material is selected; showNoGearMenu does nothing while it is
    /// null.
    /// </summary>
    private GameObject m_noGearMenu = null;

    /// <summary>
    /// Handle of the material gear chosen for the mix. -1 means none, which makes OnConfirm refuse.
    /// </summary>
    private int m_SelectHandle = -1;
    
    /// <summary>
    /// Base cost for the gear's grade, before any VIP discount; SetGearInfo replaces it with the
    /// value from HeroMng.
    /// </summary>
    EvolutionCost m_Cost = new EvolutionCost();
    /// <summary>
    /// Cost after the current VIP level's discount; the labels and OnConfirm compare this, not
    /// m_Cost, against the player's gold and food.
    /// </summary>
    EvolutionCost m_VipCost = new EvolutionCost();
    /// <summary>
    /// Only x is read: it is the marker's x over the first grid cell, and one cellWidth is added
    /// per item index.
    /// </summary>
    Vector3 m_Vec = new Vector3(-250.0f, -33.0f, -30.0f);

    //강화가능한 영웅 슬롯 리스트
    List<GearMng.GearData> m_SlotList = new List<GearMng.GearData>();

    static PanelResourceNotEnough.OnJump mx;
    static PanelResourceNotEnough.OnJump my;


    Vector3 m_info_pos = new Vector3(0,208,-60); //4성 진화부터는 표시되지 않아야할 정보들이 있어서 보이지 않도록 가리는 역할을 함.

    void Awake()
    {
        // Cached here because InitControl finds every panel through mTrans.parent.
        mTrans = transform;
    }

    public void InitControl(GearMng.GearData table, GameObject noGearMenu)
    {
        m_noGearMenu = noGearMenu;

        m_GearTable = table;

        //패널 오브젝트들
        m_PanelBack = mTrans.parent.FindChild("PanelBack");
        // Panels are found by name under the shared parent, so a renamed child leaves its field
        // null and the later calls on it throw.
        m_PanelInfo = mTrans.parent.FindChild("PanelInfo");
        m_PanelResource = mTrans.parent.FindChild("PanelResource");
        m_PanelStat = m_PanelInfo.FindChild("PanelStat");
        m_PanelSlot = mTrans.parent.FindChild("PanelSlot");
        m_PanelItems = m_PanelSlot.FindChild("PanelItems");
        m_PanelNotice = mTrans.parent.FindChild("PanelNotice");
        m_PanelButton = mTrans.parent.FindChild("PanelButton");

        // The drag panel reuses list items and calls SetGridData to fill each one.
        m_DragScript = m_PanelItems.GetComponent< UIDraggablePanel2>();
        m_Grid = m_PanelItems.FindChild("Grid");
        m_Select = m_PanelItems.FindChild("SelectObject");

        m_PanelInfo.localPosition = m_info_pos;

        SetStaticLabel();
        SetButton();

        // The arrows, after card and before/after labels are switched back on here because
        // ShowTopEvolutionNotice hides them and OnDisable hides the after card. Without this, a
        // normal gear opened after a top-evolution one would show no after column.
        m_PanelStat.FindChild("Arrow").gameObject.SetActive(true);
        m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(true);
        m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow0").gameObject.SetActive(false);

        m_PanelInfo.FindChild("PanelAfterCard").gameObject.SetActive(true);
        m_PanelInfo.FindChild("Label_Before").gameObject.SetActive(true);
        m_PanelInfo.FindChild("Label_After").gameObject.SetActive(true);

        //4성 진화일경우 다른 방식으로 보여준다
        if (table.isMaxEvolution() == true)
        {
            ShowTopEvolutionNotice(table);
        }
        else
        {
            SetGearInfo(table);
        }

    }
    
    void SetStaticLabel()
    {
        // Text is looked up by ID through StringMng; none of these labels depend on the gear.
        m_PanelNotice.FindChild("Label_Condition").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1378);
        
        m_PanelInfo.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1872);
        m_PanelInfo.FindChild("Label_After").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1873);
        m_PanelButton.FindChild("Button_Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1370);

        m_PanelStat.FindChild("Stat").FindChild("Label_Stat0").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1006);
        m_PanelStat.FindChild("Stat").FindChild("Label_Stat1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1869);
        m_PanelStat.FindChild("Stat").FindChild("Label_Stat2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1685);
    }


    void showNoGearMenu( bool beShow ){
        if ( null == m_noGearMenu ){
            return;
        }

        m_noGearMenu.SetActive(beShow);

        if ( beShow ){
            m_noGearMenu.transform.FindChild("Label_NoHero").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1883);
            
            // Only the world y is replaced, taken from the slot frame, so the menu sits where the
            // hidden item list would be.
            Vector3 position = m_noGearMenu.transform.position;
            position.y = m_PanelSlot.FindChild("Frame").FindChild("Frame").gameObject.transform.position.y;
            m_noGearMenu.transform.position = position;
        
            m_PanelItems.gameObject.SetActive(false);

        }else{
            m_PanelItems.gameObject.SetActive(true);
        }
    }

    void ClearSlot()
    {
        // Must run before AddGearSlotList, which only appends to the list.
        m_SlotList.Clear();
    }

    public void AddGearSlotList()
    {
        m_PanelItems.gameObject.SetActive(true);

        //리스트에 추가
        List<GearMng.GearData> temp = GearMng.GetInstance().GetGearList();
        // A gear qualifies as material when it has the target's grade, is at max level and max
        // limit, has iFloorIndex 255, and is not the target itself, compared by handle.
        foreach( GearMng.GearData tGear in temp ){
            if (
                tGear.m_GearXML.GearGrade == m_GearTable.m_GearXML.GearGrade
                && tGear.IsMaxLv()  && tGear.isMaxLimit()
                && tGear.iFloorIndex == 255 &&	tGear.iHandle != m_GearTable.iHandle
            ){

                m_SlotList.Add(tGear);
            }

        }

        // The drag list is re-initialised and its scroll position restored, then the stored
        // selection is applied again. If m_SelectHandle is still -1 here, OnSelectSlot shows the
        // no-gear menu instead of the marker.
        m_DragScript.Init( m_GearTable.GetEvolutionHeroList().Count, SetGridData );
        m_DragScript.RestorePosition();

        OnSelectSlot(m_SelectHandle);
    }

    void SetGridData(UIListItem item, int index)
    {
        // index comes from the drag panel and is used directly as a position in m_SlotList.
        SetGearSlot(item.Target.transform, m_SlotList[index] );
    }

    void SetGearSlot(Transform prefab, GearMng.GearData table)
    {
        // Naming the item by handle lets OnSelectSlot find it with m_Grid.FindChild.
        prefab.name = table.iHandle.ToString();

        prefab.GetComponent<GearCard>().SetCardData( table );

        // A click sends OnSelectAtEvolution to the slot object itself.
        prefab.GetComponent<UIButtonMessage>().enabled = true;
        prefab.GetComponent<UIButtonMessage>().target = prefab.gameObject;
        prefab.GetComponent<UIButtonMessage>().functionName = "OnSelectAtEvolution";

        // The first slot filled while nothing is selected becomes the default material.
        if (-1 == m_SelectHandle ){
            m_SelectHandle = table.iHandle;
        }
    }

    /// <summary>
    /// These three helpers switch between the material list with its marker and a single notice
    /// label. HideNotice shows the list; ShowLimitNotice and ShowMaxNotice hide it and set the
    /// label's text.
    /// </summary>
    void HideNotice()
    {
        m_PanelSlot.FindChild("Label_Notice").gameObject.SetActive(false);
        m_Select.gameObject.SetActive(true);
        m_PanelItems.gameObject.SetActive(true);
    }
    void ShowLimitNotice()
    {
        m_Select.gameObject.SetActive(false);
        m_PanelItems.gameObject.SetActive(false);
        m_PanelSlot.FindChild("Label_Notice").gameObject.SetActive(true);
        m_PanelSlot.FindChild("Label_Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1881 );
    }
    void ShowMaxNotice()
    {
        m_Select.gameObject.SetActive(false);
        m_PanelItems.gameObject.SetActive(false);
        m_PanelSlot.FindChild("Label_Notice").gameObject.SetActive(true);
        m_PanelSlot.FindChild("Label_Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 7008 );
    }


    public void SetGearInfo(GearMng.GearData table)
    {
        HideNotice();

        int  nVipLevel = VipMng.GetInstance().GetCurrentVipLevel();
        // -1 here hides the VIP discount row further down.
        int  nNextVipLevel = VipMng.GetInstance().GetNextVipLevel(VipMng.PRIVILEGE.EVOLUTION);

        m_GearTable = table;
        m_GuessTable = GearMng.GetInstance().GetGuessGear(m_GearTable.m_GearXML.iEvolutionID, m_GearTable.LvLogic,0);
        m_Cost = HeroMng.GetInstance().GetEvolutionCost( m_GearTable.m_GearXML.GearGrade.ToString() );

        // Example: a base gold cost of 10000 with a discount factor of 0.9 gives FloatToInt(9000)
        // = 9000 in m_VipCost.Gold. Food is scaled the same way.
        m_VipCost.Gold = Util.GetInstance().FloatToInt(m_Cost.Gold * VipTable.GetInstance().GetEvolutionDiscount(nVipLevel));
        m_VipCost.Food = Util.GetInstance().FloatToInt(m_Cost.Food * VipTable.GetInstance().GetEvolutionDiscount(nVipLevel)); 

        // AddUI creates a gear card under the before panel and fills it with the current gear; the
        // after panel gets a card for the predicted gear.
        m_PanelInfo.FindChild("PanelBeforeCard").GetComponent<PrefabMaker>().AddUI( UIMng.SELF.GearCardObject ).GetComponent<GearCard>().SetCardData( m_GearTable );
        m_PanelInfo.FindChild("PanelBeforeCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat( m_GearTable.GetAtkPower());

        m_PanelInfo.FindChild("PanelAfterCard").GetComponent<PrefabMaker>().AddUI( UIMng.SELF.GearCardObject ).GetComponent<GearCard>().SetCardData( m_GuessTable );
        

        //강화비용
        if ( m_VipCost.Gold > PlayerData.CURRENTPLAYER.Gold ){
            // Red marks a cost above what the player holds; a cost equal to the amount held keeps
            // the normal color.
            m_PanelResource.FindChild("GoldAndFood").FindChild("Gold").FindChild("Label_Gold").GetComponent<UILabel>().color = Color.red;
        }else{
            m_PanelResource.FindChild("GoldAndFood").FindChild("Gold").FindChild("Label_Gold").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
        }

        if ( m_VipCost.Food > PlayerData.CURRENTPLAYER.Food ){
            m_PanelResource.FindChild("GoldAndFood").FindChild("Food").FindChild("Label_Food").GetComponent<UILabel>().color = Color.red;
        }else{
            m_PanelResource.FindChild("GoldAndFood").FindChild("Food").FindChild("Label_Food").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
        }


        // Each label reads as the amount owned, a slash, then the discounted cost.
        m_PanelResource.FindChild("GoldAndFood").FindChild("Gold").FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat( PlayerData.CURRENTPLAYER.Gold), "/", Util.GetInstance().GetNumberFormat(m_VipCost.Gold) );
        m_PanelResource.FindChild("GoldAndFood").FindChild("Food").FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat( PlayerData.CURRENTPLAYER.Food), "/", Util.GetInstance().GetNumberFormat(m_VipCost.Food) );

        if (nNextVipLevel == -1)
        {
            m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
        }
        else
        {
            m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(true);
            // Shows the next VIP level and the cost at that level, computed as the same base cost
            // scaled by that level's discount.
            m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipLevel").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5034, new string[] {nNextVipLevel.ToString()});
            m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipGoldCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt(m_Cost.Gold * VipTable.GetInstance().GetEvolutionDiscount(nNextVipLevel ) ));
            m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipFoodCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt(m_Cost.Food * VipTable.GetInstance().GetEvolutionDiscount(nNextVipLevel ) ));
        }

        //강화,결과 스탯 값
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_GearTable.iLvShow, "/", m_GearTable.m_GearXML.nEndLv );
        // The before column shows the level as current/end level, then attack power, then critical
        // cut to an int, so 12.7 shows as 12.
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = m_GearTable.GetAtkPower().ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_GearTable.fCriticalShow).ToString();

        //강화비교하기
        if ( (m_GearTable.iLvShow).CompareTo( m_GuessTable.iLvShow  ) == 0 ){
            // Each after value is left blank and its arrow hidden when it equals the before value,
            // so only changed stats get an arrow.
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow0").gameObject.SetActive(false);
        }else{
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_GuessTable.iLvShow, "/", m_GuessTable.m_GearXML.nEndLv );
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow0").gameObject.SetActive(true);
        }
        if ( m_GearTable.GetAtkPower( ).CompareTo( m_GuessTable.GetAtkPower() ) == 0 ){
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(false);
        }else{
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text =  m_GuessTable.GetAtkPower().ToString() ;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow1").gameObject.SetActive(true);
        }
        if ( m_GearTable.fCriticalShow.CompareTo( m_GuessTable.fCriticalShow) == 0 ){
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text = string.Empty;
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(false);
        }else{
            m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text = ((int)m_GuessTable.fCriticalShow ).ToString();
            m_PanelStat.FindChild("Arrow").FindChild("Sprite_Arrow2").gameObject.SetActive(true);
        }

        //잠김메시지
        if ( m_GearTable.m_GearXML.GearGrade == GearTable.GEARGRADE.HUR ){
            // HUR grade only shows a message, and the material list is not rebuilt.
            MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(1202) );
        }else if ( false == table.isAbleToEvolve() ){
            // When the gear cannot evolve, the limit notice replaces the list and a message box
            // repeats the same text.
            ShowLimitNotice();
            MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(1881) );
        }else{
            // The list is cleared first because AddGearSlotList appends.
            ClearSlot();
            AddGearSlotList();
        }
    }

    /// <summary>
    /// Top-evolution view. Only the before column is filled, and costs show as owned/0. The after
    /// card, its labels, the arrows, the VIP row and the marker are hidden, and the max notice
    /// replaces the list.
    /// </summary>
    public void ShowTopEvolutionNotice(GearMng.GearData table)
    {
        m_GearTable = table;
    
        m_PanelInfo.FindChild("PanelBeforeCard").GetComponent<PrefabMaker>().AddUI( UIMng.SELF.GearCardObject ).GetComponent<GearCard>().SetCardData( m_GearTable );
        m_PanelInfo.FindChild("PanelBeforeCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat( m_GearTable.GetAtkPower());

        //강화비용
        m_PanelResource.FindChild("GoldAndFood").FindChild("Gold").FindChild("Label_Gold").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
        m_PanelResource.FindChild("GoldAndFood").FindChild("Food").FindChild("Label_Food").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;

        m_PanelResource.FindChild("GoldAndFood").FindChild("Gold").FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat( PlayerData.CURRENTPLAYER.Gold), "/0" );
        m_PanelResource.FindChild("GoldAndFood").FindChild("Food").FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat( PlayerData.CURRENTPLAYER.Food), "/0" );

        //강화,결과 스탯 값
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal0").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_GearTable.iLvShow, "/", m_GearTable.m_GearXML.nEndLv );
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal1").GetComponent<UILabel>().text = m_GearTable.GetAtkPower().ToString();
        m_PanelStat.FindChild("BValue").FindChild("Label_BVal2").GetComponent<UILabel>().text = ((int)m_GearTable.fCriticalShow).ToString();

        //강화비교하기
        m_PanelStat.FindChild("AValue").FindChild("Label_AVal0").GetComponent<UILabel>().text = string.Empty;
        // Only the middle after label gets text; the other two are blanked.
        m_PanelStat.FindChild("AValue").FindChild("Label_AVal1").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 5041 );
        m_PanelStat.FindChild("AValue").FindChild("Label_AVal2").GetComponent<UILabel>().text = string.Empty;
        m_PanelStat.FindChild("Arrow").gameObject.SetActive(false);

        //강화카드, 라벨 숨김
        m_PanelInfo.FindChild("PanelAfterCard").gameObject.SetActive(false);
        m_PanelInfo.FindChild("Label_Before").gameObject.SetActive(false);
        m_PanelInfo.FindChild("Label_After").gameObject.SetActive(false);

        m_Select.gameObject.SetActive(false);
        m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);

        ShowMaxNotice();
    }

    void SetButton()
    {
        // Sends the confirm button's message to this object.
        m_PanelButton.FindChild("Button_Confirm").GetComponent<UIButtonMessage>().target = gameObject;
    }

    void OnConfirm()
    {
        // The checks run in this order and each one stops at its first failure: top evolution,
        // cannot evolve, no material, then food before gold. A player short of both food and gold
        // therefore sees the food notice.
        if (m_GearTable.isMaxEvolution() == true)
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(1123) );
            return;
        }

        if (false == m_GearTable.isAbleToEvolve() )
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(1883) );
            return;
        }

        if( -1 == m_SelectHandle ){
            MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get(2062) );
            return;
        }

        if ( m_VipCost.Food > PlayerData.CURRENTPLAYER.Food ){
            // If the player jumps from the not-enough panel, this callback closes the gear manage
            // and gear info screens.
            PanelResourceNotEnough.SetOnJump(()=>{ UIMng.SELF.HideGearManage(); UIMng.SELF.HideGearInfo(); });
            NotEnoughUIMng.SELF.ShowNotEnough( NotEnoughUIMng.NotEnough.Food );
            return;
        }
        if ( m_VipCost.Gold > PlayerData.CURRENTPLAYER.Gold ){
            PanelResourceNotEnough.SetOnJump(()=>{ UIMng.SELF.HideGearManage(); UIMng.SELF.HideGearInfo(); });
            NotEnoughUIMng.SELF.ShowNotEnough( NotEnoughUIMng.NotEnough.Gold );
            return;
        }

        // The packet carries the target gear's handle and the material's handle, and names
        // SC_GEARMIX as the expected reply. The panel is reset and closed right after sending.
        CS_GEARMIX packet = new CS_GEARMIX(m_GearTable.iHandle, m_SelectHandle );
        ConnectMng.GetInstance().SendPacket( packet, new string[1]{ "SC_GEARMIX" } );

        ResetPanel();
        UIMng.SELF.HideGearManage();
    }

    public void OnSelectSlot(int selectHandle){

        // The marker is hidden while it is repositioned.
        m_Select.gameObject.SetActive(false);
        // -1 means there is nothing to select, so the no-gear menu replaces the list.
        if ( -1 == selectHandle){
            showNoGearMenu(true);
            return;
        }
        showNoGearMenu( false );

        //데이터 교체
        m_SelectHandle = selectHandle;
        // The label shows the selected gear's attack power, looked up by handle in GearMng.
        m_Select.FindChild("Label").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(GearMng.GetInstance().GetGearInfoHandle(m_SelectHandle).GetAtkPower());

        //슬롯문양 위치잡기
        Vector3 temp = m_Select.localPosition;
        Transform pTrans = m_Grid.FindChild(selectHandle.ToString());

        if ( (bool)pTrans ){
            m_Select.gameObject.SetActive(true);
            // Example: with cellWidth 120 and item index 2, x = -250 + 240 = -10. The y and z
            // values keep the marker's current position.
            temp.x = m_Vec.x + m_Grid.GetComponent<UIGrid>().cellWidth * pTrans.GetComponent<cUIScrollListBase>().ListItem.Index;
            m_Select.localPosition = temp;

        }else{
            m_Select.gameObject.SetActive(false);
        }
        m_Select.gameObject.SetActive(true);

    }


    public void ResetPanel()
    {
        // Clears the material choice so the next selection starts from none. OnConfirm calls this
        // after sending.
        m_SelectHandle = -1;
    }

    void OnDisable()
    {
        // The after card is hidden when the panel is disabled; InitControl turns it back on.
        m_PanelInfo.FindChild("PanelAfterCard").gameObject.SetActive(false);
    }
}
