// Headless stand-in for the Unity engine: the player loop, the object registry and the life cycle.
// The host (the start, or a test) registers each scene's builder, loads a scene and steps frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<MonoBehaviour> invokers = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int batchDepth;
        static int pendingScene = -1;
        static float fixedAccumulator;
        internal static bool inFrame;
        internal static int loadingScene = -1;

        /// <summary>Raised after each fixed step (the physics stand-ins check their contacts here).</summary>
        internal static event Action FixedStepDone;
        /// <summary>Raised once per frame after Update (the tween stand-ins are driven by their components).</summary>
        internal static event Action FrameDone;

        // ---- the host's part ----
        public static void RegisterScene(int buildIndex, string sceneName, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(sceneName, build);
        }

        public static bool HasScene(int buildIndex) { return scenes.ContainsKey(buildIndex); }

        /// <summary>Loads a scene now: everything not kept by DontDestroyOnLoad is destroyed, the scene is built.</summary>
        public static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out var scene)) throw new ArgumentException("Scene with build index " + buildIndex + " is not registered");
            pendingScene = -1;
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.isDestroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            destroyQueue.RemoveAll(p => !p.Key);
            Time.timeSinceLevelLoad = 0;
            SceneManager.active = new Scene(buildIndex, scene.Key);
            loadingScene = buildIndex;
            BeginBatch();
            try { scene.Value(); }
            finally { loadingScene = -1; EndBatch(); }
            SceneManager.RaiseLoaded();
        }

        /// <summary>Runs one frame whose (unscaled) length is deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            if (pendingScene >= 0) LoadScene(pendingScene);
            inFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                int steps = 0;
                // At most eight fixed steps run in one frame, and any time still owed after that
                // is dropped; Unity instead bounds the catch-up through Time.maximumDeltaTime,
                // with no fixed step count.
                while (fixedAccumulator >= Time.fixedDeltaTime && steps < 8)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    steps++;
                    Send("FixedUpdate");
                    ResumeCoroutines(Coroutine.Wake.FixedUpdate);
                    FixedStepDone?.Invoke();
                }
                if (steps == 8) fixedAccumulator = 0;
                Send("Update");
                foreach (MonoBehaviour mb in invokers.ToArray())
                    if (mb) mb.RunDueInvokes();
                invokers.RemoveAll(mb => !mb || mb.invokes.Count == 0);
                ResumeCoroutines(Coroutine.Wake.NextFrame);
                FrameDone?.Invoke();
                Send("LateUpdate");
                ResumeCoroutines(Coroutine.Wake.EndOfFrame);
                RunDestroyQueue();
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        /// <summary>Steps frames of deltaTime seconds until the given unscaled time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += deltaTime) Step(deltaTime);
        }

        /// <summary>Destroys every object, kept or not, and clears the loop (a fresh start for a test).</summary>
        public static void Shutdown()
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.isDestroyed && go.transform.parent == null) DestroyNow(go);
            gameObjects.Clear(); behaviours.Clear(); pendingAwake.Clear(); invokers.Clear(); destroyQueue.Clear();
            pendingScene = -1; batchDepth = 0; fixedAccumulator = 0;
            Time.ResetClock();
            Screen.Reset();
            Input.EndFrame();
        }

        internal static void RequestScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex)) { Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded: it is not registered"); return; }
            pendingScene = buildIndex;
        }

        // ---- registry ----
        internal static void Register(GameObject go)
        {
            go.sceneIndex = loadingScene >= 0 ? loadingScene : SceneManager.active.buildIndex;
            gameObjects.Add(go);
        }
        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.isDestroyed) yield return go;
        }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.isDestroyed) yield return c;
            }
        }
        internal static void TrackInvoker(MonoBehaviour mb) { if (!invokers.Contains(mb)) invokers.Add(mb); }

        // ---- life cycle ----
        internal static void BeginBatch() { batchDepth++; }
        internal static void EndBatch()
        {
            if (--batchDepth > 0) return;
            var list = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in list)
                if (!c.isDestroyed && c.gameObject.activeInHierarchy) Activate(c);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (batchDepth > 0) { pendingAwake.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledState && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (batchDepth > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.isDestroyed) continue;
                // An object switched off again by one of its own OnEnable calls wakes nothing more.
                if (nowActive && !go.activeInHierarchy) return;
                if (nowActive) Activate(mb);
                else
                {
                    if (mb.awoken && mb.enabledState) Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfState && child.gameObject.activeInHierarchy == nowActive) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (batchDepth > 0 || !(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { Activate(mb); return; }
            Send(mb, mb.enabledState ? "OnEnable" : "OnDisable");
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.awoken || mb.isDestroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = Messages(mb.GetType(), message);
                if (m == null || mb.isDestroyed || !mb.started || !mb.isActiveAndEnabled) continue;
                Call(mb, m);
            }
        }

        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = Messages(mb.GetType(), message);
            if (m != null) Call(mb, m);
        }

        /// <summary>The type's parameterless message of that name, looked up once per type.</summary>
        static MethodInfo Messages(Type type, string message)
        {
            if (!messages.TryGetValue(type, out var table)) messages[type] = table = new Dictionary<string, MethodInfo>();
            if (!table.TryGetValue(message, out MethodInfo m)) table[message] = m = FindMethod(type, message, 0);
            return m;
        }

        /// <summary>Calls a message such as OnTriggerEnter(Collider) on every script of a GameObject.</summary>
        internal static void SendMessage(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.isDestroyed || !mb.isActiveAndEnabled) continue;
                MethodInfo m = FindMethod(mb.GetType(), message, 1) ?? FindMethod(mb.GetType(), message, 0);
                if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
        }

        /// <summary>Whether a script on the object has a method for the message (with one argument).</summary>
        internal static bool Listens(GameObject go, string message)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour && FindMethod(c.GetType(), message, 1) != null) return true;
            return false;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount) { found = m; break; }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        static void ResumeCoroutines(Coroutine.Wake phase)
        {
            int frame = Time.frameCount;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.isDestroyed || mb.coroutines.Count == 0) continue;
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (c.finished) continue;
                    bool due;
                    switch (c.wake)
                    {
                        case Coroutine.Wake.Other: due = c.waitingOn.finished && phase == Coroutine.Wake.NextFrame; break;
                        case Coroutine.Wake.Time: due = phase == Coroutine.Wake.NextFrame && Time.time >= c.wakeTime && c.resumedFrame != frame; break;
                        case Coroutine.Wake.EndOfFrame: due = phase == Coroutine.Wake.EndOfFrame; break;
                        default: due = c.wake == phase && c.resumedFrame != frame; break;
                    }
                    if (due) c.Advance();
                    if (mb.isDestroyed) break;
                }
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroyQueue()
        {
            foreach (var pair in destroyQueue.ToArray())
            {
                if (pair.Value > Time.time) continue;
                destroyQueue.Remove(pair);
                if (pair.Key) DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.isDestroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.isDestroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && active && mb.awoken && mb.enabledState && !mb.isDestroyed) Send(mb, "OnDisable");
            }
            foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
            go.isDestroyed = true;
            Transform parent = go.transform.parent;
            parent?.children.Remove(go.transform);
            gameObjects.Remove(go);
        }

        static void DestroyComponent(Component c, bool disable = true)
        {
            if (c.isDestroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (disable && mb.awoken && mb.enabledState && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.isDestroyed = true;
        }
    }
}
