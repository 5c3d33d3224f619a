// Stand-in of the Unity engine (UnityEngine.Mathf): float math with the engine's semantics.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Wraps System.Math in float versions of the engine's math helpers.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		/// <summary>
		/// Tan and Acos are internal in this stub, while the engine makes them public, so only code
		/// in this assembly can call them.
		/// </summary>
		internal static float Tan(float f) { return (float)Math.Tan(f); }
		internal static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Exp(float power) { return (float)Math.Exp(power); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }

		public static float Min(float a, float b) { return (a < b) ? a : b; }
		public static int Min(int a, int b) { return (a < b) ? a : b; }
		public static float Max(float a, float b) { return (a > b) ? a : b; }
		public static int Max(int a, int b) { return (a > b) ? a : b; }

		// Rounds halves to the even neighbour, as the engine does.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		// 1 for zero and above, -1 below.
		public static float Sign(float f) { return (f >= 0f) ? 1f : -1f; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		// t is clamped to 0..1.
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		// Wraps t into 0..length.
		public static float Repeat(float t, float length)
		{
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}

		// The shortest signed difference between two angles in degrees, in -180..180.
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
				delta -= 360f;
			return delta;
		}
	}
}
