using UnityEngine;

/// <summary>
/// Base of the loading screens that AddLoadingPanel puts on a copy of the loading image: a bar
/// ("Loading") that only moves forward and a tip line ("TipText"). SetProgress and SetProgressEnd
/// fit ModelMng's load callbacks.
/// </summary>
public class LoadingBehaviour : MonoBehaviour
{
	protected UISlider m_Slider;

	/// <summary>
	/// A string argument is shown as the tip; anything else shows a random game tip.
	/// </summary>
	public void Init(object tip)
	{
		m_Slider = transform.FindChild("Loading").GetComponent<UISlider>();
		m_Slider.sliderValue = 0.0f;

		string tipText = tip as string;
		if (tipText == null)
			tipText = StringMng.GetInstance().SumString("TIPS:\n", Util.GetGameTipRand());
		transform.FindChild("TipText").GetComponent<UILabel>().text = tipText;
	}

	public void SetProgress(int current, int total)
	{
		if (m_Slider == null || total <= 0)
			return;
		float value = System.Math.Min(1.0f, (float)current / total);
		if (value > m_Slider.sliderValue)
			m_Slider.sliderValue = value;
	}

	public virtual void SetProgressEnd()
	{
		if (m_Slider != null)
			m_Slider.sliderValue = 1.0f;
	}
}
