// Stand-in for UnityEngine.Renderer (Unity engine).
namespace UnityEngine
{
	/// <summary>
	/// Plain property; Unity's material getter instantiates a per-renderer copy.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}
}
