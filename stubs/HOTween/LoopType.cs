// Stand-in for Holoville.HOTween.LoopType (HOTween tween engine).
namespace Holoville.HOTween
{
	public enum LoopType
	{
		Restart
	}
}
