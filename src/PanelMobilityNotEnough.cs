/*
 * Offers three consumable items that refill stamina or mobility toward a target value, and watches
 * the result of using them. The caller first sets static state: SetParams with the target as a
 * boxed int at paras[0], and optionally onJump and onUseFinish. Init then draws the current/target
 * counter and sets up three item rows from fixed shop ids. A row's button either uses the item
 * through InventoryMng or, for the middle row when none is owned, jumps to the item shop. Each
 * SHOP_USE_ITEM_BACK event checks the current value against the target; once the target is met, it
 * runs onUseFinish and closes, and closing clears all static state.
 */
using UnityEngine;

public class PanelMobilityNotEnough : GeneralBehaviour
{

    /// <summary>
    /// 窗体类型
    /// </summary>
    public enum CALL_TYPE
    {
        Stamina,    // 征讨
        Mobility    // 探险
    };

    private Transform mTrans;

    private Transform mSprite;
    private Transform mGuide;
    private Transform mState;
    /// <summary>
    /// Awake fills exactly three rows and InitItems loops over three, so the Grid must have at
    /// least three children.
    /// </summary>
    private Transform[] mItems = new Transform[3];

    /// <summary>
    /// The position matters in both arrays: indexes 0 and 2 get a use-only button, and index 1 gets
    /// a use-or-buy button.
    /// </summary>
    int[] mStaminaIds = new int[]{ 50217, 50074, 50004 };       // 小面包、征讨药剂、体力药剂
    int[] mMobilityIds = new int[] { 50216, 50073, 50003 };     // 小蛋糕、探险药剂、精力药剂

    /// <summary>
    /// It is Stamina until Init sets it; Init and OnUseItemFinish treat every non-Stamina value as
    /// Mobility.
    /// </summary>
    private CALL_TYPE mCallType;

    // 使用前回调
    public delegate void OnJump();
    public static OnJump onJump;

    // 使用成功回调
    public delegate void OnUseFinish();
    public static OnUseFinish onUseFinish;
    /// <summary>
    /// paras[0] is the target. Init prints it and OnUseItemFinish unboxes it with (int), so it must
    /// be a boxed int, not a long or a string.
    /// </summary>
    public static object[] paras;

    /// <summary>
    /// 外部方法 设置使用前回调
    /// </summary>
    /// <param name="callback"></param>
    public static void SetOnJump(OnJump callback)
    {
        onJump = callback;
    }


    /// <summary>
    /// 外部方法 设置使用成功回调
    /// </summary>
    /// <param name="callback"></param>
    public static void SetOnUseFinish(OnUseFinish callback)
    {
        onUseFinish = callback;
    }

    /// <summary>
    /// 外部方法 设置参数
    /// </summary>
    /// <param name="parameters"></param>
    public static void SetParams(params object[] parameters)
    {
        // Must be called before Init, since Init reads paras[0]; params lets the caller pass the
        // target directly, e.g. SetParams(100).
        paras = parameters;
    }


    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // 控件初始化
        mTrans = transform;
        mState = mTrans.FindChild("State");
        mGuide = mTrans.FindChild("Guide");
        // Rows are taken by position under Grid, so their order there decides which id each row
        // gets.
        mItems[0] = mGuide.FindChild("Grid").GetChild(0);
        mItems[1] = mGuide.FindChild("Grid").GetChild(1);
        mItems[2] = mGuide.FindChild("Grid").GetChild(2);

        // 监听事件
        AddListener("SHOP_USE_ITEM_BACK", OnUseItemFinish);
    }


    #region 初始化窗口
    /// <summary>
    /// 初始化窗口类型
    /// </summary>
    /// <param name="type"></param>
    public void Init(CALL_TYPE type)
    {
        mCallType = type;

        // 征讨力
        if (mCallType == CALL_TYPE.Stamina)
        {
            mState.FindChild("Sprite").GetComponent<UISprite>().spriteName = "icon_stamina";                                             // 征讨力图片
            mState.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
            // Shows current over target; for example, stamina 40 with paras[0] 100 gives "40/100".
            mState.FindChild("Label").GetComponent<UILabel>().text = PlayerData.CURRENTPLAYER.Stamina + "/" + paras[0];                   // 征讨力总量
            mGuide.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27078);                                    // 要使用下列道具来补满你的征讨力吗？

            InitItems(mStaminaIds);
        }
        // 探险力
        else
        {
            mState.FindChild("Sprite").GetComponent<UISprite>().spriteName = "icon_venture";                                             // 探险力图片
            mState.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
            mState.FindChild("Label").GetComponent<UILabel>().text = PlayerData.CURRENTPLAYER.Mobility + "/" + paras[0];                    // 探险力总量
            mGuide.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27076);                                    // 要使用下列道具来补满你的探险力吗？

            InitItems(mMobilityIds);
        }
    }

    /// <summary>
    /// For each row, InitItems renames the row to its shop id so OnUse can recover it. It then
    /// fills the sprite, the name and the owned count, and finally sets each row's button from the
    /// owned count.
    /// </summary>
    void InitItems(int[] ids)
    {
        for (int i = 0; i < 3; i++)
        {
            // The row name becomes the shop id, for example "50217", which OnUse later parses
            // back.
            mItems[i].name = ids[i].ToString();
            mItems[i].FindChild("Item").FindChild("Sprite").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetShopItem(ids[i]).strSprite;
            mItems[i].FindChild("Item").FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
            mItems[i].FindChild("Label").FindChild("Name").GetComponent<UILabel>().text = ShopTable.GetInstance().GetShopItem(ids[i]).strName;
            mItems[i].FindChild("Label").FindChild("Rest").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27095, new string[]{ShopTable.GetInstance().GetItemCount(ids[i]).ToString()});
            // A count of zero or less shows in red; anything above shows in the enable green.
            if (ShopTable.GetInstance().GetItemCount(ids[i]) <= 0)
            {
                mItems[i].FindChild("Label").FindChild("Rest").GetComponent<UILabel>().color = Color.red;
            }
            else
            {
                mItems[i].FindChild("Label").FindChild("Rest").GetComponent<UILabel>().color = UIMng.ENABLE_GREEN_COLOR;
            }
        }

        // 已有面包
        if (ShopTable.GetInstance().GetItemCount(ids[0]) <= 0)
        {
            mItems[0].FindChild("Btn").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Gray-S";
            mItems[0].FindChild("Btn").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27093);
            // Turning off the collider stops clicks; the functionName set by an earlier call is
            // left unchanged.
            mItems[0].FindChild("Btn").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            mItems[0].FindChild("Btn").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Blue-S";
            mItems[0].FindChild("Btn").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27093);
            mItems[0].FindChild("Btn").GetComponent<BoxCollider>().enabled = true;
            mItems[0].FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "OnUse";
        }

        // 无药
        if(ShopTable.GetInstance().GetItemCount(ids[1]) <= 0)
        {
            // Unlike rows 0 and 2, the middle row stays clickable with no stock: it shows the buy
            // label and sends clicks to OnBuy.
            mItems[1].FindChild("Btn").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Green-S";
            mItems[1].FindChild("Btn").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27094);
            mItems[1].FindChild("Btn").GetComponent<BoxCollider>().enabled = true;
            mItems[1].FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "OnBuy";
        }
        else
        {
            mItems[1].FindChild("Btn").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Blue-S";
            mItems[1].FindChild("Btn").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27093);
            mItems[1].FindChild("Btn").GetComponent<BoxCollider>().enabled = true;
            mItems[1].FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "OnUse";
        }
        
        // 已有蛋糕
        if (ShopTable.GetInstance().GetItemCount(ids[2]) <= 0)
        {
            mItems[2].FindChild("Btn").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Gray-S";
            mItems[2].FindChild("Btn").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27093);
            mItems[2].FindChild("Btn").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            mItems[2].FindChild("Btn").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Blue-S";
            mItems[2].FindChild("Btn").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27093);
            mItems[2].FindChild("Btn").GetComponent<BoxCollider>().enabled = true;
            mItems[2].FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "OnUse";
        }
    }
    #endregion

    // 使用
    void OnUse(GameObject go)
    {
        // go is the clicked button, and its parent is the row that InitItems renamed to the shop
        // id, so "50074" gives 50074. The panel stays open, and the outcome arrives through
        // OnUseItemFinish.
        InventoryMng.SELF.UseItem(int.Parse(go.transform.parent.name));
    }

    // 购买
    void OnBuy()
    {
        if (onJump != null)
        {
            onJump();
        }

        // InitItems routes clicks here only for the middle row when none is owned; onJump runs
        // first, then the item shop opens and the panel closes.
        UIMng.SELF.Jump(UIMng.WhatCanDo.ItemShop);
        OnClose();
    }


    #region 使用道具回调
    /// <summary>
    /// Handles SHOP_USE_ITEM_BACK, registered in Awake, and does not read the event data. With a
    /// target of 100, stamina 80 only refreshes the label to "80/100", while stamina of 100 or more
    /// runs onUseFinish and closes.
    /// </summary>
    void OnUseItemFinish(EventData data)
    {
        // 征讨力回复
        if(mCallType == CALL_TYPE.Stamina)
        {
            if(PlayerData.CURRENTPLAYER.Stamina >= (int)paras[0])
            {
                if (onUseFinish != null)
                {
                    onUseFinish();
                }
                // OnClose clears paras, so nothing after this call may read paras[0].
                OnClose();
            }
            else
            {
                mState.FindChild("Label").GetComponent<UILabel>().text = PlayerData.CURRENTPLAYER.Stamina + "/" + paras[0];
            }
        }
        // 探险力回复
        else
        {
            if(PlayerData.CURRENTPLAYER.Mobility >= (int)paras[0])
            {
                if (onUseFinish != null)
                {
                    onUseFinish();
                }
                OnClose();
            }
            else
            {
                mState.FindChild("Label").GetComponent<UILabel>().text = PlayerData.CURRENTPLAYER.Mobility + "/" + paras[0];
            }
        }
    }
    #endregion

    /// <summary>
    /// 点击关闭
    /// </summary>
    void OnClose()
    {
        // Clear runs before the destroy request, so reopening the panel needs SetParams and the
        // callbacks set again.
        Clear();
        // 关闭自己
        NotEnoughUIMng.SELF.DestroyMobilityNotEnough();
    }


    /// <summary>
    /// 点击点击确认
    /// </summary>
    void OnConfirm()
    {
        if (onJump != null)
        {
            onJump();
        }

        // Confirm runs onJump, opens the WantResource screen and then closes.
        UIMng.SELF.Jump(UIMng.WhatCanDo.WantResource);
        OnClose();
    }


    /// <summary>
    /// 清空所有引用委托
    /// </summary>
    public static void Clear()
    {
        onJump = null;
        onUseFinish = null;
        // paras is cleared as well, so a later Init needs a fresh SetParams call.
        paras = null;
    }
}
