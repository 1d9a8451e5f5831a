// Stand-in for PoolManager's PoolManager class (global namespace here): PoolManager.Pools[name] is the
// SpawnPool of that name. Host API:
//   PoolManager.Pools.Create(string name)  makes a GameObject `name` holding a new SpawnPool named `name`
//   (a SpawnPool added to any object registers itself in Awake under its poolName, or under its object's
//   name if poolName is empty; a destroyed pool is dropped, and a new pool of the same name replaces it).
// Looking up a name with no live pool throws KeyNotFoundException.
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool) || pool == null)
				{
					throw new KeyNotFoundException("A SpawnPool with the name '" + poolName + "' not found.");
				}
				return pool;
			}
		}

		public SpawnPool Create(string poolName)
		{
			GameObject go = new GameObject(poolName);
			SpawnPool pool = go.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			Add(pool);
			return pool;
		}

		internal void Add(SpawnPool pool)
		{
			pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool current;
			if (pools.TryGetValue(pool.poolName, out current) && current == (object)pool)
			{
				pools.Remove(pool.poolName);
			}
		}
	}
}
