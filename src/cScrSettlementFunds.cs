/// <summary>
/// 決済資金画面.
/// </summary>
public class cScrSettlementFunds : cScene
{
    /// <summary>
    /// ボタンイベント設定.
    /// </summary>
    public cScene.cButtonEvent[] mSettlementFundsButtonList;

    /// <summary>
    /// Prefix joined to every button name in mSettlementFundsButtonList; while it stays empty the
    /// names are used as full paths.
    /// </summary>
    public string mRootObjectName = string.Empty;

    /// <summary>
    /// シーン起動時の通知メッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        // ボタンのイベントを設定.
        foreach (cScene.cButtonEvent data in mSettlementFundsButtonList)
        {
            // Each button is bound to its named method on this scene; Close, the only one defined
            // here, ends the SettlementFunds scene.
            cButtonUtl.AddButtonEvent(mRootObjectName + data.buttonName, this, data.methodName);
        }
    }

    /// <summary>
    /// 閉じる.
    /// </summary>
    private void Close()
    {
        // リストを閉じる.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home,
                                        "SettlementFunds");
    }
}
