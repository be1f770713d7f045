// Part of the headless stand-in for the Unity engine: Cursor. There is no pointer to draw; the cursor set is recorded.
namespace UnityEngine
{
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        public static bool visible = true;

        /// <summary>The stand-in's record of the last SetCursor call (a null texture is the system arrow).</summary>
        public static Texture2D currentTexture { get; private set; }
        public static Vector2 currentHotspot { get; private set; }
        public static CursorMode currentMode { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            currentTexture = texture;
            currentHotspot = hotspot;
            currentMode = cursorMode;
        }
    }
}
