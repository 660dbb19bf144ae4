/*
 * Logs in through the platform SDK; editor runs use the test user and an existing platform login
 * finishes at once, else the step waits for SDK_LOGINED.
 */
using UnityEngine;

public class SDKLoginStep : LaunchStep
{
	private bool m_loginedBack = false;

	protected override void BeginStep()
	{
		//-3.3.1 判断是编辑模式，使用编辑模式登录
		if (Util.IsEditor())
		{
			PlayerData.CURRENTPLAYER.SetUserId(GameMng.GetInstance().m_TestUser);
			PlayerData.CURRENTPLAYER.SdkUid = GameMng.GetInstance().m_TestUser;
			this.OnStepFinished();
			
			return;
		}

		if (PlatformMng.HasPlatformLogined())
			this.OnStepFinished();
		else
		{
			//-3.3.2 登录SDK
			RegistEvent("SDK_LOGINED", OnLoginEnd);
			PlatformMng.SELF.Login();
		}
	}

	private void OnLoginEnd(EventData data)
	{
		this.m_loginedBack = true;
		UnRegistEvent("SDK_LOGINED");

		// The first event argument must be a bool; false breaks the step.
		bool bSuccess = (bool)data.args[ 0 ];
		if (bSuccess)
			this.OnStepFinished();
		else
			this.OnStepBroken();
	}

}
