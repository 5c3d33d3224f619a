/*
 * Runs one server API call through a communication component of type T on the same GameObject and
 * reports success, retry or failure. The required call order is AttachComponent, which replaces
 * any existing T and resets the state, retry count, response and result code, and then ReqStart or
 * SilentReqStart, which fill in the preload scene and start the module. As results arrive, derived
 * classes call Succeeded, Retry or Error, and the public IHas handlers lead to Error or
 * FatalError. Error shows an OK or Yes/No dialog through a coroutine. FatalError unwinds scene
 * preloading and then runs ErrorCallback or returns to the title. Once State leaves the waiting
 * value, Update destroys the component, and OnDestroy restores the connection mode and the footer
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using EvviNix.Game.Const;

//! API状態.
public abstract class cAPIModuleRequest<T> : MonoBehaviour
    where T : ApiModuleBase {

    /// 待ち受け状態.
    public const int StateWaitingRequest = 0;

    /// 致命的エラー.
    public const int StateFatalError = 1;

    /// 成功.
    public const int StateSuccess = 2;

    /// プリロード要求.
    public bool PreLoading = false;

    /// プリロードに必要な情報
    public cSceneGroup.Group SceneGroup = cSceneGroup.Group.None;
    /// <summary>
    /// SceneGroup and SceneName key the preload context that receives the success or error
    /// callbacks. An empty SceneName is filled in by ReqStart or SilentReqStart before the request
    /// starts, and a name that is already set is kept.
    /// </summary>
    public string SceneName = string.Empty;

    /// リトライ中に他のシーンによるロックを防ぐ.
    public bool locking = false;

    /// API情報.
    protected abstract EvviNix.Game.Const.eApiInfo GetAPIInfo();

    /// 通信モジュール.
    public T mLoadModule { get; protected set; }

    /// 結果コード.
    public EvviNix.Game.Const.eApiResultCode ResultCode { get; protected set; }

    /// リトライ回数.
    public int RetryCount { get; protected set; }

    /// 成功時コールバック.
    public System.Action SucceededCallback { private get; set; }

    /// エラー時コールバック
    public System.Action ErrorDecideCallback { protected get; set; }
    /// <summary>
    /// ErrorStartCallback runs at the end of every Error, after the dialog coroutine has been
    /// started.
    /// </summary>
    public System.Action ErrorStartCallback { protected get; set; }
    /// <summary>
    /// When ErrorCallback is set, FatalError calls it instead of TitleBack.
    /// </summary>
    public System.Action ErrorCallback { protected get; set; }

    /// タイトルへ戻るコールバック.
    public System.Action TitleBackCallback { protected get; set; }

    /// 削除コールバック.
    public System.Action DestroyCallback { get; set; }

    /// API状態.
    public int State { get; protected set; }

    /// レスポンス情報.
    public object ResponseInfo { get; protected set; }

    /// サーバー通信のUI表示フラグ
    public bool VisibleLoading { get; set; }

    /// <summary>
    /// This is the connection-service mode that DestroyComponent and SetDialog restore, and only
    /// when VisibleLoading is true. Awake sets it to Automatic.
    /// </summary>
    public ConnectServiceManager.ServiceMode ServiceMode { get; set; }

    /// <summary>
    /// State starts at 0, which equals StateWaitingRequest, because it is an int property that
    /// Awake does not set.
    /// </summary>
    private void Awake()
    {
        VisibleLoading = true;
        ServiceMode = ConnectServiceManager.ServiceMode.Automatic;

        // By default the retry dialog's decide action restarts the request through the public
        // ReqStart, using the same mLoadModule and the same scene.
        ErrorDecideCallback = ReqStart;
    }

    /// IsSucceeded.
    public bool IsSucceeded()
    {
        return State == StateSuccess;
    }

    /// IsWaitingRequest.
    public bool IsWaitingRequest()
    {
        return State == StateWaitingRequest;
    }

    /// <summary>
    /// ResponseInfo is assigned before any callback runs, so the callback can read it. Setting
    /// State to success also makes Update destroy this component on its next call.
    /// </summary>
    protected void Succeeded(object response = null)
    {
        State = StateSuccess;
        ResponseInfo = response;

        if (SucceededCallback != null)
        {
            // While preloading, the callback is not run here. It is handed to
            // cSceneLoader.PoolContextCallBack under SceneGroup and SceneName.
            if(PreLoading)
            {
                cSceneLoader.PoolContextCallBack (this.SceneGroup, this.SceneName, SucceededCallback);
                return;
            }
            SucceededCallback();
        }
    }

    /// API通信コンポーネントのアタッチ.
    public virtual void AttachComponent()
    {
        // 既存のものは削除.
        var load_module = this.gameObject.GetComponent<T>();
        if (load_module != null)
        {
            // Unity's Destroy takes effect later in the frame, so the old and new T can briefly
            // coexist. mLoadModule always refers to the newly added component.
            GameObject.Destroy(load_module);
        }

        mLoadModule = this.gameObject.AddComponent<T>();

        // 各種初期化.
        State = StateWaitingRequest;
        // The state is reset to waiting as well, which keeps Update from destroying the component
        // before the request starts.
        RetryCount = 0;
        ResponseInfo = null;
        ResultCode = EvviNix.Game.Const.eApiResultCode.Unknown;
    }

    /// 開始.
    /// mLoadModuleを参照するので、AttachComponentの後に呼ぶこと
    public void SilentReqStart(cSceneGroup.Group _sceneGroup, string _sceneName, bool isSilent = true)
    {
        // サーバー通信のUI表示&更新時間を考慮しないフラグを設定
        if (isSilent)
        {
            this.VisibleLoading = false;
            // In silent mode the loading UI is hidden. Otherwise it is shown in ManualON mode. In
            // both branches PreLoading becomes true, so Succeeded routes its callback through the
            // scene loader pool.
            SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Silent);
        }
        else
        {
            this.VisibleLoading = true;
            SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);
        }

        PreLoading = true;

        // シーンが未設定なら指定のシーンを設定
        var context = cSceneLoader.GetAutoSaveContext ();
        // Only an empty SceneName takes the scene passed in as an argument.
        if(string.IsNullOrEmpty(this.SceneName))
        {
            this.SceneName = _sceneName;
            this.SceneGroup = _sceneGroup;
        }

        ReqStart (0);
    }
    
    /// 開始.
    /// mLoadModuleを参照するので、AttachComponentの後に呼ぶこと
    public void ReqStart()
    {
        // サーバー通信のUI表示
        if(VisibleLoading)
        {
            // ManualON is set only when VisibleLoading is true, which matches the condition under
            // which DestroyComponent and SetDialog restore ServiceMode.
            SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);
        }


        // 起動時の自動保存TCが設定されていればセットし、なければ今のシーンを設定
        var context = cSceneLoader.GetAutoSaveContext ();
        if(string.IsNullOrEmpty(this.SceneName))
        {
            // When no scene is set yet, the current scene from the auto-save context becomes the
            // preload target.
            this.SceneName = context.sceneCurrent;
            this.SceneGroup = context.sceneCurrentGroup;
        }

        ReqStart(0);
    }

    /// <summary>
    /// The footer buttons stay disabled until DestroyComponent re-enables them. The mode value is
    /// passed through to the module unchanged, and the public overloads always pass 0.
    /// </summary>
    protected void ReqStart(int mode)
    {
        cScrNavigation.ChangeFooterButtonDisableFlag(true);

        // 通信モジュールに開始通達.
        if (mLoadModule != null)
        {
            mLoadModule.reqStart(mode); 
        }
    }

    private void Update()
    {
        // 動作が終わったら消える.
        if (!IsWaitingRequest())
        {
            // Both success and fatal error end the component here. Error leaves State unchanged,
            // so the component survives while its dialog is open and a retry is still possible.
            GameObject.Destroy(this);
        }
    }

    // 削除要求時処理.
    private void OnDestroy()
    {
        DestroyComponent();

        if (DestroyCallback != null)
        {
            DestroyCallback();
        }
    }

    /// <summary>
    /// This can be called directly or from OnDestroy. It undoes what ReqStart set up: the
    /// connection mode (when VisibleLoading is true), the footer lock and the module component.
    /// </summary>
    public void DestroyComponent()
    {
        //いったん元に戻す
        if(VisibleLoading && SingletonBehaviour<ConnectServiceManager>.Instance != null)
            SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ServiceMode);

        cScrNavigation.ChangeFooterButtonDisableFlag(false);

        if (mLoadModule != null)
        {
            GameObject.Destroy(mLoadModule);
            mLoadModule = null;
        }

    }

    protected void Retry(int mode)
    {
        // RetryCount counts retries against the configured limit. With a limit of 3, the first two
        // calls restart the request. The third raises the count to 3 and goes to Error, which
        // raises it to 4 and therefore shows the OK dialog.
        RetryCount++;
        if (RetryCount < SingletonBehaviour<ConfigSelector>.Instance.Comm.InternalFailedRetryCount)
        {
            ReqStart(mode);
        }
        else
        {
            Error(ResultCode);
        }
    }

    /// 处理有comCanceledByUser事件
    public virtual void IHasComCanceledByUser(EvviNix.Game.Const.eApiResultCode err_code)
    {
        Debug.LogError("********************** CANCELED BY USER ************************");
        ResultCode = err_code;
        // A user cancel skips the dialog and goes straight to FatalError.
        FatalError();
    }

    /// 处理有FatalError事件
    public virtual void IHasFatalErrorCode(EvviNix.Game.Const.eApiResultCode err_code)
    {
        Debug.LogError("********************** FATAL ERROR ************************");
        Debug.LogError("ErrorCode:" + err_code);
        // エラー領域.
        ResultCode = err_code;
        // The fatal-error path still goes through Error, so a repeatable API may get a Yes/No
        // retry dialog.
        Error(err_code);
    }

    /// <summary>
    /// ダイアログの設定.
    /// </summary>
    /// <param name="dialog"></param>
    protected void SetDialog(ErrorDialogInfo dialog)
    {
        //サーバーのUI表示を戻す
        if(VisibleLoading)
            SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ServiceMode);

        // The saved ServiceMode is restored before the coroutine is started.
        StartCoroutine(this.co_SetDialog(dialog));
    }

    /// <summary>
    /// ダイアログの設定(指定ダイアログが削除されるまで待機してからダイアログの表示)
    /// </summary>
    /// <param name='dialog'>
    /// ダイアログ情報.
    /// </param>
    /// <returns>
    /// The set dialog.
    /// </returns>
    protected IEnumerator co_SetDialog(ErrorDialogInfo dialog)
    {
        // The coroutine first waits, one frame per loop, until no error dialog of the same type is
        // showing. Only then does it open its own dialog.
        if (dialog == null)
        {
            yield break;
        }

        switch (dialog.Type)
        {
            case eDialogType.OK:
                while (cScrCommon.IsActiveErrorDialogOK())
                {
                    yield return null;
                }
                break;

            case eDialogType.YesNo:
                while (cScrCommon.IsActiveErrorDialogYesNo())
                {
                    yield return null;
                }
                break;
        }

        var manager = cMenuTextManager.GetManager();
        if (manager == null)
        {
            yield break;
        }

        var decideCallback = (dialog.DecideCallback != null)? dialog.DecideCallback : null;
        var endCallback = (dialog.EndCallback != null)? dialog.EndCallback : null;
        var cancelCallback = (dialog.CancelCallback != null)? dialog.CancelCallback : null;
        var cancelEndCallback = (dialog.CancelEndCallback != null)? dialog.CancelEndCallback : null;

        // Entry 1 of the menu texts is used as the title and entry 2 as the body. A missing array
        // or a null entry leaves that part as an empty string.
        var texts = manager.GetMenuTexts(dialog.Label);
        var title = string.Empty;
        var text = string.Empty;

        if (texts != null)
        {
            if (texts[1] != null) { title = texts[1]; }
            if (texts[2] != null) { text = texts[2]; }
        }

        // The formatted API error code is always appended on a new line, even when no menu text
        // was found.
        text = text + "\n" + ApiCodeUtility.GetErrorCode(dialog.ApiInfo, dialog.ErrorCode);

        switch (dialog.Type)
        {
            case eDialogType.OK:
                cScrCommon.ShowErrorDialogOK(title, text, string.Empty, decideCallback, endCallback);
                break;

            case eDialogType.YesNo:
                // Only the Yes/No dialog receives the cancel and cancel-end callbacks.
                var dialogScript = cScrCommon.ShowErrorDialogYesNo(title, text, string.Empty, decideCallback, endCallback);
                dialogScript.SetCancelButtonCallback(cancelCallback);
                dialogScript.SetSceneEndCancelCallback(cancelEndCallback);
                break;
        }
    }

    // エラー領域.
    protected virtual void Error(EvviNix.Game.Const.eApiResultCode err_code)
    {
        // Each Error counts as a retry. An API that cannot be repeated, or a count that has
        // reached the limit, gets an OK dialog built with FatalError as one of its callbacks.
        // Otherwise a Yes/No dialog is built with ErrorDecideCallback and FatalError as callbacks.
        RetryCount++;

        if (!ApiCodeUtility.isApiRepeatable(mLoadModule.LastAPI) ||
			RetryCount >= SingletonBehaviour<ConfigSelector>.Instance.Comm.InternalFailedRetryCount)
        {
            // やり直しを行えないエラーはOKを表示。
            SetDialog(new ErrorDialogInfo(
                eDialogType.OK,
                "ConnectError",
                GetAPIInfo(), err_code,
                null,
                FatalError,
                null, null));
        }
        else
        {
            SetDialog(new ErrorDialogInfo(
                eDialogType.YesNo,
                "ConnectError2",
                GetAPIInfo(), err_code,
                null,
                ErrorDecideCallback,
                null,
                FatalError));
        }

        if (ErrorStartCallback != null)
        {
            ErrorStartCallback();
        }
    }

    /// 致命的なエラー領域.
    protected virtual void FatalError()
    {
        // State is set first, so Update destroys the component on its next call. The target
        // scene's context is then given an empty callback and a preload error before the whole
        // pool list is cleared and the loader leaves its changing and observing state.
        State = StateFatalError;
        
        cSceneLoader.PoolContextCallBack(SceneGroup, SceneName, ()=>{return;} );
        cSceneLoader.PoolContextPreloadError(SceneGroup, SceneName);

        cSceneLoader.PoolContextList.Clear();
        cSceneLoader.IsChanging = false;
        cSceneLoader.LeaveObserve();

        if(ErrorCallback != null)
        {
            ErrorCallback();
        }
        else
        {
            // TitleBack runs only when no ErrorCallback has been set.
            TitleBack();
        }
    }

    /// TITLEに戻る
    protected void TitleBack()
    {
        if (TitleBackCallback != null)
        {
            // TitleBackCallback runs before the scene change. While preloading, the preload end
            // action is replaced with an empty one before cScrTitle.ChangeScene(true).
            TitleBackCallback();
        }

        if (PreLoading)
        {
            cSceneLoader.SetPreloadEndAction(()=>{return;});
        }
        cScrTitle.ChangeScene(true);
    }
}
