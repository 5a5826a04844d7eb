// Stand-in for UnityEngine.UI.MaskableGraphic (Unity engine).
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
