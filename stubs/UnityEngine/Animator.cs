// Stand-in for UnityEngine.Animator (Unity engine): plays nothing, as the art is a blank placeholder.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;

		public void Play(string stateName) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void StopPlayback() { }
	}
}
