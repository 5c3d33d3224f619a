// Stand-in of the Unity engine (UnityEngine.PhysicMaterial): the friction and bounce of a collider.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}
}
