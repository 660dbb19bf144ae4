using UnityEngine;

/// <summary>
/// Help of the invasion screen: one page per tab (PVE dungeons, invading players, revenge); the page
/// of the tab the player is on is shown. As in the other help screens, the numbered children
/// "1".."n" of a page each take the next string from the page's first string id.
/// </summary>
public class InvadeHelp : MonoBehaviour
{
	private static readonly string[] PAGE_NAME = { "PanelDescription_PVE", "PanelDescription_Invade", "PanelDescription_Revenge" };
	private static readonly int[] PAGE_STR_INDEX = { 14101, 14111, 14121 };

	public void InitControl(PanelInvade.INVADE_TAB type)
	{
		// The activity tab has no page of its own; it shares the invade page.
		int page = (int)type < PAGE_NAME.Length ? (int)type : (int)PanelInvade.INVADE_TAB.INVADE;

		for (int p = 0; p < PAGE_NAME.Length; p++)
		{
			Transform desc = transform.FindChild(PAGE_NAME[p]);
			desc.gameObject.SetActive(p == page);
			if (p != page)
				continue;
			// The last 2 children are not numbered entries.
			for (int i = 0; i < desc.childCount - 2; i++)
			{
				desc.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(PAGE_STR_INDEX[p] + i);
			}
		}

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";
	}

	public void OnClose()
	{
		UIMng.SELF.HideInvadeHelp();
	}
}
