// Stand-in for Holoville.HOTween.ABSTweenComponent (HOTween tween engine).
using System;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal float __delay;
		internal int __loops = 1;
		internal TweenDelegate.TweenCallback __onUpdate;
		internal TweenDelegate.TweenCallback __onComplete;
		internal Sequence __owner;
		internal bool __started;
		internal float __elapsed;
		bool __complete;
		int __loopIndex;

		public bool destroyed { get; private set; }
		internal bool __paused;
		public abstract float duration { get; }

		internal float TotalTime
		{
			get { return __loops < 0 ? float.PositiveInfinity : __delay + Math.Max(0f, duration) * Math.Max(1, __loops); }
		}

		public void Play()
		{
			__paused = false;
			if (__owner == null && !destroyed)
				HOTween.Add(this);
		}

		public virtual void Kill()
		{
			destroyed = true;
		}

		public void Complete()
		{
			if (!destroyed && __loops >= 0)
				GoTo(TotalTime);
		}

		protected abstract void Startup();

		protected abstract void ApplyAt(float time);

		protected virtual bool IsTargetGone()
		{
			return false;
		}

		internal void GoTo(float t)
		{
			if (destroyed)
				return;
			if (IsTargetGone())
			{
				Kill();
				return;
			}
			float total = TotalTime;
			bool end = t >= total - 1e-5f;
			if (end)
				t = total;
			if (t == __elapsed && end == __complete && (__started || t < __delay))
				return;
			__elapsed = t;
			if (!__started)
			{
				if (t < __delay)
					return;
				__started = true;
				Startup();
			}
			float d = duration, p = Math.Max(0f, t - __delay);
			int k = end ? Math.Max(1, __loops) - 1 : d > 0f ? (int)(p / d) : 0;
			if (k != __loopIndex)
				ApplyAt(d);
			__loopIndex = k;
			ApplyAt(end ? d : p - k * d);
			if (__onUpdate != null)
				__onUpdate();
			if (end == __complete)
				return;
			__complete = end;
			if (end)
			{
				if (__onComplete != null)
					__onComplete();
				if (__owner == null)
					Kill();
			}
		}
	}
}
