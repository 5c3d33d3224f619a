// Stand-in of the Unity engine (UnityEngine.HideInInspector): an editor hint, no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
