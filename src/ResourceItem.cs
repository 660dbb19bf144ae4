using System;
using UnityEngine;

/// <summary>
/// One food or gold box in the base. The sprite index constants pick the entry in
/// UiString.FoodInven or UiString.GoldInven.
/// </summary>
public class ResourceItem : MonoBehaviour {
    // 박스 이미지의 총 3개이다.
    // 박스가 비워져 있는 상태(사과를 획득하면 나타난다.)
    const int DISABLE_BOX = 0;
    // 박스가 차 있는 상태( 획득시 간 후 조금씩 늘어난다.)
    const int ABLE_BOX = 1;
    // 박스에 자원이 있어 획득이 가능한 상태만 켜준다. Sprite의 IsActive를 이용해서 켠다 끈다.
    const int GET_BOX = 2;

    ResourceMng.ResourceData m_ResourceTable;

    public UISprite Sprite_Box;
    public UILabel Label_Level;
    public UILabel Label_Amount;
    public GameObject Button_Get;

    private DateTime BeforeTime;
    private GameObject m_Effect = null;    

    private int m_iBoxNum = -1;
    /// <summary>
    /// Returns early when there is no scroll camera. m_ResourceTable then stays null, so
    /// UpdateSpriteImage and CheckEffect do nothing for this box.
    /// </summary>
    public void InitControl(ResourceMng.RESOURCE_TYPE type, int boxNum)
    {
        // 에디터 테스팅을 가능하기 위해서
        if (SceneMng.ScrollCamera == null)
            return;

        m_iBoxNum = boxNum;
        m_ResourceTable = ResourceMng.GetInstance().GetResourceTable(type, boxNum);

        m_Effect = transform.FindChild("Effect").gameObject;
        
        m_Effect.SetActive(false); 

        Button_Get.GetComponent<UIDragCamera>().draggableCamera = SceneMng.ScrollCamera.GetComponent<UIDraggableCamera>();
        Sprite_Box.GetComponent<UIDragCamera>().draggableCamera = SceneMng.ScrollCamera.GetComponent<UIDraggableCamera>();
        
        // 처음 초기화 상태일때 
        if (m_ResourceTable.iHandle == -1)
        {
            // A handle of -1 marks a box that has not been created yet. It gets the empty sprite,
            // no level text and no collect button.
            UpdateSpriteImage(DISABLE_BOX);

            Label_Level.text = string.Empty;
            Button_Get.SetActive(false);
        }
        // 재료를 수집할 수 있는 상태일때
        else
        {
            UpdateSpriteImage(GET_BOX);

            Label_Level.text = StringMng.GetInstance().SumString("Lv.", m_ResourceTable.iLevel.ToString());
            Button_Get.SetActive(true);

            // Set before UpdateAmount so the first elapsed-time difference is close to zero.
            BeforeTime = DateTime.Now; 

            UpdateAmount();  
        }

        CheckEffect();
    }

    public void InitAttackBox()
    {
        // Does nothing in base mode. In other modes it clears the box and stops the per-minute
        // UpdateAmount loop.
        if (GameMng.GAME_TYPE == GAMETYPE.GameType.NORMAL)
          return;

        UpdateSpriteImage(DISABLE_BOX);
        m_Effect.SetActive(false);
        
        Label_Level.text = string.Empty;
        Button_Get.SetActive(false);
        CancelInvoke("UpdateAmount");
    }

    // 스프라이트 이미지를 공격용인지 확인해서 그려준다. 
    private void UpdateSpriteImage(int spriteIndex)
    {
        if (m_ResourceTable == null)
            return;

        if (m_ResourceTable.Type == ResourceMng.RESOURCE_TYPE.FOOD)
        {
            // Outside base mode, sprite 0 is always shown whatever index was asked for, and the
            // button is hidden.
            if (GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
            {
                Sprite_Box.spriteName = UiString.FoodInven[0];
                Button_Get.SetActive(false);
                return;
            }

            Sprite_Box.spriteName = UiString.FoodInven[spriteIndex];
        }
        else if (m_ResourceTable.Type == ResourceMng.RESOURCE_TYPE.GOLD)
        {
            if (GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
            {
                Sprite_Box.spriteName = UiString.GoldInven[0];
                Button_Get.SetActive(false);
                return;
            }

            Sprite_Box.spriteName = UiString.GoldInven[spriteIndex];
        }
    }

    // 시간 지난 양을 계속 더해주기 위해서 60초 후에 스스로 호출해준다.
    public void UpdateAmount()
    {
        if (GameMng.GAME_TYPE == GAMETYPE.GameType.NORMAL)
        {
            Button_Get.SetActive(!ResourceMng.GetInstance().IsInVenture());
            UpdateSpriteImage(GET_BOX);           
        }
        else
        {
            Button_Get.SetActive(false);
        }

        
        // 이펙트 체크 함수는 데이터가 넘어 오지 않았을때는 리턴하고 
        // 데이터 양 체크 가능할때만 보여준다.
        if (!CheckEffect())
            return;

        // 이전에 시간을 체크해서 차이를 구해야한다.
        TimeSpan diff = DateTime.Now - BeforeTime;
        // Reset so each call adds only the seconds since the previous call. The amount uses whole
        // minutes. For example, iLastTime 150 gives 2 minutes; output 5 per minute with iAmount1
        // 10 gives 20, which is then capped at the level's keep value.
        BeforeTime = DateTime.Now;

        // 마지막 시간에 시간차를 더해준다.
        m_ResourceTable.iLastTime += (int)diff.TotalSeconds;        

        // 시간을 계산해서 양을 정해준다.
        double minutes = ((m_ResourceTable.iLastTime) / 60); 

        // 더하는 양 = 시간(분)당 UpDown * 단계 + 이전 수량
        // 버림
        m_ResourceTable.iAmount = ResourceUpgradeTable.SELF.GetResourceOutput(m_ResourceTable.iLevel)
            * (int)Math.Truncate(minutes) + m_ResourceTable.iAmount1;

        // 금방 레벨을 올렸지만 넘은 시간분 갯수가 0일수 도있다.
        if (m_ResourceTable.iAmount <= 0)
            DeActiveBox();
         

        //양이 저장공간보다 많으면 저장공간만큼만 보여준다.
        if (m_ResourceTable.iAmount >= ResourceUpgradeTable.SELF.GetResourceKeep(m_ResourceTable.iLevel))
            m_ResourceTable.iAmount = ResourceUpgradeTable.SELF.GetResourceKeep(m_ResourceTable.iLevel);
          
        
        // Rescheduling happens only after CheckEffect succeeds. If data is missing, the 60-second
        // loop stops.
        Label_Amount.text = Util.GetInstance().GetNumberFormat(m_ResourceTable.iAmount);

        // 60초후에 스스로 호출
        Invoke("UpdateAmount", 60);
    }

    // UIController 로 부터 켜라라는 명령이 들어오거나 하면 상태를 체크해서 켜고 끈다. 
    public void ShowGetButton(bool Show)
    {
        // Shown only in base mode, outside a venture, with some stock, and once the table is
        // loaded.
        Button_Get.SetActive(m_ResourceTable != null && 
			                 GameMng.GAME_TYPE == GAMETYPE.GameType.NORMAL && 
			                 !ResourceMng.GetInstance().IsInVenture() && 
			                 m_ResourceTable.iAmount > 0);
    }

    // 자원 채집
    private void GetResource()
    {
        // An open floor menu takes the tap. It is closed and nothing is collected.
        if(FloorMenu.GetInstance().IsFloorMenuOn())
        {
            FloorMenu.GetInstance().ResetAllFloorMenu();
            return;
        }     

        // 베이스씬 모드가 아니거나, 가드/수호체 팩이 풀리지 않은 상태에서는 작업하지 않는다.
        if ( GuardMng.RunningPack() || GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
            return;


        // 식량고 최대 가능한 갯수를 모을 수 있는 식량 갯수보다 가지고 있는 식량이 더 많으면 수집 불가
        if (PlayerData.CURRENTPLAYER.GetMaxFood() <= PlayerData.CURRENTPLAYER.Food
            && m_ResourceTable.Type == ResourceMng.RESOURCE_TYPE.FOOD)
        {
            // The player's stock is clamped down to the maximum before the collect is refused.
            PlayerData.CURRENTPLAYER.Food  = PlayerData.CURRENTPLAYER.GetMaxFood();

            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27097));
            return;
        }
        // 금고 최대 가능한 갯수를 모을 수 있는 재화 갯수보다 가지고 있는 재화가 더 많으면 수집 불가
        else if (PlayerData.CURRENTPLAYER.GetMaxGold() <= PlayerData.CURRENTPLAYER.Gold
                    && m_ResourceTable.Type == ResourceMng.RESOURCE_TYPE.GOLD)
        {
            PlayerData.CURRENTPLAYER.Gold = PlayerData.CURRENTPLAYER.GetMaxGold();

            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27096) );
            return;
        }
            
        // The timer is stopped before the request is sent, so the amount is not recomputed while
        // the box is emptied. The 180-second SetActiveBox call restarts it.
        CancelInvoke("UpdateAmount");
        Button_Get.SetActive(false);

        // 서버에 보내서 상태 저장한다.
        CS_TAKE_RBOX packet = new CS_TAKE_RBOX(m_ResourceTable.iHandle, m_ResourceTable.iLastTime);
        ConnectMng.GetInstance().SendPacket(packet, "SC_TAKE_RBOX");

        // 이미지를 채집후 비어있는 상태로 넘긴다. 
        UpdateSpriteImage(ABLE_BOX);

        // 이미지를 넘기고 3분후 SetActiveBox를 호출해서 다시 복구해준다.
        Invoke("SetActiveBox", 180);
    }

    // 수집 후 자원이 보관되는 시간동안 작동하지 않게 한다.
    private void DeActiveBox()
    {
        UpdateSpriteImage(ABLE_BOX);

        Button_Get.SetActive(false);
    }

    // 보관 시간이 지난 후 다시 활성화 해준다.
    private void SetActiveBox()
    {
        // Clearing the elapsed time makes the next amount start again from iAmount1.
        m_ResourceTable.iLastTime = 0;

        UpdateAmount();
    }
        
    // 박스를 누르면 작동한다.
    private void OnBox()
    {
        if (FloorMenu.GetInstance().IsFloorMenuOn())
        {
            FloorMenu.GetInstance().ResetAllFloorMenu();
            return;
        }      

        // 베이스씬 모드가 아니거나, 가드/수호체 팩이 풀리지 않은 상태에서는 작업하지 않는다.
        if ( GuardMng.RunningPack() || GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
            return;

        // 해당 박스가 개방되지 않았을때는 선택을 할수 없다
        if (m_ResourceTable.Type == ResourceMng.RESOURCE_TYPE.GOLD
            && ResourceMng.GetInstance().GetGoldBoxCount() < m_iBoxNum)
            return;

        if (m_ResourceTable.Type == ResourceMng.RESOURCE_TYPE.FOOD 
            && ResourceMng.GetInstance().GetFoodBoxCount() < m_iBoxNum)
            return;

        // 건물업그레이드 최대레벨이면서 생성된게 아니면 선택할 거리가 없으니, 리턴한다.
        if (m_ResourceTable.iLevel >= PlayerData.CURRENTPLAYER.GetMaxBoxLv() && m_ResourceTable.iHandle != -1 )
        {
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27200) );
     
            return;
        }

        UIMng.SELF.ShowResourceUpgrade(m_ResourceTable);



    }

    /// <summary>
    /// Returns false while the manager, table or effect is missing. Otherwise the effect is lit
    /// when the box can be added or levelled up.
    /// </summary>
    public bool CheckEffect()
    {
        if (ResourceMng.GetInstance() == null || m_ResourceTable == null || m_Effect == null) 
            return false;

        if (ResourceMng.GetInstance().IsAddAble(m_ResourceTable.Type, m_iBoxNum) || ResourceMng.GetInstance().IsLevelUpAble(m_ResourceTable.Type, m_iBoxNum))
            m_Effect.SetActive(true);
        else
            m_Effect.SetActive(false);

        return true;
    }
}
