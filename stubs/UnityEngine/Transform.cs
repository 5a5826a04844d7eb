// Stand-in for UnityEngine.Transform (Unity engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform __parent;
		internal List<Transform> __children = new List<Transform>();
		internal Vector3 __lp;
		internal Quaternion __lr = Quaternion.identity;
		internal Vector3 __ls = Vector3.one;

		internal Transform() { }

		internal void __ReplaceBy(Transform n)
		{
			var g = __gameObject;
			n.__gameObject = g; n.__parent = __parent; n.__children = __children; n.__lp = __lp; n.__lr = __lr; n.__ls = __ls;
			if (!(__parent is null)) __parent.__children[__parent.__children.IndexOf(this)] = n;
			foreach (var c in __children) c.__parent = n;
			g.__components[g.__components.IndexOf(this)] = n;
			g.__transform = n;
			__destroyed = true;
		}

		public Transform parent { get { return __parent; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (var t = parent; !(t is null); t = t.__parent) if (ReferenceEquals(t, this)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (!(__parent is null)) __parent.__children.Remove(this);
			__parent = parent;
			if (!(parent is null)) parent.__children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = parent is null ? Vector3.one : parent.lossyScale;
				__ls = new Vector3(__Div(ws.x, ps.x), __Div(ws.y, ps.y), __Div(ws.z, ps.z));
			}
			Engine.__Refresh(__gameObject);
		}
		static float __Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root { get { var t = this; while (!(t.__parent is null)) t = t.__parent; return t; } }
		public int childCount { get { return __children.Count; } }
		public Transform GetChild(int index) { return __children[index]; }
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform hit = null;
				foreach (var c in t.__children) if (c.name == part && !c.__gameObject.__destroyed) { hit = c; break; }
				if (hit is null) return null;
				t = hit;
			}
			return t;
		}
		public bool IsChildOf(Transform parent) { for (var t = this; !(t is null); t = t.__parent) if (ReferenceEquals(t, parent)) return true; return false; }
		/// <summary>
		/// A root transform is left in place here, while Unity reorders it among the scene's root
		/// objects.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if (__parent is null) return;
			var l = __parent.__children;
			l.Remove(this);
			l.Insert(Mathf.Clamp(index, 0, l.Count), this);
		}
		public IEnumerator GetEnumerator() { return __children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return __lp; } set { __lp = value; } }
		public Quaternion localRotation { get { return __lr; } set { __lr = value; } }
		public Vector3 localScale { get { return __ls; } set { __ls = value; } }
		public Vector3 position
		{
			get { return __parent is null ? __lp : __parent.TransformPoint(__lp); }
			set { __lp = __parent is null ? value : __parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return __parent is null ? __lr : __parent.rotation * __lr; }
			set { __lr = __parent is null ? value : Quaternion.Inverse(__parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales are multiplied axis by axis, ignoring rotation, so the result differs from
		/// Unity's when a rotated parent has uneven scale.
		/// </summary>
		public Vector3 lossyScale { get { return __parent is null ? __ls : Vector3.Scale(__parent.lossyScale, __ls); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = __lp + __lr * Vector3.Scale(__ls, p);
			return __parent is null ? v : __parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(__parent is null)) p = __parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(__lr) * (p - __lp);
			return new Vector3(__Div(p.x, __ls.x), __Div(p.y, __ls.y), __Div(p.z, __ls.z));
		}
	}
}
