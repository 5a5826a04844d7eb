// Stand-in for UnityEngine.UI.Selectable (Unity engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}
}
