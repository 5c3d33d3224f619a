// Stand-in of the Unity engine (UnityEngine.Ray): a half-line from an origin along a direction.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 mOrigin;
		Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}
	}
}
