using UnityEngine;

/// <summary>
/// A help page whose numbered children "1".."n" of PanelDescription each take the next string
/// from the page's first string id, as in the other help screens; Button_Close calls OnClose.
/// </summary>
public abstract class DescriptionHelp : MonoBehaviour
{
	/// <param name="unnumbered">how many of PanelDescription's last children are not numbered entries</param>
	protected void InitPage(int strIndex, int unnumbered)
	{
		Transform panelDesc = transform.FindChild("PanelDescription");
		for (int i = 0; i < panelDesc.childCount - unnumbered; i++)
		{
			panelDesc.FindChild((i + 1).ToString()).FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(strIndex + i);
		}

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";
	}
}
