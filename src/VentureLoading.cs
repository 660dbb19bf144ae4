using UnityEngine;

/// <summary>
/// Loading screen between a venture's start reply and its first wave. Init gives the number of
/// things to load (effect pools, and the pack's monsters for the story and elite ventures); each
/// one loaded calls AddCount, which moves the "Loading" slider. When all are in, the screen closes
/// and the venture starts: its waves (VENTURE, SUPERVENTURE) or the endless run (INFINITE).
/// </summary>
public class VentureLoading : MonoBehaviour
{
	public enum TYPE
	{
		VENTURE,
		SUPERVENTURE,
		INFINITE,
	}

	private TYPE m_Type;
	private int m_nTotal;
	private int m_nCount;
	private int m_nVentureID;
	private int m_nMode;
	private bool m_bLoading = false;

	/// <summary>
	/// actingPower is the player's acting power after the server took the venture's cost.
	/// </summary>
	public void Init(VentureLoading.TYPE type, int total, int ventureId, int actingPower, int mode)
	{
		m_Type = type;
		m_nTotal = total;
		m_nCount = 0;
		m_nVentureID = ventureId;
		m_nMode = mode;
		m_bLoading = true;

		PlayerData.CURRENTPLAYER.Mobility = actingPower;
		ShowProgress();
	}

	public void AddCount()
	{
		m_nCount++;
		ShowProgress();
	}

	private void ShowProgress()
	{
		float value = m_nTotal > 0 ? Mathf.Clamp01((float)m_nCount / m_nTotal) : 1f;
		Transform loading = transform.FindChild("Loading");
		loading.GetComponent<UISlider>().sliderValue = value;
		loading.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().SumString((int)(value * 100), "%");
	}

	/// <summary>
	/// Checked a frame after the last count, so the loaders finish the frame they are in first.
	/// </summary>
	void Update()
	{
		if (!m_bLoading || m_nCount < m_nTotal)
			return;
		m_bLoading = false;

		UIMng.SELF.DestroyVentureLoading();
		// The fight is on: monsters and guards engage only while a pack runs.
		GuardMng.SetRunningPack(true);
		switch (m_Type)
		{
			case TYPE.VENTURE:
				UIMng.SELF.StartWave(m_nMode);
				break;
			case TYPE.SUPERVENTURE:
				UIMng.SELF.StartSuperVentureWave(m_nMode);
				break;
			case TYPE.INFINITE:
				UIMng.SELF.StartEndlessVenture(m_nVentureID);
				break;
		}
	}
}
