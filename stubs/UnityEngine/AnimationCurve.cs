// Stand-in of the Unity engine (UnityEngine.AnimationCurve): a curve by its keys; no asset here holds one, so a curve has none.
namespace UnityEngine
{
	public class AnimationCurve
	{
		Keyframe[] mKeys = new Keyframe[0];

		public int length { get { return mKeys.Length; } }

		// A copy of the key at index.
		public Keyframe this[int index] { get { return mKeys[index]; } }
	}
}
