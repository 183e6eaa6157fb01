/*
 * Gives a MonoBehaviour type one shared instance. Instance finds an existing T in the scene, or
 * creates one on a new GameObject, and caches it. Awake keeps the first instance alive across
 * scene loads and destroys any later duplicate object.
 */
using UnityEngine;

namespace WELRINOR
{
    public class Singleton<T> : MonoBehaviour where T : Component
    {

        private static T _Instance;
        public static T Instance
        {

            get
            {
                if (_Instance == null)
                {

                    _Instance = FindObjectOfType(typeof(T)) as T;

                    if (_Instance == null)
                    {
                        Debug.LogWarning("There's no Singleton object");
                        // AddComponent runs Awake at once, which registers the new component
                        // itself, so this assignment stores the same object.
                        _Instance = new GameObject().AddComponent(typeof(T)) as T;
                    }
                }
                return _Instance;
            }

        }
        /// <summary>
        /// Subclasses that override Awake must call base.Awake to keep this behaviour.
        /// </summary>
        public virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
            if (_Instance == null)
            {
                _Instance = this as T;
            }
            else
            {
                Destroy(gameObject);
            }
        }

    }
}
