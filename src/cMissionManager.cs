/*
 * Mission scene controller plus static helpers that keep mission progress in the shared
 * cTemporaryStorage under the "RoundInfo" key. SetMissionCategory selects a category and
 * AdvanceRound moves the cache to the next round's data; both load, change and save the same cache
 * object, and ClearMissionCache removes it. SaveNextScene and LoadNextScene work as a pair through
 * four separate storage keys. The first records where to go; the second loads that level
 * asynchronously, activates it, switches to the named scene and starts the header and footer
 * navigation for most scenes. The boot-phase wait holds the listener for three seconds, and
 * CheckTotalRankWarning compares the main doll's total rank against a race requirement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using EvviNix.Game.Const;


public class cMissionManager : cParentScene
{
	#region public param

	//
	//	オブジェクトツリーのオブジェクト名
	//

	// ミッション.
	public const string msObjNameMission = "Mission";
	// ラウンド.
	public const string msObjNameRound = "Round";
	// ラウンド用データ.
	public const string msObjNameRoundInfo = "RoundInfo";
	// マップ.
	public const string msObjNameMap = "Cource";
	// ゴール.
	public const string msObjNameGoal = "Goal";
	// スタート.
	public const string msObjNameStartLine = "StartLine";
	// 空.
	public const string msObjNameSky = "Sky";
	// その他.
	public const string msObjNameOther = "Other";
	// ドール管理.
	public const string msObjNameDollManager = "RaceDollManager";
	// 自分及び敵ドール.
	public const string msObjNameDoll = "RaceDoll";
	// GUI.
	public const string msObjNameGUI = "GUI";
	// カメラ.
	public const string msObjNameCamera = "Camera";
    // カメラ(レース)
    public const string msObjNameRaceCamera = "RaceCamera";
    // カメラ(演出)
    public const string msObjNameDramaCamera = "DramaCamera";


	//
	//	プレハブパス
	//
	public const string msPrefabPathRoot = "Prefabs/Mission/";
	public const string msPrefabPathRaceCamera = "Prefabs/Mission/RaceCamera";
    /// <summary>
    /// Unlike the other prefab paths, the drama camera prefab is not under msPrefabPathRoot.
    /// </summary>
    public const string msPrefabPathDramaCamera = "Prefabs/Camera/cam_entry";
	public const string msPrefabPathRaceDoll = "Prefabs/Mission/RaceDoll";

	//
	//	定数
	//
	public const int EnemyUniqueId = 2000000000;

	#endregion

	#region private param

    // ミッションID(DataIdTime型で渡されてくる).
    private int mMissionId;

    // ラウンド数 （　ミッションはラウンドと無関係で何ラウンドあるか未定）9/8現在と仮定.
	private int mRoundNum;

    // 現在のラウンド.
    private int mCurrentRoundNo;
	#endregion

	#region public func

	//	コンストラクタ
	public cMissionManager ()
	{
	}
	#endregion

	#region private func
	#endregion

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		// The coroutine is started by its name as a string, so renaming co_test breaks this call
		// silently.
		base.StartCoroutine ("co_test", listener);
	}


	IEnumerator co_test(IWaitListener listener)
	{
		// The listener is entered, held for a fixed three seconds and then exited; Exit is reached
		// only if the coroutine is not stopped first.
		listener.Enter (this);
		yield return new WaitForSeconds (3f);
		listener.Exit (this);
	}

	/// <summary>
	/// ミッションの詳細画面に遷移
	/// </summary>
	public void OpenMissionDetaill()
	{
		cSceneLoader.GetMan ().StartScene (cSceneGroup.Group.Mission, "MissionDetail");
	}
    /// <summary>
    /// キャッシュからミッション情報を読み込み
    /// </summary>
    /// <returns>The mission cache.</returns>
    public static cMissionInfoCache LoadMissionCache()
    {
        object setObj = SingletonFactory<cTemporaryStorage>.getInstance().Load(cMissionManager.msObjNameRoundInfo);
        if (setObj == null) { return null; }

        // A value of another type stored under the same key would throw InvalidCastException here.
        return (cMissionInfoCache)setObj;
    }

    /// <summary>
    /// キャッシュにミッション情報をセット
    /// </summary>
    /// <param name="cache">Cache.</param>
    public static void SaveMissionCache(cMissionInfoCache cache)
    {
        SingletonFactory<cTemporaryStorage>.getInstance().Save(cMissionManager.msObjNameRoundInfo, cache);
    }

    /// <summary>
    /// ミッションキャッシュ消し
    /// </summary>
    public static void ClearMissionCache()
    {
        SingletonFactory<cTemporaryStorage>.getInstance().Remove(cMissionManager.msObjNameRoundInfo);
    }

    /// <summary>
    /// 選択したミッションカテゴリをキャッシュにセット
    /// </summary>
    /// <param name="categoryId">Category identifier.</param>
    /// <param name="missionType">Mission type.</param>
    /// <param name="sectionType">Section type.</param>
    /// <param name="category_rank">Category rank.</param>
    public static IEnumerator SetMissionCategory(string categoryId, eMissionKind missionType, cMissionCategoryInfo.eSectionType sectionType, int category_rank)
    {
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        // With no cache yet, a fresh one is created, and the SaveMissionCache call below persists
        // it.
        if (cache == null) { cache = new cMissionInfoCache(); }

        cMissionCategoryData categoryData = cDataContainerUtl.LoadData<cMissionCategoryData>(categoryId);
        // Unknown category data ends the coroutine without saving, so storage keeps whatever it
        // held before.
        if (categoryData == null) { yield break; }

        cache.MissionType = missionType;
        cache.SectionType = sectionType;
		cache.CategoryId = categoryId;
        cache.CategoryRank = category_rank;
        cache.mMissionCategoryData = categoryData;
        // RemoveMission is called after the new category fields are written and before the save.
        cache.RemoveMission();

        cMissionManager.SaveMissionCache(cache);
        // Yields once so callers can drive this as a coroutine.
        yield return null;
    }

	public static IEnumerator AdvanceRound()
	{
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		// Needs both a cache and selected mission data, or nothing changes.
		if (cache == null) { yield break; }
		if (cache.mMissionData == null) { yield break; }

		// 次のRoundNo.
		string missionId = cache.MissionId;
		// With no result yet, round 1 is loaded; otherwise the result's round_no is used as is, so
		// a result with round_no 2 loads round 2's data.
		int roundNo = (int)(cache.ResultInfo == null? 1 : cache.ResultInfo.round_no);
		cache.RemoveRound();

		// 次回分のキャッシュ構築.
		cRoundData roundData = cDataContainerUtl.LoadData<cRoundData>(missionId, roundNo);
		// Missing round data ends the coroutine without calling SaveMissionCache.
		if (roundData == null) { yield break; }


        cache.mRoundData = roundData;
        cache.RoundNo = roundNo;
        // Result info and the continue count are reset so the loaded round starts with no
        // carried-over result.
        cache.ResultInfo = null;
        cache.ContinueCount = 0;

		cMissionManager.SaveMissionCache(cache);

		yield return null;
	}

	/// <summary>
	/// ミッション名を取得
	/// </summary>
	/// <returns>The mission name.</returns>
	/// <param name="categoryId">Category identifier.</param>
	public static string GetMissionName(string categoryId)
	{
        // ミッション詳細情報取得.
        cMissionCategoryData missionCategoryData = cDataContainerUtl.LoadData<cMissionCategoryData>(categoryId);
        // An unknown category gives an empty name rather than null.
        if (missionCategoryData == null) { return string.Empty; }
        return missionCategoryData.Name;
	}

	/// <summary>
	/// ミッション詳細を取得
	/// </summary>
	/// <returns>The mission detail.</returns>
	/// <param name="categoryId">Category identifier.</param>
	public static string GetMissionDetail(string categoryId)
	{
        // ミッション詳細情報取得.
        cMissionCategoryData missionCategoryData = cDataContainerUtl.LoadData<cMissionCategoryData>(categoryId);
        if (missionCategoryData == null) { return string.Empty; }
        // Detail holds a text key that cText.get resolves to the shown string.
        return cText.get(missionCategoryData.Detail);
	}

    //=====================================================
    // cRaceScenePreparation
    //=====================================================
    //
    // 発進制限のチェック.
    //   レース突入して良いかのチェック.
    //   戻り値   true : レース進行可能
    //            false : レース進行不可.

    public static bool CheckTotalRankWarning(int raceRank)
    {
        // メイン機体情報の取得
        cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
        // The main doll's parameters are wrapped so that TotalParam can be ranked.
        UserRaceDollInfo userDoll = new UserRaceDollInfo(doll.ParamInfo);

        // レース参加条件：総合ランクチェックを行う
        int TotalRank =   
            cStatusInfo.GetTotalRankNum
            (cStatusInfo.GetTotalRank((uint)userDoll.TotalParam));

        // 総合点がチェック用のパラメタ以下なら発射不能
        if (TotalRank >= raceRank)
        {   // 発射可能.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 読み込むシーン情報をキャッシュに保存
    /// </summary>
    /// <param name="loadLevelName">Load level name.</param>
    /// <param name="group">Group.</param>
    /// <param name="nextSceneName">Next scene name.</param>
    /// <param name="viewNavigation">If set to <c>true</c> view navigation.</param>
    public static void SaveNextScene(string loadLevelName, cSceneGroup.Group group = cSceneGroup.Group.Mission, string nextSceneName = null, bool viewNavigation = true)
    {
        // Each value goes under its own storage key; LoadNextScene reads the first three of them
        // back.
        SingletonFactory<cTemporaryStorage>.getInstance().Save("LoadLevelName", loadLevelName);
        SingletonFactory<cTemporaryStorage>.getInstance().Save("SceneGroup", group);
        SingletonFactory<cTemporaryStorage>.getInstance().Save("SceneName", nextSceneName);
        SingletonFactory<cTemporaryStorage>.getInstance().Save("SceneNavigation", viewNavigation);
    }

    /// <summary>
    /// キャッシュしたシーン情報から読み込みを開始する
    /// </summary>
    public static IEnumerator LoadNextScene()
    {
        string loadLevelName = (string)SingletonFactory<cTemporaryStorage>.getInstance().Load("LoadLevelName");
        // The stored group is unboxed back to the enum, so a different value type under
        // "SceneGroup" would throw.
        cSceneGroup.Group sceneGroup = (cSceneGroup.Group)SingletonFactory<cTemporaryStorage>.getInstance().Load("SceneGroup");
        string nextSceneName = (string)SingletonFactory<cTemporaryStorage>.getInstance().Load("SceneName");

        // レベルのロールを開始
        AsyncOperation async = Application.LoadLevelAsync(loadLevelName);
        // With activation held back, Unity stops reported progress at 0.9 until activation is
        // allowed, which the loop below waits for.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f) { yield return null; }

        Debug.Log("LoadNextScene LoadLevel[{0}] SceneGroup[{1}] SceneName[{2}]", loadLevelName, sceneGroup, nextSceneName);

        // レベルの有効化
        async.allowSceneActivation = true;

        // シーンの開始
        if (!string.IsNullOrEmpty(nextSceneName))
        {
            if (cSceneLoader.GetMan() != null)
            {
                // The scene switch happens only when a scene name was saved and the scene loader
                // exists.
                cSceneLoader.GetMan().ChangeScene(sceneGroup, nextSceneName, false, true);
                switch (nextSceneName)
                {
                    // Result screens and the new-player title skip the header and footer; every
                    // other scene starts both.
                    case "RoundResult":
                    case "RoundCompeResult":
                    case "TitleNewPlayer":
                        break;
                    default:
                        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Navigation, "Header");
                        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Navigation, "Footer");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// ナビゲーション表示指定に合わせてヘッダー・フッターを開始する
    /// </summary>
    /// <param name="sceneGroup">Scene group.</param>
    /// <param name="nextSceneName">Next scene name.</param>
    /// <param name="viewNavigation">If set to <c>true</c> view navigation.</param>
    public static void RaceToMenuScene(cSceneGroup.Group sceneGroup, string nextSceneName, bool viewNavigation)
    {
        // Navigation starts only when there is a target scene and navigation display was
        // requested.
        if (string.IsNullOrEmpty(nextSceneName)) { return; }
        if (!viewNavigation) { return; }

        if (cSceneLoader.GetMan() != null)
        {
            cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Navigation, "Header");
            cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Navigation, "Footer");
        }
    }
}
