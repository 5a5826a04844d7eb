// Stand-in for UnityEngine.WaitForSeconds (Unity engine).
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float __seconds;

		public WaitForSeconds(float seconds) { __seconds = seconds; }
	}
}
