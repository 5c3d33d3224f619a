// Stand-in of the Unity engine (UnityEngine.TrailRenderer): draws a trail behind a moving object; it
// keeps its settings.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public TrailRenderer()
		{
			time = 5f;
		}

		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}
}
