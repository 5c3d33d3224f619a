// Stand-in of the Unity engine (UnityEngine.AssetBundleCreateRequest): done at once, with the bundle of the bytes (null for bytes that are no bundle).
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle mBundle;

		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			mProgress = 1f;
			mBundle = bundle;
		}

		public AssetBundle assetBundle
		{
			get { return mBundle; }
		}
	}
}
