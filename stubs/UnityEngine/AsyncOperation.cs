// Stand-in for UnityEngine.AsyncOperation (Unity engine).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string __scene;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
