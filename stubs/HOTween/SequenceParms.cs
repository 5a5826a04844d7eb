// Stand-in for Holoville.HOTween.SequenceParms (HOTween tween engine).
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms Loops(int p_loops)
		{
			return Loops(p_loops, __loopType);
		}

		public SequenceParms Loops(int p_loops, LoopType p_loopType)
		{
			__loops = p_loops;
			__loopType = p_loopType;
			return this;
		}

		public SequenceParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			__onUpdate = p_function;
			return this;
		}

		public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			__onComplete = p_function;
			return this;
		}
	}
}
