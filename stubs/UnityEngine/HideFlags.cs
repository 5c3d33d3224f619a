// Stand-in of the Unity engine (UnityEngine.HideFlags).
namespace UnityEngine
{
	public enum HideFlags
	{
	}
}
