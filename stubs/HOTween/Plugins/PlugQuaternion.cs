// Stand-in for Holoville.HOTween.Plugins.PlugQuaternion (HOTween tween engine).
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	public class PlugQuaternion
	{
		internal readonly Vector3 endVal;
		internal readonly EaseType easeType;
		internal bool beyond360;

		/// <summary>
		/// p_isRelative is ignored; HOTween would tween relative to the start value.
		/// </summary>
		public PlugQuaternion(Vector3 p_endVal, EaseType p_easeType, bool p_isRelative)
		{
			endVal = p_endVal;
			easeType = p_easeType;
		}

		public PlugQuaternion Beyond360()
		{
			beyond360 = true;
			return this;
		}
	}
}
