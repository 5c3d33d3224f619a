/*
 * Shows a scene with download buttons and a progress bar. On start it binds each configured
 * button, found by object path, to a method of this scene by name, and empties the bar. The
 * download itself is a per-frame loop that fills the bar and then ends the AllDownload scene. The
 * loop is started and stopped by name, so Cancel can interrupt it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// データボタン（パーツ、ドレス、ドレスセット）
/// </summary>
public class cScrAllDownload : cScene
{
    public cButtonEvent[] mAllDownloadButtonList;
    public string mRootObjectName;

    private UISprite mProgressBarSprite;

    /// <summary>
    /// Looked up with GameObject.Find, so the bar object must carry exactly this name and be active
    /// when it is searched.
    /// </summary>
    private string mProgressBarName = "Sprite(cmn_bar01)";
 
    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns>全て読み終わったか?</returns>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
    }

    /// <summary>
    /// シーン開始前処理
    /// </summary>
    /// <returns>全て読み終わったか？</returns>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
    }

    /// <summary>
    /// シーン開始通知
    /// </summary>
    /// <param name="listener"></param>
    public override void SceneStartNortifyMessage(IWaitListener listener) 
    {
        base.SceneStartNortifyMessage(listener);
        
        foreach(var ev in mAllDownloadButtonList)
        {
                            // The path is built by plain concatenation; for example, a root
                            // "Root/" and a button "Ok" give "Root/Ok".
                            cButtonUtl.AddButtonEvent(mRootObjectName + ev.buttonName, this, ev.methodName);
        }

        DownloadProgress(0);
    }

    /// <summary>
    /// 終了前処理
    /// </summary>
    /// <returns>全て読み終わったか？</returns>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    { 
        base.ListenSceneEndingWaitMessage (listener);
    }

    /// <summary>
    /// シャットダウン前処理
    /// </summary>
    /// <returns>全て読み終わったか？</returns>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    { 
        base.ListenSceneShutdownWaitMessage(listener);
    }

    /// <summary>
    /// シーン終了通知
    /// </summary>
    /// <param name="listener"></param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    { 
        base.SceneEndNortifyMessage (listener);

    }

    private IEnumerator co_Download()
    {
        float rate = 0f;

        // Rate grows by 0.001 per frame, so the bar is full after roughly 1000 frames, about 17
        // seconds at 60 frames per second.
        while (rate < 1f)
        {
            rate += 0.001f;
            DownloadProgress(rate);

            yield return null;
        }
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "AllDownload");
    }

    void DownloadProgress(float rate)
    {
        UISprite sprite = GetProgressSprite();
        if (sprite == null) return;

        sprite.fillAmount = rate;
    }

    UISprite GetProgressSprite()
    {
        // Cached after the first successful lookup; while the bar is missing, each call searches
        // again and returns null, so the progress update is skipped.
        if (mProgressBarSprite != null) return mProgressBarSprite;

        GameObject progressBar = GameObject.Find(mProgressBarName);
        if (progressBar == null) return null;

        mProgressBarSprite = progressBar.GetComponent<UISprite>();

        return mProgressBarSprite;
    }

    void Download()
    {
        Debug.Log("Download");

        // Started by string so that StopCoroutine("co_Download") in Cancel can stop it, since
        // Unity stops coroutines by name only when they were started by name.
        StartCoroutine("co_Download");

        UIButton button = UIButton.current;
        // Disables the button that fired this event, so the same button cannot start a second
        // loop.
        button.enabled = false;
    }

    void Cancel()
    {
        // Stops the loop first so its own EndScene at completion never runs, leaving this call as
        // the only one.
        StopCoroutine("co_Download");

        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home,"AllDownload");
    }
}
