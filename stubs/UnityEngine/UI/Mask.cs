// Stand-in for UnityEngine.UI.Mask (Unity engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}
}
