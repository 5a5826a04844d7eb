// Stand-in for Holoville.HOTween.Tweener (HOTween tween engine).
using System;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		readonly object __target;
		readonly float __duration;
		readonly EaseType __easeType;
		readonly TweenParms __parms;
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		MemberInfo[] __members;
		object[] __from;
		object[] __to;

		internal Tweener(object p_target, float p_duration, TweenParms p_parms)
		{
			__target = p_target;
			__duration = p_duration;
			__easeType = p_parms.__easeType;
			__parms = p_parms;
			p_parms.InitComponent(this);
		}

		public object target { get { return __target; } }

		public override float duration { get { return __duration; } }

		protected override bool IsTargetGone()
		{
			var obj = __target as UnityEngine.Object;
			return !ReferenceEquals(obj, null) && obj == null;
		}

		protected override void Startup()
		{
			int n = __parms.__props.Count;
			__members = new MemberInfo[n];
			__from = new object[n];
			__to = new object[n];
			for (int i = 0; i < n; i++)
			{
				var prop = __parms.__props[i];
				MemberInfo m = null;
				for (var t = __target.GetType(); m == null && t != null; t = t.BaseType)
					m = (MemberInfo)t.GetProperty(prop.name, Flags) ?? t.GetField(prop.name, Flags);
				if (m == null)
					throw new ArgumentException("HOTween: " + __target.GetType().Name + " has no member " + prop.name);
				__members[i] = m;
				object from = m is PropertyInfo pi ? pi.GetValue(__target) : ((FieldInfo)m).GetValue(__target);
				object to = prop.endValue is PlugQuaternion plug ? plug.endVal : prop.endValue;
				if (from is Quaternion q)
				{
					from = q.eulerAngles;
					to = to is Quaternion tq ? tq.eulerAngles : (Vector3)to;
					if (!(prop.endValue is PlugQuaternion bp && bp.beyond360))
					{
						Vector3 a = (Vector3)from, b = (Vector3)to;
						to = new Vector3(a.x + Mathf.DeltaAngle(a.x, b.x), a.y + Mathf.DeltaAngle(a.y, b.y), a.z + Mathf.DeltaAngle(a.z, b.z));
					}
				}
				else
					to = Convert(to, from);
				__from[i] = from;
				__to[i] = to;
			}
		}

		/// <summary>
		/// Values other than float, int, Vector2, Vector3, Color and quaternions hold their start
		/// value until the end and then jump; HOTween tweens further types through its plugins.
		/// </summary>
		protected override void ApplyAt(float time)
		{
			float f = __duration > 0f ? time / __duration : 1f;
			for (int i = 0; i < __members.Length; i++)
			{
				var plug = __parms.__props[i].endValue as PlugQuaternion;
				float e = Ease(plug != null ? plug.easeType : __easeType, f);
				object a = __from[i], b = __to[i], v;
				if (a is float fa)
					v = fa + ((float)b - fa) * e;
				else if (a is Vector2 v2)
					v = v2 + ((Vector2)b - v2) * e;
				else if (a is Vector3 v3)
				{
					v3 += ((Vector3)b - v3) * e;
					v = (__members[i] is PropertyInfo qp ? qp.PropertyType : ((FieldInfo)__members[i]).FieldType) == typeof(Quaternion) ? (object)Quaternion.Euler(v3) : v3;
				}
				else if (a is Color c)
					v = c + ((Color)b - c) * e;
				else if (a is int n)
					v = (int)Math.Round(n + ((int)b - n) * e);
				else
					v = e < 1f ? a : b;
				if (__members[i] is PropertyInfo pi)
					pi.SetValue(__target, v);
				else
					((FieldInfo)__members[i]).SetValue(__target, v);
			}
		}

		static object Convert(object v, object like)
		{
			if (like is Vector2 && v is Vector3 v3)
				return (Vector2)v3;
			if (like is Vector3 && v is Vector2 v2)
				return (Vector3)v2;
			if (like is float || like is int)
				return System.Convert.ChangeType(v, like.GetType());
			return v;
		}

		static float Ease(EaseType type, float t)
		{
			switch (type)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseOutQuad: return t * (2f - t);
				case EaseType.EaseInBack: return 2.70158f * t * t * t - 1.70158f * t * t;
				// Every other EaseType falls back to an ease-out-back curve, unlike HOTween, which
				// gives each type its own curve.
				default: return 1f - Ease(EaseType.EaseInBack, 1f - t);
			}
		}
	}
}
