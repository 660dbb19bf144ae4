using UnityEngine;

/// <summary>
/// Second hero help page.
/// </summary>
public class HeroHelpEx : DescriptionHelp
{
	public void InitControl()
	{
		InitPage(2149, 2);
	}

	public void OnClose()
	{
		UIMng.SELF.HideHeroHelpEx();
	}
}
