using Common.Game;

/// <summary>
/// 特商法.
/// </summary>
public class cScrSpecifiedCommercial : cScene
{
    /// <summary>
    /// ボタンイベント設定.
    /// </summary>
    public cScene.cButtonEvent[] mSpecifiedCommercialButtonList;

    /// <summary> Root object name. </summary>
    public string mRootObjectName = string.Empty;

    /// <summary>
    /// シーン起動フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        // These overrides do not call the base class and only write logs, so this scene adds no
        // waits of its own in these phases.
        Debug.Log("ListenSceneBootPhaseWaitMessage - SpecifiedCommercial");
    }

    /// <summary>
    /// シーン開始中フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        Debug.Log("ListenSceneStartingWaitMessage - SpecifiedCommercial");
    }

    /// <summary>
    /// シーン起動時の通知メッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        // ボタンのイベントを設定.
        foreach (cScene.cButtonEvent data in mSpecifiedCommercialButtonList)
        {
            // The root name and button list come from the inspector; each path is their
            // concatenation.
            cButtonUtl.AddButtonEvent(mRootObjectName + data.buttonName, this, data.methodName);
        }
    }

    /// <summary>
    /// シーン終了中フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        // The log text names the boot phase, although this method handles the ending phase.
        Debug.Log("ListenSceneBootPhaseWaitMessage - SpecifiedCommercial");
    }

    /// <summary>
    /// シーン終了フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        Debug.Log("ListenSceneShutdownWaitMessage - SpecifiedCommercial");
    }
    
    /// <summary>
    /// シーン終了通知フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        Debug.Log("SceneEndNortifyMessage - SpecifiedCommercial");
    }

    /// <summary>
    /// 閉じる.
    /// </summary>
    private void Close()
    {
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home,
                                       "SpecifiedCommercial");
    }
}
