using UnityEngine;

/// <summary>
/// Help for the VIP multiple rewards.
/// </summary>
public class VipMutipleRewardsHelp : DescriptionHelp
{
	public void InitControl()
	{
		InitPage(2023, 2);
	}

	public void OnClose()
	{
		UIMng.SELF.HideVipMutipleRewardsHelp();
	}
}
