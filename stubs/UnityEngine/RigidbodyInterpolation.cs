// Stand-in of the Unity engine (UnityEngine.RigidbodyInterpolation).
namespace UnityEngine
{
	public enum RigidbodyInterpolation
	{
	}
}
