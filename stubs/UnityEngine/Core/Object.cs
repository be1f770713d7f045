// Headless stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal readonly int instanceId = nextId++;
        internal bool isDestroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        public int GetInstanceID() { return instanceId; }
        /// <summary>
        /// The type appears by its short name here, while Unity's own ToString writes its full name
        /// with the namespace, such as UnityEngine.GameObject.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return instanceId; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        // ---- finding ----
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in EngineLoop.FindAll(typeof(T))) return (T)o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in EngineLoop.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        // ---- instantiation: a deep copy whose inner references point into the copy ----
        public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneObject(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)CloneObject(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)CloneObject(original, parent, position, rotation); }

        static Object CloneObject(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                // A plain asset (ScriptableObject and the like): a shallow copy of its fields.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineLoop.BeginBatch();
            GameObject rootCopy;
            try
            {
                rootCopy = CopyHierarchy(sourceRoot, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                rootCopy.name = sourceRoot.name + "(Clone)";
                Transform t = rootCopy.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally { EngineLoop.EndBatch(); }
            return original is GameObject ? rootCopy : (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfState = source.activeSelf;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.CopyLocalFrom(st);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                map[c] = copy.AddComponentInternal(c.GetType(), c is Behaviour b ? b.enabledState : true);
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.AttachTo(ct);
            }
            return copy;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(EngineStateAttribute), false) || f.IsInitOnly) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopiedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            // Delegate fields are carried into the clone, and are rebound to the copy of their
            // target where that target was cloned; Unity does not serialize plain C# delegate
            // fields, so its clones do not get them from the original.
            if (value is Delegate d)
                return d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var source = (IList)value;
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in source) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Assembly != typeof(object).Assembly)
            {
                // An instance of a serializable class that was already copied during this
                // Instantiate comes back from the map, so shared references and cycles are kept in
                // the clone. Unity serializes such classes inline instead, so each field in its
                // clone gets a copy of its own.
                if (map.TryGetValue(value, out object done)) return done;
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            // Values of any other reference type, such as a Dictionary, are returned as they are,
            // so the clone and the original share the same object. Unity does not serialize these
            // types, so its clone does not receive the original's reference.
            return value;
        }
    }

    /// <summary>Marks an engine field that Instantiate does not copy (links and bookkeeping).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class EngineStateAttribute : Attribute { }

    static class RuntimeHelpers
    {
        public static object GetUninitializedObject(Type t) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
    }
}
