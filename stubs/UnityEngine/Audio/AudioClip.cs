// Part of the headless stand-in for the Unity engine: AudioClip, a blank placeholder with a name and a length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int sampleCount, sampleRate;

        AudioClip() { }

        /// <summary>A silent clip of lengthSamples samples at frequency samples per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, sampleCount = lengthSamples, sampleRate = frequency };
        }

        /// <summary>Seconds.</summary>
        public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }
    }
}
