// Part of the headless stand-in for the Unity engine: Renderer, the drawing part of an object, and MeshRenderer.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isEnabled = true;
        Material assigned;
        [EngineState] bool ownsMaterial;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

        /// <summary>The renderer's own material: the first read copies the assigned one, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    assigned = assigned != null ? new Material(assigned) { name = assigned.name + " (Instance)" } : new Material();
                    ownsMaterial = true;
                }
                return assigned;
            }
            set { assigned = value; ownsMaterial = false; }
        }

        /// <summary>True while enabled on an active object whose box lies in the view of an enabled camera.</summary>
        public bool isVisible
        {
            get
            {
                if (!isEnabled || gameObject == null || !gameObject.activeInHierarchy) return false;
                return Camera.AnySees(WorldBounds());
            }
        }

        /// <summary>The box drawn, in the object's own space (a point where there is nothing to size it).</summary>
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        internal Bounds WorldBounds() { return BoxMath.ToWorld(transform, LocalBounds); }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Turns a box in an object's own space into the world box that holds it.</summary>
    internal static class BoxMath
    {
        internal static Bounds ToWorld(Transform t, Bounds local)
        {
            Vector3 lo = local.min, hi = local.max;
            Vector3 min = default(Vector3), max = default(Vector3);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                Vector3 w = t.TransformPoint(corner);
                if (i == 0) { min = w; max = w; continue; }
                min = new Vector3(System.Math.Min(min.x, w.x), System.Math.Min(min.y, w.y), System.Math.Min(min.z, w.z));
                max = new Vector3(System.Math.Max(max.x, w.x), System.Math.Max(max.y, w.y), System.Math.Max(max.z, w.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
