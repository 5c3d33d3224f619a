/*
 * Shows competition mission details in a web view. Every lifecycle override only defers to
 * cScrWebviewBase. This scene's own work is GetURL, which asks the menu text manager for the
 * detail URL of the category stored in the mission cache.
 */
using UnityEngine;

/// <summary>
/// ミッション選択(コンぺ用)画面
/// </summary>
public class cScrCompeMissionDetail : cScrWebviewBase
{


	public cScrCompeMissionDetail()
		: base()
	{
	}
	//!< シーンブート開始処理要求してくるのでリスナー登録する
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}
	//!< シーンスタート開始処理要求してくるのでリスナー登録する
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{

		base.ListenSceneStartingWaitMessage(listener);
	}
	//!< シーンスタート終了処理が終わったのでシーン中のUIなりGameObjectなり取得して初期化する
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
	}

	//!< シーン終了開始処理要求してくるのでリスナー登録する
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	//!< シーンシャットダウン開始処理要求してくるのでリスナー登録する
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{

		base.ListenSceneShutdownWaitMessage(listener);
	}
	// !< シーンシャットダウン終了処理が終わったので如何にかする
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

	protected override string GetURL()
	{
		//挑戦ミッションカテゴリ情報を参照する
		cMissionInfoCache infoCache = cMissionManager.LoadMissionCache();
		// The URL depends only on the cached category id, so the chosen category must be in the
		// cache before the URL is requested.
		return cMenuTextManager.GetManager().GetCompeDetailURL(infoCache.CategoryId);
	}
}
