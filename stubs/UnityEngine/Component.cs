// Stand-in for UnityEngine.Component (Unity engine).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject __gameObject;

		/// <summary>
		/// In Unity, reading gameObject or transform on a destroyed component throws
		/// MissingReferenceException; here the old game object stays reachable, and every call
		/// below keeps forwarding to it.
		/// </summary>
		public GameObject gameObject { get { return __gameObject; } }
		public Transform transform { get { return __gameObject.__transform; } }
		public override string name { get { return __gameObject.name; } set { __gameObject.name = value; } }

		public T GetComponent<T>() { return __gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return __gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return __gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return __gameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return __gameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return __gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return __gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return __gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return __gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return __gameObject.GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return __gameObject.GetComponentsInParent<T>(includeInactive); }
	}
}
