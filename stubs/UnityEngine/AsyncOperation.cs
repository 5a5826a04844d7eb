// Stand-in for UnityEngine.AsyncOperation (Unity engine).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string __scene;

		public bool isDone { get; internal set; }
	}
}
