// Stand-in for UnityEngine.MonoBehaviour (Unity engine).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool __awoken, __live, __started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.__StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.__Method(GetType(), methodName, -1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.__StartCoroutine(this, r, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.__StopCoroutines(c => ReferenceEquals(c.__owner, this) && c.__name == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.__StopCoroutines(c => ReferenceEquals(c.__owner, this) && c.__stack.Count > 0 && ReferenceEquals(c.__stack[0], routine)); }
		public void StopCoroutine(Coroutine routine) { Engine.__StopCoroutines(c => ReferenceEquals(c, routine)); }
		public void StopAllCoroutines() { Engine.__StopCoroutines(c => ReferenceEquals(c.__owner, this)); }

		public void Invoke(string methodName, float time)
		{
			Engine.__After(time, this, methodName, () => Engine.__Call(this, methodName));
		}
		public void CancelInvoke() { Engine.__timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name != null); }
		public void CancelInvoke(string methodName) { Engine.__timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName); }

	}
}
