using System;
using System.Collections;

/// <summary>
/// 常駐フレーム
/// Hosts the bundle loader (AssetBundleDLFromXML) and the coroutines of the loader's work, and runs
/// the mainframe update tasks (the queue check) for as long as it lives.
/// </summary>
public class BackGroundFrame : LocationEntityBase<BackGroundFrame>
{
	/// <summary>
	/// ロード状況の表示先(無ければnull)
	/// </summary>
	public UILabel progress_view_object = null;

	public override void AutoComponentPreAction(){
		foreach(IMainframeUpdateTask task in LoaderSetting.mainframe_update_task){
			StartCoroutine(task.play());
		}
	}

	public override void repositionNow(){
	}

	/// <summary>
	/// アセットバンドルリストを読み込み直す
	/// The list of this platform is fetched again; poll isLoaded on the result.
	/// </summary>
	public AssetBundleDLFromXML LoadBundleList(){
		AssetBundleDLFromXML dl = AssetBundleDLFromXML.getController(typeof(LoadAssetBundles_Containts))
			.setStreamLoader(typeof(LoadAssetBundles_Containts))
			.setCategory(LoaderSetting_Method.getPlatformName());
		dl.LoadXml();
		return dl;
	}

	/// <summary>
	/// ダウンロードが必要なアセットバンドル数を調べる
	/// The list is read again and callback gets the count; a list that cannot be read gives 0.
	/// </summary>
	public void CheckNeedDownload(Action<int> callback){
		StartCoroutine(co_CheckNeedDownload(callback));
	}

	private IEnumerator co_CheckNeedDownload(Action<int> callback){
		AssetBundleDLFromXML dl = LoadBundleList();
		while(!dl.isLoaded()){
			yield return null;
		}
		callback(dl.CheckNeedDownload());
	}
}
