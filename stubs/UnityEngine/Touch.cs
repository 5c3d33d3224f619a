// Stand-in of the Unity engine (UnityEngine.Touch): one finger on the screen.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
}
