// Stand-in for Unity's engine (UnityEngine.Random): System.Random seeded by Engine.Setup.
namespace UnityEngine
{
    public static class Random
    {
        // In [0, 1], both ends included.
        public static float value { get { return Engine.random.Next(16777217) / 16777216f; } }
        public static int Range(int min, int max) { return max <= min ? min : Engine.random.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
