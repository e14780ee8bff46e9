namespace Telretor
{
    public static class Math
    {
        public static float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }
    }
}
