// Stand-in for UnityEngine.UI.Selectable (Unity engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			foreach (var g in GetComponentsInParent<CanvasGroup>())
			{
				if (g.enabled && !g.interactable) return false;
				if (g.enabled && g.ignoreParentGroups) break;
			}
			return true;
		}
	}
}
