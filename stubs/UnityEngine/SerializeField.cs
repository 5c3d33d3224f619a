// Stand-in of the Unity engine (UnityEngine.SerializeField): a private field that the engine keeps and copies.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class SerializeField : Attribute
	{
	}
}
