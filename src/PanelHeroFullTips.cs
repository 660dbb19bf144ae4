/*
 * Shows a notice for the Hero or Gear case, offering two routes to other screens, each of which
 * closes the panel. A caller may register the static onJump callback. Init then picks the art and
 * texts for the chosen CALL_TYPE. Each route handler runs onJump, asks UIMng to jump to a screen
 * chosen by mCallType, and then closes the panel through NotEnoughUIMng. onJump is static, so it
 * is shared by every instance and stays set after the panel closes until SetOnJump or Clear
 * changes it.
 */
using UnityEngine;

public class PanelHeroFullTips : MonoBehaviour {

    /// <summary>
    /// 窗体类型
    /// </summary>
    public enum CALL_TYPE
    {
        Hero,
        Gear
    };

    private Transform mTrans;

    private Transform mSprite;
    private Transform mGuide;

    /// <summary>
    /// Set by Init and read by both route handlers; it is Hero until Init runs.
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
        // Init writes to these children, so Init must run after Awake; a missing child leaves a
        // null here and Init then throws.
        mSprite = mTrans.FindChild("Sprite");
        mGuide = mTrans.FindChild("Guide");
    }


    /// <summary>
    /// 初始化窗口类型
    /// </summary>
    /// <param name="type"></param>
    public void Init(CALL_TYPE type)
    {
        // The Back and Label2 texts are the same for both types; only the sprite, Label1 and the
        // two button labels change below.
        mCallType = type;

        mTrans.FindChild("Back").FindChild("Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2159);                    // 返回
        mGuide.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27086);                                               // 你可以选择：

        // 英雄上限
        if (mCallType == CALL_TYPE.Hero)
        {
            mSprite.GetComponent<UISprite>().spriteName = "Main_Hero";                      // 英雄头像
            mSprite.GetComponent<UISprite>().MakePixelPerfect();
            mGuide.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27084);                    // 英雄已达上限，无法继续招募
            mGuide.FindChild("Button1").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27080);    // 遣散掉一个英雄
            mGuide.FindChild("Button2").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27081);    // 竞技场解放囚犯
        }
        // 装备上限
        else if (mCallType == CALL_TYPE.Gear)
        {
            mSprite.GetComponent<UISprite>().spriteName = "Main_Gear";                      // 装备的图片
            mGuide.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27085);                    // 装备库存已达上限，无法继续制造
            mGuide.FindChild("Button1").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27082);    // 拆解掉一个装备
            mGuide.FindChild("Button2").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27083);    // 试炼解放奴隶
        }
    }


    /// <summary>
    /// 点击前往一
    /// </summary>
    void OnGo_1()
    {
        if (onJump != null)
        {
            // The callback runs before the jump and the close, so it sees the panel still open.
            onJump();
        }

        // Hero goes to WantHero, and any other type goes to WantGear.
        UIMng.SELF.Jump(mCallType == CALL_TYPE.Hero ? UIMng.WhatCanDo.WantHero : UIMng.WhatCanDo.WantGear);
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

        // Hero goes to PVP, and any other type goes to PVE.
        UIMng.SELF.Jump(mCallType == CALL_TYPE.Hero ? UIMng.WhatCanDo.PVP : UIMng.WhatCanDo.PVE);
        OnClose();
    }


    /// <summary>
    /// 点击关闭
    /// </summary>
    void OnClose()
    {
        // 关闭自己
        NotEnoughUIMng.SELF.DestroyHeroFullTips();
    }

    /// <summary>
    /// 点击点击确认
    /// </summary>
    void OnConfirm()
    {
        // Confirm only closes; it neither runs onJump nor jumps.
        OnClose();
    }


    /// <summary>
    /// 清空所有引用委托
    /// </summary>
    public static void Clear()
    {
        // OnClose does not call this, so the callback outlives the panel until it is reset.
        onJump = null;
    }
}
