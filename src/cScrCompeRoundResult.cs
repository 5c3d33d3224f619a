/*
 * Builds the competition round result screen. DrawResultInfo gathers the cached mission result,
 * the stored round stats and the doll records into a cCompeRoundResultInfo and hands it to the
 * result view. It then sends a win or lose tracking event chosen by mission kind, queues the
 * follow-up scenes and starts the sequence manager. Whether a level-up scene is added before the
 * mission result scene depends on the best and current run levels. After the result, control goes
 * either to the home menu or to the post-competition mission select screen, and the next page is
 * the same pre-round page used when entering a race.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cScrCompeRoundResult : cScrRoundResult
{
    // いろいろは親クラスで作成
    //----

	protected override void DrawResultInfo()
	{
		var info = cMissionManager.LoadMissionCache();
		var round_info = info == null ? null : info.ResultInfo;
        var user_round_stats_data = SingletonBehaviour<IDBManager>.Instance[eIDBD.round_stats] as UserRoundList;
		// Round stats are keyed by the mission id and the round number joined with a dot; for
		// example, mission "M10" round 2 gives the key "M10.2".
		var user_round_key = info.MissionId + "." + info.mRoundData.RoundNo;

        UserRound user_round_data = user_round_stats_data[user_round_key];

		var root = FindUIObject( RootObjectName );
		if ( root != null )
		{
			var doll_records = MakeDollRecord();
			var bonus = MakeRoundBonus();
			var misteryboxlist = MakeMisteryBoxList();
            var getmisterboxlist = MakeGetMisteryBoxList();
            // The run level info takes its level and time values directly from the result info.
            var run_level = new cRunLevelInfo();
            run_level.lv = round_info.run_lv;
            run_level.ntime = round_info.n_rank_time;

			var result_info = new cCompeRoundResultInfo(doll_records, bonus, misteryboxlist, getmisterboxlist, user_round_data, run_level);
			result_info.MissionId = info == null ? "0" : info.MissionId;
			result_info.RoundNo = info == null ? 0 : info.RoundNo;
			result_info.MaxRound = info == null ? 0 : info.RoundNum;
			result_info.bRoundWin = round_info != null ? round_info.vd : false;
			result_info.bMissionEnd = round_info != null ? round_info.end : false;
			result_info.PreParam = info == null ? null : info.DollParamInfo;

			// The main doll's status is reset before its parameters are read as the after-state.
			// PreParam comes from the doll parameters held in the mission cache, so the view
			// receives both the before and after values.
			cMenuDollManager.GetManager().GetMainDoll().ResetStatus();
			result_info.AfterParam = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;

			result_info.CrystalBonusType = round_info == null ? 0 : round_info.GetAttributeValue( EvviNix.Game.Const.eMissionAttributeType.B_GCN );
			result_info.ExpBonusType = round_info == null ? 0 : round_info.GetAttributeValue( EvviNix.Game.Const.eMissionAttributeType.B_EXP );

			result_info.MisteryBoxCounter = info == null ? null : info.DropRarityCounter;

			result_info.LevelMap = round_info == null ? null : round_info.lv_map;
            result_info.UseBoostNum = info == null ? 0 : info.GetRaceDollInfo( 0 ).DashBoostNum;

			var mapInfo = info.GetMapInfo();
			result_info.MapName = mapInfo.MapName;
			result_info.MapLength = mapInfo.GetGoalLength();
			result_info.WeatherList = mapInfo.WeatherList;

			// An existing view component on the root is reused, and one is added only when none is
			// present.
			var view_cmp = root.GetComponent<cCompeRoundResultInfoView>();
			if ( view_cmp == null )
			{
				view_cmp = cGameObjectUtl.AddComponentOnce<cCompeRoundResultInfoView>( root );
			}
			view_cmp.SetRoundResultInfo( result_info );

			var missionData = cDataContainerUtl.LoadData<cMissionData>( info.mRoundData.MissionId );

			// The tracking label is the mission category name and the mission name joined by a
			// slash.
			string missiontype = string.Format( "{0}/{1}", cMissionManager.GetMissionName(info.mMissionCategoryData.Id), missionData.Name );

			string result = string.Empty;
			if ( bMissionClear )
			{
				result = "Win";
			}
			else
			{
				result = "Lose";
			}

			// Mission kinds other than Normal, SpEvent and Compe send no tracking event.
			switch( info.MissionType )
			{
			case EvviNix.Game.Const.eMissionKind.Normal:
				TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.NormalRace, "Result", result, missiontype, 1 );
				break;
			case EvviNix.Game.Const.eMissionKind.SpEvent:
				TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.SpEventRace, "Result", result, missiontype, 1 );
				break;
			case EvviNix.Game.Const.eMissionKind.Compe:
				TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.VSRace, "Result", result, missiontype, 1 );
				break;
			}
		}


        // ベストランレベルとセットランレベルで、レベルアップ判定をする
        var BestRunLevel = round_info.BestRunLevel;
        var RunLevel = round_info.RunLevel;
        // The level-up scene is added only when the new run level is strictly higher than the best
        // one. It is added before MissionResult.
        if( BestRunLevel < RunLevel)
        {
            // ランレベルが上がっていたら、レベルアップシーンを追加
            cSceneLoader.GetMan().AddChangeScene(cSceneGroup.Group.Mission, "CompeLevelUpResult", cSceneObserver.Group.Default);
        }

        // 今回の結果報告シーンを追加
		cSceneLoader.GetMan().AddChangeScene( cSceneGroup.Group.Mission, "MissionResult", cSceneObserver.Group.Default );

        // 始動
		SingletonBehaviour<cSequenceManager>.Instance.StartAction(0f);
	}

    protected override void EndResultChangeScene()
    {
        // 引き続き挑戦するか聞いているシーンへ飛ぶ
        if (SingletonBehaviour<cTutorial>.Instance.IsRaceToHome())
        {
            cScrMenu.ChangeScene();
        }
        else
        {
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelectCompeAfter", false, true);
        }
    }

    // 遷移先は「レースへ出走ボタンを押したとき」と同じにする。
    protected override string GetNextPage()
    {
        return "RoundCompeBefore";
    }
};
