// Part of the headless stand-in for the Unity engine: the colour grading effect's settings, a struct read and assigned whole.
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public class ColorGradingModel
    {
        [Serializable]
        public struct BasicSettings
        {
            public float saturation;
        }

        [Serializable]
        public struct Settings
        {
            public BasicSettings basic;
        }

        Settings current = new Settings { basic = new BasicSettings { saturation = 1f } };

        public Settings settings { get { return current; } set { current = value; } }
    }
}
