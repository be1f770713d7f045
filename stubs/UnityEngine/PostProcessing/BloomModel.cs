// Part of the headless stand-in for the Unity engine: the bloom effect's settings, a struct read and assigned whole.
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public class BloomModel
    {
        [Serializable]
        public struct BloomSettings
        {
            public float intensity;
            public float threshold;
            public float radius;
        }

        [Serializable]
        public struct Settings
        {
            public BloomSettings bloom;
        }

        Settings current = new Settings { bloom = new BloomSettings { intensity = 0.5f, threshold = 1.1f, radius = 4f } };

        public Settings settings { get { return current; } set { current = value; } }
    }
}
