// Part of the headless stand-in for the Unity engine: QualitySettings, the settings the game changes, kept as set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int vSync = 1;

        /// <summary>Vertical blanks to wait per frame, 0 to 4 (1 in the engine's default desktop quality levels).</summary>
        public static int vSyncCount { get { return vSync; } set { vSync = value < 0 ? 0 : value > 4 ? 4 : value; } }
    }
}
