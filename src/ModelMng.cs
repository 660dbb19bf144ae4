/*
 * Keeps a table of 3D and UI resources keyed by integer ID, parsed from the Model XML table, and
 * builds spawn pools for the pooled entries. Call LoadXmlData first, because every other method
 * reads m_ModelDB. Entries with InitLoading true are pooled by LoadInitedModels. Entries with a
 * pool size but no init flag are pooled later by LoadSFX. ReleaseSFX tears down the "Pool" spawn
 * pool, rebuilds it with only the init entries, and clears the cached prefabs of the rest.
 * LoadPrefab then spawns pooled entries from "Pool" and instantiates the others directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Xml;
using System;

public class ModelDB
{
	/// <summary>
	/// If TYPE fails to parse, this keeps its default GEAR, so the path gets the "Gears/" prefix.
	/// </summary>
	public ModelMng.MODEL_KIND m_Type;
	public string m_modelFullName;
	public string m_preFab;
	public GameObject m_gameObject;
	/// <summary>
	/// A value above 0 makes the entry pooled, and this number becomes the pool's preload amount.
	/// </summary>
	int m_nPoolSize;
	
	public int m_nPriority;
	public bool m_bInitLoad;

	public void SetPoolSize( int value ) { m_nPoolSize = value; }
	public int GetPoolSize() { return m_nPoolSize; }
}

public class ModelMng : MonoBehaviour 
{
	public delegate void OnLoadModelsProgress(int current, int total);
	public delegate void OnLoadModelsDone();
	public enum MODEL_KIND { GEAR, HERO, MONSTER, SFX, UI, RESOURCE, SPRITE, GUARDIAN };
	static ModelMng instance;
	/// <summary>
	/// 인덱스 ModelDB로 3D 리소스를 매핑함.
	/// </summary>
	Dictionary<int, ModelDB> m_ModelDB = new Dictionary<int, ModelDB>();
	int m_nLoadingCount;
	int m_nInitLoadCount;
	/// <summary>
	/// Filled by ParsingXml with every entry that has InitLoading set, including those with pool
	/// size 0, which LoadInitedModels then skips.
	/// </summary>
	List<ModelDB> prefabPoolList;
	int effectGameObjectCount;
	
	public static ModelMng GetInstance() 
	{
		if (!instance) 
		{
			instance = FindObjectOfType(typeof(ModelMng)) as ModelMng;
			if (!instance) 
			{
				Debug.LogError ("There needs to be one active ModelMng script on a GameObject in your scene.");
			}
		}
		return instance;
	}

	public void LoadXmlData() 
	{		
		Util.LogTimeStart("XML Start: Model");
		System.Xml.XmlDocument data = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Model, true);
		
		ParsingXml(data);
		data.RemoveAll();
		data = null;
		Util.LogTimeEnd("XML End: Model");
	}

	/// <summary>
	/// This is not an iterator, so the XML is parsed at once when it is called. The returned
	/// enumerator only drives the loading of the init models.
	/// </summary>
	public IEnumerator LoadXmlData(OnLoadModelsProgress _OnLoadModelsSProgress, OnLoadModelsDone _OnLoadModelsDonedModelsDone) 
	{		
		Util.LogTimeStart("XML Start: Model");
		XmlDocument data = XmlMng.GetInstance().GetXMLResource(XML_TABLE.Model, true);
		
		ParsingXml(data);
		data.RemoveAll();
		data = null;
		Util.LogTimeEnd("XML End: Model");
		return LoadInitedModels(_OnLoadModelsSProgress, _OnLoadModelsDonedModelsDone);
	}

	void ParsingXml(XmlDocument data)
	{
		XmlElement root = data.DocumentElement;
		XmlNodeList nodes = root.ChildNodes;
		prefabPoolList = new List<ModelDB>();
		effectGameObjectCount = 0;
		// Each child element must have ID, TYPE, PREFAB, POOL_SIZE, PRIORITY and InitLoading. A
		// missing element or a bad number or bool makes the parse throw.
		foreach (XmlElement element in nodes)
		{
			int id = int.Parse(element["ID"].InnerText);
			ModelDB newModelDB = new ModelDB();
			// For a duplicate ID the first entry is kept and the later one is only logged.
			if (m_ModelDB.ContainsKey(id))
			{
				Util.CustomLogError("중복 Model ID error!!!!! = "+id);
			}
			else
			{				
				try
				{
					MODEL_KIND newType = (MODEL_KIND)Enum.Parse(typeof(MODEL_KIND), element["TYPE"].InnerText);
					newModelDB.m_Type = newType;
				}
				catch(Exception)
				{
                    Util.CustomLogError(element["TYPE"].InnerText + " Enum을 찾을수 없습니다! = "+id);
				}
				newModelDB.m_preFab = element["PREFAB"].InnerText;
					

				string newModelFullName = null;
				// The kind picks the Resources folder: TYPE HERO with PREFAB "A" gives
				// "Movers/Hero/A".
				switch (newModelDB.m_Type)
				{
					case MODEL_KIND.GEAR:
						{
							newModelFullName = "Gears/" + newModelDB.m_preFab;
						} break;
					case MODEL_KIND.HERO:
						{
							newModelFullName = "Movers/Hero/" + newModelDB.m_preFab;
						} break;
					case MODEL_KIND.MONSTER:
						{
							newModelFullName = "Movers/Monster/" + newModelDB.m_preFab;
						} break;
					case MODEL_KIND.SFX:
						{
							newModelFullName = "Sfx/" + newModelDB.m_preFab;
						} break;
					case MODEL_KIND.UI:
						{
							newModelFullName = "UI/" + newModelDB.m_preFab;
						} break;
					case MODEL_KIND.RESOURCE:
						{
							newModelFullName = "Resource/" + newModelDB.m_preFab;
						} break;
					case MODEL_KIND.SPRITE:
						{
							newModelFullName = "Sprites/" + newModelDB.m_preFab;
						} break;
						case MODEL_KIND.GUARDIAN:
						{
							newModelFullName = "Movers/Guardian/" + newModelDB.m_preFab;
						} break;
				}	
				newModelDB.m_modelFullName = newModelFullName;
				newModelDB.m_gameObject = null;				
				newModelDB.SetPoolSize(int.Parse(element["POOL_SIZE"].InnerText));
				newModelDB.m_nPriority = int.Parse(element["PRIORITY"].InnerText);
				newModelDB.m_bInitLoad = bool.Parse(element["InitLoading"].InnerText);
				
				if ( newModelDB.m_bInitLoad )
				{
                    prefabPoolList.Add(newModelDB);
				}
				
				m_ModelDB.Add(id, newModelDB);				
				
				int nPoolSize = newModelDB.GetPoolSize();
				if ( nPoolSize > 0 && newModelDB.m_bInitLoad ) 
				{
					try
					{
						effectGameObjectCount++;
					}
					catch (Exception)
					{
						Debug.LogError(newModelDB.m_modelFullName + "프리펩을 찾을수 없다");
					}
				}
			}
		}
		
		// The two counters split the pooled entries (pool size > 0) by their init flag. They are
		// the totals that the progress callbacks of LoadSFX and LoadInitedModels report against.
		m_nLoadingCount = 0;
		m_nInitLoadCount = 0;
		foreach ( KeyValuePair<int, ModelDB> pair in m_ModelDB )
		{
			if ( pair.Value.m_bInitLoad == false && pair.Value.GetPoolSize() > 0 ) 
			{
				m_nLoadingCount++;
			}
			else if ( pair.Value.GetPoolSize() > 0 && pair.Value.m_bInitLoad == true ) 
			{
				m_nInitLoadCount++;
			}
		}
	}
	
	/// <summary>
	/// Each init entry is loaded through Resources.Load and given a spawn pool of its pool size in
	/// "Pool". The coroutine yields one frame per pool it creates. Progress is reported as (count,
	/// m_nInitLoadCount) before the load result is checked, and the done callback runs after the
	/// loop.
	/// </summary>
	public IEnumerator LoadInitedModels(OnLoadModelsProgress _OnLoadModelsSProgress = null, OnLoadModelsDone _OnLoadModelsDonedModelsDone = null)
	{
		int count = 0;
		foreach (ModelDB newDB in prefabPoolList)
		{
			int nPoolSize = newDB.GetPoolSize();
			if ( nPoolSize > 0  && newDB.m_bInitLoad ) 
			{
				// if pool needs to load and it isn't yet then load it
				try
				{
					newDB.m_gameObject = (GameObject)Resources.Load(newDB.m_modelFullName, typeof(GameObject));	

					count++;
					if (null != _OnLoadModelsSProgress)
					{
						_OnLoadModelsSProgress(count, m_nInitLoadCount);
					}
					SceneMng.m_nCurrentLoading ++;					
				}
				catch (Exception)
				{
					Util.CustomLog(newDB.m_modelFullName + "프리펩을 찾을수 없다");
				}
				// Only a prefab that loaded gets a pool and a frame yield. A failed one just moves
				// on.
				if (newDB.m_gameObject)
				{
					PrefabPool newPool = new PrefabPool (newDB.m_gameObject.transform);
					newPool.preloadAmount = nPoolSize;
					PoolManager.Pools["Pool"].CreatePrefabPool (newPool);
					yield return null;	
				}
			}
		}
		
		if (null != _OnLoadModelsDonedModelsDone)
		{
			_OnLoadModelsDonedModelsDone();
		}
	}
	
	public int GetLoadingCount()
	{
		return m_nLoadingCount;
	}
	
	public int GetInitLoadCount()
	{
		return m_nInitLoadCount;
	}
	
	public void LoadSFXInCoroutine(bool bVenture)
	{
		StartCoroutine( LoadSFX(bVenture, null, null) );
	}
	
	public void LoadSFXInCoroutine(OnLoadModelsProgress _OnLoadSFXSProgress, OnLoadModelsDone _OnLoadSFXSDone)
	{
		StartCoroutine( LoadSFX(false, _OnLoadSFXSProgress, _OnLoadSFXSDone) );
	}
	
	/// <summary>
	/// Pools every on-demand entry (pool size &gt; 0, not init-loaded) and yields one frame after
	/// each. The prefab is loaded only if it is not already cached. When bVenture is set, progress
	/// goes to the venture loading UI instead of the callback and SceneMng's counter.
	/// </summary>
	public IEnumerator LoadSFX(bool bVenture, OnLoadModelsProgress _OnLoadSFXSProgress = null, OnLoadModelsDone _OnLoadSFXSDone = null)
	{
		int loadProgress = 0;
		foreach ( KeyValuePair<int, ModelDB> pair in m_ModelDB )
		{
			if ( pair.Value.m_bInitLoad == false && pair.Value.GetPoolSize() > 0 )
			{
				if(pair.Value.m_gameObject == null)
				{
					pair.Value.m_gameObject = (GameObject)Resources.Load(pair.Value.m_modelFullName, typeof(GameObject));
				}
				// If the Resources path is wrong, m_gameObject stays null and this line throws,
				// which ends the coroutine.
				PrefabPool pool = new PrefabPool(pair.Value.m_gameObject.transform);
				pool.preloadAmount = pair.Value.GetPoolSize();
				PoolManager.Pools["Pool"].CreatePrefabPool(pool);
				if(pair.Key == 100017)
				{
					Util.CustomLog("--------");
				}
				
				loadProgress ++;
				if (bVenture) 
				{
					UIMng.SELF.VentureLoadingUI.AddCount();
				}
				else
				{
					if (null != _OnLoadSFXSProgress)
					{
						_OnLoadSFXSProgress(loadProgress, m_nLoadingCount);
					}				
					SceneMng.m_nCurrentLoading ++;
				}
				yield return null;			
			}
		}
		if (null != _OnLoadSFXSDone)
		{
			_OnLoadSFXSDone();
		}
	}
	
	public void ReleaseSFX()
	{
		// Starts the release coroutine without progress or done callbacks.
		StartCoroutine( ReleaseSFX(null, null) );
	}
	
	/// <summary>
	/// This first destroys the scene object named "ObjectPool" and drops the cached prefabs of the
	/// on-demand entries. Init entries keep their prefab, so the rebuild below skips Resources.Load
	/// for them. Progress runs from 1 to GetInitLoadCount().
	/// </summary>
	public IEnumerator ReleaseSFX(OnLoadModelsProgress _OnLoadModelsSProgress, OnLoadModelsDone _OnLoadModelsDonedModelsDone)
	{
		
		Util.CustomLog("-------------------------------------------ReleaseSFX-----------------------------------------------------");
		DestroyImmediate( GameObject.Find("ObjectPool").gameObject );
		foreach ( KeyValuePair<int, ModelDB> pair in m_ModelDB )
		{
			if ( pair.Value.m_bInitLoad == false && pair.Value.GetPoolSize() > 0 )
			{
                pair.Value.m_gameObject = null;
			}
		}
		// ReCreate "Pool"
		SpawnPool sp = PoolManager.Pools.Create("Object");
		sp.poolName = "Pool";		
		int totalLoad = GetInitLoadCount();
		int nowLoad = 0;
		foreach ( KeyValuePair<int, ModelDB> pair in m_ModelDB )
		{
			if ( pair.Value.m_bInitLoad == true && pair.Value.GetPoolSize() > 0 )
			{
                // This counts before the try, so an entry whose load throws still moves progress
                // forward.
                nowLoad++;
				try
				{
					if(pair.Value.m_gameObject == null)
					{
						pair.Value.m_gameObject = (GameObject)Resources.Load(pair.Value.m_modelFullName, typeof(GameObject));
					}
					PrefabPool pool = new PrefabPool(pair.Value.m_gameObject.transform);
					pool.preloadAmount = pair.Value.GetPoolSize();
					PoolManager.Pools["Pool"].CreatePrefabPool(pool);
					if ( _OnLoadModelsSProgress != null )
					{
						_OnLoadModelsSProgress(nowLoad, totalLoad);
					}
				}
				catch (Exception e)
				{
                    Util.CustomLogError("ReleaseSFX Exception:" + e);
				}
				yield return null;
			}
		}
		
		if ( _OnLoadModelsDonedModelsDone != null )
		{
			_OnLoadModelsDonedModelsDone();
		}
	}
	
	/// <summary>
	/// Loads and pools one on-demand entry. It returns at once if the prefab is already cached, and
	/// does nothing for init entries or entries with pool size 0. An unknown id throws from the
	/// dictionary indexer.
	/// </summary>
	public void LoadSFX(int id)
	{
		ModelDB modelDB = m_ModelDB[id];
		if(modelDB.m_gameObject != null)
			return;
		
		if ( modelDB.m_bInitLoad == false && modelDB.GetPoolSize() > 0 )
		{
            modelDB.m_gameObject = (GameObject)Resources.Load(modelDB.m_modelFullName, typeof(GameObject));
            PrefabPool pool = new PrefabPool(modelDB.m_gameObject.transform);
            pool.preloadAmount = modelDB.GetPoolSize();
            PoolManager.Pools["Pool"].CreatePrefabPool(pool);
		}
	}
	
	/// <summary>
	/// This does the same teardown as the ReleaseSFX coroutine: it destroys "ObjectPool", drops the
	/// cached prefabs of every on-demand entry and recreates "Pool". It then pools only the given
	/// entry, and only when that entry is an init entry with a pool size.
	/// </summary>
	public void ReleaseSFX(int id)
	{
		DestroyImmediate( GameObject.Find("ObjectPool").gameObject );
		ModelDB modelDB = m_ModelDB[id];
		if ( modelDB.m_bInitLoad == false && modelDB.GetPoolSize() > 0 )
		{
			modelDB.m_gameObject = null;
		}
		foreach ( KeyValuePair<int, ModelDB> pair in m_ModelDB )
		{
			if ( pair.Value.m_bInitLoad == false && pair.Value.GetPoolSize() > 0 )
			{
				pair.Value.m_gameObject = null;
			}
		}
		// ReCreate "Pool"
		SpawnPool sp = PoolManager.Pools.Create("Object");
		sp.poolName = "Pool";
		
		if ( modelDB.m_bInitLoad == true && modelDB.GetPoolSize() > 0 )
		{
			if(modelDB.m_gameObject == null)
			{
				modelDB.m_gameObject = (GameObject)Resources.Load(modelDB.m_modelFullName, typeof(GameObject));
			}
			PrefabPool pool = new PrefabPool(modelDB.m_gameObject.transform);
			pool.preloadAmount = modelDB.GetPoolSize();
			PoolManager.Pools["Pool"].CreatePrefabPool(pool);
		}
	}

	public int GetEffectGameObjectCount()
	{
		return effectGameObjectCount;
	}
	
	/// <summary>
	/// GetModelType, GetModelDB and GetPriority catch the missing-key exception. They log the index
	/// and return -1 or null instead of throwing.
	/// </summary>
	public int GetModelType(int nIndex)
	{
		try
		{
			return (int)m_ModelDB[nIndex].m_Type;
		}
		catch (Exception)
		{
			Util.CustomLog(nIndex + " 인덱스는 model.txt에 없습니다..");
			return -1;
		}
	}

	public ModelDB GetModelDB(int nIndex)
	{
		try
		{
			return m_ModelDB[nIndex];
		}
		catch (Exception)
		{	
			Util.CustomLog(nIndex + " 인덱스는 model.txt에 없습니다..");
			return null;
		}
	}
	
	public int GetPriority(int nIndex)
	{
		try
		{
			return m_ModelDB[nIndex].m_nPriority;
		}
		catch (Exception)
		{
			Util.CustomLog(nIndex + " 인덱스는 model.txt에 없습니다..");
			return -1;
		}
	}

	bool IsPoolObjectType(MODEL_KIND kind)
	{
		return false;
	}

	/// <summary>
	/// Pooled entries are spawned from "Pool", looked up by the bare PREFAB name and not the full
	/// path, so that pool must already hold the prefab. Unpooled entries load the prefab once on
	/// first use and then instantiate a fresh copy on each call.
	/// </summary>
	public GameObject LoadPrefab (int nIndex)
	{
		ModelDB modelDB;
		try
		{
			modelDB = m_ModelDB[nIndex];
		}
		catch (Exception)
		{
			Util.CustomLog(nIndex + " 인덱스는 model.txt에 없습니다..");
			return null;
		}
		if(modelDB.m_gameObject == null && modelDB.GetPoolSize() == 0)
		{
			modelDB.m_gameObject = (GameObject)Resources.Load(modelDB.m_modelFullName, typeof(GameObject));
		}
		
		if ( modelDB.GetPoolSize() > 0 ) 
		{
			Transform prefab = null;
			Transform instance = null;
			try
			{
                // If the name is not among the pool's prefabs, this throws something other than
                // MissingReferenceException, and the caller sees that exception.
                prefab = PoolManager.Pools["Pool"].prefabs[modelDB.m_preFab];
                instance = PoolManager.Pools["Pool"].Spawn(prefab);
            }
			catch (MissingReferenceException)
			{
				return null;
			}
			return instance.gameObject;
		} 
		else 
		{
			if(modelDB.m_gameObject == null)
			{
				Util.CustomLogError(nIndex + " 모델 이름이 잘못 되었습니다.");
				return null;
			}
			// Instantiate gives an independent copy, so the caller owns it and must destroy it.
			return Instantiate(modelDB.m_gameObject) as GameObject;
		}
		
		
	}

	void OnDestroy()
	{
        m_ModelDB.Clear();
        m_ModelDB = null;
		// The table is cleared first, so the prefabs it cached no longer keep these assets
		// referenced when they are unloaded.
		Resources.UnloadUnusedAssets();
	}
}
