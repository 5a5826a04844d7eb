// Stand-in for UnityEngine.Animator (Unity engine): records the state it was told to play.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public string playingState { get; private set; }
		public int playingLayer { get; private set; }
		public float playingTime { get; private set; }
		public bool isPlaying { get; private set; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			playingState = stateName;
			playingLayer = layer;
			playingTime = normalizedTime;
			isPlaying = true;
		}
		public void StopPlayback() { isPlaying = false; }
	}
}
