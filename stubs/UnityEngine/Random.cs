// Stand-in for the engine: Random, backed by System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rand = new System.Random();

		/// <summary>
		/// A seed gives System.Random's sequence, not the engine's.
		/// </summary>
		public static void InitState(int seed) { s_Rand = new System.Random(seed); }

		public static float Range(float min, float max) => min + (float)(s_Rand.Next() / (double)(int.MaxValue - 1)) * (max - min);
		public static int Range(int min, int max) => min <= max ? s_Rand.Next(min, max) : s_Rand.Next(max + 1, min + 1);
	}
}
