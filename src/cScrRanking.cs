/*
 * Runs the competition ranking screen. It requests ranking pages through a temporary
 * cGetRankingRequest object and sorts and converts the returned entries into cRankingInfo rows for
 * the scroll list. It also fills the player's own ranking panel. mCurrentDollId, mbIsFromTop and
 * mResult are shared by the boot phase, the page-change delegate, the top/all switch and the
 * success callback. Coming back from the user profile reuses the kept mResult instead of
 * downloading, while leaving to any other scene clears it. The starting phases are skipped unless
 * the last request succeeded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cScrRanking : cScene
{
    private RankingResultData mResult;                  // サーバから取得したデータ控え
    private cRankingScrollInfoView mRankingView;        // ランキング情報を描画する為のスクロールリスト
    private GameObject mRootObj;                        // このシーンがアタッチされているオブジェクト
    private bool mbIsFromTop;                           // どのページから来たか
    private bool mbDownloadSuccess;                     // 通信が成功したかどうか

    public string mCurrentDollId = "ALL";               // 現在選択中のドールID

	static System.Comparison<RankingData> bag = null;

    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();

		// Any origin other than UserProfile counts as a fresh entry. The back target is set, the
		// doll filter resets to ALL, top mode is chosen, and the first page is downloaded while
		// the boot wait is held.
		if ( context.sceneFrom != "UserProfile")
		{
			cScrCommon.SetBackScene(context.sceneFromGroup, context.sceneFrom);

			mCurrentDollId = "ALL";
			mbIsFromTop = true;
			mRootObj = FindUIObject(mGUIObjectNames[0]);
			mRankingView = cGameObjectUtl.AddComponentOnce<cRankingScrollInfoView>(cGameObjectUtl.FindInChildren(mRootObj, "Scroll View"));
			mRankingView.DeleteScrollObjectAll(false);
			// Each page change in the scroll view sends a new request with the current doll, page
			// and top/all mode.
			mRankingView.PageChangeAction = delegate { RankingListRequest(mCurrentDollId, mRankingView.Page, mbIsFromTop); };
			
			StartCoroutine(DownloadData(listener));
		}
		else // ユーザープロフィールからのランキング遷移
		{
			mRankingView = cGameObjectUtl.AddComponentOnce<cRankingScrollInfoView>(cGameObjectUtl.FindInChildren(mRootObj, "Scroll View"));
			mRankingView.DeleteScrollObjectAll(false);

            // ページが変わると、通信をするように設定
			mRankingView.PageChangeAction = delegate { RankingListRequest(mCurrentDollId, mRankingView.Page, mbIsFromTop); };
			
            // 省略すれば、直前の通信結果を使う
			SucceededCallBack(mResult);
		}
		cAtlasManager.GetManager().SetMenuTexture( cAtlasManager.eSceneType.CompeRace );
    }

    public override void ListenSceneStartingWaitMessage( IWaitListener listener )
    {
		// Without a successful download these phases return before calling the base, so no button
		// events are registered.
		if ( !mbDownloadSuccess ) return;

        base.ListenSceneStartingWaitMessage(listener);

        //top/all切り替え
        GameObject obj = cGameObjectUtl.FindInChildren( mRootObj, "cmn_btn(Switching)" );
        cButtonUtl.AddPressEvent( obj, this, "TopRankingRequest" );
        obj = cGameObjectUtl.FindInChildren(mRootObj, "cmn_btn(Switching)ON");
        cButtonUtl.AddPressEvent(obj, this, "TopRankingRequest");

        // オリジナルランキング
        GameObject obj2 = cGameObjectUtl.FindInChildren( mRootObj, "cmn_button08(missionselect)");
        cButtonUtl.AddPressEvent( obj2, this, "ShowDialog");
        
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
		if ( !mbDownloadSuccess ) return;
        base.SceneStartNortifyMessage(listener);
    }

    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage( listener );
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		// Data is kept only when moving on to UserProfile, so returning from there can redraw
		// without a request.
		if ( context.sceneCurrent != "UserProfile" )
		{
			mResult = null;
			if ( mRankingView != null )
				mRankingView.DeleteScrollObjectAll(false);
		}
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
        cScrCycleLoad.EndScene();
    }

    
    public IEnumerator DownloadData(IWaitListener listener)
    {
        // Holds the listener for the whole first request, releasing it once co_RankingListRequest
        // finishes.
        listener.Enter(this);

        yield return StartCoroutine(co_RankingListRequest());

        listener.Exit(this);
    }

    /// <summary>
    /// ドールIDなどでランキングリストを取得
    /// </summary>
    /// <returns></returns>
    private IEnumerator co_RankingListRequest()
    {
        bool bWait = true;
        // Page 0 is requested without the loading cover (isLoad is false). The action clears bWait
        // when the request's destroy callback runs.
        RankingListRequest(mCurrentDollId, 0, mbIsFromTop, delegate { bWait = false; }, false);
        while (bWait)
        {
            yield return null;
        }
    }

	/// <summary>
	/// ランキングリストリクエストを送る
	/// コンペ内の各シーンから呼ぶために、引数はあいまいな感じになっています。
	/// </summary>
	/// <param name="dollId">ドールID</param>
	/// <param name="page">ページ</param>
	/// <param name="isFromTop">どのページから呼んだか</param>
	public void RankingListRequest(string dollId, int page, bool isFromTop = true, System.Action action = null, bool isLoad = true)
	{
		// The success flag is cleared first and set only in the success callback; this flag gates
		// the starting phases.
		mbDownloadSuccess = false;

		// トラッキング用にカバーを掛けておく
        // @note cScrCycleLoadをisLoadでラップ。cScrCycleLoadを直接読んだときと、
        // cScrCycleLoadで処理に差が無いため、判定をラップしてしまう。
        if (isLoad)
            cScrCycleLoad.StartScene();
            
		//ランキング取得リクエスト作る
		GameObject obj = new GameObject( "cGetRankingRequest" );
		cGetRankingRequest Request = cGameObjectUtl.AddComponentOnce<cGetRankingRequest>(obj);

		Request.SucceededCallback = delegate
		{
			mbDownloadSuccess = true;
			mResult = Request.ResponseInfo as RankingResultData;
			SucceededCallBack(mResult);

			// The top/all mode is committed only after success, so a failed switch keeps the
			// previous mode and button state.
			mbIsFromTop = isFromTop;
			ChangeButton();
		};
		Request.TitleBackCallback = ErrorCallback;
		Request.DestroyCallback = delegate
		{
			if ( action != null ) action();
			Destroy(obj);
		};
		
        //リクエストに値を入れて送信
		cMissionInfoCache misInfo = cMissionManager.LoadMissionCache();

        string categoryId = misInfo.CategoryId;
        Request.AttachComponent(dollId, isFromTop, page, categoryId);
        Request.ReqStart();
	}

	private void SucceededCallBack(RankingResultData result)
	{
        int maxPage = result.RANKING.max_page;
        int currentPage = result.RANKING.current_page;
        List<RankingData> rankingListData = result.RANKING.ranking_list;
		var dictRunLv = result.RUNLV;

        // 通信なしで、ドール変更ができるようにするため、ドール情報はアイドルを一緒に取ってくる
        // サーバでドール変更後、一覧で返ってきたときに確認したら、おそらく重複分け方の問題で
        // 抜けたり、順位が狂ったりしていた。
        rankingListData.Sort(
			new System.Comparison<RankingData>
            (
                delegate(RankingData x, RankingData y)
                {
                    // Sorts by rank ascending, with equal ranks ordered by user_id. For example,
                    // two rank-3 entries for user ids "b" and "a" end up as "a" then "b".
                    int result2 = (x.rank - y.rank);
                    if (result2 == 0)
                    {
                        return string.Compare(x.user_id, y.user_id);
                    }
                    else
                    {
                        return result2;
                    }
                }
            )
        );

		cMissionInfoCache misInfo = cMissionManager.LoadMissionCache();
		string categoryId = misInfo.CategoryId;

        List<cRankingInfo> RankingInfoList = new List<cRankingInfo>();
		string user_id = null;
		for ( int i = 0; i < rankingListData.Count; i++ )
		{
			user_id = rankingListData[i].user_id;
			// The run level is looked up per user in RUNLV and defaults to 1 when the user id is
			// absent.
			RankingInfoList.Add( new cRankingInfo(categoryId, rankingListData[i], dictRunLv.ContainsKey(user_id) ? dictRunLv[user_id] : 1) );
		}

        mRankingView.SetInfoView(RankingInfoList, currentPage, maxPage);

		// Under the ALL filter, the player's own entry is given the main doll's id.
		if( mCurrentDollId == "ALL")
		{
			result.RANKING.user_ranking.doll_id = cDollUtl.GetMainDoll( ).DollData.dollId;
		}

        GameObject rankingPanel = cGameObjectUtl.FindInChildren(mRootObj, "Ranking_PanelButton");        
		// The player's panel takes its run level from the matching screen's static result, not
		// from this response.
		var runLv = cScrCompeMissionMatching.sResult.RUNDATA.Level;
        cRankingInfo rankingInfo = new cRankingInfo(categoryId, result.RANKING.user_ranking, runLv);
        var rankingInfoView = cGameObjectUtl.AddComponentOnce<cRankingInfoView>(rankingPanel);
        rankingInfoView.SetRankingPanelInfo(rankingInfo);

		// シーン遷移の流れに依存しているので、
		// シーン遷移の流れを変更した場合には、
		// こちらの処理も変更する必要がある。
		// この処理の場所は変更しないこと。
		// 結果：通信処理が終わったら、
		// 通信中を示すシーンに戻る処理になる。
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.VS, "RankingDialog", "OnEndScene", string.Empty );

		// カバーを剥がす
		cScrCycleLoad.EndScene();
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    private void ErrorCallback()
    {
        // On failure only the RankingDialog scene is ended and the cover removed;
        // mbDownloadSuccess stays false.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.VS, "RankingDialog");

		// カバーを剥がす
		cScrCycleLoad.EndScene();
    }

    /// <summary>
    /// top/all切り替えボタンの見た目変更
    /// </summary>
    private void ChangeButton()
    {
        GameObject topObj = cGameObjectUtl.FindInChildren(mRootObj, "cmn_btn(Switching)");
        GameObject allObj = cGameObjectUtl.FindInChildren(mRootObj, "cmn_btn(Switching)ON");

        if (topObj != null)
        {
            // Exactly one of the two switch buttons is active: the plain one while in top mode and
            // the ON one otherwise.
            topObj.SetActive(mbIsFromTop);
        }
        if (allObj != null)
        {
            allObj.SetActive(!mbIsFromTop);
        }
    }

    public void ShowDialog()
    {
        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.VS, "RankingDialog", "OnStartScene", "RankingDialog");
    }

    public void TopRankingRequest()
    {
        // Toggles between top and all by requesting page 0 with the opposite mode. mbIsFromTop
        // itself changes only on success.
        RankingListRequest(mCurrentDollId, 0, !mbIsFromTop);
    }

    protected override void OnStartScene(object parameter)
    {
        var script = GetComponent<cScrBackButton>();
        if (script != null)
        {
            // The back button is turned off while a child scene such as the dialog is open.
            script.BackOff = true;
        }
    }
    protected override void OnEndScene(object parameter)
    {
        string sceneName = (string)parameter;

        var script = GetComponent<cScrBackButton>();
        // Back is turned on again only when the ending scene passes a null or empty name.
        if (script != null && string.IsNullOrEmpty( sceneName ) )
        {
            script.BackOff = false;
        }
    }
}
