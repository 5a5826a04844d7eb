// Stand-in for Holoville.HOTween.EaseType (HOTween tween engine).
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear, EaseOutQuad, EaseInBack, EaseOutBack
	}
}
