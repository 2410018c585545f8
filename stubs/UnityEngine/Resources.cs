// Stand-in for Unity's Resources and ScriptableObject (UnityEngine is not available here): assets come from a
// registry that the host fills, by path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> _assets = new List<KeyValuePair<string, Object>>();

        internal static void Register(string path, Object asset)
        {
            _assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        internal static void Reset()
        {
            _assets.Clear();
        }

        private static Object As(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (KeyValuePair<string, Object> a in _assets)
            {
                if (a.Key != path) continue;
                Object found = As(a.Value, systemTypeInstance);
                if (found != null) return found;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = path.TrimEnd('/') + "/";
            return _assets.Where(a => a.Key == path || a.Key.StartsWith(folder))
                .Select(a => As(a.Value, systemTypeInstance)).Where(o => o != null).ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Names the new instance after its type and runs only its constructor; Unity leaves a
            // new instance's name empty and also calls its Awake and OnEnable.
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = typeof(T).Name;
            return so;
        }
    }
}
