// Headless stand-in for the Unity engine: MonoBehaviour, a script component with coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [EngineState] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [EngineState] internal readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        [EngineState] internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return StartRoutine(routine, methodName);
        }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.methodName == methodName) c.Stop();
        }
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in coroutines.ToArray())
                if (c.root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeTimer { methodName = methodName, due = Time.time + time, rate = repeatRate });
            EngineLoop.TrackInvoker(this);
        }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.methodName == methodName); }
        public bool IsInvoking() { return invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return invokes.Exists(i => i.methodName == methodName); }

        internal void RunDueInvokes()
        {
            foreach (InvokeTimer timer in invokes.ToArray())
            {
                if (timer.due > Time.time || !invokes.Contains(timer)) continue;
                if (timer.rate > 0) timer.due += timer.rate; else invokes.Remove(timer);
                MethodInfo m = EngineLoop.FindMethod(GetType(), timer.methodName, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + timer.methodName + " couldn't be called."); continue; }
                EngineLoop.Call(this, m);
                if (isDestroyed) return;
            }
        }
    }

    internal sealed class InvokeTimer
    {
        public string methodName;
        public float due, rate;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine: a stack of iterators (a nested routine runs on top of its caller).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wake { NextFrame, Time, EndOfFrame, FixedUpdate, Other }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wake wake;
        internal float wakeTime;
        internal Coroutine waitingOn;
        internal bool finished;
        internal int resumedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        /// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
        internal void Advance()
        {
            resumedFrame = Time.frameCount;
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                switch (current)
                {
                    case null:
                        wake = Wake.NextFrame; return;
                    case WaitForSeconds w:
                        wake = Wake.Time; wakeTime = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _:
                        wake = Wake.EndOfFrame; return;
                    case WaitForFixedUpdate _:
                        wake = Wake.FixedUpdate; return;
                    case Coroutine other:
                        if (other.finished) continue;
                        wake = Wake.Other; waitingOn = other; return;
                    case IEnumerator nested:
                        stack.Push(nested); continue;
                    default:
                        wake = Wake.NextFrame; return;
                }
            }
        }
    }
}
