// Stand-in of the Unity engine (UnityEngine.AnimationCullingType).
namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0
	}
}
