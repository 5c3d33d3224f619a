// Stand-in of the Unity engine (UnityEngine.LogType).
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
