// Stand-in for UnityEngine's Random: a seedable generator (InitState/state) with Unity's ranges
// (Range(int,int) excludes max, Range(float,float) and value include both ends).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State { internal int seed; internal long draws; }

        /// <summary>
        /// Draws come from System.Random rather than Unity's own generator, so a given seed does
        /// not reproduce Unity's sequence; the state setter restores a position by reseeding and
        /// replaying the recorded number of draws.
        /// </summary>
        static System.Random rng = new System.Random();
        static int seed = Environment.TickCount;
        static long draws;

        public static void InitState(int seed)
        {
            Random.seed = seed; draws = 0; rng = new System.Random(seed);
        }

        public static State state
        {
            get { return new State { seed = seed, draws = draws }; }
            set { InitState(value.seed); for (long i = 0; i < value.draws; i++) Next(); }
        }

        static double Next() { draws++; return rng.NextDouble(); }

        public static float value { get { return (float)Next01Inclusive(); } }
        static double Next01Inclusive() { return Math.Min(1.0, Next() * (1.0 + 1e-7)); }

        public static float Range(float min, float max) { return min + (max - min) * (float)Next01Inclusive(); }
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max < min) { int lo = max + 1; return lo + (int)Math.Floor(Next() * (min - max)); }
            return min + (int)Math.Floor(Next() * (max - min));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = Next() * Math.PI * 2, r = Math.Sqrt(Next01Inclusive());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                double zz = Next01Inclusive() * 2 - 1, a = Next() * Math.PI * 2, r = Math.Sqrt(1 - zz * zz);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)zz);
            }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(Next01Inclusive(), 1.0 / 3.0); } }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
