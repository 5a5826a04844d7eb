// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine); the host delivers pointer events by calling the handler interfaces.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
	}
}
