// Stand-in for UnityEngine.KeyCode (Unity engine).
namespace UnityEngine
{
	public enum KeyCode { LeftShift = 304, LeftControl = 306 }
}
