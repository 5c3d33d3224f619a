// Stand-in of the Unity engine (UnityEngine.CapsuleCollider): a capsule-shaped collider.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public CapsuleCollider()
		{
			radius = 0.5f;
			height = 2f;
			direction = 1;
		}

		public Vector3 center { get; set; }
		public float radius { get; set; }
		public float height { get; set; }

		// The axis of the height: 0 for x, 1 for y, 2 for z.
		public int direction { get; set; }
	}
}
