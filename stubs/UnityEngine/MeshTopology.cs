// Stand-in of the Unity engine (UnityEngine.MeshTopology).
namespace UnityEngine
{
	public enum MeshTopology
	{
		Triangles = 0,
		Quads = 2,
		Lines = 3,
		LineStrip = 4,
		Points = 5
	}
}
