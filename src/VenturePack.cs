using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Runs a normal venture: the monster waves of Venturepack.xml (rows PackID, Mode 1-3, Group (wave,
/// 1-based, in order), Cost, MTime, MTimeR, WaveInterval, MID1/MCount1...), preloaded, released
/// wave by wave, and reported to the server once every monster is dead or the base tree falls.
/// The normal-venture twin of SuperVenturePack; pack ids are venture ids.
/// </summary>
public class VenturePack : MonoBehaviour
{
	public static int VentureNormal = 0;
	public static int VentureHard = 1;
	public static int VentureExtreme = 2;
	public static int VentureModeMax = 3;

	private const int MAX_UNIT = 10;

	public struct stUnit
	{
		public int iMosterID;
		public int iCount;
	}

	public class stWave
	{
		public float fTime;
		public float fRegenTime;
		public float fWaveInterval;
		public List<stUnit> UnitList = new List<stUnit>();
	}

	public class stPackList
	{
		public int iPackID;
		public int iCost;
		public int m_curMode;
		public List<stWave>[] WaveLists = { new List<stWave>(), new List<stWave>(), new List<stWave>() };

		public List<stWave> WaveList
		{
			get { return WaveLists[m_curMode]; }
		}
	}

	private static VenturePack instance;

	private List<stPackList> m_PackList;
	private stPackList m_curPackList;
	private List<GameObject> m_packMonster = new List<GameObject>();
	private int m_nAddMonsterCount;
	private bool m_bFinished;

	/// <summary>
	/// Made on first use; the pack table loads then.
	/// </summary>
	public static VenturePack GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(VenturePack)) as VenturePack;
			if (instance == null)
				instance = new GameObject("VenturePack").AddComponent<VenturePack>();
			instance.LoadXmlData();
		}
		return instance;
	}

	private void LoadXmlData()
	{
		m_PackList = new List<stPackList>();
		XmlDocument doc = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Venturepack, true);
		if (doc == null)
			return;
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement row = node as XmlElement;
			if (row == null)
				continue;
			int id = int.Parse(row["PackID"].InnerText);
			stPackList pack = GetVenturePack(id);
			if (pack == null)
			{
				pack = new stPackList();
				pack.iPackID = id;
				pack.iCost = int.Parse(row["Cost"].InnerText);
				m_PackList.Add(pack);
			}
			stWave wave = new stWave();
			wave.fTime = float.Parse(row["MTime"].InnerText);
			wave.fRegenTime = float.Parse(row["MTimeR"].InnerText);
			wave.fWaveInterval = float.Parse(row["WaveInterval"].InnerText);
			for (int i = 1; i <= MAX_UNIT; i++)
			{
				XmlElement mid = row["MID" + i];
				if (mid == null || int.Parse(mid.InnerText) == 0)
					break;
				stUnit unit = new stUnit();
				unit.iMosterID = int.Parse(mid.InnerText);
				unit.iCount = int.Parse(row["MCount" + i].InnerText);
				wave.UnitList.Add(unit);
			}
			pack.WaveLists[int.Parse(row["Mode"].InnerText) - 1].Add(wave);
		}
	}

	public stPackList GetVenturePack(int id)
	{
		foreach (stPackList pack in m_PackList)
		{
			if (pack.iPackID == id)
				return pack;
		}
		return null;
	}

	/// <summary>
	/// Clears the last run's monsters and picks the pack; LoadMonster and RunPack follow.
	/// </summary>
	public void InitPack(int selectedIndex, int mode)
	{
		ReleaseMonsterPackModel();
		m_curPackList = GetVenturePack(selectedIndex);
		if (m_curPackList == null)
		{
			Util.CustomLogError("VenturePack: no pack " + selectedIndex);
			return;
		}
		m_curPackList.m_curMode = Mathf.Clamp(mode, 0, VentureModeMax - 1);
	}

	public int GetMonsterTotalCount()
	{
		int count = 0;
		if (m_curPackList == null)
			return 0;
		foreach (stWave wave in m_curPackList.WaveList)
		{
			foreach (stUnit unit in wave.UnitList)
				count += unit.iCount;
		}
		return count;
	}

	public void LoadMonster()
	{
		StartCoroutine(PreLoadMonsterPackModel());
	}

	/// <summary>
	/// One monster a frame, at the venture's levels for the mode, hidden until released; then the
	/// drawn cards go to random different monsters.
	/// </summary>
	private IEnumerator PreLoadMonsterPackModel()
	{
		m_nAddMonsterCount = 0;
		if (m_curPackList == null)
			yield break;
		VentureLoader.VentureData data = VentureLoader.GetInstance().GetVenture(m_curPackList.iPackID).data[m_curPackList.m_curMode];
		float fLineUpZ = -0.1f;
		foreach (stWave wave in m_curPackList.WaveList)
		{
			foreach (stUnit unit in wave.UnitList)
			{
				for (int j = 0; j < unit.iCount; ++j)
				{
					GameObject monster = ObjectMng.GetInstance().AddMonster(unit.iMosterID, data.iVentureLv, data.iHpLv, data.iAttackLv, data.iDefenseLv);
					if (monster)
					{
						monster.GetComponent<IMover>().SetLineUpZ(fLineUpZ);
						monster.SetActive(false);
						m_packMonster.Add(monster);
						fLineUpZ += -0.01f;
						UIMng.SELF.VentureLoadingUI.AddCount();
					}
					yield return null;
				}
			}
		}

		List<int> free = new List<int>();
		for (int i = 0; i < m_packMonster.Count; ++i)
			free.Add(i);
		int drops = Mathf.Min(DropMng.GetInstance().GetDropMaxCount(), m_packMonster.Count);
		for (int i = 0; i < drops; ++i)
		{
			int pick = MersenTwister.RandomRange(0, free.Count);
			m_packMonster[free[pick]].GetComponent<IMover>().SetDropCard(DropMng.GetInstance().PopDropCard());
			free.RemoveAt(pick);
		}
	}

	/// <summary>
	/// Releases the waves in order: a wave's first monster after its WaveInterval (the first wave
	/// at once), each further unit after MTime, each repeat of a unit after MTimeR.
	/// </summary>
	public void RunPack()
	{
		m_bFinished = false;
		if (m_curPackList == null)
			return;
		UIMng.SELF.ShowVentureWave();
		UIMng.SELF.PanelVentureWaveUI.SetWaveText("0/" + m_curPackList.WaveList.Count);
		StartCoroutine(ReleaseWaves());
		InvokeRepeating("CheckFinish", 2f, 2f);
	}

	private IEnumerator ReleaseWaves()
	{
		List<stWave> waves = m_curPackList.WaveList;
		for (int w = 0; w < waves.Count; w++)
		{
			if (w > 0)
				yield return new WaitForSeconds(waves[w].fWaveInterval);
			UIMng.SELF.PanelVentureWaveUI.SetWaveText((w + 1) + "/" + waves.Count);
			for (int u = 0; u < waves[w].UnitList.Count; u++)
			{
				if (u > 0)
					yield return new WaitForSeconds(waves[w].fTime);
				for (int c = 0; c < waves[w].UnitList[u].iCount; c++)
				{
					if (c > 0)
						yield return new WaitForSeconds(waves[w].fRegenTime);
					if (m_bFinished || m_nAddMonsterCount >= m_packMonster.Count)
						yield break;
					GameObject monster = m_packMonster[m_nAddMonsterCount++];
					monster.SetActive(true);
					monster.GetComponent<IMover>().ContinueMove();
				}
			}
		}
	}

	/// <summary>
	/// Won once every monster has been released and is dead; lost when the base tree is down.
	/// </summary>
	private void CheckFinish()
	{
		if (m_bFinished)
			return;
		int dead = 0;
		int deadBoss = 0;
		foreach (GameObject monster in m_packMonster)
		{
			IMover mover = monster.GetComponent<IMover>();
			if (!mover.IsDeath())
				continue;
			dead++;
			if (MoverTable.GetInstance().IsBoss(mover.GetMoverID()))
				deadBoss++;
		}
		bool bWin = m_nAddMonsterCount >= m_packMonster.Count && dead >= m_packMonster.Count;
		if (!bWin && CBaseTree.bLive)
			return;
		m_bFinished = true;
		CancelInvoke("CheckFinish");
		DropMng.GetInstance().SendFinishVenture(m_curPackList.iPackID, bWin, m_curPackList.m_curMode, dead, deadBoss);
	}

	public void ReleaseMonsterPackModel()
	{
		StopAllCoroutines();
		CancelInvoke("CheckFinish");
		foreach (GameObject monster in m_packMonster)
		{
			if (monster)
				Destroy(monster);
		}
		m_packMonster.Clear();
		m_nAddMonsterCount = 0;
	}
}
