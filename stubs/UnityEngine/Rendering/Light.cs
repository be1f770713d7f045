// Part of the headless stand-in for the Unity engine: Light, switched on and off through enabled, with a colour.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
    }
}
