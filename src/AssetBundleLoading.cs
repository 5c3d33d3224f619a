/// <summary>
/// アセットバンドルのダウンロード
/// Reads the bundle list and downloads every bundle it lists that the saved history lacks or has
/// in another version, with the download view shown. A list that cannot be read, or with nothing
/// to fetch, finishes at once.
/// </summary>
public class AssetBundleLoading : IAssetBundleDL<AssetBundleLoading>
{
	static object progress_hundle_download = "AssetBundleLoading.download";

	private AssetBundleDLFromXML mLoader = null;

	public override void AutoComponentPreAction(){
		mLoader = BackGroundFrame.getInstance().LoadBundleList();
	}

	public override bool AutoComponentPreActionFinished(){
		return mLoader.isLoaded();
	}

	public override void AutoComponentPostAction(){
		base.AutoComponentPostAction();

		// get registers the listed bundles, so it runs even when nothing is to be fetched; it
		// calls back only when the list could be read, so the wait is kept only when there is
		// something to download.
		if(mLoader.CheckNeedDownload() == 0){
			mLoader.get(null, () => {}, LoaderSetting.assetbundle_content_id, LoaderSetting.assetbundle_node, false);
			return;
		}
		ProgressList.Add(progress_hundle_download);
		mLoader.get(null, () => {
			ProgressList.Remove(progress_hundle_download);
		}, LoaderSetting.assetbundle_content_id, LoaderSetting.assetbundle_node, true);
	}

	public override void repositionNow(){
	}
}
