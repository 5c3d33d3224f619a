// Stand-in of the Unity engine (UnityEngine.GUISkin): the look of the immediate-mode GUI.
namespace UnityEngine
{
	public class GUISkin : ScriptableObject
	{
	}
}
