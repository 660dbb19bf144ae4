/*
 * Drives the panel shown when hero or gear chips run short. Init records the call type, labels the
 * buttons, and fills four chip icons and two guide texts for that type. The go handlers run the
 * static onJump callback, jump through UIMng, and close the panel; confirm only closes it.
 */
using UnityEngine;

public class PanelChipNotEnough : MonoBehaviour {

	public enum CALL_TYPE
	{
		Hero,
		Gear
	};

	private Transform mTrans;
	private Transform mChips;
	private Transform mGuide;

	private CALL_TYPE mCallType;

	public delegate void OnJump ();
	/// <summary>
	/// A shared static callback, separate from PanelBpNotEnough's; it persists across panels until
	/// Clear is called.
	/// </summary>
	public static OnJump onJump = null;

	public static void SetOnJump (OnJump callback)
	{
		onJump = callback;
	}
	
	void Awake ()
	{
		mTrans = transform;
		mChips = mTrans.FindChild ("Chips");
		mGuide = mTrans.FindChild ("Guide");
	}

	public void Init (CALL_TYPE type)
	{
		mCallType = type;
		mTrans.FindChild ("Back").FindChild ("Confirm").FindChild ("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get (2159);
		mGuide.FindChild ("Button1").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (17000);
		mGuide.FindChild ("Button2").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (5062);
		// Picks four icons by type. For i = 0, child Chip1 gets sprite Hero2 (or gear2),
		// continuing up to Chip4 with Hero5; MakePixelPerfect then resizes each icon to its
		// sprite.
		if (mCallType == CALL_TYPE.Hero)
		{
			for (int i = 0; i < 4; i ++)
			{
				mChips.FindChild ("Chip" + (i + 1)).GetComponent<UISprite>().spriteName = "Hero" + (i + 2);
			    mChips.FindChild ("Chip" + (i + 1)).GetComponent<UISprite>().MakePixelPerfect();
            }
			mGuide.FindChild ("Label1").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (27056);
			mGuide.FindChild ("Label2").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (27058);
		}
		else if (mCallType == CALL_TYPE.Gear)
		{
			for (int i = 0; i < 4; i ++)
			{
				mChips.FindChild ("Chip" + (i + 1)).GetComponent<UISprite>().spriteName = "gear" + (i + 2);
                mChips.FindChild ("Chip" + (i + 1)).GetComponent<UISprite>().MakePixelPerfect();
            }
			mGuide.FindChild ("Label1").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (27055);
			mGuide.FindChild ("Label2").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (27057);
		}
	}

	void OnGo_1 ()
	{
		if (onJump != null)
		{
			onJump ();
		}
		UIMng.SELF.Jump (UIMng.WhatCanDo.Guard);
		OnClose ();
	}

	void OnGo_2 ()
	{
		if (onJump != null)
		{
			onJump ();
		}
		UIMng.SELF.Jump (UIMng.WhatCanDo.EliteGuard);
		OnClose ();
	}

	void OnClose()
	{
		NotEnoughUIMng.SELF.DestroyChipNotEnough();
	}

	/// <summary>
	/// Unlike the go handlers, confirm neither calls onJump nor jumps.
	/// </summary>
	void OnConfirm ()
	{
		OnClose ();
	}

	public static void Clear ()
	{
		onJump = null;
	}
}
