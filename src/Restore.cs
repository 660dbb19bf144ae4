/*
 * Resets client-side game state through a cached singleton that GetInstance finds in the scene on
 * first use, returning null with an error log if none is active.
 */
using UnityEngine;

public class Restore : MonoBehaviour
{
	static Restore instance;

	public static Restore GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(Restore)) as Restore;
			
			if (!instance)
			{								
				Debug.LogError("There needs to be one active Restore script on a GameObject in your scene.");
			}
		}
		
		return instance;
	}
	
	public void TutoDone()
	{
		// Removes one fixed hero before the managers reset, then clears the tutorial running flag
		// last.
		HeroMng.GetInstance().RemoveHero(17179999);
		FloorMenu.GetInstance().Reset();
		Floor.Reset();
		FloorGrid.Reset();
		ObjectMng.GetInstance().Reset();
		HeroMng.GetInstance().Reset();
		Util.GetInstance().Optimization();
		NewTutorialMng.bRunning = false;
	}

	//클라이언트 로딩 되돌림
	public void GameRestore()
	{
		// Restarts the skill handle counter at zero and despawns every pooled object before the
		// managers reset.
		SkillBase.m_nSkillHandle = 0;

		PoolManager.Pools[POOL_NAME.Pool.ToString()].DespawnAll();

		FloorMenu.GetInstance().Reset();
		SceneMng.Reset();
		GameMng.Reset();
		Floor.Reset();
		FloorGrid.Reset();
		ObjectMng.GetInstance().Reset();
		Util.GetInstance().Optimization();
		HeroMng.GetInstance().Reset();
		DamageNumberMng.GetInstance().Reset();
		
		Util.TopFloorCamMove(CamType.INVASION);
	}

	void Awake()
	{
	}

    void Start()
    {
    }
       
	void Update()
	{
	}
}
