// Stand-in for Unity's SceneManagement (UnityEngine is not available here): scenes come from a registry that the
// host fills (build index, name, builder); loads run at the end of a frame, async ones over a few frames.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
        public bool isLoaded { get; internal set; }
    }

    public static class SceneManager
    {
        private sealed class Load
        {
            public AsyncOperation op;
            public int index;
            public LoadSceneMode mode;
            public bool unload;
        }

        private static readonly Dictionary<int, KeyValuePair<string, Action>> _scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<Load> _pending = new List<Load>();
        private static readonly List<int> _loaded = new List<int>();
        private static int _active;
        private static int? _building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        // The scene new objects go into: the one being built, else the active one.
        internal static int activeIndex => _building ?? _active;

        internal static void Register(int buildIndex, string name, Action build)
        {
            _scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        internal static void Reset()
        {
            _scenes.Clear();
            _pending.Clear();
            _loaded.Clear();
            _active = 0;
            _building = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }

        private static Scene Make(int index)
        {
            return new Scene { buildIndex = index, name = _scenes.ContainsKey(index) ? _scenes[index].Key : "", isLoaded = _loaded.Contains(index) };
        }

        private static int IndexOf(string name)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in _scenes)
            {
                if (s.Value.Key == name) return s.Key;
            }
            // An unknown scene name throws here, whereas Unity logs an error and loads nothing.
            throw new ArgumentException("Scene '" + name + "' is not in the build.");
        }

        public static int sceneCount => _loaded.Count;

        public static Scene GetSceneAt(int index)
        {
            return Make(_loaded[index]);
        }

        public static Scene GetActiveScene()
        {
            return Make(_active);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.progress = 0.9f;
            _pending.Add(new Load { op = op, index = sceneBuildIndex, mode = mode });
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(IndexOf(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            _pending.Add(new Load { op = op, index = sceneBuildIndex, mode = mode });
            return op;
        }

        /// <summary>
        /// The unload is queued without checks, so even the last loaded scene is unloaded at the
        /// next ProcessLoads; Unity refuses to unload the last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            _pending.Add(new Load { op = op, index = sceneBuildIndex, unload = true });
            return op;
        }

        // Called at the end of each frame: async loads advance a step, those ready are carried out in order.
        internal static void ProcessLoads()
        {
            foreach (Load load in _pending.ToArray())
            {
                if (load.unload)
                {
                    _pending.Remove(load);
                    EngineHost.UnloadObjects(load.index);
                    _loaded.Remove(load.index);
                    load.op.Finish();
                    sceneUnloaded?.Invoke(Make(load.index));
                    continue;
                }
                if (load.op.progress < 0.9f)
                {
                    load.op.progress = Mathf.Min(0.9f, load.op.progress + 0.3f);
                    continue;
                }
                if (!load.op.allowSceneActivation) continue;
                _pending.Remove(load);
                Perform(load.index, load.mode);
                load.op.Finish();
            }
        }

        private static void Perform(int index, LoadSceneMode mode)
        {
            // An index missing from the build throws here, at the frame's end; Unity logs an error
            // rather than throwing.
            if (!_scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build.");
            EngineHost.Output("Scene loaded: " + index + " " + _scenes[index].Key + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            if (mode == LoadSceneMode.Single)
            {
                EngineHost.UnloadObjects(null);
                foreach (int old in _loaded.ToArray()) sceneUnloaded?.Invoke(Make(old));
                _loaded.Clear();
                _active = index;
            }
            _loaded.Add(index);
            _building = index;
            try
            {
                EngineHost.Build(_scenes[index].Value);
            }
            finally
            {
                _building = null;
            }
            sceneLoaded?.Invoke(Make(index), mode);
        }
    }
}
