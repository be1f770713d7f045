// Part of the headless stand-in for the Unity engine: ParticleSystem, its emission rate and whether it plays.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        [EngineState] bool playing;

        /// <summary>True between Play and Stop (no particles are simulated here).</summary>
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
