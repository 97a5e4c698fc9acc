/*
 * Instantiate loads a prefab by path and either pops it from the pool manager, when the prefab has
 * Poolable, or clones it directly. Destroy removes an object outright after an optional delay,
 * without returning it to a pool.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ResourceManager : IManager
{
    private Dictionary<string, Object> _resources = new Dictionary<string, Object>();

    public GameObject Instantiate(string path, Transform parent = null)
    {
        GameObject prefab = Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError($"ResourceManager Instantiate Failed! Prefab not found at path: {path}");
            // A missing prefab yields null, which callers receive instead of an object.
            return null;
        }

        if (prefab.GetComponent<Poolable>() != null)
        {
            // The resource path doubles as the pool key, so Push later returns the object to this
            // same pool.
            return Manager.Pool.Pop(path, parent);
        }

        GameObject go = Object.Instantiate(prefab, parent);
        go.name = prefab.name; 
        return go;
    }

    public void Destroy(GameObject go, float delay = 0f)
    {
        // A null object is ignored.
        if (go == null) return;

        Object.Destroy(go, delay);
    }

    public void Clear()
    {
        _resources.Clear();
    }
}
