// Stand-in of the Unity engine (UnityEngine.GUILayout): the laid-out immediate-mode GUI. Nothing is
// drawn or typed, so a text field keeps its text.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static string TextField(string text)
		{
			return text;
		}
	}
}
