// Stand-in for UnityEngine.DisallowMultipleComponent (Unity engine).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
