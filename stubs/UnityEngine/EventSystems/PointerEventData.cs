// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine).
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
	}
}
