// Stand-in for UnityEngine.Coroutine (Unity engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour __owner;
		internal string __name;
		internal List<IEnumerator> __stack = new List<IEnumerator>();
		internal bool __done;
		internal int __frame;
		internal double __until;
		internal object __wait;

		internal Coroutine() { }
	}
}
