/*
 * Fills the labels of the 2Day and 7Day parts of a daily reward panel with text from StringMng.
 * Awake must have found both children before Init runs.
 */
using UnityEngine;

public class PanelSimpleDailyReward : MonoBehaviour
{
	Transform mTrans;

	Transform m2Day;
	Transform m7Day;

	void Awake()
	{
		mTrans = transform;

		m2Day = mTrans.FindChild("2Day");
		m7Day = mTrans.FindChild("7Day");
	}

	public void Init()
	{
		m2Day.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28300);
		m2Day.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28301);

		m7Day.FindChild("Label1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28300);
		m7Day.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28302);
	}

	/// <summary>
	/// Destruction is left to UIMng rather than done by the panel itself.
	/// </summary>
	void OnClose()
	{
		UIMng.SELF.DestroySimpleDailyReward();
	}
}
