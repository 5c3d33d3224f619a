// Stand-in of the Unity engine (UnityEngine.Screen): a portrait phone screen of fixed size; nothing is drawn on it.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 1136; }
		}
	}
}
