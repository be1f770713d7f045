// Part of the headless stand-in for the Unity engine: the chromatic aberration effect's settings, a struct read and assigned whole.
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public class ChromaticAberrationModel
    {
        [Serializable]
        public struct Settings
        {
            public float intensity;
        }

        Settings current = new Settings { intensity = 0.1f };

        public Settings settings { get { return current; } set { current = value; } }
    }
}
