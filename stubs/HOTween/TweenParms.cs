// Stand-in for Holoville.HOTween.TweenParms (HOTween tween engine).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<(string name, object endValue, bool isRelative)> __props = new List<(string, object, bool)>();
		internal EaseType __easeType = EaseType.EaseOutQuad;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			return Prop(p_propName, p_endVal, false);
		}

		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			__props.Add((p_propName, p_endVal, p_isRelative));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			__easeType = p_easeType;
			return this;
		}

		public TweenParms Delay(float p_delay)
		{
			__delay = p_delay;
			return this;
		}

		public TweenParms Loops(int p_loops)
		{
			return Loops(p_loops, __loopType);
		}

		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			__loops = p_loops;
			__loopType = p_loopType;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			__onUpdate = p_function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			__onComplete = p_function;
			return this;
		}
	}
}
