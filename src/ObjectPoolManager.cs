/*
 * Recycles GameObjects per prefab: CreatePooled returns an inactive instance from that prefab's
 * list, placed and reactivated, or instantiates and records a new one; DestroyPooled only
 * deactivates, which hands the instance back.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolManager {

	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject CreatePooled( GameObject prefab, Vector3 position, Quaternion rotation )
	{
		List<GameObject> pool;
		if ( !pools.TryGetValue(prefab, out pool) ) {
			pool = new List<GameObject>();
			pools[prefab] = pool;
		}
		// Instances destroyed elsewhere compare equal to null and are dropped before Find reads
		// their activeSelf.
		pool.RemoveAll(g => g == null);
		GameObject instance = pool.Find(g => !g.activeSelf);
		if ( instance == null ) {
			instance = (GameObject)Object.Instantiate(prefab, position, rotation);
			pool.Add(instance);
		} else {
			instance.transform.position = position;
			instance.transform.rotation = rotation;
			// A reused instance runs Start again on the next frame, as a new one does.
			foreach ( MonoBehaviour m in instance.GetComponents<MonoBehaviour>() ) m.Invoke("Start", 0f);
		}
		instance.SetActive(true);
		return instance;
	}

	public static void DestroyPooled( GameObject instance )
	{
		instance.SetActive(false);
	}
}
