/*
 * Scene run when a doll's life span ends. It starts the eye catch at boot and keeps the UI camera
 * on while the scene runs, restoring the camera's earlier state before ending. Just before start,
 * it skips any dialog and goes straight to rating. During the sequence-rating tutorial it plays
 * that tutorial; otherwise it plays a conditional event scenario whose id comes from the main
 * doll's id and rating display number. When the scenario finishes, it ends this scene and changes
 * to the final rating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cScrLifeSpanEnd : cScene {

	// カメラの有効/無効状態(シーンに入った時)
	private bool	mbEnableCamera = false;

	/*
		シーンを実際に起動するフェーズで呼ばれる
	*/
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener) {
		base.ListenSceneBootPhaseWaitMessage(listener);
		cScrEyeCatch.StartScene();
	}

	/*
		シーンのスタート処理の直前で呼ばれる
	*/
	public override void ListenSceneStartingWaitMessage(IWaitListener listener) {
		base.ListenSceneStartingWaitMessage(listener);
		ShowLifeSpanEndDialog();
	}

	/*
		シーンがスタートし、スタートアニメーションも完了した時
	*/
	public override void SceneStartNortifyMessage(IWaitListener listener) {
		base.SceneStartNortifyMessage(listener);
		// Records the camera state before forcing it on, so the ending phase can restore it.
		mbEnableCamera = cNguiUtl.IsEnableUICamera();
		cNguiUtl.EnableUICamera(true);
	}

	/*
		シーンの最後の更新が終了して、終了処理の直前
	*/
	public override void ListenSceneEndingWaitMessage(IWaitListener listener) {
		base.ListenSceneEndingWaitMessage(listener);
		cNguiUtl.EnableUICamera(mbEnableCamera);
	}

	/*
		シーンが終了してスクリーン上から消えるフェーズで呼び出される
	*/
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener) {
		base.ListenSceneShutdownWaitMessage(listener);
	}

	/*
		リソースの破棄が終了して、シーンのエンドアニメーションが完了した時
	*/
	public override void SceneEndNortifyMessage(IWaitListener listener) {
		base.SceneEndNortifyMessage(listener);
		// The dedicated loading screen is ended after the base end notification.
		cScrDedicatedLoading.EndScene();
	}

	/*
		終了ダイアログを表示
	*/
	private
	void
		ShowLifeSpanEndDialog() {
		// The coroutine never yields before finishing, so CloseDialogAction runs synchronously
		// inside this StartCoroutine call.
		StartCoroutine(co_ShowLifeSpanEndDialog());
	}

	/*
		終了ダイアログの表示
	*/
	private
	IEnumerator
		co_ShowLifeSpanEndDialog() {
		CloseDialogAction();	// 直接同心評価を見せに行くので、問答無用で最終評定へ行く
		yield break;
	}

	/*
		ダイアログの最終評定へ送る
	*/
	private
	void
		CloseDialogAction() {
		if(SingletonBehaviour<cTutorial>.Instance.IsSequenceRating()) 
		{
			// 暫定評価発生チュートリアル中
			SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.SequenceRating);
		} 
		else 
		{
			cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
			// A fixed fallback id is used when the doll, its parameter info or its turn info is
			// missing.
			int eventId = 9301001;
			if(doll != null && doll.ParamInfo != null) {
				cDollTurnInfo turnInfo = doll.ParamInfo.TurnInfo;
				if(turnInfo != null) {
					eventId = cInterimRatingInfo.GetRatingBeforeEventId(doll.ParamInfo.DollId, turnInfo.GetRatingDispNum());
				}
			}

				SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario(
					cScenarioManager.eScenarioEventType.Conditional, eventId);
				SingletonBehaviour<cScenarioManager>.Instance.StartEventScenario(false, null,
					() => {
						// Runs after the scenario completes: this scene is ended first, then the
						// scene changes to the final rating.
						cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "LifeSpanEnd", false);
						cScrFinalRating.ChangeScene();
					});
		}
	}
}
