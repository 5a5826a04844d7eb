// Stand-in for UnityEngine.Time (Unity engine).
namespace UnityEngine
{
	public static class Time
	{
		internal static double __time, __real;

		public static float time { get { return (float)__time; } }
		public static float realtimeSinceStartup { get { return (float)__real; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void __Advance(float dt)
		{
			deltaTime = dt;
			__time += dt;
			// Real time advances by the simulated step rather than by the wall clock as in Unity.
			__real += dt;
			frameCount++;
		}
		internal static void __Reset()
		{
			__time = __real = 0;
			deltaTime = 0f;
			frameCount = 0;
		}
	}
}
