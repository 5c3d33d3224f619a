/*
 * Base for components that load an AssetBundle through LoadAssetBundle. Load(ABundleHundler) adds
 * AssetBundle to the hidden-loading list, keeps the handler and starts the shared load under the
 * name getfilename gives. The bundle arrives in setParams, and an error triggers a retry through
 * Reload.
 */
using UnityEngine;

public abstract class ILoadAssetBundleUser : ILoadStreamUser
{
	protected abstract string getfilename(string name);

	public AssetBundle data;

	private void setHiddenLoadingList(){
		if(!ILoadStreamingAssets.HiddenLoadingList.Contains(typeof(AssetBundle))){
			ILoadStreamingAssets.HiddenLoadingList.Add(typeof(AssetBundle));
		}
	}

	protected override bool isLoadingDialogView(){
		return false;
	}

	/// <summary>
	/// Calls base.OnLoad directly because this class's own OnLoad override is empty; that base call
	/// is what sets _isLoaded.
	/// </summary>
	public override void setParams<T>(T val){
		this.data = val as AssetBundle;
		base.setParams<T>(val);
		base.OnLoad();
	}

	public override void Load()
	{
		throw new System.NotSupportedException();
	}

	public void Load(ABundleHundler hundler){
		setHiddenLoadingList();
		this.assetbundle = hundler;
		this.Load<AssetBundle, LoadAssetBundle>(getfilename(hundler.name));
	}

	public override void OnError(object message){
		Debug.LogError("AssetBundle.Www.Error : {0}", message);
		this.error = message;

		// Only one error dialog at a time; the dialog's OK reloads after one second, and a load
		// that fails while it is open reloads once it closes.
		if(!cScrCommon.IsActiveErrorDialogOK()){
			var title = "ダウンロード失敗";
			var msg = "データのダウンロードに\n失敗しました。\n\nリトライします。\n\n※通信環境が安定した状態で\nお試しください。";
			var dialog = cScrCommon.ShowErrorDialogOK(title, msg, string.Empty, null, () => {
				Debug.Log("retry!");
				Invoke("Reload",1f);
			});
			DataDownloadController.Instance.DownloadCheckUISetActive(false);
		} else {
			StartCoroutine(reloadAfterDialog());
		}
		base.OnError(message);
	}

	private System.Collections.IEnumerator reloadAfterDialog(){
		while(cScrCommon.IsActiveErrorDialogOK()){
			yield return null;
		}
		Invoke("Reload",1f);
	}

	public override void OnLoad()
	{
	}

	/// <summary>
	/// Unlike the base, an error makes this false, so callers that poll it keep waiting through
	/// retries.
	/// </summary>
	public override bool isLoaded()
	{
		return this._isLoaded && this.error == null;
	}
}
