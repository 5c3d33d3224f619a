// Stand-in of the Unity engine (UnityEngine.SendMessageOptions).
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
