// Part of the headless stand-in for the Unity engine: AudioListener, holding the master volume.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        static float masterVolume = 1f;

        public static float volume { get { return masterVolume; } set { masterVolume = Mathf.Clamp01(value); } }
    }
}
