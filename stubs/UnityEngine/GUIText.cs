// Stand-in of the Unity engine (UnityEngine.GUIText): a text shown on the screen; it keeps its text.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}
}
