// Stand-in for UnityEngine.Handheld (Unity engine).
namespace UnityEngine
{
	public static class Handheld
	{
		static bool __indicator;

		public static void StartActivityIndicator() { __indicator = true; }
		public static void StopActivityIndicator() { __indicator = false; }
	}
}
