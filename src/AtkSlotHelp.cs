using UnityEngine;

/// <summary>
/// Help of the attack arrange screen (PanelAttackBatch): how the attack slots work and what the
/// attack costs.
/// </summary>
public class AtkSlotHelp : DescriptionHelp
{
	public void InitControl()
	{
		InitPage(14131, 2);
	}

	public void OnClose()
	{
		UIMng.SELF.HideAtkSlotHelp();
	}
}
