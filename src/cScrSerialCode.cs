/*
 * Runs a dialog where the player types a serial code for one campaign and has it checked by a
 * request. The campaign info comes from temporary storage in the boot phase. When the scene
 * starts, the expiry label and a 12-character input are set up. OK and Cancel both close the
 * scene, but only OK sets mbDecide, so only then does the shutdown phase check the input. The
 * result is kept in mErrType and shown as a success or error dialog, and the request coroutine
 * holds the shutdown listener until the reply is handled.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// シリアルコード入力画面.
/// </summary>
public class cScrSerialCode : cScene
{
    /// <summary>
    /// エラー判定用.
    /// </summary>
    private enum eErrorType
    {
        Default = 0, // ロック＆使用済み以外
        Empty, // 入力していない
        Limit, // 期限切れ
        Lock, // ロック
        Used, // 使用済み
    }

    /// <summary> エラータイプ. </summary>
    private eErrorType mErrType = eErrorType.Default;
    /// <summary> 決める. </summary>
    private bool mbDecide = false;
    /// <summary> シリアル情報. </summary>
    private GetSerialCodeCampaignList.SerialCodeInfo mSerialInfo = null;

    /// <summary>
    /// ボタンイベント設定.
    /// </summary>
    private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
    {
        new cScene.cButtonEvent("cmn_button07(ok)",      "Decide"),
        new cScene.cButtonEvent("cmn_button07(cancel)",  "Cancel"),
    };

    /// <summary> Root object name. </summary>
    private string mRootObjectName = "Home/serial01/Anchor(center)/center_scale/cmn_window01/";
    /// <summary> Limit object name. </summary>
    private string mLimitObjectName = "cmn_font(limit)";
    /// <summary> InputText object name. </summary>
    private string mInputTextObjectName = "cmn_input01";


    /// <summary>
    /// シーン起動フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        // The serial info loaded below must be in place before Init reads its expiration date and
        // co_SerialCodeCheck reads its campaign code.
        base.ListenSceneBootPhaseWaitMessage(listener);

        // テンポラリストレージからシリアル情報を取得
        mSerialInfo = SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.SERIAL_CODE_INFO) as GetSerialCodeCampaignList.SerialCodeInfo;
    }

    /// <summary>
    /// シーンスタートフェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
    }

    /// <summary>
    /// シーン起動時の通知メッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        // ボタンのイベントを設定.
        foreach (cScene.cButtonEvent data in mButtonList)
        {
            // Each entry joins the window root path with its button name and binds that object to
            // the named method of this scene, Decide or Cancel.
            cButtonUtl.AddButtonEvent(mRootObjectName + data.buttonName, this, data.methodName);
        }

        // Init also clears mbDecide and mErrType, so each start begins undecided with the default
        // error type.
        Init();
    }

    /// <summary>
    /// シーン終了フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        // Cancel closes the scene with mbDecide still false, so nothing is checked or sent.
        if (mbDecide == true)
        {
            if (SerialCodeOK() == true)
            {
                // StartCoroutine runs co_SerialCodeCheck up to its first yield at once, so
                // listener.Enter is called before the base call below and the shutdown waits for
                // the request.
                StartCoroutine("co_SerialCodeCheck", listener);
            }
            else
            {
                // An empty input never reaches the request; SerialCodeOK has set mErrType to
                // Empty, so the invalid-code dialog shows at once.
                SetSerialCodeError();
            }
        }

        base.ListenSceneShutdownWaitMessage(listener);
    }

    /// <summary>
    /// シーン終了通知フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Init()
    {
        mbDecide = false;
        mErrType = eErrorType.Default;

        System.DateTime dt = mSerialInfo.expirationDate.Parse();
        // Month, day and hour are not padded and the minute has two digits, so 9 hours 5 minutes
        // shows as 9:05; the [ffcc00] and [-] pair colours the date in the NGUI label.
        string str = string.Format("期限：[ffcc00]{0}/{1}/{2} {3}:{4:00}[-]まで", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute);

        InitSerialCodeLimit(str);
        InitInputSerialCode();
    }

    /// <summary>
    /// シリアルコードの期限の初期化.
    /// </summary>
    /// <param name="text">表示テキスト.</param>
    private void InitSerialCodeLimit(string text)
    {
        // Both init helpers return quietly when the name is empty or the object or component is
        // missing, leaving the label or input unchanged.
        if (string.IsNullOrEmpty(mLimitObjectName) == true)
        {
            return;
        }

        UILabel label = FindUILabel(mRootObjectName + mLimitObjectName);
        if (label == null)
        {
            return;
        }

        label.text = text;
    }

    /// <summary>
    /// 入力シリアルコードの初期化.
    /// </summary>
    private void InitInputSerialCode()
    {
        if (string.IsNullOrEmpty(mInputTextObjectName) == true)
        {
            return;
        }

        GameObject obj = FindUIObject(mRootObjectName + mInputTextObjectName);
        if (obj == null)
        {
            return;
        }

        // The cap stops typing after 12 characters, and clearing the value makes the field start
        // empty on every start.
        UIInput ip = obj.GetComponent<UIInput>();	// UIInput
        if (ip == null)
        {
            return;
        }

		// 12文字固定
		ip.characterLimit = 12;
		//	初期は空文字
		ip.value = string.Empty;
    }

    /// <summary>
    /// 入力シリアルコードを取得.
    /// </summary>
    /// <returns>入力シリアルコード</returns>
    private string GetInputSerialCode()
    {
        // Any missing piece yields an empty string, which SerialCodeOK then treats as no input.
        if (string.IsNullOrEmpty(mInputTextObjectName) == true)
        {
            return string.Empty;
        }

        GameObject obj = FindUIObject(mRootObjectName + mInputTextObjectName);
        if (obj == null)
        {
            return string.Empty;
        }

        UIInput ip = obj.GetComponent<UIInput>();	// UIInput
        if (ip == null)
        {
            return string.Empty;
        }

        return ip.value;
    }

    /// <summary>
    /// シリアルを判定.
    /// </summary>
    /// <returns>シリアルが正しければtrue.</returns>
    private bool SerialCodeOK()
    {
        string str = GetInputSerialCode();
        int length = str.Length;
        // Only emptiness is checked here; any other input is sent, and its validity comes back
        // through the request callbacks.
        if (length < 1)
        {
            mErrType = eErrorType.Empty;
            return false;
        }

        return true;
    }

    /// <summary>
    /// 決める.
    /// </summary>
    private void Decide()
    {
        // The flag must be set before EndScene so the shutdown phase sees it and runs the check.
        mbDecide = true;

        // リストを閉じる.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "SerialCode");
    }

    /// <summary>
    /// キャンセルする.
    /// </summary>
    private void Cancel()
    {
        // リストを閉じる.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "SerialCode");
    }

    /// <summary>
    /// シリアルコードの正誤判定.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    /// <returns>co_SerialCodeCheck</returns>
    private IEnumerator co_SerialCodeCheck(IWaitListener listener)
    {
        // Enter here and Exit at the end keep the listener waiting for the whole request, holding
        // the shutdown phase open.
        listener.Enter(this);

        // 下請け通信処理生成

        GameObject apiRequest = new GameObject("SerialCode");
        cSerialCodeRequest script = apiRequest.AddComponent<cSerialCodeRequest>();
        // The code is read again from the input field at this moment, paired with the stored
        // campaign code.
        script.AttachComponent(mSerialInfo.campainCode, GetInputSerialCode());
        script.SucceededCallback = () =>
        {
            // 成功
            SetSerialCodeSuccess();
        };
        // Each failure callback stores its error kind before SetSerialCodeError, so GetErrorText
        // picks the matching message.
        script.SerialCodeErrorCallback = () =>
        {
            // 汎用エラー
            mErrType = eErrorType.Default;
            SetSerialCodeError();
        };
        script.SerialCodeExpirationCallback = () =>
        {
            // 終了済み
            mErrType = eErrorType.Limit;
            SetSerialCodeError();
        };
        script.SerialCodeMissLockCallback = () =>
        {
            // ロック
            mErrType = eErrorType.Lock;
            SetSerialCodeError();
        };
        script.SerialCodeUsedCallback = () =>
        {
            // 利用済み
            mErrType = eErrorType.Used;
            SetSerialCodeError();
        };
        
        script.ReqStart();

        while (script.IsWaitingRequest())
        {
            yield return null;
        }

        Destroy(apiRequest);
        apiRequest = null;

        listener.Exit(this);
    }

    /// <summary>
    /// シリアルコードの成功.
    /// </summary>
    private void SetSerialCodeSuccess()
    {
        cMenuTextManager man = cMenuTextManager.GetManager();
        if (man == null)
        {
            return;
        }

        // Entry 1 of the text table is the dialog title and entry 2 the message.
        string[] strTbl = man.GetMenuTexts("ValidSerialcode");
        string strTitle = strTbl[1];
        string strMsg = strTbl[2];

        cScrCommon.ShowDialogOK(strTitle,
                                strMsg);
    }

    /// <summary>
    /// シリアルコードのエラー.
    /// </summary>
    private void SetSerialCodeError()
    {
        cMenuTextManager man = cMenuTextManager.GetManager();
        if (man == null)
        {
            return;
        }

        string[] strTbl = GetErrorText();
        string strTitle = strTbl[1];
        string strMsg = strTbl[2];

        cScrCommon.ShowDialogOK(strTitle,
                                strMsg);
    }

    /// <summary>
    /// エラーテキストを取得.
    /// </summary>
    /// <returns>エラー文言.</returns>
    private string[] GetErrorText()
    {
        cMenuTextManager man = cMenuTextManager.GetManager();
        if (man == null)
        {
            return null;
        }

        string[] strTbl = null;

        // Default and Empty share the invalid-code text, so an empty input and a generic server
        // rejection show the same message.
        switch (mErrType)
        {
            case eErrorType.Default:	// ロック＆使用済み以外
                strTbl = man.GetMenuTexts("InvalidSerialcode");
                break;
            case eErrorType.Empty:		// 入力していない
                strTbl = man.GetMenuTexts("InvalidSerialcode");
                break;
            case eErrorType.Limit:		// 期限切れ
                strTbl = man.GetMenuTexts("ExpiredSerialcode");
                break;
            case eErrorType.Lock:		// ロック
                strTbl = man.GetMenuTexts("LockedSerialcode");
                break;
            case eErrorType.Used:		// 使用済み
                strTbl = man.GetMenuTexts("UsedSerialcode");
                break;
        }

        return strTbl;
    }
}
