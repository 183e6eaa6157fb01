/*
 * Loads assets from Resources with an optional cache keyed by path alone. LoadAsset instantiates a
 * new copy of the cached or loaded prefab on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 资源加载（Resources），可缓存
    /// </summary>
    public class Resource
    {
        private Dictionary<string, Object> _DicCache = new Dictionary<string, Object>();

        /// <summary>
        /// 加载预设并实例化
        /// </summary>
        public GameObject LoadAsset(string path, bool isCache = true)
        {
            GameObject prefab = LoadResource<GameObject>(path, isCache);
            if (prefab == null)
            {
                Debug.LogError("Resource: 找不到 " + path);
                return null;
            }
            return Object.Instantiate(prefab);
        }

        public T LoadResource<T>(string path, bool isCache = true) where T : Object
        {
            Object cached;
            // A cached entry of another type, or one Unity reports as destroyed, falls through to
            // a fresh load, which replaces the entry when isCache is true.
            if (_DicCache.TryGetValue(path, out cached) && cached is T && cached != null)
            {
                return (T)cached;
            }
            T res = Resources.Load<T>(path);
            if (isCache && res != null)
            {
                _DicCache[path] = res;
            }
            return res;
        }
    }
}
