// Stand-in for the Unity engine (no renderer): Random, the engine's random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // 0 to 1, both included.
        public static float value
        {
            get { return generator.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
        }

        // min included, max excluded; min when max <= min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        // min and max both included.
        public static float Range(float min, float max)
        {
            float t = value;
            return t >= 1 ? max : min + (max - min) * t;
        }
    }
}
