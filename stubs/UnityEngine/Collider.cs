// Stand-in of the Unity engine (UnityEngine.Collider): the shape of an object for physics; nothing collides.
namespace UnityEngine
{
	public class Collider : Component
	{
		public Collider()
		{
			enabled = true;
		}

		public bool enabled { get; set; }
		public PhysicMaterial material { get; set; }
	}
}
