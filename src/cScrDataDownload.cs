/*
 * Drives a download screen whose window holds two panels: a ready panel, and a download panel with
 * a current count, a total and a fill bar. At boot it sets the comic menu textures, calls
 * cUtl.SetSleepable(false) and starts the story BGM. At start it looks up the panels and widgets
 * by path, shows the ready panel through Clear and builds a separate 2D camera, which it destroys
 * at end. Clear and Loading use the fields filled at start, so they should only be called after
 * that.
 */
using UnityEngine;

public class cScrDataDownload : cScene
{
	private GameObject mRootReady = null;
	private GameObject mRootDownload = null;

	private UILabel mDownloadNum = null;
	private UILabel mDownloadCount = null;
	private UISprite mProgressBar = null;

	private GameObject mCameraObj = null;

	private string mRootObjectName = "common01/Anchor(center)/center_scale/cmn_window01";
	/// <summary>
	/// BGM index passed to PlayBgm at boot; it is public so each instance can set its own.
	/// </summary>
	public int mStoryBgm = 5;

	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.ComicAll);
		cUtl.SetSleepable(false);

		// BGM
		SoundController.Instance.PlayBgm( mStoryBgm, true );

	}


	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

		GameObject obj = GameObject.Find(mRootObjectName);
		this.mRootReady = cGameObjectUtl.FindInChildren(obj, "1_ready");
		this.mRootDownload = cGameObjectUtl.FindInChildren(obj, "2_download");

		// The "after" label holds the current count and the "before" label the total, matching the
		// order in which Loading writes num and max.
		this.mDownloadNum = cGameObjectUtl.FindInChildren(this.mRootDownload, "cmn_font(after)").GetComponent<UILabel>();
		this.mDownloadCount = cGameObjectUtl.FindInChildren(this.mRootDownload, "cmn_font(before)").GetComponent<UILabel>();
		this.mProgressBar = cGameObjectUtl.FindInChildren(this.mRootDownload, "Sprite(cmn_bar01)").GetComponent<UISprite>();

		this.Clear();

		InitLayerCamera();
	}


	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );

		EndLayerCamera();
	}

	/// <summary>
	/// Looks the panel up again by path while the field is still null, for example when called
	/// before the scene start message has cached it.
	/// </summary>
	public GameObject GetRootDownloadObject() {
		if(mRootDownload == null) {
			GameObject obj = GameObject.Find(mRootObjectName);
			this.mRootDownload = cGameObjectUtl.FindInChildren(obj, "2_download");
		}
		return this.mRootDownload;
	}

	public UILabel GetDownloadNumLabel() {
		if(this.mDownloadNum == null) {
			GameObject objDownload = this.GetRootDownloadObject();
			if(objDownload != null) {
				this.mDownloadNum = cGameObjectUtl.FindInChildren(objDownload, "cmn_font(after)").GetComponent<UILabel>();
			}
		}
		return this.mDownloadNum;
	}

	public void Clear()
	{
		if (!this.mRootReady.activeSelf) {
			this.mRootReady.SetActive(true);
		}

		if (this.mRootDownload.activeSelf) {
			this.mRootDownload.SetActive(false);
		}
	}


	public void Loading( int num, int max )
	{
		if (this.mRootReady.activeSelf) {
			this.mRootReady.SetActive(false);
		}

		if (!this.mRootDownload.activeSelf) {
			this.mRootDownload.SetActive(true);
		}

		this.mDownloadNum.text = num.ToString();
		this.mDownloadCount.text = max.ToString();

		// The fill is num / max clamped to 0..1, and 0 when max is 0 to avoid a division by zero;
		// e.g. num 3 and max 12 give 0.25, and num 15 and max 12 give 1.
		this.mProgressBar.fillAmount = ((max != 0) ? Mathf.Clamp01(num / (float)max) : 0f);
	}


	/// <summary>
	/// 別レイヤーで動かすために別カメラを用意する
	/// </summary>
	private void InitLayerCamera()
	{
		int useLayer = 17; // UIレイヤーはこれしかつかわせないという制限
		
		// レイヤーが違ったら変更しておく
		GameObject obj = base.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)");
		if(obj.layer != useLayer) {
			cUtl.SetLayerRec(obj, useLayer);
		}

		// カメラ作る
		this.mCameraObj = cCameraUtl.Create2dCamera(useLayer, 10f, true);

	}

	/// <summary>
	/// 終了
	/// </summary>
	private void EndLayerCamera()
	{
		// カメラ片付ける
		if(this.mCameraObj != null) {
			GameObject.Destroy(this.mCameraObj);
		}
		// Cleared even when it was already null, so a second call does nothing.
		this.mCameraObj = null;
	}
}
