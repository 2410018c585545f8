// Stand-in for the Unity player's loop (UnityEngine is not available here): the one entry the host program uses.
// It keeps the world's objects, sends the script messages by reflection, runs frames at a fixed step (Start,
// FixedUpdate and physics, Update, Invokes, coroutines, LateUpdate, tweens, visibility, late destroys, scene
// loads) and holds the scene and Resources registries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly HashSet<GameObject> _dying = new HashSet<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> _methods = new Dictionary<(Type, string), MethodInfo[]>();
        private static int _building;
        private static float _fixedTime;

        /// <summary>Where Debug.Log, OpenURL, Quit and the analytics events are printed.</summary>
        public static Action<string> Output = Console.WriteLine;

        public static float frameTime = 1f / 60f;
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }

        /// <summary>Forgets every object, scene, resource and timer: a new start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components) c._destroyed = true;
            }
            _objects.Clear();
            Object._nextId = 0;
            _coroutines.Clear();
            _destroyQueue.Clear();
            _building = 0;
            _fixedTime = 0;
            frameCount = 0;
            quitRequested = false;
            Time.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Physics2D.Reset();
            DG.Tweening.TweenRunner.Reset();
            Rewired.ReInput.Reset();
        }

        // ---- registries

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            SceneManager.Register(buildIndex, name, build);
        }

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) MakePrefab(go);
            Resources.Register(path, asset);
        }

        /// <summary>Takes a GameObject out of the world: an asset that only Instantiate wakes.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go._prefab = true;
            return go;
        }

        public static void LoadScene(int buildIndex)
        {
            SceneManager.LoadScene(buildIndex);
            SceneManager.ProcessLoads();
        }

        /// <summary>Builds objects without waking them; they wake together when the outermost build ends.</summary>
        public static void Build(Action build)
        {
            _building++;
            try
            {
                build();
            }
            finally
            {
                _building--;
            }
            if (_building == 0)
            {
                foreach (GameObject go in _objects.ToArray()) Refresh(go);
            }
        }

        internal static void BuildQuiet(Action build)
        {
            _building++;
            try
            {
                build();
            }
            finally
            {
                _building--;
            }
        }

        // ---- objects

        internal static IEnumerable<GameObject> Objects()
        {
            return _objects.Where(go => !go._destroyed && !IsPrefab(go));
        }

        internal static void Register(GameObject go)
        {
            go._inWorld = true;
            go._scene = SceneManager.activeIndex;
            _objects.Add(go);
        }

        internal static bool IsPrefab(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t._parent)
            {
                if (t.gameObject._prefab) return true;
            }
            return false;
        }

        internal static bool IsLive(GameObject go)
        {
            return go._inWorld && !go._destroyed && go.activeInHierarchy && !IsPrefab(go);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to a GameObject and its children as their state asks.</summary>
        internal static void Refresh(GameObject go)
        {
            if (_building > 0 || go._destroyed) return;
            for (Transform t = go.transform; t != null && _dying.Count > 0; t = t._parent)
            {
                if (_dying.Contains(t.gameObject)) return;
            }
            bool live = IsLive(go);
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
                if (live && !mb._awoken)
                {
                    mb._awoken = true;
                    Send(mb, "Awake", null, false);
                }
                live = IsLive(go);
                if (live && mb.enabled && !mb._onEnabled)
                {
                    mb._onEnabled = true;
                    Send(mb, "OnEnable", null, false);
                }
                else if ((!live || !mb.enabled) && mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Send(mb, "OnDisable", null, false);
                }
                if (!live && mb._awoken) mb.StopRunning();
            }
            foreach (Transform child in go.transform._children.ToArray()) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                // As in Unity, what OnDisable switches on or off wakes nothing in a hierarchy on its way out,
                // and the object's own OnDestroy still finds its children.
                _dying.Add(go);
                Disable(go);
                foreach (Component c in go._components.ToArray())
                {
                    if (!(c is Transform)) DestroyComponent(c);
                }
                foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
                _dying.Remove(go);
                DestroyComponent(go.transform);
                go._destroyed = true;
                go.transform._parent?._children.Remove(go.transform);
                _objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform t) DestroyNow(t.gameObject);
                else
                {
                    DestroyComponent(comp);
                    comp.gameObject._components.Remove(comp);
                }
            }
            else
            {
                obj._destroyed = true;
            }
        }

        // As in Unity, a hierarchy being destroyed first gets OnDisable everywhere, while all its parts are there.
        private static void Disable(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb._onEnabled || mb._destroyed) continue;
                mb._onEnabled = false;
                Send(mb, "OnDisable", null, false);
                mb.StopRunning();
            }
            foreach (Transform child in go.transform._children.ToArray()) Disable(child.gameObject);
        }

        private static void DestroyComponent(Component c)
        {
            if (c._destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Send(mb, "OnDisable", null, false);
                }
                mb.StopRunning();
                if (mb._awoken) Send(mb, "OnDestroy", null, false);
            }
            c._destroyed = true;
            DG.Tweening.TweenRunner.KillTarget(c);
        }

        /// <summary>Unloads every object of a scene, or of all scenes but what is kept across loads; prefabs are assets, in no scene.</summary>
        internal static void UnloadObjects(int? scene)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go._destroyed || go.transform._parent != null || go._prefab) continue;
                if (scene == null ? go._dontDestroy : go._scene != scene || go._dontDestroy) continue;
                DestroyNow(go);
            }
        }

        /// <summary>Application.Quit: every object (not the prefabs, which are assets) is destroyed, so OnDestroy runs, and the loop stops.</summary>
        internal static void Quit()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.transform._parent == null && !go._prefab) DestroyNow(go);
            }
            quitRequested = true;
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo[] found;
            if (!_methods.TryGetValue((type, name), out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1));
                }
                found = list.ToArray();
                _methods[(type, name)] = found;
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && value == null) return m;
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        /// <summary>Calls a message on a script, if it has one. A Start or message returning IEnumerator runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour mb, string name, object value, bool evenIfDisabled)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            object result;
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + mb.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                if (ThrowErrors) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return;
            }
            if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
        }

        /// <summary>Tests set this so that an exception in a script fails them instead of being logged.</summary>
        public static bool ThrowErrors;

        internal static void AddCoroutine(Coroutine c)
        {
            _coroutines.Add(c);
        }

        // ---- the frame

        private static IEnumerable<MonoBehaviour> LiveScripts()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!IsLive(go)) continue;
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb._destroyed && mb._onEnabled) yield return mb;
                }
            }
        }

        private static void Message(string name)
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb._onEnabled && mb._started && IsLive(mb.gameObject)) Send(mb, name, null, false);
            }
        }

        /// <summary>Runs one frame of the given length (default: frameTime).</summary>
        public static void Step()
        {
            Step(frameTime);
        }

        public static void Step(float dt)
        {
            frameCount++;
            Time.Advance(dt);
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb._started || !mb._onEnabled) continue;
                mb._started = true;
                Send(mb, "Start", null, false);
            }
            if (Time.timeScale > 0f)
            {
                _fixedTime += Time.deltaTime;
                while (_fixedTime >= Time.fixedDeltaTime)
                {
                    _fixedTime -= Time.fixedDeltaTime;
                    Time.InFixed(true);
                    Message("FixedUpdate");
                    DG.Tweening.TweenRunner.FixedUpdate(Time.fixedDeltaTime);
                    Physics2D.Step(Time.fixedDeltaTime);
                    Time.InFixed(false);
                }
            }
            Message("Update");
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb._invokes.Count > 0) mb.RunInvokes();
            }
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done) continue;
                if (c.Alive) c.Step();
                else if (c.Owner._destroyed || !c.Owner.gameObject.activeInHierarchy) c.Stop();
            }
            _coroutines.RemoveAll(c => c._done);
            Message("LateUpdate");
            DG.Tweening.TweenRunner.Update(Time.deltaTime, Time.unscaledDeltaTime);
            Renderer.UpdateVisibility();
            // Loads first, so that what a newly loaded scene destroys in its Awake is gone before its Start.
            SceneManager.ProcessLoads();
            foreach (KeyValuePair<Object, float> d in _destroyQueue.ToArray())
            {
                if (d.Value > Time.time) continue;
                _destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            Rewired.ReInput.EndFrame();
        }

        /// <summary>Runs frames for the given seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / frameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }
    }
}
