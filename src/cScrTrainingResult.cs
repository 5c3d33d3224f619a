/*
 * Shows the result of a training run for the main doll. Boot reads the doll's parameters,
 * condition and tension, and start initialises cTrainingResultInfoView and the CompSequenceManager
 * with those values. Start notification then runs DownloadData, which holds the wait listener
 * until a cTrainingResultRequest reports finished or error through TrainingFinished. The request's
 * data callback feeds the result to the view, stores status and skills in cTemporaryStorage, sets
 * the training flag, plays the sequence, runs the tension gauge once its effect object is active,
 * and records tracking events. Scene end clears references, flushes every loaded scene and resets
 * the sequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data;
using EvviNix.Game.Const;
using Common.Game.Const;

public class cScrTrainingResult : cScene
{
	/// <summary>
	/// The main doll, read again when the tension gauge action runs; cleared at scene end.
	/// </summary>
	private cMenuDoll md;

	private cPartsParam	main_doll_param;
	private cMenuDollParameterInfo	main_doll_info;
	private int main_doll_physical = 0;
	private uint main_doll_tension = 0;
	/// <summary>
	/// Values captured at boot and handed to the view at start, before any training result is
	/// applied.
	/// </summary>
	private uint main_doll_tension_term = 0;

	private cTrainingResultInfoView result_info_view;

	private CompSequenceManager sequenceManager;

	private TrainingResult.TrainingApiResult res_data;

	/// <summary>
	/// Set together by the two request callbacks; co_TrainingResult waits only on TrainingFinished.
	/// </summary>
	private bool	TrainingFinished;
	private bool	TrainingError;

	/// <summary>
	/// Request holder parented to this transform and destroyed from the request's DestroyCallback.
	/// </summary>
	private GameObject req_obj;

	//"スキル獲得"情報フラグ
	private bool skill_flag = false;

	//-------------------------------------------------------------------------------

	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Training, "TrainingResult");
	}

	//-------------------------------------------------------------------------------
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		// The menu atlas is switched to the Tension set before the UI is initialised.
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.Tension);

		if (mGUIObjectNames != null && 0 < mGUIObjectNames.Length)
		{
			InitRoot(mGUIObjectNames[0]);
		}

		// フッターボタンは常時アクティブ
		cScrNavigation.ChangeFooterButtonDisableFlag(false);

		// ドールのパラメータ取得
		md = cMenuDollManager.GetManager().GetMainDoll();
		// Parameters are recalculated before the totals and tension are read, so the snapshot
		// matches the doll's current state.
		md.ParamInfo.CalcParameters(null);

		main_doll_param = md.ParamInfo.TotalParam;		// 各パラメータ格納
		main_doll_physical = md.ParamInfo.ConditionInfo.Condition;
		main_doll_tension = md.ParamInfo.TensionInfo.Tension;
		main_doll_tension_term = md.ParamInfo.TensionInfo.TensionTerm;


		// トレーニング結果表示の初期化
		result_info_view = cUtl.GetComponent<cTrainingResultInfoView>(FindUIObject(mGUIObjectNames[0] + "/Anchor(center)"));

		result_info_view.InitTensionIconAnimaition();

		result_info_view.InitSound();
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		// Looked up again at start with the same path used at boot.
		result_info_view = cUtl.GetComponent<cTrainingResultInfoView>(FindUIObject(mGUIObjectNames[0] + "/Anchor(center)"));

		var root = GameObject.Find(mGUIObjectNames[0]);
		sequenceManager = cUtl.GetComponent<CompSequenceManager>(root);

		// The sequence is reset and bound before the view Init and the sequence Init. Playing it
		// waits for IApiDataLoadingSucceeded.
		sequenceManager.Reset();
		result_info_view.SetSequenceManager(sequenceManager);
		result_info_view.Init(
			new cStatusInfo(main_doll_param),
			new cConditionInfo(main_doll_physical),
			new cTensionInfo(main_doll_tension, main_doll_tension_term)
		);

		sequenceManager.Init();

		//	ボタンの充てん処理を有効にしておく
		GameObject ok_button = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide2/Sprite(cmn_bg09)/cmn_button07(ok)");
		// A missing button or collider is skipped; otherwise the OK button's collider is enabled
		// so it takes taps.
		if (ok_button != null)
		{
			BoxCollider col = ok_button.GetComponent<BoxCollider>();
			if (col != null)
			{
				col.enabled = true;
			}
		}
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		List<UITweener> tweens = cTweenGroup.GetGroups();
		if (tweens != null)
		{
			// Every object in the tween groups gets its UIButton and BoxCollider enabled, where
			// present.
			tweens.ForEach(tween =>
			{
				if (tween != null)
				{
					var btn = tween.gameObject.GetComponent<UIButton>();
					if (btn != null) btn.enabled = true;
					var col = tween.gameObject.GetComponent<BoxCollider>();
					if (col != null) col.enabled = true;
				}
			});
		}

		// DownloadData calls Enter on the listener and Exit only after the request finishes, so
		// scene start waits for the server result.
		StartCoroutine(DownloadData(listener));
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		List<UITweener> tweens = cTweenGroup.GetGroups();
		if (tweens != null)
		{
			// Each tween object is hidden through cSetActive if it has one. Its tween is then
			// rewound and enabled so it plays from the start.
			tweens.ForEach(tween =>
			{
				if (tween != null)
				{
					var setActive = tween.gameObject.GetComponent<cSetActive>();
					if (setActive != null)
						setActive.Hide();
					tween.ResetToBeginning();
					tween.enabled = true;
				}
			});
		}
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
		result_info_view.End(true);		//シーン終了時効果音停止
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		md = null;
		main_doll_param = null;
		main_doll_info = null;

		result_info_view = null;

		// Enter is called on the listener before flushing. Wait yields every frame with no exit,
		// so it keeps running until the coroutine is stopped or the object is destroyed.
		listener.Enter(this);

		//	残っているシーンはすべて消しておく
		cSceneLoader.GetMan().FlushAllScene();	// 自分を破棄

		// sequenceManager was fetched at start and is reset after every scene is flushed.
		sequenceManager.Reset();

		StartCoroutine(Wait(listener));
	}

	

	private IEnumerator Wait(IWaitListener listener)
	{
		while (true)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Returns the Sprite(cmn_bg09) child of the root object, or null when it is not found.
	/// </summary>
	private GameObject GetResultView()
	{
		// 大枠を先に取得しておく
		GameObject MenuItem = GameObject.Find(mGUIObjectNames[0]);

		// 成功失敗表示
		GameObject bg = cGameObjectUtl.FindInChildren(MenuItem, "Sprite(cmn_bg09)");
		if (bg == null)
		{
			return null;
		}

		return bg;
	}

	public IEnumerator DownloadData(IWaitListener listener)
	{
		TrainingFinished = false;
		TrainingError = false;

		listener.Enter(this);

		yield return StartCoroutine(co_TrainingResult());

		listener.Exit(this);
	}

	private void DownloadFinishedTrainingResult()
	{
		TrainingFinished = true;
		TrainingError = false;
	}

	private void DownloadErrorTrainingResult()
	{
		TrainingFinished = true;
		TrainingError = true;
	}

	private IEnumerator co_TrainingResult()
	{
		TrainingFinished = false;
		TrainingError = false;

		// The request runs as its own coroutine. This loop polls TrainingFinished each frame, so
		// it keeps waiting if neither callback fires.
		StartCoroutine(co_TrainingResultRequest());

		while (!TrainingFinished)
		{
			yield return null;
		}
	}

	private IEnumerator co_TrainingResultRequest()
	{
		req_obj = new GameObject("cTrainingResultRequest");
		req_obj.transform.parent = this.transform;
		cTrainingResultRequest TrainingResultRequest = req_obj.AddComponent<cTrainingResultRequest>();
		// Success and title-back both end the wait, the latter marking an error. API data arrives
		// separately in IApiDataLoadingSucceeded, and the destroy callback removes req_obj.
		TrainingResultRequest.SucceededCallback = new Action(DownloadFinishedTrainingResult);
		TrainingResultRequest.TitleBackCallback = new Action(DownloadErrorTrainingResult);
		TrainingResultRequest.ApiDataLoadingSucceededCallback = new Action<TrainingResult.TrainingApiResult>(IApiDataLoadingSucceeded);
		TrainingResultRequest.DestroyCallback = new Action(() =>
		{
			GameObject.Destroy(req_obj);
		});
		TrainingResultRequest.AttachComponent();
		TrainingResultRequest.ReqStart();
		yield return null;
	}

	private void IApiDataLoadingSucceeded(TrainingResult.TrainingApiResult _res_data)
	{
		res_data = _res_data;

		// A maxed-out status shows the TrainingStatusMax dialog and returns before any display,
		// storage, flag or tracking step.
		if (res_data.is_max_status)
		{
			OpenDialog("TrainingStatusMax");
			return;
		}

		cScrNavigation.ChangeFooterButtonDisableFlag(false);	// フッターボタンはアクティブに

		result_info_view.SetTrainingResultInfo(new cTrainingResultInfo(res_data));

		//	一時保管
		SingletonFactory<cTemporaryStorage>.getInstance().Save(eTemporaryStorage.TRAINING_PARAM, res_data.status);
		//	一時保管
		SingletonFactory<cTemporaryStorage>.getInstance().Save(eTemporaryStorage.TRAINING_SKILL, res_data.skills);
		//	結果表示時にフラグを立てる
		uint TrainingId = (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.TRAINING_ID);
		// TRAINING_ID must already be in cTemporaryStorage, since the loaded value is cast to
		// uint. The flag is set and saved immediately.
		SystemData.TrainingData.setFlag(TrainingId);
		SystemData.TrainingData.saveFlag();

		//	演出シーケンス開始(テンションゲージ以外の演出)
		sequenceManager.Play();

		//	テンションゲージの演出
		Action action = () =>
		{
			// Reads tension from the doll at the time the action runs, not the boot snapshot.
			result_info_view.SetTensionGauge(new cTensionInfo(md.ParamInfo.TensionInfo.Tension, md.ParamInfo.TensionInfo.TensionTerm));
		};

		StartCoroutine(co_PlayTensionGaugeAnimation(action));

		//	コインの消費
		uint TrainingId2 = (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.TRAINING_ID);
		GameSys.Data.IDB.Impl.MstTrainingList list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_training] as GameSys.Data.IDB.Impl.MstTrainingList;
		// Records are keyed by the id's decimal string; for example, id 12 uses key 12.
		GameSys.Data.IDB.Impl.MstTraining training =  list[System.Convert.ToString(TrainingId2)];

		string category = "Normal Training";
		// Category 2 is reported as special training; any other value is reported as normal.
		if (training.category == 2) category = "Special Training";
		TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.Training, category, training.name,"", 1 );
		TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.Training, "Total", category, training.name, 1);

		if (category == "Special Training")
		{
			// The coin spend is reported only for special training, using consumeContainer rather
			// than the unlock container.
			TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.SpendCoin, "Spend Coin", "Special Training", training.name, training.consumeContainer.getCoinQty());
		}
	}

	private IEnumerator co_PlayTensionGaugeAnimation(Action action)
	{
		GameObject uiParentObj = FindUIObject(mGUIObjectNames[0]);
		GameObject tensionEffObj = cGameObjectUtl.FindInChildren(uiParentObj, "Sprite(ui_Tension_eff)");

		// Polls activeSelf once per frame; the action runs on the first frame the effect object is
		// active.
		while (!tensionEffObj.activeSelf)
		{
			yield return null;
		}

		if (action != null) action();
	}

	private void IAPIError(eApiResultCode res_code)
	{
		// The dialog key is the enum member's name.
		OpenDialog(res_code.ToString());
	}

	private void OpenDialog(string key)
	{
		cMenuTextManager mgr = cMenuTextManager.GetManager();
		if (mgr == null) return;

		string[] msgText = mgr.GetMenuTexts(key);

		string strText = msgText[1];
		string strSubText = msgText[2];

		cScrCommon.ShowDialogOK
		(
			strText,
			strSubText,
			string.Empty,
			()=>
			{
				//	利用可能かを判定する
				bool bTrainigOk = false;

				//	判定にはゲーム内日付などの情報を使用するため、データマネージャを参照
				cUserDataManager pMgr = cUserDataManager.GetManager();
				if (pMgr != null)
				{
					cInGameDateTimeInfo pIngameDateTimeInfo = pMgr.GetGameDateTimeInfoNow();
					if (pIngameDateTimeInfo != null)
					{
						// IsNormalRace(true) decides the destination: true returns to the Home
						// menu, while false or a missing manager or date info goes to
						// TrainingMenu.
						bTrainigOk = pIngameDateTimeInfo.IsNormalRace(true);
					}
				}

				//	一定条件を満たせば、ハブスレンに戻る
				if(bTrainigOk == true)
				{
					cSceneLoader.GetMan().ChangeScene(
						cSceneGroup.Group.Home,
						"Menu",
						false,
						false);
				}
				else
				{
					//	一定条件を満たさない場合には、トレーニング画面に
					cSceneLoader.GetMan().ChangeScene(
						cSceneGroup.Group.Training,
						"TrainingMenu",
						false,
						false);
				}
			},
			null,
			0
		);
	}

	protected override void OnBackButton()
	{
		if (m_state == eState.Main && m_root != null)
		{
			// アクティブボタンを探す
			CompSequenceManager seqMgr = m_root.GetComponent<CompSequenceManager>();
			// Back is ignored until every sequence step reports done.
			if (seqMgr != null && !seqMgr.all_done)
			{
				return;
			}

			cButtonExpand but = m_root.GetComponentInChildren<cButtonExpand>();
			if (but != null)
			{
				but.SendMessage("PlaySE");
			}

			// DontRequireReceiver keeps the broadcast from logging an error when no component
			// handles backToMenu.
			m_root.BroadcastMessage("backToMenu", SendMessageOptions.DontRequireReceiver);
		}
	}
}
