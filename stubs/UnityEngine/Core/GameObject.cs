// Headless stand-in for the Unity engine: GameObject, a named, tagged holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [EngineState] internal readonly List<Component> components = new List<Component>();
        [EngineState] internal bool activeSelfState = true;
        [EngineState] internal bool keptOnLoad;
        [EngineState] internal int sceneIndex = -1;
        [EngineState] Transform ownTransform;

        /// <summary>
        /// Any string can be assigned as a tag here, while Unity throws when the tag is not defined
        /// in the tag manager.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfState; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfState) return false;
                return !isDestroyed;
            }
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfState == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfState = value;
            if (wasActive != activeInHierarchy) EngineLoop.ActivationChanged(this, !wasActive);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return AddComponentInternal(type, true); }

        internal Component AddComponentInternal(Type type, bool enabled)
        {
            if (typeof(RectTransform).IsAssignableFrom(type))
            {
                if (ownTransform is RectTransform) return ownTransform;
                var rect = new RectTransform();
                rect.gameObject = this;
                rect.TakeOver(ownTransform);
                components[components.IndexOf(ownTransform)] = rect;
                ownTransform = rect;
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return ownTransform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Behaviour b) b.enabledState = enabled;
            components.Add(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.isDestroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // The engine always searches the object it is called on, whatever its state; below it, a
            // child switched off is passed over with all it holds, unless inactive ones are asked for.
            var all = new List<T>(GetComponents<T>());
            foreach (Transform child in ownTransform.children) CollectSwitchedOn(child.gameObject, includeInactive, all);
            return all.Count > 0 ? all[0] : default(T);
        }
        static void CollectSwitchedOn<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeSelfState) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children) CollectSwitchedOn(child.gameObject, includeInactive, list);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                // Parents that are switched off are searched here too, whereas Unity's
                // GetComponentInParent without includeInactive passes over inactive objects.
                if (found != null && !(found is Object o && !o)) return found;
            }
            return default(T);
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    if (go.transform.parent == null && path.StartsWith(go.name + "/"))
                    {
                        Transform found = go.transform.Find(path.Substring(go.name.Length + 1));
                        if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                    }
                }
                else if (go.name == name) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined simply finds nothing in this stub, while Unity throws for a
        /// tag missing from the tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
