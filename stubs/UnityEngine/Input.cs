// Stand-in of the Unity engine (UnityEngine.Input): there is no keyboard or touch screen, so nothing is ever pressed.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}
	}
}
