// Stand-in of the Unity engine (UnityEngine.LineRenderer): draws a line through points; nothing is drawn, so they go nowhere.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		public LineRenderer()
		{
			useWorldSpace = true;
		}

		public bool useWorldSpace { get; set; }

		public void SetVertexCount(int count)
		{
		}

		public void SetPosition(int index, Vector3 position)
		{
		}

		public void SetWidth(float start, float end)
		{
		}
	}
}
