/*
 * Runs the login bonus flow as a chain of three steps: the normal bonus, the event bonus, then
 * marking the whole check finished. Each bonus step sets mType and fetches bonus data through a
 * temporary request object. On success it stores the data and starts the matching Home scene, and
 * the step's coroutine waits until that scene is no longer active before dequeuing the next step.
 * mbFinishDownload is shared between the request callbacks and the waiting coroutine, and callers
 * start the flow with Init and poll mbFinishLoginBonus to learn when it is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// [処理]ログインボーナス確認
/// </summary>
public class cLoginBonusCheck : MonoBehaviour
{
    /// <summary>
    /// This is a queue of steps, each started only after the previous step finishes: the normal
    /// bonus, the event bonus, then CloseScene.
    /// </summary>
    private Queue<System.Action> ActionQueue = null;
    /// <summary>
    /// Bonus kind of the step now running; co_LoginBonus passes it to the request and
    /// SucceededDownloadLoginBonus reads it to pick which scene to start.
    /// </summary>
    private uint mType = 0;
    /// <summary>
    /// Cleared before each request and set by whichever request callback fires; LoginBonusRequest
    /// keeps yielding until it turns true.
    /// </summary>
    private bool mbFinishDownload = false;
    public bool mbFinishLoginBonus = false;
    /// <summary>
    /// ログインボーナス種別を返します
    /// </summary>
    public uint Type
    {
        get { return mType; }
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Reset so that a repeated Init is not seen as already finished before CloseScene runs
        // again.
        mbFinishLoginBonus = false;
        //通常ログインボーナスからスタート
        ActionQueue = new Queue<System.Action>();
        ActionQueue.Enqueue(StartNormalLoginBonus);
        ActionQueue.Enqueue(StartEventLoginBonus);
        ActionQueue.Enqueue(CloseScene);
        // Only the first step runs here; each bonus coroutine calls PlayNextAction itself when
        // done, so the steps never overlap.
        PlayNextAction();
    }
    /// <summary>
    /// 次の処理を実行
    /// </summary>
    private void PlayNextAction()
    {
        if (ActionQueue == null)
        {
            return;
        }
        // Once CloseScene has been dequeued the queue is empty, and further calls do nothing.
        if (ActionQueue.Count <= 0)
        {
            return;
        }
        System.Action action = ActionQueue.Dequeue();
        if (action != null)
        {
            action();
        }
    }
    /// <summary>
    /// 通常ログインボーナスを開始
    /// </summary>
    private void StartNormalLoginBonus()
    {
        this.mType = EvviNix.Game.Const.eLoginBonusType.NORMAL;
        StartCoroutine(co_StartNormalLoginBonus());
    }
    private IEnumerator co_StartNormalLoginBonus()
    {
        yield return StartCoroutine(DownloadInfo());
        cSceneLoader loader = cSceneLoader.GetMan();
        // If the download failed or there was no bonus, the scene was never started and this loop
        // exits at once, moving straight on to the event bonus.
        while (loader.IsActiveScene(cSceneGroup.Group.Home, "NormalLoginBonus") == true)
        {
            yield return null;
        }
        PlayNextAction();
    }
    /// <summary>
    /// イベントログインボーナスを開始
    /// </summary>
    private void StartEventLoginBonus()
    {
        this.mType = EvviNix.Game.Const.eLoginBonusType.EVENT;
        StartCoroutine(co_StartEventLoginBonus());
    }
    private IEnumerator co_StartEventLoginBonus()
    {
        yield return StartCoroutine(DownloadInfo());
        cSceneLoader loader = cSceneLoader.GetMan();
        while (loader.IsActiveScene(cSceneGroup.Group.Home, "EventLoginBonus") == true)
        {

            yield return null;
        }
        PlayNextAction();
    }
    /// <summary>
    /// 情報ダウンロード
    /// </summary>
    /// <returns></returns>
    private IEnumerator DownloadInfo()
    {
        mbFinishDownload = false;
        yield return StartCoroutine(LoginBonusRequest());
    }
    private IEnumerator LoginBonusRequest()
    {

        // Started without waiting on it, because completion is read from mbFinishDownload, which
        // the request callbacks set, rather than from this coroutine ending.
        StartCoroutine(co_LoginBonus(mType));

        while (!mbFinishDownload)
        {
            yield return null;
        }
    }
    private IEnumerator co_LoginBonus(uint type)
    {

        GameObject apiRequest = new GameObject("GetLoginBonus");
        cGetLoginBonus script = apiRequest.AddComponent<cGetLoginBonus>();
        script.AttachComponent(type);
        script.SucceededCallback = () =>
        {

            SucceededDownloadLoginBonus(script);
        };
        script.ErrorCallback = () =>
        {
            mbFinishDownload = true;
        };
        script.LoginBonusNoneCallback = () =>
        {
            mbFinishDownload = true;
            // With no bonus to show, a back key message is also sent to the Home group besides
            // ending the wait.
            cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
        };
        script.ReqStart();
        while (script.IsWaitingRequest())
        {
            yield return null;
        }
        // The request's GameObject exists only for the duration of one request and is destroyed
        // here once it stops waiting.
        Object.Destroy(apiRequest);
        apiRequest = null;
    }
    /// <summary>
    /// シーン終了
    /// </summary>
    private void CloseScene()
    {
        mbFinishLoginBonus = true;
    }
    /// <summary>
    /// ログインボーナス情報をストレージに保存
    /// </summary>
    /// <param name="bonus"></param>
    private void SucceededDownloadLoginBonus(cGetLoginBonus bonus)
    {

        // The request component itself is saved whole under "LoginBonus", and a BOOT_NOTICE flag
        // is set next to it.
        SingletonFactory<cTemporaryStorage>.getInstance().Save("LoginBonus", bonus);

        SingletonFactory<cTemporaryStorage>.getInstance().Save(Common.Game.Const.eTemporaryStorage.BOOT_NOTICE, true);
        cSceneLoader man = cSceneLoader.GetMan();
        if (this.mType == EvviNix.Game.Const.eLoginBonusType.EVENT)
        {
            man.StartScene(cSceneGroup.Group.Home, "EventLoginBonus", "OnStartScene",
                           "EventLoginBonus");
        }
        else
        {
            man.StartScene(cSceneGroup.Group.Home, "NormalLoginBonus", "OnStartScene",
                           "NormalLoginBonus");
        }
        // Set last, after StartScene has been called, so the waiting coroutine's IsActiveScene
        // check comes only after the scene start request.
        mbFinishDownload = true;
    }
}
