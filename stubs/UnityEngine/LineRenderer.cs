// Stand-in of the Unity engine (UnityEngine.LineRenderer): draws a line through points; it keeps them.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] mPositions = new Vector3[2];

		public LineRenderer()
		{
			useWorldSpace = true;
		}

		public bool useWorldSpace { get; set; }

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref mPositions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			mPositions[index] = position;
		}

		// Nothing is drawn, so the width goes nowhere.
		public void SetWidth(float start, float end)
		{
		}
	}
}
