/*
 * Drives the panel shown when BP runs short. Init fills its labels from StringMng. Each go or
 * confirm handler runs the optional static onJump callback, asks UIMng to jump to a screen, then
 * destroys the panel through NotEnoughUIMng.
 */
using UnityEngine;


public class PanelBpNotEnough : MonoBehaviour {

	private Transform mTrans;
	private Transform mSprite;
	private Transform mGuide;
	
	public delegate void OnJump ();
	/// <summary>
	/// Static, so one callback serves every instance and stays set after the panel is destroyed,
	/// until Clear or SetOnJump replaces it.
	/// </summary>
	public static OnJump onJump = null;
	
	public static void SetOnJump (OnJump callback)
	{
		onJump = callback;
	}
	
	void Awake ()
	{
		mTrans = transform;
		mSprite = mTrans.FindChild ("Sprite");
		mGuide = mTrans.FindChild ("Guide");
	}
	
	/// <summary>
	/// Relies on mTrans and mGuide having been set in Awake.
	/// </summary>
	public void Init ()
	{
		mTrans.FindChild ("Back").FindChild ("Confirm").FindChild ("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get (27003);
		mGuide.FindChild ("Button1").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (17000);
		mGuide.FindChild ("Button2").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (17002);
		mGuide.FindChild ("Button3").FindChild ("Label").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (27015);
		mGuide.FindChild ("Label1").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (27072);
		mGuide.FindChild ("Label2").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (27073);
	}
	
	/// <summary>
	/// The callback runs before the jump, and the panel is closed last.
	/// </summary>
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

	void OnGo_3 ()
	{
		if (onJump != null)
		{
			onJump ();
		}
		UIMng.SELF.Jump (UIMng.WhatCanDo.PVE);
		OnClose ();
	}

	void OnClose ()
	{
		NotEnoughUIMng.SELF.DestroyBpNotEnough();
	}

	void OnConfirm ()
	{
		if (onJump != null)
		{
			onJump ();
		}
		UIMng.SELF.Jump (UIMng.WhatCanDo.WantResource);
		OnClose ();
	}

	public static void Clear ()
	{
		onJump = null;
	}
}
