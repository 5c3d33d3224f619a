// Stand-in of the Unity engine (UnityEngine.SkinnedMeshRenderer): draws a mesh bent by bones; it keeps
// the mesh, the bones and the bounds.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		Transform[] mBones = new Transform[0];

		public Mesh sharedMesh { get; set; }
		public Transform rootBone { get; set; }
		public Bounds localBounds { get; set; }
		public bool updateWhenOffscreen { get; set; }

		public Transform[] bones
		{
			get { return (Transform[])mBones.Clone(); }
			set { mBones = (value != null) ? (Transform[])value.Clone() : new Transform[0]; }
		}
	}
}
