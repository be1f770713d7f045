// Headless stand-in for the Unity engine: UnityEngine.SceneManagement. A scene is what the host
// registered for its build index; LoadScene builds it at the end of the current frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public readonly int buildIndex;
        public readonly string name;
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public bool isLoaded { get { return buildIndex >= 0; } }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene(-1, "");
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestScene(sceneBuildIndex); }
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
    }
}
