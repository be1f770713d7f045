// Part of the headless stand-in for the Unity engine: AudioSource, silent, playing for its clip's length in unscaled time.
namespace UnityEngine
{
    /// <summary>
    /// Nothing is heard: a clip counts as playing from Play until its length, at the source's pitch, has
    /// passed in unscaled time (forever when looping); a one-shot likewise, without touching clip.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        AudioClip assigned;
        public bool loop;
        float level = 1f;
        float rate = 1f;

        [EngineState] bool playing;
        [EngineState] float startClock;     // Time.unscaledTime when the clip's position was last taken
        [EngineState] float startPosition;  // the clip's position then, in seconds
        [EngineState] float oneShotsEnd = float.NegativeInfinity;

        /// <summary>The source's clip; giving it another one stops what it plays, as in the engine.</summary>
        public AudioClip clip
        {
            get { return assigned; }
            set
            {
                if (ReferenceEquals(value, assigned)) return;
                assigned = value;
                playing = false;
                startPosition = 0f;
            }
        }

        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }

        public float pitch
        {
            get { return rate; }
            set
            {
                startPosition = time;
                startClock = Time.unscaledTime;
                rate = value < -3f ? -3f : value > 3f ? 3f : value;
            }
        }

        /// <summary>The playback position in seconds; set before Play, the clip starts there.</summary>
        public float time
        {
            get
            {
                if (!playing || clip == null) return startPosition;
                float pos = startPosition + (Time.unscaledTime - startClock) * System.Math.Abs(rate);
                float len = clip.length;
                if (len <= 0f) return 0f;
                if (loop) return pos % len;
                return pos < len ? pos : len;
            }
            set
            {
                startPosition = value < 0f ? 0f : value;
                startClock = Time.unscaledTime;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                return ClipPlaying() || Time.unscaledTime < oneShotsEnd;
            }
        }

        bool ClipPlaying()
        {
            if (!playing || clip == null) return false;
            if (loop) return clip.length > 0f;
            if (rate == 0f) return true;
            return startPosition + (Time.unscaledTime - startClock) * System.Math.Abs(rate) < clip.length;
        }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            // A source already playing (or one whose clip ran out) starts again from the beginning;
            // a stopped one starts where time was set.
            if (playing) startPosition = 0f;
            startClock = Time.unscaledTime;
            playing = clip != null;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (rate == 0f) { oneShotsEnd = float.PositiveInfinity; return; }
            float end = Time.unscaledTime + clip.length / System.Math.Abs(rate);
            if (end > oneShotsEnd) oneShotsEnd = end;
        }

        /// <summary>Stops the clip and every one-shot; the next Play starts from the beginning.</summary>
        public void Stop()
        {
            playing = false;
            startPosition = 0f;
            oneShotsEnd = float.NegativeInfinity;
        }
    }
}
