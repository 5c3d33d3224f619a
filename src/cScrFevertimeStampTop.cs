/*
 * Shows the full stamp sheet for the current competition from the top menu. Boot derives the sheet
 * id from the cached mission and runs a download coroutine. That coroutine holds the boot wait
 * open until the downloader's API finishes and the stamp count has been read. At start, the scroll
 * view is given the icon atlas and loads the sheet using that count. The title and footer are
 * hidden for this scene and restored in the ending and shutdown phases.
 */
using System.Collections;
using UnityEngine;

/**
 * トップメニュー画面で母数を一覧が見れるスタンプシート表示
 */
public class cScrFevertimeStampTop : cScene
{
	/// <summary>
	/// The stamp count from the downloader. It is filled in by co_DownloadData while the boot
	/// listener is held and is passed twice to LoadStampSheetAsync.
	/// </summary>
	private int mStampCount;
	private string m_strSheetId = string.Empty;
	string mStampSheetRoot = "/Anchor(right)/right_slide/Sprite(cmn_bg09)/Scroll View";

 	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.CompeRace);
		cIconUtl.InitGeneralIconAtlas();

		//コンペMISSIONINFO取得
		cMissionInfoCache misInfo = cMissionManager.LoadMissionCache();
		string missionId = misInfo.MissionId;
		m_strSheetId = cCompeUtl.GetStampSheetId( missionId );

		//シートデータ取得
		StartCoroutine(co_DownloadData(listener));
    }

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage( listener );
		// タイトル部分だけ非表示
        cScrCommon.SetTitleVisible(false);
		// フッターを消す
		cScrNavigation.DownFooter();
	}

    public override void SceneStartNortifyMessage( IWaitListener listener )
    {
        base.SceneStartNortifyMessage(listener);

		cStampScrollView scrollView = null;
		//スタンプシート描画
		UnityEngine.GameObject obj = FindUIObject( mGUIObjectNames[0] + mStampSheetRoot );
		if ( obj != null )
		{
			scrollView = obj.GetComponent< cStampScrollView >();

			cAtlasManager man = cAtlasManager.GetManager();

			UIAtlas atlas = man.GetAtlas( cAtlasManager.eAtlasType.GeneralIcon );
			scrollView.SetIconAtlas( atlas );

			StartCoroutine( scrollView.LoadStampSheetAsync( m_strSheetId, mStampCount, mStampCount, false ) );
		}
    }

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage( listener );
		// フッターを戻す
		cScrNavigation.UpFooter();
	}

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage( listener );
        // タイトル部分の見え方を元に戻す
        cScrCommon.SetTitleVisible(true);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
		
		cAtlasManager atlasMan = cAtlasManager.GetManager();
		atlasMan.DeleteTexture( cAtlasManager.eSceneType.CompeRace );

		atlasMan.DeleteTexture( cAtlasManager.eAtlasType.GeneralIcon );
    }

	/** データ取得 */
	IEnumerator co_DownloadData(IWaitListener listener)
	{
		//ウェイト対象に入れる
		listener.Enter(this);

		cStampSheetInfoDownloader com = SingletonBehaviour<cStampSheetInfoDownloader>.Instance;

		//存在しなかったら処理しない
		if( com == null )
		{
			// Release the wait before returning so the boot phase can continue.
			listener.Exit( this );
			yield break;
		}

		//管理クラス初期化
		com.Init();
		//ダウンロード
		com.Download(m_strSheetId);
		//APIが終わるまで待機
		while( !( com.isApiEnd() ) )
		{
			yield return null;
		}

		//スタンプ全体の何個目を表示するのか取得してスクロールビューを初期化する。
		mStampCount = (int)com.GetStampCount(m_strSheetId);

		//ウェイト解除
		listener.Exit( this );
	}
}
