using UnityEngine;

/// <summary>
/// Help of the attack arrange screen (PanelAttackBatch): how the attack slots work and what the
/// attack costs. Numbered children "1".."n" of PanelDescription each take the next string from
/// m_iStrIndex, as in the other help screens.
/// </summary>
public class AtkSlotHelp : MonoBehaviour
{
	private Transform m_PanelDesc;
	private int m_iStrIndex = 14131;

	public void InitControl()
	{
		m_PanelDesc = transform.FindChild("PanelDescription");

		// The last 2 children are not numbered entries.
		for (int i = 0; i < m_PanelDesc.childCount - 2; i++)
		{
			m_PanelDesc.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_iStrIndex + i);
		}

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";
	}

	public void OnClose()
	{
		UIMng.SELF.HideAtkSlotHelp();
	}
}
