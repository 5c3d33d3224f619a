/*
 * Webview scene that shows the parameter detail page, taking its URL from cMenuTextManager through
 * GetURL. At boot it sends the Training group a back-key message with false and this scene's name.
 * At end it sends true with an empty name, pairing the two messages. The other lifecycle hooks
 * only forward to the base class.
 */
using UnityEngine;

public class cScrParamDetail : cScrWebviewBase {
	public
	override
	void
		ListenSceneBootPhaseWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		// Sent after the base boot handling, with this scene's name as the last argument.
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, false, "ParamDetail");
	}

	// シーンのスタート処理の直前で呼ばれる
	// スタートの許可を得るにはnullを格納する
	public override
	void
		ListenSceneStartingWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	// シーンがスタートし、スタートアニメーションも完了した時
	public override
	void
		SceneStartNortifyMessage(
			IWaitListener listener
		)
	{
		base.SceneStartNortifyMessage(listener);
	}

	// シーンの最後の更新が終了して、終了処理の直前
	public override
	void
		ListenSceneEndingWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	// シーンが終了してスクリーン上から消えるフェーズで呼び出される
	// 終了後も残る要素はなにかを登録しリストで返すと、シーンチェンジャーがそれを管理してくれる
	public override
	void
		ListenSceneShutdownWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	// リソースの破棄が終了して、シーンのエンドアニメーションが完了した時
	public override
	void
		SceneEndNortifyMessage(
			IWaitListener listener
		)
	{
		base.SceneEndNortifyMessage(listener);
		// Sent only after the base end notification, with an empty name in place of this scene's
		// name.
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
	}

	protected
	override
	string
		GetURL()
	{
		// The base webview class gets the page address through this override.
		return cMenuTextManager.GetManager().GetParamDetailURL();
	}
}
