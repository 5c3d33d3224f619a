/*
 * Captures a Rigidbody's velocity, angular velocity and kinematic flag at construction, replacing
 * any NaN or infinite vector component with zero so stored values stay finite.
 */
using UnityEngine;

public class RigidbodyVelocity
{
	public Vector3 velocity;
	public Vector3 angularVeloccity;
	public bool kinematic;

	public RigidbodyVelocity(Rigidbody rigidbody)
	{
		this.velocity = this.Validate(rigidbody.velocity);
		this.angularVeloccity = this.Validate(rigidbody.angularVelocity);
		this.kinematic = rigidbody.isKinematic;
	}

	private Vector3 Validate(Vector3 v)
	{
		if (float.IsNaN(v.x) || float.IsInfinity(v.x)) {
			v.x = 0f;
		}
		if (float.IsNaN(v.y) || float.IsInfinity(v.y)) {
			v.y = 0f;
		}
		if (float.IsNaN(v.z) || float.IsInfinity(v.z)) {
			v.z = 0f;
		}
		return v;
	}
}
