// Stand-in of the Unity engine (UnityEngine.Light): a light source; it keeps its settings and lights nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Light()
		{
			type = LightType.Point;
			intensity = 1f;
			cullingMask = -1;
		}

		public LightType type { get; set; }
		public float intensity { get; set; }
		public int cullingMask { get; set; }
	}
}
