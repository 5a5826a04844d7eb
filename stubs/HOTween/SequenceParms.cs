// Stand-in for Holoville.HOTween.SequenceParms (HOTween tween engine).
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms Loops(int p_loops)
		{
			__loops = p_loops;
			return this;
		}

		public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			__onComplete = p_function;
			return this;
		}
	}
}
