// Stand-in for UnityEngine.UI.RectMask2D (Unity engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class RectMask2D : UIBehaviour
	{
	}
}
