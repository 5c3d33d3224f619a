// Stand-in of the Unity engine (UnityEngine.AsyncOperation): a level load, or another load, done by the frame loop.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal float mProgress;
		internal string mLevelName;

		public AsyncOperation()
		{
			allowSceneActivation = true;
		}

		public bool isDone
		{
			get { return mProgress >= 1f; }
		}

		public float progress
		{
			get { return mProgress; }
		}

		public bool allowSceneActivation { get; set; }
	}
}
