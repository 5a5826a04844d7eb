// Stand-in for UnityEngine.Events.UnityEvent (Unity engine).
namespace UnityEngine.Events
{
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { __Add(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> d in __Snapshot()) d(arg0, arg1); }
	}
}
