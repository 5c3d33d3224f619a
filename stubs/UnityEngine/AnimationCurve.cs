// Stand-in of the Unity engine (UnityEngine.AnimationCurve): a curve given by its keys.
namespace UnityEngine
{
	public class AnimationCurve
	{
		Keyframe[] mKeys;

		public AnimationCurve(params Keyframe[] keys)
		{
			mKeys = keys ?? new Keyframe[0];
		}

		public int length { get { return mKeys.Length; } }

		// A copy of the key at index.
		public Keyframe this[int index] { get { return mKeys[index]; } }
	}
}
