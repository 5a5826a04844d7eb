// Stand-in for UnityEngine.UI.Graphic (Unity engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color __color = Color.white;
		bool __raycastTarget = true;

		public virtual Color color { get { return __color; } set { __color = value; } }
		public virtual bool raycastTarget { get { return __raycastTarget; } set { __raycastTarget = value; } }
		/// <summary>
		/// The material stays null until set here, while Unity returns a default material instead.
		/// </summary>
		public virtual Material material { get; set; }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
	}
}
