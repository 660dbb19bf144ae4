using UnityEngine;

/// <summary>
/// Help page of the hero list (opened from PanelHeroInfo).
/// </summary>
public class HeroHelp : DescriptionHelp
{
	public void InitControl()
	{
		InitPage(1798, 2);
	}

	public void OnClose()
	{
		UIMng.SELF.HideHeroHelp();
	}
}
