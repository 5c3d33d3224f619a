// Stand-in of the Unity engine (UnityEngine.CharacterJoint): a ball-and-socket joint between two
// bodies; it keeps its settings.
namespace UnityEngine
{
	public class CharacterJoint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 axis { get; set; }
		public Vector3 swingAxis { get; set; }
		public SoftJointLimit lowTwistLimit { get; set; }
		public SoftJointLimit highTwistLimit { get; set; }
		public SoftJointLimit swing1Limit { get; set; }
		public SoftJointLimit swing2Limit { get; set; }
	}
}
