// Stand-in for PathologicalGames PoolManager: pools by name, spawn by registered prefab name, reuse of despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
		internal static readonly HashSet<Transform> live = new HashSet<Transform>();

		// a component added to a spawned instance (or below it) later gets OnSpawned too, as it would have on a real prefab
		static PoolManager()
		{
			Engine.ComponentAdded += c =>
			{
				if (!c.gameObject.activeInHierarchy) return;
				for (Transform t = c.transform; t != null; t = t.parent)
					if (live.Contains(t)) { Engine.Call(c, "OnSpawned", null); return; }
			};
		}

		// like BroadcastMessage: the instance and its active descendants
		internal static void Broadcast(GameObject go, string message)
		{
			foreach (Component c in go.GetComponentsInChildren<Component>())
				if (c.gameObject.activeInHierarchy) Engine.Call(c, message, null);
		}
	}

	public sealed class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				// An unknown pool name makes a new empty pool here; the real PoolManager throws
				// KeyNotFoundException.
				if (!pools.TryGetValue(poolName, out SpawnPool pool)) pools[poolName] = pool = new SpawnPool(poolName);
				return pool;
			}
		}
	}

	public sealed class SpawnPool
	{
		sealed class Instance { public Transform t; public string prefab; public bool spawned; }

		public readonly string poolName;
		readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		readonly List<Instance> instances = new List<Instance>();

		internal SpawnPool(string poolName) { this.poolName = poolName; }

		public void RegisterPrefab(GameObject prefab) { prefabs[prefab.name] = prefab; }

		// a despawned instance of that prefab, else a new one (an empty object for an unknown name)
		public Transform Spawn(string prefabName, Transform parent, Vector3 localPosition)
		{
			instances.RemoveAll(i => i.t == null); // destroyed by a scene load
			PoolManager.live.RemoveWhere(t => t == null);
			Instance inst = instances.Find(i => !i.spawned && i.prefab == prefabName);
			if (inst == null)
			{
				GameObject go = prefabs.TryGetValue(prefabName, out GameObject p) ? (GameObject)Object.Instantiate(p) : new GameObject(prefabName);
				instances.Add(inst = new Instance { t = go.transform, prefab = prefabName });
			}
			inst.spawned = true;
			inst.t.parent = parent;
			inst.t.localPosition = localPosition;
			inst.t.gameObject.SetActive(true);
			PoolManager.live.Add(inst.t);
			PoolManager.Broadcast(inst.t.gameObject, "OnSpawned");
			return inst.t;
		}

		public void Despawn(Transform instance)
		{
			Instance inst = instances.Find(i => ReferenceEquals(i.t, instance) && i.spawned);
			if (inst == null || instance == null)
			{
				Debug.Log("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not a spawned instance of this pool");
				return;
			}
			inst.spawned = false;
			PoolManager.live.Remove(instance);
			PoolManager.Broadcast(instance.gameObject, "OnDespawned");
			instance.gameObject.SetActive(false);
		}
	}
}
