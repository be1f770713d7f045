// Part of the headless stand-in for the Unity engine: RectTransformUtility, screen points in UI rectangles.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// The point of rect's plane under a screen point, in rect's local space. The ray runs from the
        /// camera through the point, or, with no camera (a canvas drawn over the screen), straight into
        /// the screen from the point's pixel position. Such a canvas covers the whole screen, centred on
        /// it, so the screen's centre lies at the root canvas's position. False if the ray misses the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Transform screen = rect;
            for (Transform t = rect; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() != null) screen = t;
            Vector3 centre = screen.position;
            Ray ray = cam != null
                ? cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f))
                : new Ray(new Vector3(centre.x + screenPoint.x - Screen.width / 2f, centre.y + screenPoint.y - Screen.height / 2f, centre.z - 100f), new Vector3(0f, 0f, 1f));
            Vector3 normal = rect.rotation * new Vector3(0f, 0f, -1f);
            float along = Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1e-6f) return false;
            float distance = Dot(rect.position - ray.origin, normal) / along;
            if (distance <= 0f) return false;
            localPoint = rect.InverseTransformPoint(ray.origin + ray.direction * distance);
            return true;
        }

        static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    }
}
