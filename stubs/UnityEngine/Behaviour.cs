// Stand-in for UnityEngine.Behaviour (Unity engine).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool __enabled = true;

		public bool enabled
		{
			get { return __enabled; }
			set
			{
				if (__enabled == value) return;
				__enabled = value;
				if (this is MonoBehaviour b) Engine.__Refresh(b);
			}
		}
	}
}
