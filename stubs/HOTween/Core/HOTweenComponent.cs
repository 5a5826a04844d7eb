// Stand-in for HOTween's hidden updater object (HOTween tween engine).
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class HOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			HOTween.Step(Time.deltaTime);
		}
	}
}
