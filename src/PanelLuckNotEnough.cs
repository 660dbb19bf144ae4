/*
 * Shows a notice for the Enchant or Skill case with two routes out: the item shop, or a calendar
 * or gacha screen. Awake caches the Sprite and Guide children, and Init then fills the sprite and
 * texts for the chosen CALL_TYPE. Each route handler first runs the static onJump callback, then
 * asks UIMng to open the target screen, and finally asks NotEnoughUIMng to destroy this panel. The
 * callback is shared by all instances and survives closing until Clear or SetOnJump changes it.
 */
using UnityEngine;

public class PanelLuckNotEnough : MonoBehaviour
{
    /// <summary>
    /// 窗体类型
    /// </summary>
    public enum CALL_TYPE
    {
        Enchant,    // 附魔
        Skill       // 练技能
    };

    private Transform mTrans;

    private Transform mSprite;
    private Transform mGuide;

    /// <summary>
    /// It is Enchant until Init sets it; only OnGo_2 branches on it.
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
        // The Back and Button1 texts are shared by both types; the rest depends on mCallType.
        mCallType = type;

        mTrans.FindChild("Back").FindChild("Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2159);                    // 返回
        mGuide.FindChild("Button1").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27063);                                       // 打开幸运道具箱

        // 附魔
        if (mCallType == CALL_TYPE.Enchant)
        {
            mSprite.GetComponent<UISprite>().spriteName = "too_item_lucky_inchant";                         // 骰子的图片
            mSprite.GetComponent<UISprite>().MakePixelPerfect();
            mGuide.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27059);        // 骰子提升附魔成功率500%
            mGuide.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27061);        // 运气数值低于35点
            mGuide.FindChild("Button2").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27064);    // 通过签到提升运气
        }
        // 练技能
        else if (mCallType == CALL_TYPE.Skill)
        {
            mSprite.GetComponent<UISprite>().spriteName = "too_item_lucky_skill";                         // 骰子的图片
            mGuide.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27060);        // 骰子提升练技能成功率500%
            mGuide.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27062);        // 运气数值低于300点
            mGuide.FindChild("Button2").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27065);    // 通过转蛋提升幸运值
        }
    }


    /// <summary>
    /// 点击打开幸运道具箱
    /// </summary>
    void OnGo_1()
    {
        if (onJump != null)
        {
            onJump();
        }

        // Button1 leads to the item shop for either type.
        UIMng.SELF.Jump(UIMng.WhatCanDo.ItemShop);
        OnClose();
    }


    /// <summary>
    /// 点击通过签到通过转蛋提升幸运值
    /// </summary>
    void OnGo_2()
    {
        if (onJump != null)
        {
            onJump();
        }
        // 附魔：前往签到
        if (mCallType == CALL_TYPE.Enchant)
        {
            UIMng.SELF.Jump(UIMng.WhatCanDo.Calender);
        }
        // 练技能：前往转蛋
        else
        {
            // Every type other than Enchant lands here, so a new enum value would also go to
            // Gacha.
            UIMng.SELF.Jump(UIMng.WhatCanDo.Gacha);
        }
        OnClose();
    }


    /// <summary>
    /// 点击关闭
    /// </summary>
    void OnClose()
    {
        // 关闭自己
        NotEnoughUIMng.SELF.DestroyLuckNotEnough();
    }

    /// <summary>
    /// 点击点击确认
    /// </summary>
    void OnConfirm()
    {
        // Confirm closes without running onJump or jumping anywhere.
        OnClose();
    }


    /// <summary>
    /// 清空所有引用委托
    /// </summary>
    public static void Clear()
    {
        // Nothing in this class calls it, so callers reset the callback themselves.
        onJump = null;
    }
}
