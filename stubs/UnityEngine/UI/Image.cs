// Stand-in for UnityEngine.UI.Image (Unity engine).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }


		public Sprite sprite { get; set; }
		public Type type { get; set; }

	}
}
