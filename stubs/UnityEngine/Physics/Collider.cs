// Part of the headless stand-in for the Unity engine: Collider, the base of the 3D colliders, and their OnTriggerEnter.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// After each fixed step, when a collider has just come to overlap a trigger (world boxes touching, on
    /// different objects, both enabled and active), both get OnTriggerEnter(Collider) with the other, as the
    /// engine sends it. No rigidbody is asked for: the game's scenes are not here to say which object had one.
    /// </summary>
    public abstract class Collider : Component
    {
        static readonly List<Collider> all = new List<Collider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        bool isEnabled = true;
        public bool isTrigger;

        static Collider() { EngineLoop.FixedStepDone += CheckTriggers; }
        protected Collider() { all.Add(this); }

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

        /// <summary>The world box that holds the collider.</summary>
        public Bounds bounds { get { return BoxMath.ToWorld(transform, LocalBox); } }

        /// <summary>The collider's box in its object's own space.</summary>
        internal abstract Bounds LocalBox { get; }

        internal bool Live { get { return !isDestroyed && isEnabled && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>The colliders that take part in queries now (enabled, on active objects).</summary>
        internal static List<Collider> LiveColliders()
        {
            all.RemoveAll(c => c.isDestroyed);
            return all.FindAll(c => c.Live);
        }

        static void CheckTriggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            List<Collider> live = LiveColliders();
            if (live.Exists(c => c.isTrigger) && live.Exists(c => EngineLoop.Listens(c.gameObject, "OnTriggerEnter")))
            {
                var boxes = new Bounds[live.Count];
                for (int i = 0; i < live.Count; i++) boxes[i] = live[i].bounds;
                for (int i = 0; i < live.Count; i++)
                {
                    if (!live[i].isTrigger) continue;
                    for (int j = 0; j < live.Count; j++)
                    {
                        if (i == j || live[i].gameObject == live[j].gameObject) continue;
                        if (live[j].isTrigger && j < i) continue; // a pair of triggers is met once
                        if (!boxes[i].Intersects(boxes[j])) continue;
                        var pair = (live[i], live[j]);
                        now.Add(pair);
                        if (!touching.Contains(pair)) entered.Add(pair);
                    }
                }
            }
            touching = now;
            foreach (var (trigger, other) in entered)
            {
                if (trigger.Live && other.Live) EngineLoop.SendMessage(trigger.gameObject, "OnTriggerEnter", other);
                if (trigger.Live && other.Live) EngineLoop.SendMessage(other.gameObject, "OnTriggerEnter", trigger);
            }
        }

        /// <summary>Where the ray first meets the collider, or a negative distance if it misses.</summary>
        internal float Cast(Ray ray)
        {
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Bounds box = LocalBox;
            Vector3 lo = box.min, hi = box.max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            if (!Slab(o.x, d.x, lo.x, hi.x, ref near, ref far)) return -1f;
            if (!Slab(o.y, d.y, lo.y, hi.y, ref near, ref far)) return -1f;
            if (!Slab(o.z, d.z, lo.z, hi.z, ref near, ref far)) return -1f;
            // A ray that starts inside a collider does not hit it, as in the engine.
            return near >= 0f ? near : -1f;
        }

        static bool Slab(float origin, float dir, float lo, float hi, ref float near, ref float far)
        {
            if (dir == 0f) return origin >= lo && origin <= hi;
            float a = (lo - origin) / dir, b = (hi - origin) / dir;
            if (a > b) { float s = a; a = b; b = s; }
            if (a > near) near = a;
            if (b < far) far = b;
            return near <= far;
        }
    }
}
