using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless venture: the waves of the Venturepack row with the run's id (normal mode) repeat,
/// each round one level stronger, until the base tree falls or the player gives up; then the run
/// is reported with CS_INFINITE_RESULT.
/// </summary>
public class EndlessVenture : MonoBehaviour
{
	private static EndlessVenture instance;

	private bool m_bEndless;
	private bool m_bGiveUp;
	private int m_iVentureID;
	private int m_iWave;
	private int m_iClearWave;
	private float m_fStartTime;
	private float m_fPlayTime;
	private List<GameObject> m_Monsters = new List<GameObject>();

	public static EndlessVenture GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(EndlessVenture)) as EndlessVenture;
			if (instance == null)
				instance = new GameObject("EndlessVenture").AddComponent<EndlessVenture>();
		}
		return instance;
	}

	public bool IsEndlessVenture()
	{
		return m_bEndless;
	}

	/// <summary>
	/// Mobility for count runs, from the GlobalConfig key InfiniteCost.
	/// </summary>
	public int GetCost(int count)
	{
		return GlobalConfig.getInt("InfiniteCost") * count;
	}

	public void StartVenture(int id)
	{
		Reset();
		m_bEndless = true;
		m_iVentureID = id;
	}

	public void InitCallMonster()
	{
		m_fStartTime = Time.time;
		StartCoroutine(CallWaves());
		InvokeRepeating("CheckFinish", 2f, 2f);
	}

	private IEnumerator CallWaves()
	{
		VenturePack.stPackList pack = VenturePack.GetInstance().GetVenturePack(m_iVentureID);
		if (pack == null || pack.WaveLists[0].Count == 0)
		{
			Util.CustomLogError("EndlessVenture: no pack " + m_iVentureID);
			yield break;
		}
		List<VenturePack.stWave> waves = pack.WaveLists[0];
		while (m_bEndless)
		{
			VenturePack.stWave wave = waves[m_iWave % waves.Count];
			int level = 1 + m_iWave / waves.Count;
			if (m_iWave > 0)
				yield return new WaitForSeconds(wave.fWaveInterval);
			foreach (VenturePack.stUnit unit in wave.UnitList)
			{
				for (int c = 0; c < unit.iCount && m_bEndless; c++)
				{
					GameObject monster = ObjectMng.GetInstance().AddMonster(unit.iMosterID, level, level, level, level);
					if (monster)
					{
						monster.SetActive(true);
						monster.GetComponent<IMover>().ContinueMove();
						m_Monsters.Add(monster);
					}
					yield return new WaitForSeconds(wave.fRegenTime);
				}
			}
			m_iWave++;
			// A wave counts as cleared once all its monsters are dead.
			while (m_bEndless && m_Monsters.Exists(delegate(GameObject m) { return m && !m.GetComponent<IMover>().IsDeath(); }))
				yield return new WaitForSeconds(1f);
			if (m_bEndless)
				m_iClearWave = m_iWave;
		}
	}

	private void CheckFinish()
	{
		if (CBaseTree.bLive && !m_bGiveUp)
			return;
		CancelInvoke("CheckFinish");
		StopAllCoroutines();
		m_fPlayTime = Time.time - m_fStartTime;
		int kills = 0;
		int bossKills = 0;
		foreach (GameObject monster in m_Monsters)
		{
			if (!monster || !monster.GetComponent<IMover>().IsDeath())
				continue;
			kills++;
			if (MoverTable.GetInstance().IsBoss(monster.GetComponent<IMover>().GetMoverID()))
				bossKills++;
		}
		DropMng.GetInstance().SendInfiniteResult(m_iVentureID, m_iClearWave, m_iWave, (int)m_fPlayTime, 0, 0, kills, bossKills);
	}

	public int GetClearWave()
	{
		return m_iClearWave;
	}

	public float GetPlayTime()
	{
		return m_fPlayTime;
	}

	public void SetGiveUp()
	{
		m_bGiveUp = true;
	}

	/// <summary>
	/// Ends endless mode; the result screen has read the wave and time by then.
	/// </summary>
	public void Reset()
	{
		CancelInvoke("CheckFinish");
		StopAllCoroutines();
		m_bEndless = false;
		m_bGiveUp = false;
		m_iWave = 0;
		m_iClearWave = 0;
		m_Monsters.Clear();
	}
}
