// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		internal List<Delegate> __calls = new List<Delegate>();

		public void RemoveAllListeners() { __calls.Clear(); }
		internal void __Add(Delegate d) { if (d != null) __calls.Add(d); }
		internal Delegate[] __Snapshot() { return __calls.ToArray(); }

		internal UnityEventBase __Copy(Dictionary<object, object> map)
		{
			var c = (UnityEventBase)MemberwiseClone();
			c.__calls = new List<Delegate>();
			foreach (var d in __calls)
				c.__calls.Add(d.Target != null && map.TryGetValue(d.Target, out var t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
			return c;
		}
	}
}
