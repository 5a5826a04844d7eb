// Stand-in for UnityEngine.UI.ScrollRect (Unity engine): holds the movement type the game sets.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		public MovementType movementType { get; set; } = MovementType.Elastic;
	}
}
