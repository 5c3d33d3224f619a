/*
 * Shows the result of one mission round and sends the player on from it. At boot it clears the
 * mission stamp preview cache, loads the result textures, ends any dedicated loading screen, sets
 * bMissionClear from the cached mission result and draws the course icon. At start it wires the OK
 * button to Decide, builds a cRoundResultInfo from the cached mission, the round stats, the
 * bonuses and the drop lists, and passes it to cRoundResultInfoView. It then picks the result BGM
 * and turns on the UI camera one frame later. Most methods read the mission cache returned by
 * cMissionManager.LoadMissionCache, and Decide later uses bMissionClear to choose between leaving
 * the mission and advancing the round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using Common.Game.Const;

public class cScrRoundResult : cScene
{
	/*===========================================================================================
		public function
	*===========================================================================================*/
	public cScrRoundResult() {}

	/// <summary>
	/// Path of the centre anchor under the first GUI object; the buttons, the result view and
	/// SetButtonActive are all looked up below it.
	/// </summary>
	protected string RootObjectName { get { return mGUIObjectNames[0] + "/Anchor(center)"; }}

	/*-------------------------------------------------------------------------------------------
		1.(Phase : boot)
			処理の中で初期化が必要な変数や、シーン外から参照される変数はここで初期化
	 ---------------------------------------------------------------------------------------------*/
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// ミッションスタンプなど事前ダウンロード情報のキャッシュ削除
		cMissionStampPreviewInfoDownloader missionStampPreviewInfoDownloader =
			SingletonBehaviour<cMissionStampPreviewInfoDownloader>.Instance;

		// The downloader singleton may not exist, so its cache is cleared only when it does.
		if (missionStampPreviewInfoDownloader != null)
		{
			missionStampPreviewInfoDownloader.RemoveCache();
		}

		cAtlasManager atlasManager = cAtlasManager.GetManager();
		atlasManager.SetMenuTexture(cAtlasManager.eSceneType.RaceResult);

		// InitRoot runs only when at least one GUI object name is configured.
		if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
		{
			InitRoot(mGUIObjectNames[0]);
		}
		// 専用ローディング中だったら終了する
		if (cScrDedicatedLoading.IsActiveScene())
		{
			cScrDedicatedLoading.EndScene();
		}

		//コース画像差し替え
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		// The mission counts as cleared when there is no cache, no result, or the result marks the
		// mission end; a result with end = false leaves bMissionClear false, so Decide takes the
		// round branch.
		bMissionClear = (cache == null || cache.ResultInfo == null || cache.ResultInfo.end);
		// Course art comes from the course data for the cached round's CourseId and is drawn onto
		// the background sprite.
		cCourseInfo courseInfo = new cCourseInfo(cDataContainerUtl.LoadData<cCourseData>(cache.mRoundData.CourseId));
		courseInfo.DrawIcon(FindUIObject(mGUIObjectNames[0] + "/Sprite (cmn_bg09)"));
	}

	/*-------------------------------------------------------------------------------------------
		2.(Phase : main)
			最初の画面が見えた瞬間に行いたい処理を行う
	 ---------------------------------------------------------------------------------------------*/
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		GameObject root = GameObject.Find(RootObjectName);

		// Each entry in mRoundBeforeButtonList binds the button found under the root to the method
		// it names, so renaming Decide means updating the list too.
		foreach ( cButtonEvent buttonEvent in mRoundBeforeButtonList)
		{
			GameObject ButtonMessage =  cScene.FindObj(root, buttonEvent.buttonName);
			cButtonUtl.AddButtonEvent(ButtonMessage, this, buttonEvent.methodName);
		}

		// Besides filling the view, DrawResultInfo queues the MissionResult scene for a cleared
		// mission and starts the sequence manager's actions.
		DrawResultInfo();
		cMenuBg.Display(false);

		// 遷移種別によってサウンド変更
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		// A result with end set plays Result_End; any other result plays Result_Continue.
		bool isNormalMiss = cache.ResultInfo.end;
		SoundController.BGMSituation situation = isNormalMiss ? SoundController.BGMSituation.Result_End : SoundController.BGMSituation.Result_Continue;
		SoundController.Instance.PlayBgm(situation);

		Queue<System.Action> ActionQueue = SingletonBehaviour<cSequenceManager>.Instance.ActionQueue;
		// co_ActionWait waits one frame, then saves the UI camera state and turns the camera on.
		StartCoroutine(co_ActionWait(ActionQueue));
	}

	/// <summary>
	/// Gathers everything the result screen shows into one cRoundResultInfo and passes it to the
	/// view, sends a tracking event, then queues MissionResult if the mission was cleared and
	/// starts the sequence actions; subclasses may override it.
	/// </summary>
	protected virtual void DrawResultInfo()
	{
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		ResultRound.ResultRoundResult roundResult = (cache != null) ? cache.ResultInfo : null;

		UserRoundList roundList = SingletonBehaviour<IDBManager>.Instance[eIDBD.round_stats] as UserRoundList;
		// Round stats are keyed as mission id, a dot, then round number, so mission "12" round 3
		// gives the key "12.3".
		string key = ((cache.MissionId + ".") + cache.mRoundData.RoundNo);

		UserRound round = roundList[key];

		GameObject ResultInfoRoot = FindUIObject(RootObjectName);
		if (ResultInfoRoot != null)
		{
			// 表示に必要な情報を渡して上げる
			// 設定は更新になっているため前の状態は保存しておく
			cRoundRecord[] doll_record	= MakeDollRecord();
			cRoundBonus round_bonus		= MakeRoundBonus();
			cMisteryBoxList miterybox	= MakeMisteryBoxList();
			cMisteryBoxList getterybox	= MakeGetMisteryBoxList();
			
			// The view component is reused if present and added otherwise, so repeated calls fill
			// the same view.
			mResultInfoView = ResultInfoRoot.GetComponent<cRoundResultInfoView>();
			if (mResultInfoView == null)
			{
				mResultInfoView = ResultInfoRoot.AddComponent<cRoundResultInfoView>();
			}

			// UI処理側で表示できない値は作り直してもっていく(例：ステアップした後のステータス)
			cRoundResultInfo info = new cRoundResultInfo(
														doll_record
													,	round_bonus
													,	miterybox
													,	getterybox
													,	round
													);
			info.MissionId		= (cache == null)? "0": cache.MissionId;
			// Each of these fields falls back to "0", 0 or null when no mission is cached.
			info.RoundNo		= (cache == null)? 0: cache.RoundNo;
			info.MaxRound		= (cache == null)? 0: cache.RoundNum;
			info.bRoundWin		= (roundResult != null) && (roundResult.vd);
			info.bMissionEnd	= (roundResult != null) && (roundResult.end);

			// ステUP用パラメータ(失格時は前回と変わらないため同じーの参照を呼ぶ.9)
			info.PreParam		= (cache == null)? null: cache.DollParamInfo;
			// PreParam keeps the cached doll parameters, and ResetStatus recomputes the main doll
			// before AfterParam is read, so the info carries both the before and the after values.
			cMenuDollManager.GetManager().GetMainDoll().ResetStatus();
			info.AfterParam		= cMenuDollManager.GetManager().GetMainDoll().ParamInfo;

			// クリア報酬タイプ
			info.CrystalBonusType	= (roundResult == null) ? 0 : roundResult.GetAttributeValue(eMissionAttributeType.B_GCN);
			info.ExpBonusType		= (roundResult == null) ? 0 : roundResult.GetAttributeValue(eMissionAttributeType.B_EXP);

			// ミステリーボックスの抽選数
			info.MisteryBoxCounter	= (cache == null)? null: cache.DropRarityCounter;
	
			// レベルマップ
			info.LevelMap			= (roundResult == null) ? null : roundResult.lv_map;

			// 使用したダッシュブーストの数
			info.UseBoostNum		=  (cache == null)? 0: cache.GetRaceDollInfo(0).DashBoostNum;

			// コース情報(テスト用)
			info.MapName	= cache.GetMapInfo().MapName;
			// The map name, goal length and weather list are all read from the cached map info.
			info.MapLength	= cache.GetMapInfo().GetGoalLength();
			info.WeatherList = cache.GetMapInfo().WeatherList;

			mResultInfoView.SetRoundResultInfo(info);

			// 計測
			cMissionData mission = cDataContainerUtl.LoadData<cMissionData>(cache.mRoundData.MissionId);
			// The tracking label is the category name and the mission name joined by a slash. The
			// status follows bMissionClear, so a round won with end = false still reports Lose.
			string label = string.Format("{0}/{1}", cMissionManager.GetMissionName(cache.mMissionCategoryData.Id), mission.Name);
			string status = String.Empty;
			if( bMissionClear == true ) {
				status = "Win";
			} else {
				status = "Lose";
			}
			
			// Only Normal, SpEvent and Compe missions send a tracking event, each under its own
			// category; other kinds send none.
			switch (cache.MissionType) {
			case eMissionKind.Normal:
				TapjoyContentController.TrackEvent(
					TapjoyContentController.TrackCategory.NormalRace,
					"Result",
					status,
					label,
					1);
				break;
			case eMissionKind.SpEvent:
				TapjoyContentController.TrackEvent(
					TapjoyContentController.TrackCategory.SpEventRace,
					"Result",
					status,
					label,
					1);
				break;
			case eMissionKind.Compe:
				TapjoyContentController.TrackEvent(
					TapjoyContentController.TrackCategory.VSRace,
					"Result",
					status,
					label,
					1);
				break;
			default:
				break;
			}

		}

		// A cleared mission queues the MissionResult scene change in the Mission group, whether or
		// not the view root was found.
		if (bMissionClear==true)
		{
			cSceneLoader.GetMan().AddChangeScene(cSceneGroup.Group.Mission, "MissionResult", cSceneObserver.Group.Default);
		}

		cSequenceManager.Instance.StartAction();
	}

	/// <summary>
	/// Returns a two-slot array holding the first two records of the current round, or two null
	/// slots when no mission is cached; the round's record list must hold at least two entries.
	/// </summary>
	protected cRoundRecord[] MakeDollRecord()
	{
		cRoundRecord[] dollRecordList= new cRoundRecord[2];

		// ミッションなしなのでダミ―
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		if (cache == null)
		{
			return dollRecordList;
		}
		
		cRoundRecord[] recordList = cache.RoundRecordList.GetRecord(cache.RoundNo);
		
		dollRecordList[0] = recordList[0];
		dollRecordList[1] = recordList[1];

		return dollRecordList;
	}

	/// <summary>
	/// Copies experience, game coin, the optional cute boost and the rating point from the round
	/// result into a new cRoundBonus, casting each to int. With no cache or no result the bonus
	/// keeps its defaults, and a missing result also logs an error.
	/// </summary>
	protected cRoundBonus MakeRoundBonus()
	{
		cRoundBonus roundBonus = new cRoundBonus();
		
		// ミッションなしなのでダミ―
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		if (cache == null)
		{
			return roundBonus;
		}
		
		ResultRound.ResultRoundResult roundResult = cache.ResultInfo;
		if (roundResult == null)
		{
			Debug.LogError("no-bonus.");
			return roundBonus;
		}

		roundBonus.mExpBonus.TotalBonus =				(int)roundResult.result_exp;
		roundBonus.mCrystalBonus.RoundBonus =			(int)roundResult.game_coin;
		// The cute bonus is set only when the boost list exists and has a "cute" key.
		if (roundResult.coin_boost_list != null && roundResult.coin_boost_list.ContainsKey("cute"))
		{
			int cute = (int)roundResult.coin_boost_list["cute"];
			roundBonus.mCrystalBonus.CuteBonus = cute;
		}
		roundBonus.mRatingPoint.RatingPoint =			(int)roundResult.rating_pt;
		
		return roundBonus;
	}


	/// <summary>
	/// Turns every non-null entry of r_drop_info into a cMisteryBoxInfo, keeping list order; a
	/// missing cache, result or drop list gives an empty list.
	/// </summary>
	protected cMisteryBoxList MakeMisteryBoxList()
	{
		cMisteryBoxList list = new cMisteryBoxList();

		// ミッションなしなのでダミ―
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		if (cache == null)
		{
			return list;
		}
		
		ResultRound.ResultRoundResult roundResult = cache.ResultInfo;
		if (roundResult == null)
		{
			return list;
		}
		
		List<ResultRound.RoundDropDetail> dropList = roundResult.r_drop_info;

		if (dropList == null)
		{
			return list;
		}

		foreach(var drop in dropList)
		{
			if (drop == null)
			{
				continue;
			}
			
			cMisteryBoxInfo mistery = MakeMisteryBoxInfo(drop);
			list.Add( mistery );
		}
		return list;
	}

	/// <summary>
	/// Builds only the obtained drops: drop_list holds indexes into r_drop_info, and each in-range
	/// index with a non-null entry becomes a cMisteryBoxInfo. For drop_list {2, 0, 9} over five
	/// drops, the list holds entries 2 then 0, and 9 is skipped.
	/// </summary>
	protected cMisteryBoxList MakeGetMisteryBoxList()
	{
		cMisteryBoxList list = new cMisteryBoxList();
		
		// ミッションなしなのでダミ―
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		if (cache == null)
		{
			return list;
		}
		
		ResultRound.ResultRoundResult roundResult = cache.ResultInfo;
		if (roundResult == null)
		{
			return list;
		}
		
		List<ResultRound.RoundDropDetail> dropList = roundResult.r_drop_info;

		if (dropList == null)
		{
			return list;
		}
		
		// ミステリーボックスのみ
		uint[] getListIdx = roundResult.drop_list;

		if (getListIdx == null)
		{
			return list;
		}

		foreach( uint idx in getListIdx)
		{
			if (idx < 0 || idx >= dropList.Count)
			{
				continue;
			}

			ResultRound.RoundDropDetail drop = dropList[(int)idx];

			if (drop == null)
			{
				continue;
			}

			cMisteryBoxInfo mistery = MakeMisteryBoxInfo(drop);
			list.Add( mistery );
		}
		return list;
	}
	/// <summary>
	/// The enum name of the drop rank becomes the first constructor argument, and the drop's from
	/// value is cast to eRoundDropType.
	/// </summary>
	protected cMisteryBoxInfo MakeMisteryBoxInfo(ResultRound.RoundDropDetail drop)
	{

		eItemType type = drop.item_type;		//Doll, Item
		string id = drop.item_id;				//アイテムはマスターのID, Dollは 2_ecv_p_01_001_02 など
		eRoundDropRank rank = drop.drop_rank;	//開発では使いません
		cMisteryBoxInfo mistery = new cMisteryBoxInfo(rank.ToString(), true, type, id);
		mistery.DropType = (eRoundDropType)drop.from;	//ドロップタイプ
		return mistery;
	}

	/// <summary>
	/// Saves whether the UI camera was on before enabling it, so the ending phase can restore that
	/// state.
	/// </summary>
	IEnumerator co_ActionWait(Queue<System.Action> ActionQueue)
	{
		yield return null;

		// カメラをコントロールできるようにする
		mbEnableCamera = cNguiUtl.IsEnableUICamera();
		cNguiUtl.EnableUICamera(true);
	}

	/// <summary>
	/// Enables or disables every UIButton under the root; does nothing when the root is not found.
	/// </summary>
	private void SetButtonActive(bool bActive)
	{
		GameObject base_obj = GameObject.Find(RootObjectName);
		if (base_obj!=null)
		{
			UIButton[] components = base_obj.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in components)
			{
				button.enabled = bActive;
			}
		}
	}
	
	/*-------------------------------------------------------------------------------------------
		3.(Phase : ready)
			シーンが移行する前に行いたい処理を行う
	 ---------------------------------------------------------------------------------------------*/
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
		// Restores the UI camera state saved by co_ActionWait.
		cNguiUtl.EnableUICamera( mbEnableCamera );
	}

	/*-------------------------------------------------------------------------------------------
		5.(Phase : end)
			終了時に呼ばれるメッセージ
	 ---------------------------------------------------------------------------------------------*/
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		// Flushes all scenes held by the loader, then frees the RaceResult textures loaded at
		// boot.
		cSceneLoader.GetMan().FlushAllScene();

		// テクスチャの掃除
		cAtlasManager atlasManager = cAtlasManager.GetManager();
		atlasManager.DeleteTexture( cAtlasManager.eSceneType.RaceResult );
	}
	//-------------------------------------
	public void Decide()
	{
		// OK button handler. A cleared mission or a failed round ends this scene, and the preload
		// end action then plays the RaceResult tutorial or calls EndResultChangeScene; a passed
		// round that doesn't end the mission advances the round instead.
		if (bMissionClear == true)
		{
			cSceneLoader.SetPreloadEndAction
			(	() =>
				{
					// チュートリアル中はレースリザルトに戻らない
					if (SingletonBehaviour<cTutorial>.Instance.IsEndRaceEvent())
					{
						// レース終了イベントチュートリアル
						SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.RaceResult);
					}
					else
					{
						EndResultChangeScene();
					}
				}
			);

			// The scene group comes from the parent object's name, and the scene from this
			// object's name.
			cSceneLoader.GetMan().EndScene(cSceneGroup.GetGroup(transform.parent.name),name);
		}
		else
		{
			// ミッションの状態を更新
			cMissionInfoCache cache = cMissionManager.LoadMissionCache();
			ResultRound.ResultRoundResult roundResult = (cache != null) ? cache.ResultInfo : null;

			// vd marks the round as passed; this branch needs a cached result, since it is read
			// directly.
			bool isPass = roundResult.vd;
			if (isPass == true)
			{
				// 次ラウンドへ
				StartCoroutine(AdvanceRound());
			}
			else
			{
				cSceneLoader.SetPreloadEndAction
				(	() =>
					{
						// チュートリアル中はレースリザルトに戻らない
						if (SingletonBehaviour<cTutorial>.Instance.IsEndRaceEvent())
						{
							// レース終了イベントチュートリアル
							SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.RaceResult);
						}
						else
						{
							EndResultChangeScene();
						}
					}
				);
				
				cSceneLoader.GetMan().EndScene(cSceneGroup.GetGroup(transform.parent.name),name);
			}
		}
	}

	/// <summary>
	/// Waits for cMissionManager.AdvanceRound to finish before changing to the page returned by
	/// GetNextPage in the Mission group.
	/// </summary>
	private IEnumerator AdvanceRound()
	{
		yield return StartCoroutine(cMissionManager.AdvanceRound());
		
		//次ステップへ
		string nextPage = GetNextPage();
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission,nextPage);
	}
	
	/// <summary>
	/// Override point for where a finished result leads; the default goes to Menu in the Home
	/// group.
	/// </summary>
	protected virtual void EndResultChangeScene() 
	{
		// ここは標準の戻るボタンの動作
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "Menu");
	}

	/// <summary>
	/// Override point for the scene loaded after a passed round.
	/// </summary>
	protected virtual string GetNextPage()
	{
		// 標準のレース進行
		return "RoundBefore";
	}

	protected override void OnBackButton()
	{
		// Back is handled only in the Main state and only once a root object exists.
		if (m_state != eState.Main)
		{
			return;
		}

		if (m_root == null)
		{
			return;
		}

		cButtonSendMessage buttonSendMessage = m_root.GetComponentInChildren<cButtonSendMessage>();
		// Back calls Decide only when the first cButtonSendMessage under the root targets this
		// scene, so it mirrors the OK button.
		if (buttonSendMessage != null && buttonSendMessage.mEventDelegate != null && buttonSendMessage.mEventDelegate.target == this)
		{
			Decide();
		}
	}

	//================================================
	//変数
	//================================================
	bool	mbEnableCamera;
	/// <summary>
	/// View that receives the cRoundResultInfo; DrawResultInfo finds it or adds it.
	/// </summary>
	protected cRoundResultInfoView mResultInfoView;
	//================================================
	//ボタンリスト（ゴリゴリに書かれてる。。すまぬ）
	private cScene.cButtonEvent[] mRoundBeforeButtonList =
	{
		new cScene.cButtonEvent("cmn_button07(ok)"		,"Decide"),
	};

	// ミッション達成をしたか
	protected bool bMissionClear = false;
}
