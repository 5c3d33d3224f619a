// Stand-in of the Unity engine (UnityEngine.AnimationEvent): a function call set at a time of a clip.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}
}
