// Stand-in of the Unity engine (UnityEngine.Rigidbody): the body of an object in physics; it keeps its
// settings and nothing moves it.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Rigidbody()
		{
			mass = 1f;
			angularDrag = 0.05f;
			useGravity = true;
		}

		public float mass { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		// There is no physics step to apply the force in.
		public void AddForce(float x, float y, float z)
		{
		}
	}
}
