// Stand-in for Holoville.HOTween.HOTween (HOTween tween engine).
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<ABSTweenComponent> __running = new List<ABSTweenComponent>();
		static GameObject __host;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			var tweener = new Tweener(p_target, p_duration, p_parms);
			Add(tweener);
			return tweener;
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		public static int Complete(IHOTweenComponent p_tween)
		{
			if (p_tween == null || p_tween.destroyed)
				return 0;
			p_tween.Complete();
			return 1;
		}

		public static int Kill(IHOTweenComponent p_tween)
		{
			if (p_tween == null || p_tween.destroyed)
				return 0;
			p_tween.Kill();
			return 1;
		}

		internal static void Add(ABSTweenComponent c)
		{
			if (!__running.Contains(c))
				__running.Add(c);
			if (__host == null)
			{
				__host = new GameObject("HOTween");
				__host.AddComponent<HOTweenComponent>();
				UnityEngine.Object.DontDestroyOnLoad(__host);
			}
		}

		internal static void Remove(ABSTweenComponent c)
		{
			__running.Remove(c);
		}

		internal static void Step(float dt)
		{
			foreach (var c in __running.ToArray())
			{
				if (c.destroyed || c.__paused)
					continue;
				try
				{
					c.GoTo(c.__elapsed + dt);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			__running.RemoveAll(c => c.destroyed);
		}
	}
}
