// Part of the headless stand-in for the Unity engine: UnityEngine.Audio, imported by the game, holding only the (unused) mixer type.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
