// Stand-in for UnityEngine.GameObject (Unity engine): as in Unity, none is made off the main thread (the one that called Engine.Reset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> __components = new List<Component>();
		internal Transform __transform;
		internal bool __activeSelf = true, __keep;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			if (Environment.CurrentManagedThreadId != Engine.__mainThread)
				throw new InvalidOperationException("GameObject can only be created on the main thread.");
			this.name = name;
			__transform = new Transform();
			__transform.__gameObject = this;
			__components.Add(__transform);
			Engine.__objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return __transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return __activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!__activeSelf || __destroyed) return false;
				var p = __transform.__parent;
				return p is null || p.__gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (__activeSelf == value) return;
			__activeSelf = value;
			Engine.__Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(__transform is RectTransform)) __transform.__ReplaceBy(new RectTransform());
				return __transform;
			}
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.__gameObject = this;
			__components.Add(c);
			if (c is MonoBehaviour b) { Engine.__behaviours.Add(b); Engine.__Refresh(b); }
			return c;
		}

		public T GetComponent<T>() { foreach (var c in __components) if (c is T t && !c.__destroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in __components) if (type.IsInstanceOfType(c) && !c.__destroyed) return c; return null; }
		public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in __components) if (c is T t && !c.__destroyed) r.Add(t); return r.ToArray(); }
		public Component[] GetComponents(Type type) { var r = new List<Component>(); foreach (var c in __components) if (type.IsInstanceOfType(c) && !c.__destroyed) r.Add(c); return r.ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var r = new List<T>(); __Collect(r, includeInactive); return r.ToArray(); }
		void __Collect<T>(List<T> r, bool includeInactive)
		{
			if (__destroyed || !includeInactive && !activeInHierarchy) return;
			r.AddRange(GetComponents<T>());
			foreach (var t in __transform.__children.ToArray()) t.__gameObject.__Collect(r, includeInactive);
		}
		public T GetComponentInParent<T>() { var a = GetComponentsInParent<T>(false); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var r = new List<T>();
			for (var t = __transform; !(t is null); t = t.__parent)
				if (includeInactive || t.__gameObject.activeInHierarchy) r.AddRange(t.__gameObject.GetComponents<T>());
			return r.ToArray();
		}

		/// <summary>
		/// A name holding '/' is matched whole against each object's name here, whereas Unity reads
		/// it as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var g in Engine.__objects.ToArray()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
