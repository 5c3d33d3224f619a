// Stand-in of the Unity engine (UnityEngine.CollisionDetectionMode).
namespace UnityEngine
{
	public enum CollisionDetectionMode
	{
	}
}
