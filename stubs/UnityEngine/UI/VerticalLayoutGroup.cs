// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity engine).
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public VerticalLayoutGroup() { __vertical = true; }
	}
}
