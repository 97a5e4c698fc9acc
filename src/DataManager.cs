/*
 * Reads JSON TextAssets by resource path into loader objects with JsonUtility and caches the
 * result per path. Both public methods share one cache, so the first call for a path decides what
 * is stored there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataManager : IManager
{
    private Dictionary<string, object> _cache = new Dictionary<string, object>();
    public T LoadSingle<TLoader, T>(string path) where TLoader : ILoader<T>
    {
        if(_cache.TryGetValue(path, out object cached))
        {
            // The cache is keyed by path only, so asking for the same path with a different type
            // throws InvalidCastException at this cast.
            return (T)cached;
        }
        TLoader loader = LoadJson<TLoader, T>(path);
        T ret = loader.GetSingle();
        _cache.Add(path, ret);
        return ret;
    }

    public Dictionary<TKey, TValue> LoadToDict<TLoader, TKey, TValue>(string path, System.Func<TValue, TKey> keySelector) where TLoader : ILoader<TValue>
    {
        if(_cache.TryGetValue(path, out object cached))
        {
            return (Dictionary<TKey, TValue>)cached;
        }

        var dict = new Dictionary<TKey, TValue>();
        TLoader loader = LoadJson<TLoader, TValue>(path);
        foreach (var item in loader.GetList())
        {
            // Dictionary.Add throws on a duplicate key, so two items mapping to the same key fail
            // the whole load and nothing is cached.
            dict.Add(keySelector(item), item);
        }
        _cache.Add(path, dict);
        return dict;
    }

    private TLoader LoadJson<TLoader, T>(string path) where TLoader : ILoader<T>
    {
        return JsonUtility.FromJson<TLoader>(Manager.Resource.Load<TextAsset>(path).text);
    }   

    public void Clear()
    {
        _cache.Clear();
    }
}
