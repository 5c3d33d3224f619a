/*
 * Wraps Unity's Lerp and Slerp for floats, vectors and rotations. Method holds easing curves that
 * reshape a progress value t, normally from 0 to 1, before it is passed to those wrappers. Each
 * curve returns 0 at t = 0 and 1 at t = 1.
 */
using UnityEngine;


public struct Interpolate
{
	public static float fval(float _v0, float _v1, float _t) {
		return Mathf.Lerp(_v0, _v1, _t);
	}

	public static Vector3 vector3(Vector3 _v0, Vector3 _v1, float _t) {
		return Vector3.Lerp(_v0, _v1, _t);
	}

	public static Quaternion quaternion(Quaternion _v0, Quaternion _v1, float _t) {
		return Quaternion.Slerp(_v0, _v1, _t);
	}

	public struct Method {

		public static float Clamp(float _t) {
			// A step: any t below 1 gives 0, so the result jumps to the end only at t = 1.
			return (_t < 1f) ? 0f : 1f;
		}

		public static float Linear(float _t) {
			return _t;
		}

		public static float SinHalf(float _t) {
			return Mathf.Sin((_t * 0.5f * 3.14159265359f));
		}

		public static float CosHalf(float _t) {
			return 1f - Mathf.Cos((_t * 0.5f * 3.14159265359f));
		}

		public static float Sin(float _t) {
			// Splits at t = 0.5. The first half rises as sin(πt)/2 up to 0.5, and the second
			// mirrors it. For example, t = 0.25 gives about 0.354 and t = 0.75 gives about 0.646.
			return (_t < 0.5f) ?
				Mathf.Sin((_t * 3.14159265359f)) / 2f :
				(1f - Mathf.Sin((_t * 3.14159265359f))) / 2f + 0.5f;
		}

		public static float Cos(float _t) {
			return (1f - Mathf.Cos((_t * 3.14159265359f))) / 2f ;
		}


		/// <summary>
		/// Quadratic Bézier from 0 to 1 with _weight as the middle control point. With _weight 0.5
		/// it reduces to t, e.g. t = 0.5 gives 0.25 + 0.25 = 0.5.
		/// </summary>
		public static float Bezier2(float _t, float _weight) {
			float u = 1 - _t;
			return (2f * u * _t * _weight) + (_t * _t);
		}

		/// <summary>
		/// Cubic Bézier with fixed end points 0 and 1; _p1 and _p2 are the two inner control
		/// points.
		/// </summary>
		public static float Bezier3(float _p1, float _p2, float _t) {
			float u = 1 - _t;
			float w1 = 3f * u * u * _t;
			float w2 = 3f * u * _t * _t;
			float w3 = _t * _t * _t;
			return (w1 * _p1) + (w2 * _p2) + w3;
		}

		public static float Bezier4(float _p1, float _p2, float _p3, float _t) {
			float u = 1 - _t;
			float w1 = 4f * u * u * u * _t;
			float w2 = 6f * u * u * _t * _t;
			float w3 = 4f * u * _t * _t * _t;
			float w4 = _t * _t * _t * _t;
			return (w1 * _p1) + (w2 * _p2) + (w3 * _p3) + w4;
		}

		/// <summary>
		/// Cubic Hermite curve from 0 to 1. _s1 and _s2 are the slopes at the start and the end,
		/// weighted by h3 and h4.
		/// </summary>
		public static float Hermitian2(float _s1, float _s2, float _t) {
			float a1 = 2f;
			float b1 = 3f;
			float t2 = _t * _t;
			float t3 = t2 * _t;
			float h1 = (a1 * t3) - (b1 * t2) - 1f;
			float h2 = (-a1 * t3) + (b1 * t2);
			float h3 = t3 - (a1 * t2) + _t;
			float h4 = t3 - t2;

			return h2 + (h3 * _s1) + (h4 * _s2);
		}
	}
}
