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
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return __id; }

		public static implicit operator bool(Object o) { return !(o is null) && !o.__destroyed; }
		public static bool operator ==(Object a, Object b) { bool la = a, lb = b; return la && lb ? ReferenceEquals(a, b) : !la && !lb; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.__Clone(original, parent); }
		public static void Destroy(Object obj) { Engine.__Destroy(obj, false); }
		/// <summary>
		/// Unlike Unity, which only accepts root objects, a child here marks its whole root
		/// hierarchy to be kept.
		/// </summary>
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
