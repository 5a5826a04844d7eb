// Stand-in for UnityEngine.Screen (Unity engine): a 1080x1920 phone screen.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Settable here; Unity's width and height are read-only.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 440f;
		public static bool fullScreen { get; set; } = true;
	}
}
