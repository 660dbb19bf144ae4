using UnityEngine;

/// <summary>
/// A launch step that waits for the login server's account answer: LOGIN_SERVER_ACCOUNT_BACK
/// carries true when the account was verified and the server list arrived, false otherwise.
/// </summary>
public class LoginAccountVerify : LaunchStep
{
	protected void AfterDataBack(EventData data)
	{
		UnRegistEvent(data.type);
		bool bSuccess = data.args.Length > 0 && data.args[0] is bool && (bool)data.args[0];
		if (bSuccess)
			OnStepFinished();
		else
			OnStepBroken();
	}
}
