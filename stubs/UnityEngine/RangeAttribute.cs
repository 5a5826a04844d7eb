// Stand-in for UnityEngine.RangeAttribute (Unity engine).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
