/*
 * Registers for the account-server reply, then requests server info when logged in, else verifies
 * the SDK account.
 */
using UnityEngine;

public class UpdateServerList : LoginAccountVerify
{
	//更新服务器列表（已登录时）
	protected override void BeginStep()
	{
		RegistEvent("LOGIN_SERVER_ACCOUNT_BACK", AfterDataBack);
		if (PlayerData.CURRENTPLAYER.ASLogined == true)
		{
			//请求服务器列表
			LoginMng.SELF.RequestServerInfo(); 
		}
		else
		{
			//发送SDK验证
			LoginMng.SELF.VerifySDKAccount(); 				
		}
	}
}
