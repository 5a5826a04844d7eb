// Stand-in for UnityEngine.Input (Unity engine); the host sets the keys held through SetKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> __held = new HashSet<KeyCode>();

		public static void SetKey(KeyCode key, bool down) { if (down) __held.Add(key); else __held.Remove(key); }
		public static bool GetKey(KeyCode key) { return __held.Contains(key); }
		internal static void __Reset() { __held.Clear(); }
	}
}
