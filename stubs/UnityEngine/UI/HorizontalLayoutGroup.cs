// Stand-in for UnityEngine.UI.HorizontalLayoutGroup (Unity engine).
namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
