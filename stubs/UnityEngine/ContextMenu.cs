// Stand-in for UnityEngine.ContextMenu (Unity engine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// The item name is dropped here, while Unity shows it in the Inspector's context menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
