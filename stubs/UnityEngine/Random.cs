// Stand-in for UnityEngine.Random: seedable random numbers (seed through EngineHost.SetSeed).
namespace UnityEngine
{
	public static class Random
	{
		internal static System.Random rng = new System.Random(0);

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
