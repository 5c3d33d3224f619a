// Stand-in of the Unity engine (UnityEngine.Caching): the asset bundle cache, which stays empty here.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static bool CleanCache()
		{
			return true;
		}
	}
}
