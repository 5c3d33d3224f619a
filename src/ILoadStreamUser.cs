/*
 * Base MonoBehaviour for components that fetch data through an ILoadStreamingAssets subclass.
 * Load<Tdata,TStrmAs> clears earlier state, keeps a closure for the request and runs it. The
 * closure hands this object to the stream class through ILoadStreamInfo and WWWFactory. Reload
 * reruns the kept closure and counts each retry against LoaderSetting.ACCESS_CACHE_USE_MAX, which
 * isAccessCache reports.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ILoadStreamUser:MonoBehaviour
{
	public bool _isStarted = false;
	public bool _isLoaded = false;
	public float progress = 0f;
	public object error = null;
	public int result_code = 0;
	public int data_status = 0;
	public string path;
	public ABundleHundler assetbundle = null;

	public virtual void setParams<T>(T val){}

	int AccessCacheUseCount;
	public bool isAccessCache{
		get{
			return AccessCacheUseCount<LoaderSetting.ACCESS_CACHE_USE_MAX;
		}
	}
	System.Action accessCache;

	public abstract LoaderSetting.pathType getStreamType();

	public void setStarted() {
		this._isStarted = true;
	}

	public void setLoaded(bool bl) {
		this._isLoaded = bl;
	}

	public virtual Dictionary<string, object> getPostMessage() {
		var map = new Dictionary<string, object>();
		map.Add("dummy", 0);
		return map;
	}

	public virtual void OnError(object message){
		Debug.LogWarning ("www.error : {0}", message);
		this.error = message;
	}

	public virtual void OnLoad(){
		this.setLoaded( true);
	}

	public virtual void OnDataStatus(int status){
	}

	public abstract void Load();

	protected virtual bool isLoadingDialogView(){
		return true;
	}

	public bool isStarted() {
		return this._isStarted;
	}
	/// <summary>
	/// StopAllCoroutines ends any coroutine this component started, including a pending request
	/// from startAccess.
	/// </summary>
	void resetLoad(){
		StopAllCoroutines();
		this._isLoaded = false;
		this.error = null;
	}
	/// <summary>
	/// An error counts as finished here, so callers that poll this stop waiting on failure;
	/// subclasses may override that.
	/// </summary>
	public virtual bool isLoaded() {
		return this._isLoaded || this.error != null;
	}
	protected void Load<Tdata, TStrmAs>(string path)	where Tdata: class where TStrmAs: ILoadStreamingAssets, new()
	 {
		resetLoad();
		accessCache = ()=>{this.startAccess<Tdata, TStrmAs>(path);};
		accessCache();
	}
	/// <summary>
	/// Needs an earlier Load&lt;Tdata,TStrmAs&gt; call, because until then accessCache is null and
	/// invoking it throws; once ACCESS_CACHE_USE_MAX reloads are counted, isAccessCache turns
	/// false.
	/// </summary>
	public void Reload(){
		AccessCacheUseCount ++;
		resetLoad();
		accessCache();
	}
	private void startAccess<Tdata, TStrmAs>(string path_)	where Tdata: class where TStrmAs: ILoadStreamingAssets, new()
	{
		try {
			this.path = path_;
			this.setStarted();

			TStrmAs _TStrmAs = new TStrmAs();
			ILoadStreamingAssets stm_as = _TStrmAs.setDelegete(typeof(Tdata));

			ILoadStreamInfo s_info = new ILoadStreamInfo ();
			s_info.From = this;
			s_info.Dataformat = typeof(Tdata);

			base.StartCoroutine(stm_as.setFromInfo(s_info).Get<Tdata>(new WWWFactory(this)));
		} catch (System.Exception e) {
			Debug.Log ("Exception! **************************\n{0}", e);
		}
	}
}
