// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine); the host delivers pointer events by calling the handler interfaces.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public int pixelDragThreshold { get; set; } = 10;
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
	}
}
