// Part of the headless stand-in for the Unity engine: Sprite, a blank placeholder for a region of a texture.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Rect region;
        Vector2 pivotPoint;
        float unitPixels = 100f;

        Sprite() { }

        /// <summary>A sprite over rect of texture; pivot is normalised (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var s = new Sprite { region = rect, pivotPoint = pivot, unitPixels = pixelsPerUnit };
            if (texture != null) s.name = texture.name;
            return s;
        }

        public Rect textureRect { get { return region; } }

        /// <summary>The sprite's box in its own space, in world units, placed around the pivot.</summary>
        internal Bounds LocalBounds
        {
            get
            {
                var size = new Vector3(region.width / unitPixels, region.height / unitPixels, 0f);
                var center = new Vector3((0.5f - pivotPoint.x) * size.x, (0.5f - pivotPoint.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
