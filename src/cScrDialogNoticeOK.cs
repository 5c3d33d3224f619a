/*
 * A notice dialog with an OK button in addition to the base close button. OK and close both fire
 * the decide callback and then end the DialogNoticeOK scene, so the callback cannot tell them
 * apart. Texture release and the scene-end callback come from the base class.
 */
using UnityEngine;

/// <summary>
/// お知らせ.
/// </summary>
public class cScrDialogNoticeOK : cScrDialogNorticeBase
{
    /// <summary>
    /// Wired in addition to the base class's close button, using the same root path prefix.
    /// </summary>
    private cScene.cButtonEvent[] mNorticeButtonList = new cScene.cButtonEvent[]
    {
        new cScene.cButtonEvent("cmn_button07(ok)",      "Decide"),
    };


    /// <summary>
    /// S02:シーンが開始された時に来るメッセージを Listen する場合は.
    /// このメソッドをオーバーライドしてください.
    /// </summary>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
    }

    /// <summary>
    /// S03:シーンが開始された時. シーンのメッセージを受け取れる最初のメソッドです.オーバーライドする場合呼び出してください.
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        foreach (cScene.cButtonEvent button in mNorticeButtonList)
        {
            cButtonUtl.AddButtonEvent(GetRootObjectName() + button.buttonName, this, button.methodName);
        }
    }

    /// <summary>
    /// E03:シーンが終了された時に来るメッセージをハンドルしたい場合、呼ばれる.
    /// </summary>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

    /// <summary>
    /// E05: DestroyGres 処理を待つ場合は、ListenShutdownWaitMessage でハンドルしてください
    /// </summary>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    #region オーバーライド
    protected override void Init()
    {
        base.Init();
    }

    protected override void End()
    {
        base.End();
        // Clears the scroll view reference after the base has released the textures.
        mScrollInfoView = null;
    }
    #endregion

    /// <summary>
    /// テキストの設定.
    /// </summary>
    /// <param name="title">タイトル.</param>
    /// <param name="text">本文.</param>
    /// <param name="date">日付.</param>
    public void SetText(string title, string text, string date = "")
    {
        SetTitleText(title, date);
        SetBodyText(text);
    }

    /// <summary>
    /// フォントサイズの設定.
    /// </summary>
    public void SetFontSize(int title = 36, int text = 24, int date = 20)
    {
        // Defaults are 36, 24 and 20 for the title, body and date; missing labels are skipped, and
        // the body collider is refitted.
        string rootObjectName = GetRootObjectName();

        UILabel label = FindUILabel(rootObjectName + mTitleObjectName);
        if (label != null)
        {
            label.fontSize = title;
        }
        label = FindUILabel(rootObjectName + mDateObjectName);
        if (label != null)
        {
            label.fontSize = date;
        }
        label = FindUILabel(rootObjectName + mBodyObjectName);
        if (label != null)
        {
            label.fontSize = text;
        }

        InitSwipeRange();
    }

    #region ボタンイベント
    /// <summary>
    /// Decide.
    /// </summary>
    private void Decide()
    {
        // Runs the callback before the scene end is requested.
        DecideButtonExe();
        cSceneLoader sceneLoader = cSceneLoader.GetMan();
        sceneLoader.EndScene(cSceneGroup.Group.Common, "DialogNoticeOK", false);
    }
    #endregion ボタンイベント

    /// <summary>
    /// ウィンドウを閉じた時のコールバック.
    /// </summary>
    protected override void CloseWindow()
    {
        // The base call fires the decide callback, so close acts the same as OK here.
        base.CloseWindow();
        cSceneLoader sceneLoader = cSceneLoader.GetMan();
        sceneLoader.EndScene(cSceneGroup.Group.Common, "DialogNoticeOK", false);
    }
}
