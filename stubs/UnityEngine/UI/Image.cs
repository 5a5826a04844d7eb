// Stand-in for UnityEngine.UI.Image (Unity engine).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		float __fill = 1f;

		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public bool preserveAspect { get; set; }
		public float fillAmount { get { return __fill; } set { __fill = Mathf.Clamp01(value); } }

		public void SetNativeSize() { if (!(sprite is null)) rectTransform.sizeDelta = sprite.rect.size; }
	}
}
