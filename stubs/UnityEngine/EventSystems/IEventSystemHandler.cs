// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (Unity engine).
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
