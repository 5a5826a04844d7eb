// Stand-in for UnityEngine.RangeAttribute (Unity engine).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
