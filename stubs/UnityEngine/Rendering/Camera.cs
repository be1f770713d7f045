// Part of the headless stand-in for the Unity engine: Camera, an orthographic view mapping screen, viewport and world points.
namespace UnityEngine
{
    /// <summary>
    /// Every camera is taken as orthographic (the game is 2D): its view is 2 x orthographicSize high, as wide
    /// as the screen's aspect, centred on its position and looking along its forward axis.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        const float NearClipPlane = 0.3f;

        /// <summary>Half the view's height in world units; the width follows the screen's aspect.</summary>
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.FindAll(typeof(Camera)))
                {
                    var cam = (Camera)o;
                    if (cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Conjugate(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        /// <summary>The ray from the near plane through a screen point, along the camera's view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane));
            return new Ray(origin, transform.rotation * new Vector3(0f, 0f, 1f));
        }

        /// <summary>Whether a world box overlaps the view of any enabled camera on an active object
        /// (in front of its near plane; no far plane is kept).</summary>
        internal static bool AnySees(Bounds box)
        {
            foreach (Object o in EngineLoop.FindAll(typeof(Camera)))
            {
                var cam = (Camera)o;
                if (!cam.enabled) continue;
                Vector3 a = cam.WorldToViewportPoint(box.min), b = cam.WorldToViewportPoint(box.max);
                float loX = System.Math.Min(a.x, b.x), hiX = System.Math.Max(a.x, b.x);
                float loY = System.Math.Min(a.y, b.y), hiY = System.Math.Max(a.y, b.y);
                bool inFront = System.Math.Max(a.z, b.z) >= NearClipPlane;
                if (inFront && hiX >= 0f && loX <= 1f && hiY >= 0f && loY <= 1f) return true;
            }
            return false;
        }

        static Quaternion Conjugate(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    }
}
