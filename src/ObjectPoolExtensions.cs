using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools copies per prefab. Spawn reuses a recycled copy of the same prefab or instantiates a new
/// one; Recycle deactivates a spawned copy and returns it to its prefab's pool.
/// </summary>
public static class ObjectPoolExtensions
{
    private static readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> _prefabOfCopy = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Returns an active copy of prefab at the root of the scene, placed as the prefab is.
    /// </summary>
    public static T Spawn<T>(this T prefab) where T : Component
    {
        GameObject prefabGO = prefab.gameObject;
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefabGO, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefabGO] = pool;
        }

        // Copies destroyed while pooled (e.g. by a scene load) are dropped.
        pool.RemoveAll(go => go == null);
        if (pool.Count > 0)
        {
            GameObject go = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            Transform t = go.transform;
            t.SetParent(null, false);
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            t.localScale = prefab.transform.localScale;
            go.SetActive(true);
            return go.GetComponent<T>();
        }

        T copy = Object.Instantiate(prefab);
        copy.gameObject.SetActive(true);
        _prefabOfCopy[copy.gameObject] = prefabGO;
        return copy;
    }

    /// <summary>
    /// Spawns a copy of prefab at the given world position.
    /// </summary>
    public static Transform Spawn(this Transform prefab, Vector3 position)
    {
        Transform copy = prefab.Spawn<Transform>();
        copy.position = position;
        return copy;
    }

    /// <summary>
    /// Deactivates a spawned copy and returns it to its prefab's pool. An object that did not come
    /// from a pool is destroyed.
    /// </summary>
    public static void Recycle(this Component component)
    {
        if (component == null)
        {
            return;
        }

        GameObject go = component.gameObject;
        GameObject prefabGO;
        if (!_prefabOfCopy.TryGetValue(go, out prefabGO) || prefabGO == null)
        {
            _prefabOfCopy.Remove(go);
            Object.Destroy(go);
            return;
        }

        go.SetActive(false);
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefabGO, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefabGO] = pool;
        }
        if (!pool.Contains(go))
        {
            pool.Add(go);
        }
    }
}
