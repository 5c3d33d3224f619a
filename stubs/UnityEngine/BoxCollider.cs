// Stand-in of the Unity engine (UnityEngine.BoxCollider): a box-shaped collider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public BoxCollider()
		{
			size = Vector3.one;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}
}
