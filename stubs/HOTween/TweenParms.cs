// Stand-in for Holoville.HOTween.TweenParms (HOTween tween engine).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<(string name, object endValue)> __props = new List<(string, object)>();
		internal EaseType __easeType = EaseType.EaseOutQuad;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			__props.Add((p_propName, p_endVal));
			return this;
		}

		/// <summary>
		/// isRelative is ignored here, unlike HOTween, which adds the end value to the start.
		/// </summary>
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			return Prop(p_propName, p_endVal);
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

		/// <summary>
		/// p_loopType is dropped, unlike in HOTween.
		/// </summary>
		public TweenParms Loops(int p_loops, LoopType p_loopType = LoopType.Restart)
		{
			__loops = p_loops;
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
