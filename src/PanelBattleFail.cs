using UnityEngine;

/// <summary>
/// Shown when a fight is lost (a venture: CALL_TYPE.Guard): what makes the player stronger, each
/// with a button that jumps there (UIMng.Jump). Closing it, or jumping, first leaves a venture's fight,
/// then tells the caller: the message set by SetMessage goes to its object, then the close delegate
/// runs, once.
/// </summary>
public class PanelBattleFail : MonoBehaviour
{
	public enum CALL_TYPE
	{
		Guard,
	}

	public delegate void CloseDelegate();

	// Kept static like the other popups' callbacks, so StaticTable can drop a stale one.
	private static CloseDelegate m_CloseDelegate = null;

	// Ways to get stronger, in the order of the buttons Button_Go0..; each row is named after its
	// WhatCanDo value as in PanelWhatCanDo.
	private static readonly UIMng.WhatCanDo[] ADVICE =
	{
		UIMng.WhatCanDo.HeroList,
		UIMng.WhatCanDo.GearList,
		UIMng.WhatCanDo.HeroShop,
		UIMng.WhatCanDo.BuildFloor,
	};

	private CALL_TYPE m_CallType = CALL_TYPE.Guard;
	private GameObject m_Target;
	private string m_FunctionName;

	public void SetCallType(CALL_TYPE type)
	{
		m_CallType = type;
	}

	public void SetMessage(GameObject go, string functionName)
	{
		m_Target = go;
		m_FunctionName = functionName;
	}

	public void SetCloseDelegate(CloseDelegate _delegate)
	{
		m_CloseDelegate = _delegate;
	}

	public void Init()
	{
		// The venture page's title and hint; Guard is the only caller so far.
		if (m_CallType == CALL_TYPE.Guard)
		{
			transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(14141);
			transform.FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get(14142);
		}

		Transform grid = transform.FindChild("PanelItems").FindChild("Grid");
		for (int i = 0; i < ADVICE.Length; i++)
		{
			Transform row = grid.FindChild(((int)ADVICE[i]).ToString());
			row.gameObject.SetActive(true);
			row.FindChild("Button_Go").GetComponent<UIButtonMessage>().target = gameObject;
			row.FindChild("Button_Go").GetComponent<UIButtonMessage>().functionName = "OnJump";
		}
		grid.GetComponent<UIGrid>().repositionNow = true;

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "OnClose";
	}

	void OnClose()
	{
		Close();
	}

	/// <summary>
	/// The button sends itself; its row's name is the WhatCanDo value.
	/// </summary>
	void OnJump(GameObject button)
	{
		UIMng.WhatCanDo type = (UIMng.WhatCanDo)int.Parse(button.transform.parent.name);
		Close();
		UIMng.SELF.Jump(type);
	}

	private void Close()
	{
		UIMng.SELF.DestroyBattleFail();
		// A lost venture leaves the fight as a won one does, by the result panel's close; the run
		// ends first, as the result panel's fade-in ends it, so the venture map can open again.
		if (m_CallType == CALL_TYPE.Guard)
		{
			GuardMng.SetRunningPack(false);
			UIMng.SELF.PanelResultUI.Close();
		}

		if (m_Target != null && !string.IsNullOrEmpty(m_FunctionName))
			m_Target.SendMessage(m_FunctionName, SendMessageOptions.DontRequireReceiver);
		m_Target = null;

		CloseDelegate callback = m_CloseDelegate;
		m_CloseDelegate = null;
		if (callback != null)
			callback();
	}

	public static void Clear()
	{
		m_CloseDelegate = null;
	}
}
