using UnityEngine;

public partial class ResourceManager
{
    /// <summary>
    /// Loads from Resources once per path; later calls return the cached object.
    /// </summary>
    public T Load<T>(string path) where T : Object
    {
        if (_resources.TryGetValue(path, out Object cached))
        {
            return cached as T;
        }

        T resource = Resources.Load<T>(path);
        if (resource != null)
        {
            _resources.Add(path, resource);
        }
        return resource;
    }
}
