// Headless stand-in for the Unity engine: Application. Quit and OpenURL are recorded, not carried out.
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>The platform the game believes it runs on; a test may set it (e.g. to an editor).</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

        /// <summary>How many times the game asked to quit, and the last address it asked to open.</summary>
        public static int quitRequests;
        public static string lastOpenedURL;

        public static void Quit() { quitRequests++; }
        public static void OpenURL(string url) { lastOpenedURL = url; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
    }
}
