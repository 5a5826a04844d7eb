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
	}
}
