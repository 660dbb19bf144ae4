// Stand-in for the PoolManager plug-in (global namespace, as the game uses it): pools of reusable prefab clones.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

// The live pools, looked up by their current poolName (a pool may be renamed after it was made).
public class SpawnPoolsDict
{
	private readonly List<SpawnPool> mPools = new List<SpawnPool>();

	public int Count
	{
		get { Prune(); return mPools.Count; }
	}

	public SpawnPool this[string key]
	{
		get
		{
			Prune();
			for (int i = mPools.Count - 1; i >= 0; i--)
				if (mPools[i].poolName == key)
					return mPools[i];
			throw new KeyNotFoundException("No SpawnPool named " + key);
		}
		set
		{
			value.poolName = key;
			Add(value);
		}
	}

	// A new pool on a new GameObject named poolName + "Pool".
	public SpawnPool Create(string poolName)
	{
		GameObject go = new GameObject(poolName + "Pool");
		SpawnPool sp = go.AddComponent<SpawnPool>();
		sp.poolName = poolName;
		Add(sp);
		return sp;
	}

	internal void Add(SpawnPool sp)
	{
		if (!mPools.Contains(sp))
			mPools.Add(sp);
	}

	internal void Remove(SpawnPool sp)
	{
		mPools.Remove(sp);
	}

	void Prune()
	{
		mPools.RemoveAll(p => p == null);
	}
}

public class PrefabsDict
{
	private readonly Dictionary<string, Transform> mPrefabs = new Dictionary<string, Transform>();

	public Transform this[string key]
	{
		get { return mPrefabs[key]; }
	}

	internal bool ContainsKey(string key)
	{
		return mPrefabs.ContainsKey(key);
	}

	internal void Add(string key, Transform prefab)
	{
		mPrefabs[key] = prefab;
	}
}

public class PrefabPool
{
	public Transform prefab;
	public int preloadAmount = 1;

	internal readonly List<Transform> spawned = new List<Transform>();
	internal readonly List<Transform> despawned = new List<Transform>();

	public PrefabPool(Transform prefab)
	{
		this.prefab = prefab;
	}
}

// Spawn hands out an active clone (a despawned one when there is one); Despawn deactivates it for reuse.
public class SpawnPool : MonoBehaviour
{
	public string poolName = "";

	private readonly PrefabsDict mPrefabs = new PrefabsDict();
	private readonly List<PrefabPool> mPrefabPools = new List<PrefabPool>();

	public PrefabsDict prefabs
	{
		get { return mPrefabs; }
	}

	void Awake()
	{
		// A pool placed in a scene takes its name from its object: "ObjectPool" -> "Object".
		if (string.IsNullOrEmpty(poolName))
			poolName = gameObject.name.EndsWith("Pool", StringComparison.Ordinal) ? gameObject.name.Substring(0, gameObject.name.Length - 4) : gameObject.name;
		PoolManager.Pools.Add(this);
	}

	void OnDestroy()
	{
		PoolManager.Pools.Remove(this);
	}

	// Registers the prefab under its name and makes preloadAmount despawned clones ready.
	public void CreatePrefabPool(PrefabPool prefabPool)
	{
		if (prefabPool.prefab == null || mPrefabs.ContainsKey(prefabPool.prefab.name))
			return;
		mPrefabs.Add(prefabPool.prefab.name, prefabPool.prefab);
		mPrefabPools.Add(prefabPool);
		for (int i = 0; i < prefabPool.preloadAmount; i++)
		{
			Transform inst = MakeInstance(prefabPool);
			inst.gameObject.SetActive(false);
			prefabPool.despawned.Add(inst);
		}
	}

	public Transform Spawn(Transform prefab)
	{
		PrefabPool pp = FindPool(prefab);
		if (pp == null)
		{
			pp = new PrefabPool(prefab);
			pp.preloadAmount = 0;
			CreatePrefabPool(pp);
		}
		pp.despawned.RemoveAll(t => t == null);
		Transform inst;
		if (pp.despawned.Count > 0)
		{
			inst = pp.despawned[0];
			pp.despawned.RemoveAt(0);
		}
		else
		{
			inst = MakeInstance(pp);
		}
		pp.spawned.Add(inst);
		inst.gameObject.SetActive(true);
		return inst;
	}

	public void Despawn(Transform instance)
	{
		foreach (PrefabPool pp in mPrefabPools)
		{
			if (pp.spawned.Remove(instance))
			{
				instance.parent = transform;
				instance.gameObject.SetActive(false);
				pp.despawned.Add(instance);
				return;
			}
		}
	}

	public void DespawnAll()
	{
		foreach (PrefabPool pp in mPrefabPools)
		{
			List<Transform> list = new List<Transform>(pp.spawned);
			foreach (Transform t in list)
				if (t != null)
					Despawn(t);
			pp.spawned.RemoveAll(t => t == null);
		}
	}

	public bool IsSpawned(Transform instance)
	{
		if (instance == null)
			return false;
		foreach (PrefabPool pp in mPrefabPools)
			if (pp.spawned.Contains(instance))
				return true;
		return false;
	}

	PrefabPool FindPool(Transform prefab)
	{
		foreach (PrefabPool pp in mPrefabPools)
			if (pp.prefab == prefab)
				return pp;
		return null;
	}

	Transform MakeInstance(PrefabPool pp)
	{
		GameObject go = UnityEngine.Object.Instantiate(pp.prefab.gameObject) as GameObject;
		Transform t = go.transform;
		t.parent = transform;
		return t;
	}
}
