/*
 * Shows the detail screen for the chosen competition category before a league race. At boot it
 * removes unneeded objects and starts DownloadData. DownloadData fetches category and round data,
 * switches the cache to the category's first mission, loads the course background and then runs
 * cScrCompeMissionMatching.co_GetRivalList. Any failure sets mbDownloadErrorMissionData, and the
 * starting and notify phases then return early. Otherwise the start phase fills in the title, the
 * player record from the rival result, the course, the badge, the stamp button and the header and
 * footer. Decide sends an enter-mission request and moves to MissionCompeMatching.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using GameSys.Data.IDB;

public class cScrCompeMissionSelectAfter : cScene
{
	/// <summary>
	/// Reports whether this scene is currently active in the Mission group.
	/// </summary>
	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene( cSceneGroup.Group.Mission, "MissionSelectCompeAfter" );
	}

    /// <summary>
    /// リーグ戦用情報
    /// </summary>
    private cCompeMissionInfo mMissionInfo = null;

    /// <summary>
    /// チケット数表示
    /// </summary>
    private GameObject mTicketNumRoot;

    /// <summary>
    /// 必要デイリートレーニングポイント時間表示
    /// </summary>
    private GameObject mTicketTimeRoot;

    /// <summary>
    /// ボタンの名称リスト
    /// </summary>
    readonly private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
    {
        new cScene.cButtonEvent("cmn_button07(CompeRace)", "Decide"),
        new cScene.cButtonEvent("Sprite(stamp_btn)",       "OpenStampSheet"),
        new cScene.cButtonEvent("Sprite(cmn_button35)",    "OpenDetail"),
    };

	/// <summary>
	/// 削除するオブジェクトの名称
	/// </summary>
	[SerializeField]
	private string[] m_removeObjectNames = null;

    /// <summary>
    /// ダウンロード完了通知フラグ（カテゴリ＆レース）
    /// </summary>
    private bool mbDownloadFinishedCategoryRound = false;

	/// <summary>
	/// ミッション情報のダウンロードができませんでした
	/// </summary>
	private bool mbDownloadErrorMissionData = false;

    public cScrCompeMissionSelectAfter() {}

    #region cSceneの継承メソッド


    /// <summary>
    /// シーンストート中待ち
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
    {
        // DownloadData's first step (listener.Enter) runs at once inside StartCoroutine, so the
        // boot phase waits for the downloads. RemoveOtherResources runs before InitRoot because it
        // temporarily changes m_root and then restores it.
        base.ListenSceneBootPhaseWaitMessage( listener );
		// 不要なものを削除して、メモリ使用削減
		RemoveOtherResources();

        // データロード
        StartCoroutine(DownloadData(listener));

        // 宣言
        InitRoot( mGUIObjectNames[0] );

        // メニュー画像
        cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.CompeRace);
    }

    /// <summary>
    /// シーン開始時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
		// On a download failure both the base handling and all UI setup are skipped.
		if( mbDownloadErrorMissionData )
		{
			// 再選択させる為に終了
			return ;
		}

        base.ListenSceneStartingWaitMessage(listener);

        // The cache was rewritten by DownloadFinishedCategoryRound, so the ids here are those of
        // the category's first mission.
        cMissionInfoCache mission = cMissionManager.LoadMissionCache();

        // タイトル設定
        SetTitle(mission.CategoryId, mission.MissionId);

        // プレイヤー記録設定
        cRunLevelInfo playerInfo = cScrCompeMissionMatching.sResult.RUNDATA;
		// Both rates are set from the player's level before the record is built, because
		// cCompeRecordInfo reads UserItemRate and UserMedalRate.
		mMissionInfo.SetAcquireLevelPoint( playerInfo.Level );			// アイテムレベル補正アイテム取得率
		mMissionInfo.SetDropLevelPoint( playerInfo.Level );				// アイテムレベル補正メダル取得率
		cCompeRecordInfo recordInfo = new cCompeRecordInfo(playerInfo, mMissionInfo.UserItemRate, mMissionInfo.UserMedalRate);
        SetCompeRecordInfo(recordInfo);

        // コース表示
        cCourseData cd = cDataContainerUtl.LoadData<cCourseData>( new object[] { mission.mRoundData.CourseId } );
        // The course comes from the round data that was loaded for the cached mission.
        SetCourseInfo(cd);

        // 解説設定
        SetCompeInfo(mission.CategoryId, mission.MissionId);

        // フィーバーステージボタンを配置
        CheckAndSetFeverStampButton();

        // HEADER/FOOTER
        cSceneLoader sceneLoader = cSceneLoader.GetMan();
        // Header and footer are started only when they are not already active, so a return to this
        // scene does not start them twice.
        if (!sceneLoader.IsActiveScene(cSceneGroup.Group.Navigation, "Header"))
        {
            sceneLoader.StartScene(cSceneGroup.Group.Navigation, "Header", false);
        }
        if (!sceneLoader.IsActiveScene(cSceneGroup.Group.Navigation, "Footer"))
        {
            sceneLoader.StartScene(cSceneGroup.Group.Navigation, "Footer", false);
        }
        cScrNavigation.DownFooter();

        // スタミナ情報が取れていなかったら取得
        cUserDataManager.GetManager().SetStaminaInfo();

        // 残り時間表示オブジェクト 
        mTicketNumRoot = cGameObjectUtl.FindInChildren(m_root, "Anchor(topcenter)/right_slide/EN/Sprite(cmn_bg13c)");
        // mTicketTimeRoot is the parent of mTicketNumRoot; SceneUpdate uses both for the energy
        // timer and icon.
        mTicketTimeRoot = cGameObjectUtl.FindInChildren(m_root, "Anchor(topcenter)/right_slide/EN");
        cHeaderInfoView.SetCompeEnergyIcon(mTicketNumRoot);

        // ヘッダー非表示
        cScrCommon.SetTitleVisible(false);

    }

    /// <summary>
    /// シーン開始を知らせるメッセージ
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        // The same failure guard as the starting phase, so no buttons are registered.
        if (mbDownloadErrorMissionData)
        {
			// 再選択させる為に終了
			return ;
        }

        base.SceneStartNortifyMessage(listener);

        // ボタンイベント登録
        foreach (cScene.cButtonEvent button in mButtonList)
        {
            // Handlers are bound by method name string, so renaming Decide, OpenStampSheet or
            // OpenDetail breaks the binding.
            cButtonUtl.AddButtonEvent(button.buttonName, this, button.methodName);
        }

        {
            // ボタン有効無効
            cMissionInfoCache mission = cMissionManager.LoadMissionCache();
            EnableButton(mission.CategoryId, mission.MissionId);

            // フッターボタン
            cScrNavigation.ChangeFooterButtonDisableFlag(false);
        }
    }

    /// <summary>
    /// シーン消去時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        // フッター表示
        cScrNavigation.UpFooter();
    }

    /// <summary>
    /// シーン終了時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
        // ヘッダー表示
        cScrCommon.SetTitleVisible(true);
    }

    /// <summary>
    /// シーン破棄を知らせるメッセージ
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        // Cleared so that a later visit starts without the previous category's info.
        mMissionInfo = null;
    }
    #endregion

    #region cScene 进度方法
    /// <summary>
    /// 更新
    /// </summary>
    protected override void SceneUpdate()
    {
        base.SceneUpdate();

        // The energy icon is redrawn only when SetCompeEnergyTime returns true.
        if (cHeaderInfoView.SetCompeEnergyTime(mTicketTimeRoot))
        {
            cHeaderInfoView.SetCompeEnergyIcon(mTicketNumRoot);
        }
    }
    #endregion



    /// <summary>
    /// 記録データのリクエストの準備・実行
    /// </summary>
    /// <param name="listener">リスナー</param>
    /// <returns></returns>
    public IEnumerator DownloadData(IWaitListener listener)
    {
        listener.Enter(this);

        // Both flags and the mission info are reset so that a repeated boot waits again.
        mMissionInfo = null;
        mbDownloadFinishedCategoryRound = false;

		mbDownloadErrorMissionData = false;

        cMissionInfoCache mission = cMissionManager.LoadMissionCache();
        eMissionKind missionType = mission.MissionType;
        string catecoryId = mission.CategoryId;

        //=========================
        // ダウンロード開始
        //=========================
        cScrMissionSelect.CategoryRoundDataRequest(this, missionType, catecoryId,
            DownloadFinishedCategoryRound, ErrorDownloadCategoryRound);

        // ダウンロード完了（通信結果受け取り、キャッシュ適用）待ち
        while (!mbDownloadFinishedCategoryRound)
        {
            // Waits until either the success or the error callback has set the finished flag.
            yield return null;
        }
        // Background and rival loading happen only when the category data arrived.
        if (!mbDownloadErrorMissionData)
        {
            //--------------------
            // 背景
            cScrMissionSelect.CourseIconFlag = false;
            // The flag is cleared before the load starts so that the loop below waits for this
            // load.
            StartCoroutine(cScrMissionSelect.LoadCourseData(missionType, catecoryId));

            // 背景読み込み待ち
            while (!cScrMissionSelect.CourseIconFlag)
            {
                yield return null;
            }

            //=========================
            // リーグ対戦相手情報を取得
            //=========================
            yield return StartCoroutine(cScrCompeMissionMatching.co_GetRivalList(listener, this));

            // エラーチェック 
            if (cScrCompeMissionMatching.sResult == null)
            {
                // A missing rival result is treated like a category download error, which makes
                // the starting and notify phases return early.
                ErrorDownloadCategoryRound();
            }
        }

        listener.Exit(this);
    }

    /// <summary>
    /// カテゴリ＆ラウンドのダウンロード完了コールバック
    /// </summary>
    private void DownloadFinishedCategoryRound()
    {
        // The finished flag releases the wait loop in DownloadData; a success also clears any
        // earlier error.
        mbDownloadFinishedCategoryRound = true;
        mbDownloadErrorMissionData = false;
        cMissionInfoCache mission = cMissionManager.LoadMissionCache();
        if (mission != null)
        {
            // Looks up the competition info for the whole category; its MissionId and counts
            // replace the cached mission.
            mMissionInfo = cCompeUtl.GetMissionInfo(mission.MissionType, mission.CategoryId);

            // カテゴリに含まれる先頭のミッションIDに差し替え
            string missionId = mMissionInfo.MissionId;
            // Round data and counters are cleared before AdvanceRound so that it starts from the
            // first round.
            mission.RemoveMission();
            mission.mMissionData = cDataContainerUtl.LoadData<cMissionData>( new object[] { missionId } );
            mission.MissionId = missionId;
            mission.mRoundData = null;
            mission.RoundNo = 0;
            mission.RoundNum = 0;

            // AdvanceRound runs as a separate coroutine and is not awaited before the cache is
            // saved below.
            StartCoroutine(cMissionManager.AdvanceRound());
            mission.ItemCount = mMissionInfo.ItemCount;
            mission.MedalCount = mMissionInfo.MedalCount;

            // 待機席番号を保存しておく
            // レース終了時に移動できない場合があるので
            mission.AlbumSlotNo = cCompeUtl.UseStoredNo(cDollUtl.GetMainDoll().ParamInfo.DollPid);
        }
        cMissionManager.SaveMissionCache(mission);
    }

    /// <summary>
    /// カテゴリ＆ラウンドのダウンロードをできなかった場合に呼び出されるコールバック
    /// </summary>
    private void ErrorDownloadCategoryRound()
    {
        // The finished flag is set as well, so the wait loop ends and the error is seen
        // afterwards.
        mbDownloadFinishedCategoryRound = true;
		mbDownloadErrorMissionData = true;
    }

    /// <summary>
    /// ミッションのタイトル名称設定
    /// </summary>
    /// <param name="categoryId">カテゴリID</param>
    /// <param name="missionId">ミッションID</param>
    private void SetTitle(string categoryId, string missionId)
    {
        // The group and detail ids taken from the category and mission ids select the detail row
        // whose ResourceNo picks the title atlas and sprite.
        int groupId = (int)cCompeUtl.GetGroupId(categoryId);
        int detailId = (int)cCompeUtl.GetDetailId(missionId);
        cCompeDetailData d = cCompeUtl.GetCompeDetailData(groupId, detailId);

        // 対戦タイトル名設定
        GameObject title = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/title");
        if (title == null)
        {
            return;
        }
        cSpriteUtl.SetAtlas(title, GetAtlas(d.ResourceNo));
        cSpriteUtl.SetSprite(title, cCompeUtl.GetSpriteNameTitle(d.ResourceNo));
    }

    UIAtlas GetAtlas(int resNo)
    {
        UIAtlas atlas = cCompeUtl.GetCompeRaceAtlas(resNo);
        return atlas;
    }

    /// <summary>
    /// 記録用情報の設定
    /// </summary>
    /// <param name="info">記録用情報</param>
    private void SetCompeRecordInfo(cCompeRecordInfo info)
    {
        GameObject obj = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(cmn_bg09)");
        if (obj == null)
        {
            return;
        }

        cCompeRecordInfoView view = cUtl.GetComponent<cCompeRecordInfoView>(obj);
        view.SetCompeRecordInfo(info);
    }

    /// <summary>
    /// コースの表示設定
    /// </summary>
    /// <param name="data">コース情報</param>
    private void SetCourseInfo(cCourseData data)
    {
        GameObject scrView = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(cmn_bg19)");
        if (scrView == null)
        {
            return;
        }

        cCourseInfoView view = cUtl.GetComponent<cCourseInfoView>(scrView);

        cCourseInfo info = new cCourseInfo(data);
        view.SetCourseInfo(info);
    }

    /// <summary>
    /// 解説設定
    /// </summary>
    /// <param name="categoryId">カテゴリ</param>
    /// <param name="missionId">ミッション</param>
    private void SetCompeInfo(string categoryId, string missionId)
    {
        int groupId = (int)cCompeUtl.GetGroupId(categoryId);
        int detailId = (int)cCompeUtl.GetDetailId(missionId);
        cCompeDetailData d = cCompeUtl.GetCompeDetailData(groupId, detailId);

        UIAtlas atlas = cCompeUtl.GetCompeRaceAtlas(d.ResourceNo);

        // The badge is shown only when ItemSpriteNo is nonzero and DetailText2 is non-empty.
        GameObject ItemBadge = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/balloon/Sprite(Race_Badge)");
        // どちらも空じゃないようなら表示する
        if (d.ItemSpriteNo != 0 && !String.IsNullOrEmpty(d.DetailText2))
        {
            ItemBadge.SetActive(true);

            // テキスト設定
            string text = d.DetailText2;
            Transform trText = ItemBadge.transform.Find("cmn_font(top)");
            cNguiUtl.SetLabel(trText, text);
        }
        else
        {
            ItemBadge.SetActive(false);
        }

        // 対戦タイトル名設定
        GameObject title = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/title");
        // The title is set again here with the same atlas and sprite as in SetTitle.
        cSpriteUtl.SetAtlas(title, atlas);
        cSpriteUtl.SetSprite(title, cCompeUtl.GetSpriteNameTitle(d.ResourceNo));
    }

    /// <summary>
    /// ボタンの有効無効
    /// </summary>
    /// <param name="categoryId">カテゴリID</param>
    /// <param name="missionId">ミッションID</param>
    private void EnableButton(string categoryId, string missionId)
    {
        // 開始可能か確認
        MstCompeMissionCategoryList catList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission_category] as MstCompeMissionCategoryList;
        // Both master rows must exist for the race button to be usable.
        MstCompeMissionCategory cat = catList[categoryId] as MstCompeMissionCategory;
        MstCompeMissionList missonList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission] as MstCompeMissionList;
        MstCompeMission miss = missonList[missionId] as MstCompeMission;

        GameObject go = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/cmn_button07(CompeRace)");
        // A missing category or mission row disables the race button.
        if (cat == null || miss == null)
        {
            cButtonUtl.ChangeButtonActive(go, false, false);
        }
        else
        {
            // Enabled only when both the category and the mission report open for the value 0d.
            cButtonUtl.ChangeButtonActive(go, cat.IsOpen(0d) && miss.IsOpen(0d), false);
        }
    }

    /// <summary>
    /// スタンプボタンの表示と決定ボタンの位置を設定する
    /// </summary>
    private void CheckAndSetFeverStampButton()
    {
        GameObject stampButton = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/Sprite(stamp_btn)");
        GameObject okButton = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/cmn_button07(CompeRace)");

        // 比較用ポジション
        GameObject okPos = null;

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        if (cache != null)
        {
            // スタンプがあるならば
            MstCompeMission mission = cCompeUtl.GetMstMission(cache.MissionId);
            // A mission with a stamp sheet shows the stamp button and uses the okPosStamp marker
            // for the OK button. Otherwise the button is hidden and okPosNormal is used.
            if (!string.IsNullOrEmpty(mission.stampSheetId))
            {
                stampButton.SetActive(true);
                okPos = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/okPosStamp");
            }
            else
            {
                stampButton.SetActive(false);
                okPos = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/okPosNormal");
            }
        }
        else
        {
            // Without a cache the layout without a stamp is used. The OK button then copies the
            // chosen marker's localPosition.
            stampButton.SetActive(false);
            okPos = FindUIObject(mGUIObjectNames[0] + "/Anchor(right)/right_slide/okPosNormal");
        }

        // ポジションを変更する
        okButton.transform.localPosition = okPos.transform.localPosition;
    }

    /// <summary>
    /// 決定のタッチイベント
    /// </summary>
    private void Decide()
    {
        // The back button is locked while the enter request is pending.
        cScrBackButton backButton = GetComponent<cScrBackButton>();
        if (backButton != null)
        {
            backButton.BackOff = true;
        }

        // ミッションに入る情報を送信する
        cMissionInfoCache mission = cMissionManager.LoadMissionCache();
        EnterMissionRequest(mission.MissionId, mission.MissionType);
    }

    /// <summary>
    /// フィーバーステージへ遷移
    /// </summary>
    private void OpenStampSheet()
    {
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "FevertimeStampTop", false, true);
    }

    /// <summary>
    /// ミッションに入る情報を送信する
    /// </summary>
    /// <param name="missionId">ミッションID</param>
    private void EnterMissionRequest(string missionId, eMissionKind missionKind)
    {
        // The request object removes itself through DestroyCallback; on success
        // FinishedEnterMission changes the scene.
        GameObject apiRequest = new GameObject("cEnterMissionRequest");
        cEnterMissionRequest script = cGameObjectUtl.AddComponentOnce<cEnterMissionRequest>(apiRequest);
        script.SucceededCallback = new System.Action(this.FinishedEnterMission);
        script.DestroyCallback = () => { Destroy(apiRequest); };
        script.AttachComponent(missionId, missionKind);
        script.ReqStart();
    }

    /// <summary>
    /// ミッションに入る情報が送信完了
    /// </summary>
    private void FinishedEnterMission()
    {
        // Reached only from the enter request's success callback.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionCompeMatching", false, true);
    }

    /// <summary>
    /// Webビューに遷移
    /// </summary>
    private void OpenDetail()
    {
        cScrWebviewBase.StartWebView(cSceneGroup.Group.Mission, "MissionCompeDetail");
        // Called directly so that the back button is locked while the web view is open.
        this.OnStartScene("MissionCompeDetail");
    }

    #region Webビュー対応
    /// <summary>
    /// シーン開始
    /// </summary>
    protected override void OnStartScene(object parameter)
    {
        // バックボタン封じ
        cScrBackButton backButton = GetComponent<cScrBackButton>();
        if (backButton != null)
        {
            backButton.BackOff = true;
        }
    }

    /// <summary>
    /// シーン終了
    /// </summary>
    /// <param name="parameter">古典的受け渡しパラメータ（文字列対応）</param>
    protected override void OnEndScene(object parameter)
    {
        // The parameter must be a string or null, otherwise the cast throws.
        string paramater = (string)parameter;
        // バックボタン封じ
        cScrBackButton backButton = GetComponent<cScrBackButton>();
        if (backButton != null)
        {
            // The back button is unlocked only when the closing parameter is null or empty.
            if (string.IsNullOrEmpty(paramater))
            {
                backButton.BackOff = false;
            }
        }

    }
    #endregion

	/// <summary>
	/// 必要の無いリソースを削除する
	/// </summary>
	void RemoveOtherResources()
	{

		// m_root is saved because InitRoot(string.Empty) changes the root that FindObj searches;
		// it is restored at the end.
		GameObject root = m_root;
		GameObject obj = null;

        InitRoot(string.Empty);

        // 削除
        for (int i=0, max=m_removeObjectNames.Length; i<max; ++i)
        {
            // Empty names in the serialized list are ignored.
            if (string.IsNullOrEmpty(m_removeObjectNames[i]))
            {
                continue;
            }
            
            obj = FindObj(m_removeObjectNames[i]);
            if (obj == null)
            {
                continue;
            }
            
            // Logs each removed object as a warning.
            Debug.LogWarning("MissionSelectCompeAfter - remove : " + m_removeObjectNames[i]);
            
            Destroy(obj);
            obj = null;
        }
        
        // 不要なものを解放する
        Resources.UnloadUnusedAssets();
        // Restores the root so that the later InitRoot and FindUIObject calls work as before.
        m_root = root;

	}

}
