// Stand-in of the Unity engine (UnityEngine.AddComponentMenu): an editor hint, no effect here.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
