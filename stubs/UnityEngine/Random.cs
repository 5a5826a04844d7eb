// Stand-in for UnityEngine.Random (Unity engine).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random __rng = new System.Random();

		public static void InitState(int seed) { __rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : __rng.Next(min, max); }
		/// <summary>
		/// This never returns max itself, though Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)__rng.NextDouble(); }
	}
}
