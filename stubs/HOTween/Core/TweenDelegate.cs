// Stand-in for Holoville.HOTween.Core.TweenDelegate (HOTween tween engine).
namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
