// Part of the headless stand-in for the Unity engine: Physics.Raycast over the 3D colliders that exist, Ray and RaycastHit.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float m = direction.magnitude;
            this.direction = m > 0f ? direction / m : direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;

        /// <summary>The nearest enabled collider on an active object along the ray (triggers included,
        /// the Ignore Raycast layer left out, as by default in the engine).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (Collider c in Collider.LiveColliders())
            {
                if (c.gameObject.layer == IgnoreRaycastLayer) continue;
                float d = c.Cast(ray);
                if (d < 0f || d >= best) continue;
                best = d;
                hitInfo.collider = c;
                hitInfo.point = ray.origin + ray.direction * d;
            }
            return hitInfo.collider != null;
        }
    }
}
