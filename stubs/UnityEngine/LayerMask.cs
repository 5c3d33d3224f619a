// Stand-in of the Unity engine (UnityEngine.LayerMask): a set of layers as bits.
namespace UnityEngine
{
	public struct LayerMask
	{
		int mMask;

		public int value
		{
			get { return mMask; }
			set { mMask = value; }
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.mMask = intVal;
			return mask;
		}
	}
}
