// Stand-in for UnityEngine.UI.Button (Unity engine).
namespace UnityEngine.UI
{
	public class Button : Selectable
	{
	}
}
