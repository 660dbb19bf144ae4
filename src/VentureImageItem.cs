using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The map of one venture chapter (prefab Venture/VentureImageItem{chapter}) in PanelVentureEx:
/// one stage object per venture, named by the venture id, showing its stars (one for each cleared
/// mode: normal, hard, extreme) or a lock. A stage opens when the stage before it has its normal
/// mode cleared (the first stage of a chapter: when the chapter before is cleared) and the player
/// has its level. A tap on an open stage shows its info (UIMng.ShowVentureInfo).
/// </summary>
public class VentureImageItem : MonoBehaviour
{
	// The newest open stage that is not cleared yet, of the chapter drawn last; it carries the
	// "New" mark.
	private static int m_nNewVentureID = 0;

	/// <summary>
	/// bOpenNew also opens the info of the newest stage at once; the venture screen passes false
	/// and leaves the choice to the player. After a won fight (VentureLoader.m_GotoNewVenture) the
	/// newest stage is saved as the player's progress.
	/// </summary>
	public void SetData2(int chapter, bool bOpenNew)
	{
		m_nNewVentureID = 0;

		List<VentureLoader.Ventures> list = new List<VentureLoader.Ventures>(VentureLoader.GetInstance().GetVentureList((VentureLoader.VentureType)chapter));
		list.RemoveAll(delegate(VentureLoader.Ventures v) { return v.index >= VentureLoader.REWARDID; });
		list.Sort(delegate(VentureLoader.Ventures a, VentureLoader.Ventures b) { return a.index.CompareTo(b.index); });

		bool bPrevClear = chapter <= 1 || VentureLoader.GetInstance().BeforeClear((VentureLoader.VentureType)(chapter - 1));
		foreach (VentureLoader.Ventures venture in list)
		{
			bool bOpen = bPrevClear && PlayerData.CURRENTPLAYER.Level >= venture.iRestrictLevel;
			SetStage(venture, bOpen);

			bool bClear = venture.data[VenturePack.VentureNormal].bIsClear;
			if (bOpen && !bClear)
				m_nNewVentureID = venture.index;
			bPrevClear = bClear;
		}

		foreach (VentureLoader.Ventures venture in list)
			transform.FindChild(venture.index.ToString()).FindChild("New").gameObject.SetActive(venture.index == m_nNewVentureID);

		if (m_nNewVentureID == 0)
			return;
		if (VentureLoader.GetInstance().m_GotoNewVenture)
		{
			VentureLoader.GetInstance().m_GotoNewVenture = false;
			if (PanelVentureEx.instance != null)
				PanelVentureEx.instance.AutoChapterSave(m_nNewVentureID);
		}
		if (bOpenNew)
			UIMng.SELF.ShowVentureInfo(m_nNewVentureID);
	}

	private void SetStage(VentureLoader.Ventures venture, bool bOpen)
	{
		Transform stage = transform.FindChild(venture.index.ToString());
		stage.FindChild("Label_Name").GetComponent<UILabel>().text = venture.strName;
		stage.FindChild("Lock").gameObject.SetActive(!bOpen);
		stage.FindChild("Lock").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv.", venture.iRestrictLevel);

		int stars = 0;
		for (int mode = 0; mode < VenturePack.VentureModeMax; mode++)
		{
			if (venture.data[mode].bIsClear)
				stars = mode + 1;
		}
		for (int i = 0; i < VenturePack.VentureModeMax; i++)
			stage.FindChild("Star" + (i + 1)).gameObject.SetActive(bOpen && i < stars);

		UIButtonMessage button = stage.GetComponent<UIButtonMessage>();
		button.target = gameObject;
		button.functionName = "OnSelectVenture";
		button.enabled = bOpen;
	}

	void OnSelectVenture(GameObject stage)
	{
		UIMng.SELF.ShowVentureInfo(int.Parse(stage.name));
	}

	public static void Clear()
	{
		m_nNewVentureID = 0;
	}
}
