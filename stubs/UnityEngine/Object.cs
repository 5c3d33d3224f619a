// Stand-in of the Unity engine (UnityEngine.Object): the base of every engine object.
namespace UnityEngine
{
	public class Object
	{
	}
}
