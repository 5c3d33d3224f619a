// Stand-in of the Unity engine (UnityEngine.AnimationState): one clip of an Animation under its name,
// with its play settings. Nothing advances its time: it stays where it is set.
namespace UnityEngine
{
	public class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			speed = 1f;
		}

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }

		// True while the state plays.
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		// Play stops only the states of the same layer.
		public int layer { get; set; }

		public float length { get { return (clip != null) ? clip.length : 0f; } }
	}
}
