using UnityEngine;

/// <summary>
/// Web page of league rankings for the cached category.
/// </summary>
public class cScrCompeRankList : cScrWebviewBase {


    #region cSceneの継承メソッド

    

    /// <summary>
    /// シーンストート中待ち
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
    {
        base.ListenSceneBootPhaseWaitMessage( listener );

    }

    /// <summary>
    /// シーン開始時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
	}

    /// <summary>
    /// シーン開始を知らせるメッセージ
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
    }

    /// <summary>
    /// シーン消去時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);
    }

    /// <summary>
    /// シーン終了時の処理
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    /// <summary>
    /// シーン破棄を知らせるメッセージ
    /// </summary>
    /// <param name="listener">リスナー</param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
 		base.SceneEndNortifyMessage(listener);
	}
    #endregion

    /// <summary>
    /// URLを返す
    /// </summary>
    /// <returns>カテゴリごとのURLを返す</returns>
    protected override string GetURL()
    {
        cMissionInfoCache mission = cMissionManager.LoadMissionCache();
        // The URL is chosen by the cached category, so the mission cache must be loaded before
        // this page opens.
        return cMenuTextManager.GetManager().GetCompeRankURL(mission.CategoryId);
    }

}
