// Stand-in for UnityEngine.Input (Unity engine); the host sets the device state through SetKey, SetMouseButton, mousePosition and touchCount.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> __held = new HashSet<KeyCode>();
		static Dictionary<KeyCode, int> __downAt = new Dictionary<KeyCode, int>(), __upAt = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get; set; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down == __held.Contains(key)) return;
			if (down) { __held.Add(key); __downAt[key] = Time.frameCount + 1; }
			else { __held.Remove(key); __upAt[key] = Time.frameCount + 1; }
		}
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

		public static bool GetKey(KeyCode key) { return __held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return __downAt.TryGetValue(key, out var f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return __upAt.TryGetValue(key, out var f) && f == Time.frameCount; }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		internal static void __Reset()
		{
			__held.Clear(); __downAt.Clear(); __upAt.Clear();
			mousePosition = Vector3.zero;
			touchCount = 0;
		}
	}
}
