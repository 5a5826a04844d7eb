// Stand-in for UnityEngine.CanvasGroup (Unity engine).
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}
}
