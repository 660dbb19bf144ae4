/*
 * Holds a global running-pack flag that keeps the venture panel from opening. It also forwards the
 * chapter-clear list to the venture panel component, which it looks up on each access.
 */
using System.Collections;
using UnityEngine;


class GuardMng
{
	public static bool IsRunningPack = false;
	public GuardMng()
	{
	}
	
	static private GuardMng instance = null;	
	
	static public GuardMng SELF
	{
		get
		{
			if (instance == null)
			{
				instance = new GuardMng();								
			}
			return instance;
		}
	}

	public static void SetRunningPack(bool bRun)
	{
		IsRunningPack = bRun;
		// Name buttons are refreshed on every change so they match the new flag.
		Floor.CheckNameButtons();
	}

	public static bool RunningPack()
	{
		return IsRunningPack;
	}

	public PanelVentureEx mGuardScript
	{
		get{ return GuardUIMng.SELF.mGuard.GetComponent<PanelVentureEx>();}
	}
	#region protocol


	public void ShowVentureTab(ArrayList list)
	{
		mGuardScript.SetClearChapter(list);
	}
	#endregion
	
	
}
