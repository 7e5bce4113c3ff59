// Engine stand-in: UnityEngine.Random, the engine's random numbers.
using System;

namespace UnityEngine
{
    public sealed partial class Random
    {
        static System.Random s_Random = new System.Random();

        /// <summary>
        /// NextDouble stays below one, so value and the float Range reach 1 or max only through
        /// rounding, while Unity's include both ends.
        /// </summary>
        public static float value { get { return (float)s_Random.NextDouble(); } }

        // Float range includes max; int range excludes max, as in Unity.
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

        public static Vector3 onUnitSphere { get { return insideUnitSphereDirection(); } }
        public static Vector3 insideUnitSphere { get { return insideUnitSphereDirection() * (float)Math.Pow(value, 1.0 / 3.0); } }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

        static Vector3 insideUnitSphereDirection()
        {
            double z = value * 2 - 1, a = value * 2 * Math.PI, r = Math.Sqrt(1 - z * z);
            return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
        }
    }
}
