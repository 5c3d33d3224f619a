/*
 * Shows a spending confirmation dialog as the "ShopCostDialog" scene in the Shop group. Show
 * starts that scene and finds this component at Scene/Shop/ShopCostDialog. It then stores the
 * scene group, the dialog name and the four button callbacks, and passes the dialog info through
 * SetInfo. In the starting phase, WaitData holds the scene until m_info is non-null. When the
 * start notification arrives, Init0 sets the button labels and handlers on that info and hands it
 * to the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// おこづかい機能のポップアップ(お金
/// </summary>
[Serializable]
[AddComponentMenu("obrerix/Dialog/cScrShopCostDialog")]
public class cScrShopCostDialog : cScrCostDialogBase {

	#region cScene オーバーライド
	public override void ListenPreloadSceneWaitMessage(IWaitListener listener)
	{
		base.ListenPreloadSceneWaitMessage(listener);
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		// WaitData enters the listener and exits only once m_info is non-null, so the scene cannot
		// move past its starting phase until dialog info exists.
		StartCoroutine(WaitData(listener));
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// This runs after the starting wait has finished, so m_info is normally present here; a
		// null only logs an error and leaves the dialog unconfigured.
		Init0(m_info);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);

	}
	
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		
	}
	#endregion
	
	/// <summary>
	/// 情報受信を監視.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="listener">Listener.</param>
	IEnumerator WaitData(IWaitListener listener)
	{
		listener.Enter(this);

		// 情報を受け取るまで待機.
		while (m_info == null)
		{
			yield return null;
		}

		listener.Exit(this);
	}

	/// <summary>
	/// 初期化の初期化をする.
	/// </summary>
	/// <param name="info0">Info0.</param>
	private void Init0(cCostDialogInfo info0)
	{
		if ( info0 == null ){
			Debug.LogError("no-data.");
			return;
		}
		
		// ダイアログボタンのタイプを設定する
		info0.SetAgree(true, true, "はい",  this, "Agree");
		info0.SetCancel(true, true, "いいえ",  this, "Cancel");
		info0.SetOk(false, false, "OK",  this, "Cancel");
		
		// The view is looked up on m_root right after this, so the root must be initialised first.
		InitRoot(mGUIObjectNames[0]);

		cCostDialogView view = m_root.GetComponent<cCostDialogView>();

		// If the root has no cCostDialogView, the buttons are set on info0 but nothing passes it
		// to a view.
		if (view != null) {
			view.SetInfo(info0);
		}
	}

	/// <summary>
	/// dialog Show.
	/// </summary>
	/// <param name="info0">Info0.</param>
	/// <param name="cbAgree">コールバック.</param>
	/// <param name="cbAgreeEnd">Call back agree end.</param>
	/// <param name="cbCancel">Call back cancel.</param>
	/// <param name="cbCancelEnd">Call back cancel end.</param>
	public static cScrCostDialogBase Show(cCostDialogInfo info0,  
	                                      Action cbAgree = null, Action cbAgreeEnd = null,
	                                      Action cbCancel = null, Action cbCancelEnd = null)
	{
		//--------------------------------------------
		// シーン開始.
		//--------------------------------------------
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "ShopCostDialog");
		
		//--------------------------------------------
		// コンポーネント取得.
		//--------------------------------------------
		GameObject masterObj = GameObject.Find("Scene");
		// Each failed lookup logs and returns null, so callers must handle a null result even
		// though the scene has already been started.
		if (masterObj == null){
			Debug.LogError("no Scene.");
			return (null);
		}
		Transform transform = masterObj.transform.FindChild("Shop/ShopCostDialog");
		if (transform == null) {
			Debug.LogError("no object.");
			return (null);
		}
		cScrShopCostDialog script = transform.GetComponent<cScrShopCostDialog>();
		if (script == null) {
			Debug.LogError("no script.");
			return (null);
		}
		
		//---------------------------------------------
		// 指定の情報になるように入出力用の情報を設定する.
		//---------------------------------------------
		script.m_sceneGroup = cSceneGroup.Group.Shop;
		// The group and name stored here match the values passed to StartScene above.
		script.m_dialogName = "ShopCostDialog";
		// 各ボタンがタッチされた時のコールバックを取得
		script.CBAgree = cbAgree;
		script.CBAgreeEnd = cbAgreeEnd;
		script.CBCancel = cbCancel;
		script.CBCancelEnd = cbCancelEnd;
		
		// ダイアログの情報を設定する.
		script.SetInfo(info0);
		
		// The callbacks and info are attached after StartScene, so they are in place before the
		// scene's start notification runs Init0.
		return script;
	}

}
