// Stand-in of the Unity engine (UnityEngine.Component).
namespace UnityEngine
{
	public class Component : Object
	{
	}
}
