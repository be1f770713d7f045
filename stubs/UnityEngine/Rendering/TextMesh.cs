// Part of the headless stand-in for the Unity engine: TextMesh, text drawn in the world.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
