// Stand-in for UnityEngine.Handheld (Unity engine).
namespace UnityEngine
{
	public static class Handheld
	{
		public static void StartActivityIndicator() { }
	}
}
