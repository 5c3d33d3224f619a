// Stand-in of the Unity engine (UnityEngine.Bounds): an axis-aligned box by centre and size.
namespace UnityEngine
{
	public struct Bounds
	{
		internal Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		internal Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		// Grows the box to hold the point.
		internal void Encapsulate(Vector3 point)
		{
			Vector3 lo = Vector3.Min(min, point);
			Vector3 hi = Vector3.Max(max, point);
			center = (lo + hi) * 0.5f;
			size = hi - lo;
		}

		public override string ToString()
		{
			return string.Format("Center: {0}, Extents: {1}", center, extents);
		}
	}
}
