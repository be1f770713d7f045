// Part of the headless stand-in for the Unity engine: the 2D colliders, kept as data (nothing in the game queries 2D physics).
namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
}
