// Stand-in of the Unity engine (UnityEngine.SoftJointLimit): the settings of one joint limit.
namespace UnityEngine
{
	public struct SoftJointLimit
	{
		public float limit { get; set; }
		public float spring { get; set; }
		public float damper { get; set; }
		public float bounciness { get; set; }
	}
}
