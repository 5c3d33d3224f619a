// Stand-in of the Unity engine (UnityEngine.Time): the game clock, advanced by a fixed step each frame of the loop.
namespace UnityEngine
{
	public static class Time
	{
		internal static float sDeltaTime;
		internal static float sTime;
		internal static float sRealtime;
		internal static int sFrameCount;
		static float sTimeScale = 1f;
		static float sFixedDeltaTime = 0.02f;

		public static float deltaTime { get { return sDeltaTime; } }
		public static float time { get { return sTime; } }
		public static float realtimeSinceStartup { get { return sRealtime; } }
		public static int frameCount { get { return sFrameCount; } }

		public static float fixedDeltaTime
		{
			get { return sFixedDeltaTime; }
			set { sFixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = value; }
		}

		internal static void Reset()
		{
			sDeltaTime = 0f;
			sTime = 0f;
			sRealtime = 0f;
			sFrameCount = 0;
			sTimeScale = 1f;
			sFixedDeltaTime = 0.02f;
		}

		/// <summary>
		/// Not in Unity: counts a frame; deltaTime and time take the seconds times timeScale,
		/// realtimeSinceStartup takes them unscaled.
		/// </summary>
		internal static void Advance(float seconds)
		{
			sFrameCount++;
			sDeltaTime = seconds * sTimeScale;
			sTime += sDeltaTime;
			sRealtime += seconds;
		}
	}
}
