// Stand-in of the Unity engine (UnityEngine.WrapMode).
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}
}
