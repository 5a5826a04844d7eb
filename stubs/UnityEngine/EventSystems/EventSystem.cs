// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine); the host delivers pointer events by calling the handler interfaces.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get; private set; }

		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
	}
}
