// Stand-in of the Unity engine (UnityEngine.LightType).
namespace UnityEngine
{
	public enum LightType
	{
		Directional = 1,
		Point = 2
	}
}
