// Stand-in of the Unity engine (UnityEngine.AssetBundleRequest): done at once, with no asset.
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest()
		{
			mProgress = 1f;
		}

		public Object asset
		{
			get { return null; }
		}
	}
}
