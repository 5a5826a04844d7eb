// Stand-in for UnityEngine.Events.UnityEvent (Unity engine).
namespace UnityEngine.Events
{
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { __Add(call); }
		public void RemoveListener(UnityAction call) { __Remove(call); }
		public void Invoke() { foreach (UnityAction d in __Snapshot()) d(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { __Add(call); }
		public void RemoveListener(UnityAction<T0> call) { __Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in __Snapshot()) d(arg0); }
	}

	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { __Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { __Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> d in __Snapshot()) d(arg0, arg1); }
	}
}
