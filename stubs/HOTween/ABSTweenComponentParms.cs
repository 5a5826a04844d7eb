// Stand-in for Holoville.HOTween.ABSTweenComponentParms (HOTween tween engine).
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponentParms
	{
		internal float __delay;
		internal int __loops = 1;
		internal TweenDelegate.TweenCallback __onUpdate;
		internal TweenDelegate.TweenCallback __onComplete;

		internal void InitComponent(ABSTweenComponent c)
		{
			c.__delay = __delay;
			c.__loops = __loops;
			c.__onUpdate = __onUpdate;
			c.__onComplete = __onComplete;
		}
	}
}
