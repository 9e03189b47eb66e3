/*
 * Spawn looks up path + name, drops destroyed copies from that pool and takes its last copy. With
 * none left, it instantiates the Resources prefab at that key and records the copy's key in
 * dicSpawned. Either way the copy is reparented without keeping its world placement, moved to the
 * given position and activated. Despawn deactivates any object but pools only copies Spawn
 * recorded, so despawning the same copy twice lists it once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses despawned copies of a prefab, keyed by its path and name.
/// </summary>
public static class PoolManager
{
    static Dictionary<string, List<GameObject>> dicPool = new Dictionary<string, List<GameObject>>();
    static Dictionary<GameObject, string> dicSpawned = new Dictionary<GameObject, string>();
    public static T Spawn<T>(string name, string path, Vector3 position, Transform parent = null) where T : Component
    {
        string key = path + name;
        GameObject item = null;
        List<GameObject> pool;
        if (dicPool.TryGetValue(key, out pool))
        {
            // Copies destroyed with their scene are dropped.
            pool.RemoveAll(n => n == null);
            if (pool.Count > 0)
            {
                item = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
            }
        }
        if (item == null)
        {
            item = Object.Instantiate(Resources.Load<GameObject>(key), parent, false);
            dicSpawned[item] = key;
        }
        else
        {
            item.transform.SetParent(parent, false);
        }
        item.transform.position = position;
        item.SetActive(true);
        return item.GetComponent<T>();
    }
    public static void Despawn(GameObject item)
    {
        item.SetActive(false);
        string key;
        if (dicSpawned.TryGetValue(item, out key))
        {
            if (!dicPool.ContainsKey(key))
            {
                dicPool[key] = new List<GameObject>();
            }
            if (!dicPool[key].Contains(item))
            {
                dicPool[key].Add(item);
            }
        }
    }
}
