// Stand-in for UnityEngine.Time (Unity engine).
namespace UnityEngine
{
	public static class Time
	{
		internal static double __time, __unscaled, __real;

		public static float time { get { return (float)__time; } }
		public static float realtimeSinceStartup { get { return (float)__real; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void __Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			__time += deltaTime;
			__unscaled += dt;
			__real += dt;
			frameCount++;
		}
		internal static void __Reset()
		{
			__time = __unscaled = __real = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
