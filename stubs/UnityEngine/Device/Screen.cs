// Part of the headless stand-in for the Unity engine: Screen, a 1920 x 1080 display at 60 Hz, and Resolution.
using System.Globalization;

namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} x {1} @ {2}Hz", width, height, refreshRate);
        }
    }

    /// <summary>A display of 1920 x 1080 at 60 Hz with the usual modes below it; the game starts full screen at its size.</summary>
    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1280, 1024),
            Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080),
        };
        static readonly Resolution desktop = Mode(1920, 1080);
        static FullScreenMode mode = FullScreenMode.FullScreenWindow;

        static Resolution Mode(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>The display's modes, smallest first (a new array each time).</summary>
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }

        /// <summary>In a window, the desktop's resolution; full screen, the game's own size, as in the engine.</summary>
        public static Resolution currentResolution
        {
            get { return mode == FullScreenMode.Windowed ? desktop : new Resolution { width = width, height = height, refreshRate = desktop.refreshRate }; }
        }

        public static bool fullScreen
        {
            get { return mode != FullScreenMode.Windowed; }
            set
            {
                if (value == fullScreen) return;
                mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
            }
        }

        public static FullScreenMode fullScreenMode { get { return mode; } set { mode = value; } }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            mode = fullscreenMode;
        }

        /// <summary>Back to the display the game starts on (a fresh start of the engine).</summary>
        internal static void Reset()
        {
            SetResolution(desktop.width, desktop.height, FullScreenMode.FullScreenWindow);
        }
    }
}
