// Stand-in of the Unity engine (UnityEngine.DisallowMultipleComponent): an editor hint, no effect here.
using System;

namespace UnityEngine
{
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
