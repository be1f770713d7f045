// Part of the headless stand-in for the Unity engine: the float maths helpers the scripts call.
namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = (float)System.Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return System.Math.Abs(f); }
        public static int Abs(int value) { return System.Math.Abs(value); }

        public static float Min(float a, float b) { return a < b ? a : b; }

        public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
        public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        // t is clamped to [0, 1], as the engine does.
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }
}
