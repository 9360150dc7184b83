/*
 * Reuses copies of prefabs: Spawn takes an idle copy from the prefab's list or instantiates one,
 * then places and activates it, and Recycle unparents and deactivates a spawned copy and returns
 * it to that list, destroying objects not spawned here. Shared maps, keyed by reference, tie each
 * copy to its prefab and each prefab to its idle copies.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
    private static Dictionary<GameObject, GameObject> _prefabs = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
    private static Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);

    public static GameObject Spawn(this GameObject prefab)
    {
        return Spawn(prefab, Vector3.zero);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }
        GameObject obj = null;
        // Pops idle copies from the end, skipping any destroyed while pooled, which Unity's ==
        // reports as null.
        while (obj == null && pool.Count > 0)
        {
            obj = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            if (obj == null)
            {
                // A destroyed copy is still a live reference, so the reference-keyed map can drop
                // it.
                _prefabs.Remove(obj);
            }
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            _prefabs[obj] = prefab;
        }
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject prefab;
        if (_prefabs.TryGetValue(obj, out prefab))
        {
            var pool = _pools[prefab];
            obj.transform.SetParent(null);
            obj.SetActive(false);
            if (!pool.Contains(obj))
            {
                pool.Add(obj);
            }
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    public static void Recycle<T>(this T component) where T : Component
    {
        if (component != null)
        {
            Recycle(component.gameObject);
        }
    }
}
