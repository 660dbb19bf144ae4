using UnityEngine;

/// <summary>
/// "Function open" list: each row is a feature with the player level that opens it. Rows that are
/// open carry a go button that jumps to the feature through UIMng.Jump; locked rows show the
/// level still needed.
/// </summary>
public class PanelFunctionOpen : MonoBehaviour
{
	private static readonly UIMng.WhatCanDo[] FUNCTIONS =
	{
		UIMng.WhatCanDo.Guard,
		UIMng.WhatCanDo.DailyReward,
		UIMng.WhatCanDo.PVP,
		UIMng.WhatCanDo.PVE,
		UIMng.WhatCanDo.DailyActive,
		UIMng.WhatCanDo.EliteGuard,
		UIMng.WhatCanDo.EndlessGuard,
	};

	public void Init()
	{
		Transform grid = transform.FindChild("PanelItems").FindChild("Grid");
		int level = PlayerData.CURRENTPLAYER.Level;

		for (int i = 0; i < FUNCTIONS.Length; i++)
		{
			int openLevel = GetOpenLevel(FUNCTIONS[i]);
			bool bOpen = level >= openLevel;

			// Rows are named after their WhatCanDo value, which OnGo reads back.
			Transform row = grid.FindChild(((int)FUNCTIONS[i]).ToString());
			row.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv.", openLevel);
			row.FindChild("Sprite_Lock").gameObject.SetActive(!bOpen);

			Transform button = row.FindChild("Button_Go");
			button.gameObject.SetActive(bOpen);
			button.GetComponent<UIButtonMessage>().target = gameObject;
			button.GetComponent<UIButtonMessage>().functionName = "OnGo";
		}
		grid.GetComponent<UIGrid>().repositionNow = true;

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";
	}

	private int GetOpenLevel(UIMng.WhatCanDo type)
	{
		ConstValueTable table = ConstValueTable.GetInstance();
		switch (type)
		{
			case UIMng.WhatCanDo.Guard:			return table.GetVentureLevel();
			case UIMng.WhatCanDo.DailyReward:	return table.GetDailyEventLevel();
			case UIMng.WhatCanDo.PVP:			return table.GetInvadeLevel();
			case UIMng.WhatCanDo.PVE:			return table.GetInvadePveLV();
			case UIMng.WhatCanDo.DailyActive:	return table.GetDailyActiveLV();
			case UIMng.WhatCanDo.EliteGuard:	return table.GetSuperVentureLV();
			case UIMng.WhatCanDo.EndlessGuard:	return table.GetEndlessLevel();
		}
		return 1;
	}

	/// <summary>
	/// The button sends itself; its row's name is the WhatCanDo value.
	/// </summary>
	void OnGo(GameObject button)
	{
		UIMng.WhatCanDo type = (UIMng.WhatCanDo)int.Parse(button.transform.parent.name);
		UIMng.SELF.DestroyFunctionOpen();
		UIMng.SELF.Jump(type);
	}

	void OnClose()
	{
		UIMng.SELF.DestroyFunctionOpen();
	}
}
