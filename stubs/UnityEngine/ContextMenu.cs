// Stand-in of the Unity engine (UnityEngine.ContextMenu): an editor hint, no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name)
		{
		}
	}
}
