// Stand-in for what Unity's Instantiate does (UnityEngine is not available here): a deep copy of a hierarchy and
// its components' serialized values, with references inside the original pointed at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly HashSet<string> _engineFields = new HashSet<string>
        {
            "_gameObject", "_destroyed", "_id", "_awoken", "_started", "_onEnabled", "_coroutines", "_invokes",
            "_parent", "_children", "_components", "_transform", "_inWorld", "_prefab", "_dontDestroy", "_scene"
        };

        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone = null;
            EngineHost.BuildQuiet(() =>
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
                clone._prefab = false;
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            });
            EngineHost.Refresh(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.transform;
            GameObject go = st is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go._activeSelf = source._activeSelf;
            map[source] = go;
            map[st] = go.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            // Of a RectTransform's own values, only sizeDelta is carried over to the copy; Unity's
            // copy also keeps the anchors, the pivot and the rest of the layout.
            if (st is RectTransform srt) ((RectTransform)go.transform).sizeDelta = srt.sizeDelta;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed) continue;
                map[c] = go.AttachComponent(c.GetType());
            }
            foreach (Transform child in st._children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform._parent = go.transform;
                go.transform._children.Add(childClone.transform);
            }
            return go;
        }

        private static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Cloner).Assembly;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? _engineFields.Contains(f.Name) : !Serialized(f)) continue;
                    object value = f.GetValue(from);
                    if (!engine && !SerializableValue(f.FieldType)) continue;
                    f.SetValue(to, Copy(value, map));
                }
            }
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        private static bool SerializableValue(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableValue(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableValue(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable || IsEngineType(t);
        }

        private static object Copy(object value, Dictionary<object, object> map)
        {
            // A null value stays null here, even in a field of a serializable class, where Unity's
            // serializer would create an instance.
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Object u)
            {
                object mapped;
                return map.TryGetValue(u, out mapped) ? mapped : u;
            }
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate single in d.GetInvocationList())
                {
                    object target;
                    Delegate copy = single.Target != null && map.TryGetValue(single.Target, out target)
                        ? Delegate.CreateDelegate(single.GetType(), target, single.Method)
                        : single;
                    result = Delegate.Combine(result, copy);
                }
                return result;
            }
            if (t.IsValueType) return value;
            object known;
            // A plain object reached twice goes through the map, so both references get one shared
            // copy; Unity's serializer copies such class values separately for each field, and
            // their sharing is lost there.
            if (map.TryGetValue(value, out known)) return known;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (t.IsSerializable && !t.IsGenericType || IsEngineType(t))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(t, true);
                }
                catch (MissingMethodException)
                {
                    return value;
                }
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
