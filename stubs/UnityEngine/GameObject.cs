// Stand-in of the Unity engine (UnityEngine.GameObject).
namespace UnityEngine
{
	public class GameObject : Object
	{
	}
}
