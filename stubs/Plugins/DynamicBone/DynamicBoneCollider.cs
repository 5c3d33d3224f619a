// Stand-in for the DynamicBone collider component: it keeps its settings and collides with nothing.
using UnityEngine;

public class DynamicBoneCollider : MonoBehaviour
{
	/// <summary>
	/// The collider's direction; its values come from cPhysicsData.DynamicBone.ColliderRoot.
	/// </summary>
	public enum Direction
	{
	}

	/// <summary>
	/// The collider's bound; its values come from cPhysicsData.DynamicBone.ColliderRoot.
	/// </summary>
	public enum Bound
	{
	}

	public Vector3 m_Center;
	public float m_Radius;
	public float m_Height;
	public Direction m_Direction;
	public Bound m_Bound;
}
