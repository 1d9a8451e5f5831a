// Stand-in for PoolManager's SpawnPool: keeps copies of prefabs to reuse. Its object's transform is the
// group that spawned copies are parented under.
//   Spawn(prefab[, pos, rot])  reuses a despawned copy of that prefab or instantiates a new one, puts it
//                              under the group at pos/rot (zero/identity if not given), activates its tree
//                              and broadcasts OnSpawned(poolName) to it.
//   Despawn(instance)          for a copy this pool spawned: broadcasts OnDespawned(false) to it, then
//                              deactivates its tree; anything else is ignored.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		List<Transform> spawned = new List<Transform>();
		List<Transform> despawned = new List<Transform>();

		public Transform group
		{
			get { return transform; }
		}

		void Awake()
		{
			if (poolName == "")
			{
				poolName = gameObject.name;
			}
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, Vector3.zero, Quaternion.identity);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = TakeDespawned(prefab);
			if (inst == null)
			{
				inst = Create(prefab, pos, rot);
			}
			inst.parent = group;
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActiveRecursively(true);
			spawned.Add(inst);
			inst.gameObject.BroadcastMessage("OnSpawned", poolName, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (instance == null || !spawned.Remove(instance))
			{
				return;
			}
			despawned.Add(instance);
			instance.gameObject.BroadcastMessage("OnDespawned", false, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActiveRecursively(false);
		}

		Transform Create(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = (Transform)Object.Instantiate(prefab, pos, rot);
			prefabOf[inst] = prefab;
			return inst;
		}

		// A despawned copy of prefab that still exists, taken off the despawned list; null if none.
		Transform TakeDespawned(Transform prefab)
		{
			spawned.RemoveAll(t => t == null);
			despawned.RemoveAll(t => t == null);
			foreach (Transform t in despawned)
			{
				if (prefabOf[t] == prefab)
				{
					despawned.Remove(t);
					return t;
				}
			}
			return null;
		}
	}
}
