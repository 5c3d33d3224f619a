// Stand-in of the Unity engine (UnityEngine.AssetBundleCreateRequest): done at once, with no bundle.
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest()
		{
			mProgress = 1f;
		}

		public AssetBundle assetBundle
		{
			get { return null; }
		}
	}
}
