// Stand-in of the Unity engine (UnityEngine.RaycastHit): what a ray hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; }
	}
}
