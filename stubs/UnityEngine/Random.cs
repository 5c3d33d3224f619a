// Stand-in of the Unity engine (UnityEngine.Random): the engine's random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random sRandom = new System.Random();

		// The upper bound is excluded; min is returned when the range is empty.
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return min + sRandom.Next(max - min);
		}

		// Both bounds are included.
		public static float Range(float min, float max)
		{
			float t = (float)(sRandom.Next(0x1000000 + 1) / (double)0x1000000);
			return min + (max - min) * t;
		}
	}
}
