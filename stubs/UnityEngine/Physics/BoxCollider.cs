// Part of the headless stand-in for the Unity engine: BoxCollider, a box given by its centre and size in its object's space.
namespace UnityEngine
{
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }
}
