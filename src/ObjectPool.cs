/*
 * Keeps one list of copies per prefab, keyed by the prefab object itself. Awake sets the static
 * instance that Spawn relies on and fills the startup pools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of prefabs: a deactivated copy is spawned again instead of a new one; startup
/// pools make `size` inactive copies in Awake.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	[Serializable]
	public class StartupPool
	{
		public GameObject prefab;
		public int size;
	}

	public static ObjectPool instance;

	public StartupPool[] startupPools = new StartupPool[0];

	Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	void Awake()
	{
		instance = this;

		foreach(StartupPool startupPool in startupPools)
		{
			List<GameObject> pool = PoolOf(startupPool.prefab);
			for(int i = 0; i < startupPool.size; i++)
			{
				GameObject copy = Instantiate(startupPool.prefab);
				copy.SetActive(false);
				pool.Add(copy);
			}
		}
	}

	public static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		List<GameObject> pool = instance.PoolOf(prefab);
		// Copies destroyed elsewhere compare equal to null under Unity's overloaded ==, so they
		// are dropped before a copy is reused.
		pool.RemoveAll(copy => copy == null);

		// The first inactive copy is reused. When all copies are active, a new one is made and
		// joins the pool, so the pool grows with no limit.
		GameObject spawned = pool.Find(copy => !copy.activeSelf);
		if(spawned == null)
		{
			spawned = Instantiate(prefab);
			pool.Add(spawned);
		}

		// The position is set before activation, so OnEnable already sees the new place.
		spawned.transform.position = position;
		spawned.SetActive(true);
		return spawned;
	}

	List<GameObject> PoolOf(GameObject prefab)
	{
		List<GameObject> pool;
		if(!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}
		return pool;
	}
}
