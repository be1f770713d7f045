// Headless stand-in for the Unity engine: RectTransform, the transform of a UI element with a size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta = new Vector2(size, sizeDelta.y);
            else sizeDelta = new Vector2(sizeDelta.x, size);
        }
    }
}
