// Stand-in for Holoville.HOTween.EaseType (HOTween tween engine).
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine, EaseOutSine, EaseInOutSine,
		EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart, EaseOutQuart, EaseInOutQuart,
		EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc,
		EaseInElastic, EaseOutElastic, EaseInOutElastic,
		EaseInBack, EaseOutBack, EaseInOutBack,
		EaseInBounce, EaseOutBounce, EaseInOutBounce
	}
}
