// Stand-in of the Unity engine (UnityEngine.AssetBundleRequest): done at once, with the asset that the bundle holds (null if none).
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object mAsset;

		internal AssetBundleRequest(Object asset)
		{
			mProgress = 1f;
			mAsset = asset;
		}

		public Object asset
		{
			get { return mAsset; }
		}
	}
}
