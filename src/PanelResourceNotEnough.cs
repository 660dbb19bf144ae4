/*
 * Shows a notice for the Gold or Food case, with three route buttons and a confirm button that
 * lead to other screens. Awake caches the Sprite and Guide children, and Init then sets the shared
 * button texts followed by the type-specific sprite and guide texts. Every handler except OnClose
 * runs the static onJump callback, asks UIMng to jump, and closes the panel through
 * NotEnoughUIMng. The jump targets are the same for Gold and Food; only the displayed texts depend
 * on CALL_TYPE.
 */
using UnityEngine;

public class PanelResourceNotEnough : MonoBehaviour {

    /// <summary>
    /// 窗体类型
    /// </summary>
    public enum CALL_TYPE
    {
        Gold,   // 金币不足
        Food    // 粮食不足
    };

    private Transform mTrans;

    private Transform mSprite;
    private Transform mGuide;

    /// <summary>
    /// Only Init reads it, to choose texts; no click handler branches on it.
    /// </summary>
    private CALL_TYPE mCallType;

    // 使用前回调
    public delegate void OnJump();
    public static OnJump onJump;

    /// <summary>
    /// 外部方法 设置使用前回调
    /// </summary>
    /// <param name="callback"></param>
    public static void SetOnJump(OnJump callback)
    {
        onJump = callback;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // 初始化
        mTrans = transform;
        mSprite = mTrans.FindChild("Sprite");
        mGuide = mTrans.FindChild("Guide");
    }


    /// <summary>
    /// 初始化窗口类型
    /// </summary>
    /// <param name="type"></param>
    public void Init(CALL_TYPE type)
    {
        // The Confirm label and the first two button labels are the same for both types.
        mCallType = type;

        mTrans.FindChild("Back").FindChild("Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27003);       // 查看资源来源
        mGuide.FindChild("Button1").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(17000);                         // 签到
        mGuide.FindChild("Button2").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27016);                         // 竞技场

        // 金币类型
        if (mCallType == CALL_TYPE.Gold)
        {
            mSprite.GetComponent<UISprite>().spriteName = "gold_item";                      // 金币的图片
            mSprite.GetComponent<UISprite>().MakePixelPerfect();
            mGuide.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27066);        // 通过流光洗练有机会获得金币
            mGuide.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27068);        // 通过竞技场获得更高品质奖励有机会获得金币
            mGuide.FindChild("Button3").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27070);    // 通过修理装备消耗金币
        }
        // 粮食类型
        else if (mCallType == CALL_TYPE.Food)
        {
            mSprite.GetComponent<UISprite>().spriteName = "food_item";                      // 粮食的图片
            mGuide.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27067);        // 通过征讨有机会获得粮食
            mGuide.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27069);        // 通过竞技场获得更高品质奖励有机会获得粮食
            mGuide.FindChild("Button3").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27071);    // 通过潜伏宝箱获得
        }
    }


    /// <summary>
    /// 点击前往一
    /// </summary>
    void OnGo_1()
    {
        if (onJump != null)
        {
            onJump();
        }

        // Button1 leads to Guard for either type.
        UIMng.SELF.Jump(UIMng.WhatCanDo.Guard);
        OnClose();
    }

    /// <summary>
    /// 点击前往二
    /// </summary>
    void OnGo_2()
    {
        if (onJump != null)
        {
            onJump();
        }

        // Button2 leads to PVP for either type.
        UIMng.SELF.Jump(UIMng.WhatCanDo.PVP);
        OnClose();
    }


    /// <summary>
    /// 点击前往三
    /// </summary>
    void OnGo_3()
    {
        if (onJump != null)
        {
            onJump();
        }

        // Button3 leads to ResourceBox for both Gold and Food.
        UIMng.SELF.Jump(UIMng.WhatCanDo.ResourceBox);
        OnClose();
    }


    /// <summary>
    /// 点击关闭
    /// </summary>
    void OnClose()
    {
        // 关闭自己
        NotEnoughUIMng.SELF.DestroyResourceNotEnough();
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

        // Unlike the Hero and Luck panels, Confirm here runs onJump and jumps before closing.
        UIMng.SELF.Jump(UIMng.WhatCanDo.WantResource);
        OnClose();
    }


    /// <summary>
    /// 清空所有引用委托
    /// </summary>
    public static void Clear()
    {
        // Nothing in this class calls it, so the callback outlives the panel until it is reset.
        onJump = null;
    }
}
