// Part of the headless stand-in for the Unity engine: SpriteRenderer, which draws a sprite with a tint.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        internal override Bounds LocalBounds
        {
            get
            {
                if (sprite == null) return base.LocalBounds;
                Bounds b = sprite.LocalBounds;
                if (flipX) b.center = new Vector3(-b.center.x, b.center.y, b.center.z);
                return b;
            }
        }
    }
}
