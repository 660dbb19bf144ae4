using UnityEngine;

/// <summary>
/// Help for the player info in the top bar (opened from its player button).
/// </summary>
public class PlayerInfoHelp : DescriptionHelp
{
	public void InitControl()
	{
		InitPage(1820, 3);
	}

	public void OnClose()
	{
		UIMng.SELF.HidePlayerInfoHelp();
	}
}
