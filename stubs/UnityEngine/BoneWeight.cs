// Stand-in of the Unity engine (UnityEngine.BoneWeight): the bones that move one vertex of a skinned mesh.
namespace UnityEngine
{
	public struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
	}
}
