// Stand-in for UnityEngine.Object (Unity engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int __nextId;
		internal int __id = ++__nextId;
		internal bool __destroyed;
		string __name = "";

		public virtual string name { get { return __name; } set { __name = value; } }
		internal void __NewId() { __id = ++__nextId; }
		internal Object __Shallow() { var o = (Object)MemberwiseClone(); o.__NewId(); return o; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return __id; }

		public static implicit operator bool(Object o) { return !(o is null) && !o.__destroyed; }
		public static bool operator ==(Object a, Object b) { bool la = a, lb = b; return la && lb ? ReferenceEquals(a, b) : !la && !lb; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Engine.__Clone(original, null, true); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.__Clone(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Engine.__Clone(original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.__Clone(original, null, true); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.__Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.__Clone(original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var c = (T)Engine.__Clone(original, null, true);
			var t = c is GameObject g ? g.transform : (c as Component)?.transform;
			if (!(t is null)) { t.position = position; t.rotation = rotation; }
			return c;
		}
		public static void Destroy(Object obj) { Engine.__Destroy(obj, false); }
		public static void Destroy(Object obj, float t) { if (t <= 0f) Engine.__Destroy(obj, false); else Engine.__After(t, null, null, () => Engine.__Destroy(obj, false)); }
		public static void DestroyImmediate(Object obj) { Engine.__Destroy(obj, true); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.__Destroy(obj, true); }
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target is GameObject go ? go : (target as Component)?.gameObject;
			if (!(g is null)) g.transform.root.gameObject.__keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var g in Engine.__objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (g is T t) r.Add(t);
				foreach (var c in g.__components) if (c is T tc && c && (!(c is Behaviour b) || b.enabled)) r.Add(tc);
			}
			return r.ToArray();
		}
	}
}
