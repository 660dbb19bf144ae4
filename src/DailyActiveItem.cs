using UnityEngine;

/// <summary>
/// One row of the daily activity list (PanelAchievement): what the task asks, its progress against the target
/// from DailyActiveMng, the crystals that finish it at once, and a finished mark once its reward
/// state is reached. The row is named after the task id.
/// </summary>
public class DailyActiveItem : MonoBehaviour
{
	public void SetAchieveItem(DailyActiveMng.DailyTask dt)
	{
		DailyActiveMng.ActiveData data = DailyActiveMng.GetInstance().GetAcitiveData(dt.ID);
		name = dt.ID.ToString();

		transform.FindChild("Label_Name").GetComponent<UILabel>().text = data.Name;
		transform.FindChild("Label_CR").GetComponent<UILabel>().text = data.CR.ToString();

		bool bDone = dt.State >= DailyActiveMng.DailyTask.STATE_TYPE.Reward;
		Transform progress = transform.FindChild("InProgress");
		progress.gameObject.SetActive(!bDone);
		transform.FindChild("Sprite_Finished").gameObject.SetActive(bDone);

		if (!bDone)
		{
			// Progress as done over target, e.g. "3/5" and a slider at 0.6.
			progress.FindChild("Slider").GetComponent<UISlider>().sliderValue = data.Count > 0 ? dt.Count / data.Count : 0f;
			progress.FindChild("Slider").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(dt.Count, "/", (int)data.Count);
		}
	}
}
