// Stands in for UnityEngine.SceneManagement: scenes are numbered; the start program registers what each
// one holds; a load takes effect at the end of the frame (PlayerLoop.Step calls LoadPending).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int? pending;
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>What the scene holds: makeObjects builds its objects when it loads.</summary>
        public static void Register(int buildIndex, Action makeObjects) => scenes[buildIndex] = makeObjects;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys the roots not kept by DontDestroyOnLoad, makes the scene's objects, raises sceneLoaded.</summary>
        internal static void LoadPending()
        {
            if (pending is not int index) return;
            pending = null;
            foreach (var g in PlayerLoop.roots.ToArray())
                if (!g.kept) PlayerLoop.Kill(g);
            active = new Scene { buildIndex = index };
            if (!scenes.TryGetValue(index, out var make)) throw new InvalidOperationException("Scene " + index + " is not registered.");
            PlayerLoop.Guard(make);
            PlayerLoop.Guard(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending = null;
            active = default;
            sceneLoaded = null;
        }
    }
}
