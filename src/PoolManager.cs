/*
 * Keeps one Pool per resource path under a persistent "@Pool_Root" object. Pop creates a pool on
 * demand; Push finds the pool through the Poolable component's Path. Each Pool holds a stack of
 * inactive instances under its own root and grows by five when empty. Init must run before
 * CreatePool because pool roots are parented to _root.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class PoolManager : IManager
{
    private Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();
    private Transform _root;

    public void Init()
    {
        if (_root == null)
        {
            _root = new GameObject { name = "@Pool_Root" }.transform;
            // DontDestroyOnLoad keeps pooled instances alive across scene loads.
            GameObject.DontDestroyOnLoad(_root);
        }
    }

    public void CreatePool(string path, int count = 5)
    {
        if (_pools.ContainsKey(path))
        {
            Debug.LogWarning($"Pool already exists for path: {path}");
            return;
        }

        Pool pool = new Pool();
        pool.Init(path, count);
        pool.Root.SetParent(_root);
        _pools.Add(path, pool);
    }

    public GameObject Pop(string path, Transform parent = null)
    {
        if (!_pools.ContainsKey(path))
        {
            // A pool made on demand starts with one instance, which the following Pop takes at
            // once.
            CreatePool(path, 1);
        }
        return _pools[path].Pop(parent);
    }

    public void Push(GameObject go)
    {
        Poolable poolable = go.GetComponent<Poolable>();
        string path = poolable?.Path;

        // An object without Poolable, or one whose pool no longer exists, is destroyed instead of
        // stored.
        if (string.IsNullOrEmpty(path) || !_pools.ContainsKey(path))
        {
            Debug.LogWarning($"Push failed! Check if object is poolable or if pool exists.");
            GameObject.Destroy(go);
            return;
        }

        _pools[path].Push(go);
    }

    public void Clear()
    {
        // This destroys each pool root together with its inactive instances; objects popped and
        // parented elsewhere are not touched.
        foreach (Transform child in _root)
        {
            GameObject.Destroy(child.gameObject);
        }
        _pools.Clear();
    }

    // 개별 풀을 관리하는 내부 클래스
    private class Pool
    {
        private string _path;
        private Stack<GameObject> _poolStack = new Stack<GameObject>();
        public Transform Root { get; private set; }

        public void Init(string path, int count)
        {
            _path = path;
            GameObject original = Manager.Resource.Load<GameObject>(_path);

            // On a missing prefab it logs and returns without a root or instances.
            if (original == null)
            {
                Debug.LogError($"Pool Init Failed! Original prefab not found at path: {_path}");
                return;
            }

            Root = new GameObject { name = $"{original.name}_Root" }.transform;

            for (int i = 0; i < count; i++)
            {
                Push(Create(original));
            }
        }

        private GameObject Create(GameObject original)
        {
            GameObject go = GameObject.Instantiate(original);
            // Reusing the prefab name drops Unity's "(Clone)" suffix.
            go.name = original.name;
            // The Poolable path is what lets Push find the right pool later; a prefab's own
            // Poolable is reused.
            go.GetOrAddComponent<Poolable>().Path = _path;
            return go;
        }

        public void Push(GameObject go)
        {
            if (go == null) return;
            go.transform.SetParent(Root);
            go.SetActive(false);
            _poolStack.Push(go);
        }

        public GameObject Pop(Transform parent)
        {
            GameObject go;
            if (_poolStack.Count > 0)
            {
                go = _poolStack.Pop();
            }
            else
            {
                // An empty stack is refilled with five new instances and one is popped, leaving
                // four stored.
                GameObject original = Manager.Resource.Load<GameObject>(_path);
                for (int i = 0; i < 5; i++)
                {
                    Push(Create(original));
                }
                go = _poolStack.Pop();
            }

            go.SetActive(true);
            // With the default null parent the object moves to the scene root.
            go.transform.SetParent(parent);
            return go;
        }
    }
}
