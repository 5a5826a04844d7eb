// Stand-in for UnityEngine.RenderMode (Unity engine).
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace
	}
}
