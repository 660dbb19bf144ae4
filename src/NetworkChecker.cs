/*
 * A launch step that shows a message box and breaks when no network is reachable, else finishes.
 */
using UnityEngine;

public class NetworkChecker : LaunchStep
{
	protected override void BeginStep()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1609));
			this.OnStepBroken();
		}
		else
			this.OnStepFinished();
	}
}
