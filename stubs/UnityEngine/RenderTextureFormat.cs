// Stand-in of the Unity engine (UnityEngine.RenderTextureFormat).
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}
}
