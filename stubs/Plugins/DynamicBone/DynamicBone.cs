// Stand-in for the DynamicBone swing component: it keeps its settings and moves no bones.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds settings only; the DynamicBone asset swings the bones under m_Root every frame, but this
/// stub moves none.
/// </summary>
public class DynamicBone : MonoBehaviour
{
	public Transform m_Root;
	public float m_UpdateRate;
	public float m_Damping;
	public AnimationCurve m_DampingDistrib;
	public float m_Elasticity;
	public AnimationCurve m_ElasticityDistrib;
	public float m_Stiffness;
	public AnimationCurve m_StiffnessDistrib;
	public float m_Inert;
	public AnimationCurve m_InertDistrib;
	public float m_Radius;
	public AnimationCurve m_RadiusDistrib;
	public float m_EndLength;
	public Vector3 m_EndOffset;
	public Vector3 m_Gravity;
	public Vector3 m_Force;
	public List<DynamicBoneCollider> m_Colliders = new List<DynamicBoneCollider>();
	public List<Transform> m_Exclusions = new List<Transform>();
}
