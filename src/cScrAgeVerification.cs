/*
 * Runs the age check that comes before buying gems. While the scene boots, a coroutine drives an
 * AgeVerification component that fetches the player's payment total and the purchase limit table,
 * and it holds the boot phase until both arrive. The component reports back through
 * IConnectSuccess and IConnectFailed, which only set mMessage, mError and mEnd. ConnectWait polls
 * these each frame and moves mState between connecting, asking whether to abandon, and cancelling.
 * The age buttons then write the chosen band and its price limit into the static cAgeVerifyParam,
 * and the scene end handler either opens the purchase screen or first shows a yes/no dialog.
 */
using System.Collections;
using UnityEngine;

// ここで任意のパラメータを保存、で良いと思いますぞ
public static class cAgeVerifyParam
{
    /// <summary>
    /// Set only by the age buttons: 0 for Under15, 1 for Under19 and 2 for Over20.
    /// </summary>
    public static int PurchaseAgeType {
        get;
        set;
    }

    /// <summary>
    /// Reset to 0 at boot, and filled from the server's total (narrowed to int) when the payment
    /// total request succeeds.
    /// </summary>
    public static int PurchaseTotalPrice {
        get;
        set;
    }

    /// <summary>
    /// Reset to -1 at boot. Each age button stores its row's upperLimit, or 5000, 20000 or -1 when
    /// the table lacks that row.
    /// </summary>
    public static int PurchaseLimitMax {
        get;
        set;
    }
}

/// <summary>
/// Implements AgeVerification.IMessageHandler so that the component attached at boot can call back
/// into this scene with its results.
/// </summary>
public class cScrAgeVerification : cScene, AgeVerification.IMessageHandler
{
    /// <summary>
    /// Stays false, so the boot phase always starts the ConnectWait coroutine.
    /// </summary>
    private readonly bool OFFLINE_MODE = false;

    /// <summary>
    /// Each entry pairs a child button under mRootObjectName with the private method of this class
    /// that SceneStartNortifyMessage wires to it.
    /// </summary>
    private cScene.cButtonEvent[] mAgeVerificationButtonList = new cScene.cButtonEvent[]
    {
        new cScene.cButtonEvent("cmn_button07(back)", "Cancel"),	      // もどる

        new cScene.cButtonEvent("cmn_button08(15)", "Under15"),	     // 15歳以下
        new cScene.cButtonEvent("cmn_button08(16_20)", "Under19"),	 // 16 - 20歳
        new cScene.cButtonEvent("cmn_button08(20)", "Over20")	     // 20歳以上
    };

    // プレハブにアタッチされているルートオブジェクトへのパス
    private string mRootObjectName = "Shop/shop06/Anchor(center)/center_scale/cmn_window01/GameObject";

    /// <summary>
    /// mbCancel and mbMature decide what SceneEndNortifyMessage does. A cancel opens nothing;
    /// otherwise mature players go straight to the purchase screen and the others get a
    /// confirmation dialog.
    /// </summary>
    private bool mbCancel;
    private bool mbMature;

    /// <summary>
    /// The component that runs the requests. mMessage holds the result kind from its last callback.
    /// </summary>
    private AgeVerification mConnect;
    private AgeVerification.eMessageHandler mMessage;

    // 年齢確認画面の状態（0：確認通信中, 1：確認通信を中断するか, 2：確認画面をキャンセル, -1：終了）
    private int mState;
    // 年齢確認通信の開始/完了
    private bool mStart;
    /// <summary>
    /// Set by IConnectSuccess or IConnectFailed and polled by ConnectWait; cleared each time a
    /// request is sent.
    /// </summary>
    private bool mEnd;
    // 通信リトライ用
    private int mRetry;
    // 通信失敗時のエラーメッセージ
    private string mError;

    // 年齢確認（データ取得）の成否フラグ
    private bool mIsSuccessPurchasePrice;
    /// <summary>
    /// The final success needs both flags. They also decide between RequestStart and RequestRetry
    /// when ConnectWait sends again.
    /// </summary>
    private bool mIsSuccessPurchaseLimitList;

    // 値段上限用データ
    private int[] mLimitListPrice;
    /// <summary>
    /// The price and age arrays are parallel, with one slot per limit row; slots 0, 1 and 2 feed
    /// the Under15, Under19 and Over20 buttons.
    /// </summary>
    private int[] mLimitListAgeMin;
    private int[] mLimitListAgeMax;

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // InitRoot uses the first GUI object name, and is skipped when no names are set.
        if (mGUIObjectNames != null && mGUIObjectNames.Length > 0) {
            this.InitRoot(mGUIObjectNames [0]);
        }

        {
            // 初期化
            this.mbCancel = false;
            this.mbMature = false;

            // 通信状態
            this.mState = 0;
            // mState 0 with mStart false makes the first ConnectWait pass send the request.
            this.mStart = false;

            // 年齢確認（データ取得）の成否フラグ
            this.mIsSuccessPurchasePrice = false;
            // Both flags start false, so the first send in ConnectWait is RequestStart rather than
            // RequestRetry.
            this.mIsSuccessPurchaseLimitList = false;

            // 年齢確認
            this.mConnect = base.gameObject.GetComponent<AgeVerification>();
            // Reuses an AgeVerification already on this object and adds one only when it is
            // missing, so this scene adds at most one.
            if (this.mConnect == null) {
                this.mConnect = base.gameObject.AddComponent<AgeVerification>();
            }
            // Registers this scene for IConnectSuccess and IConnectFailed; this must happen before
            // the coroutine sends a request.
            this.mConnect.SetListener(this);

            // ここ大事、リセット！
            cAgeVerifyParam.PurchaseTotalPrice = 0;
            // These parameters are static and outlive this scene, so without the reset, values
            // from an earlier visit would reach the purchase flow. -1 is also what Over20 stores
            // when the table lacks its row.
            cAgeVerifyParam.PurchaseLimitMax = -1;

            if (!OFFLINE_MODE) {
                // Started by name so that the listener can be passed in; the coroutine keeps the
                // boot wait open until the data arrives.
                StartCoroutine("ConnectWait", listener);
            }
        }
    }

    /// <summary>
    /// Polls every frame. State 0 sends and waits, 1 shows the abandon dialog, and 2 cancels and
    /// backs out. State -1 matches no branch, so the loop idles while a dialog is open until one of
    /// its callbacks sets a new state. Only a full success breaks out and releases the listener.
    /// </summary>
    System.Collections.IEnumerator ConnectWait(IWaitListener listener)
    {
        // Enter here and Exit after the loop keep the scene's boot phase waiting for the whole
        // exchange.
        listener.Enter(this);

        while (true) {
            if (this.mState == 0) {
                // 確認通信中
                if (!this.mStart) {
                    // Connection handling is switched to manual for the request, and set back to
                    // automatic on cancel, on error and after success.
                    SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);
                    this.mStart = true;
                    // Cleared before sending, so a result left over from the previous try is not
                    // read.
                    this.mEnd = false;
                    // Starts fresh only when neither request has succeeded yet; if one already
                    // has, RequestRetry is used instead.
                    if (!mIsSuccessPurchasePrice && !mIsSuccessPurchaseLimitList) {
                        // 通信開始
                        this.mConnect.RequestStart();
                    } else {
                        // リトライ
                        this.mConnect.RequestRetry();
                    }
                }

                // 確認完了後
                if (this.mEnd) {
                    // 通信成功の場合
                    if (this.mMessage == AgeVerification.eMessageHandler.ISuccess) {
                        break;
                    }

                    // 戻るを押した場合
                    if (this.mMessage == AgeVerification.eMessageHandler.ICancel) {
                        SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
                        // mEnd stays true here. It is cleared only when state 0 sends again after
                        // the abandon dialog is declined.
                        this.mState = 1;
                    }
                    // エラーなどが発生した場合
                    else {
                        // 現状リトライさせてあげる
                        SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
                        // If a yes/no error dialog is already up or the text manager is missing,
                        // ret is false and the state stays 0 with mEnd set, so the dialog is tried
                        // again next frame.
                        bool ret = this.ShowErrorRetry(delegate {
                            // Retry: clearing mStart makes the next state-0 pass send again.
                            this.mStart = false;
                            this.mState = 0;
                        }
											, delegate {
                            // Declining the retry leads to the abandon question. mRetry is 0, so
                            // declining that question returns to connecting.
                            this.mRetry = 0;
                            this.mState = 1;
                        });
                        if (ret) {
                            // Parks the loop at -1 until one of the dialog's callbacks runs.
                            this.mState = -1;
                        }
                    }
                }
            }
            else if (this.mState == 1) {
                // Yes on the abandon dialog leads to state 2. Its cancel callback sets the state
                // to mRetry, which is 0 in every path here, and clears mStart so the request is
                // sent again.
                bool ret = this.ShowConfirmAbandon(delegate {
                    this.mState = 2;
                }
					, delegate {
                    this.mState = this.mRetry;
                    this.mStart = false;
                });
                if (ret) {
                    this.mState = -1;
                }
            }
            else if (this.mState == 2) {
                // Set first so this branch runs only once; the loop then idles at -1.
                this.mState = -1;
                // Marks a cancel so that SceneEndNortifyMessage opens no purchase screen.
                this.mbCancel = true;

                // 購入キャンセル（これ１回では年齢確認、購入画面閉じない。閉じる前に閉じられているはず）
                cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "AgeVerification", "OnEndScene", string.Empty, false);

                // 一段ずつ前の画面へ戻る（年齢確認通信中に、BackKeyで購入、年齢確認画面へ戻る）
                cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
                cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);
            }

            // One step per frame.
            yield return null;
        }

        // 通信、終わり！
        SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
        // Reached only after ISuccess, and releases the boot wait.
        listener.Exit(this);
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener){
        base.ListenSceneStartingWaitMessage(listener);
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
    }

    public override void SceneStartNortifyMessage(IWaitListener listener) {
        base.SceneStartNortifyMessage(listener);

        // Wires each button to its method by path; the '/' joins the root path to the button name.
        foreach( cButtonEvent buttonEvent in mAgeVerificationButtonList ) {
            cButtonUtl.AddButtonEvent( this.mRootObjectName + "/" + buttonEvent.buttonName, this, buttonEvent.methodName );
        }

        // 値段上限、テキストリセット
        ResetFormText();
        // During BUY_GEM maintenance, an OK dialog is shown whose callbacks both run Cancel, and
        // the UI list is switched off.
        if (SingletonFactory<FunctionSwitchInfo>.getInstance().isMaintenance("BUY_GEM") == true) {
            cScrCommon.ShowErrorDialogOK("メンテ中", "メンテ中です。", string.Empty, Cancel, Cancel);
            this.ChangeUIListActive(false);
        }
    }

    public override void SceneEndNortifyMessage(IWaitListener listener) {
        base.SceneEndNortifyMessage(listener);

        // Nothing opens after a cancel. Otherwise mbMature, set by the age button, picks the
        // direct path or the confirmed one.
        if (!this.mbCancel) {
            if (!this.mbMature) {
                this.SetAgeVerificationConfirm();
            }
            else {
                this.SetAgeVerificationMature();
            }
        }
    }

    /// <summary>
    /// Shows the retry dialog and returns true only when it was shown. It returns false when an
    /// error yes/no dialog is already active or no text manager exists, so the caller can try again
    /// next frame. Text slots 1 and 2 are the title and body, and a non-empty mError is added on a
    /// new line.
    /// </summary>
    private bool ShowErrorRetry(System.Action decideCallback, System.Action cancelCallback)
    {
        if (cScrCommon.IsActiveErrorDialogYesNo()) {
            return false;
        }

        cMenuTextManager manager = cMenuTextManager.GetManager();
        if (manager == null) {
            return false;
        }

        string[] textData = manager.GetMenuTexts("ConfirmAbandonConnect");
        string title = textData [1];
        string text = textData [2];
        if (!string.IsNullOrEmpty(this.mError)) {
            text = text + "\n" + this.mError;
        }

        // エラーリトライ
        cScrDialogYesNo dialog = cScrCommon.ShowErrorDialogYesNo(title, text, string.Empty, null, decideCallback);
        // The cancel path is attached as the scene-end cancel callback rather than passed to the
        // show call.
        dialog.SetSceneEndCancelCallback(cancelCallback);

        return true;
    }

    /// <summary>
    /// Same contract as ShowErrorRetry, for asking whether to give up the connection; no error text
    /// is added.
    /// </summary>
    private bool ShowConfirmAbandon(System.Action decideCallback, System.Action cancelCallback)
    {
        if (cScrCommon.IsActiveErrorDialogYesNo()) {
            return false;
        }

        cMenuTextManager manager = cMenuTextManager.GetManager();
        if (manager == null) {
            return false;
        }

        string[] textData = manager.GetMenuTexts("ConfirmAbandon2");
        string title = textData [1];
        string text = textData [2];

        // 中断確認画面
        cScrDialogYesNo dialog = cScrCommon.ShowErrorDialogYesNo(title, text, string.Empty, null, decideCallback);
        dialog.SetSceneEndCancelCallback(cancelCallback);              // やめるを押してもこっちがおよばれる

        return true;
    }

    // 通信成功
    public void IConnectSuccess(AgeVerification.eMode mode, object result)
    {
        // 年齢確認情報
        if (mode == AgeVerification.eMode.GetPurchaseLimitList) {
            // Called once per finished request. Each mode sets its own flag, and ISuccess is
            // reported only when both have succeeded. A limit result that is not a
            // MstPurchaseLimitList, or that has no rows, is reported as IFailed with no error
            // text.
            GameSys.Data.IDB.Impl.MstPurchaseLimitList limitList = result as GameSys.Data.IDB.Impl.MstPurchaseLimitList;
            if (limitList != null
                && limitList[GameSys.Data.IDB.Impl.MstPurchaseLimit.UniqueKey].dataList.Length > 0)
            {
                // Copies the rows into the three arrays in order; with three rows, slots 0 to 2 go
                // to the Under15, Under19 and Over20 buttons.
                GameSys.Data.IDB.Impl.MstPurchaseLimit limit = limitList[GameSys.Data.IDB.Impl.MstPurchaseLimit.UniqueKey];

                // 値段上限用データリスト作成
                this.mLimitListPrice  = new int[limit.dataList.Length];
                this.mLimitListAgeMin = new int[limit.dataList.Length];
                this.mLimitListAgeMax = new int[limit.dataList.Length];

                // 格納
                for (int i = 0; i < this.mLimitListPrice.Length; i++) {
                    this.mLimitListPrice[i]  = limit.dataList[i].upperLimit;
                    this.mLimitListAgeMin[i] = limit.dataList[i].ageMin;
                    this.mLimitListAgeMax[i] = limit.dataList[i].ageMax;
                }

                this.mIsSuccessPurchaseLimitList = true;
            }
            else {
                // 通信エラー
                this.mMessage = AgeVerification.eMessageHandler.IFailed;
                // There is no error code here, so ShowErrorRetry shows only its stock text.
                this.mError = null;
                this.mEnd = true;
                return;
            }
        }
        // ジェム累積
        else if (mode == AgeVerification.eMode.GetPurchaseTotalPayed) {
            AgeVerification.ResultPurchasePayed payed = result as AgeVerification.ResultPurchasePayed;
            if (payed != null) {
                // 累計購入額
                cAgeVerifyParam.PurchaseTotalPrice = (int)payed.purchasePrice;
                this.mIsSuccessPurchasePrice = true;
            }
            else {
                // 通信エラー
                this.mMessage = AgeVerification.eMessageHandler.IFailed;
                this.mError = null;
                this.mEnd = true;
                return;
            }
        }

        // Whichever request finishes second completes the exchange; the first only sets its flag
        // and leaves mEnd false.
        if (this.mIsSuccessPurchasePrice &&
            this.mIsSuccessPurchaseLimitList) {
            this.mMessage = AgeVerification.eMessageHandler.ISuccess;
            this.mError = null;
            this.mEnd = true;
        }
    }

    // 通信失敗　メッセージ、エラーは自分自身で処理。
    public void IConnectFailed(AgeVerification.eMode mode, AgeVerification.eMessageHandler message, string errorcode)
    {
        // Hands the result kind, such as ICancel or a failure, and the error code to ConnectWait,
        // which picks the next state.
        this.mMessage = message;
        this.mError = errorcode;
        this.mEnd = true;
    }

    private void ResetFormText()
    {
        // 今セーブされている情報を元に表示更新
        // まだ送信してもらっていない場合は、表示しない

        if (this.mLimitListPrice == null) {
            return;
        }

        // 15歳以下
        if (this.mLimitListPrice.Length >= 1) {
            // Fills the labels of each age button whose row exists: row 0 goes to the 15 button, 1
            // to 16_20 and 2 to 20. With only two rows, the Over20 labels are left unchanged.
            _ResetFormText("15", this.mLimitListPrice[0], this.mLimitListAgeMin[0], this.mLimitListAgeMax[0]);
        }

        // 16 - 20歳
        if (this.mLimitListPrice.Length >= 2) {
            _ResetFormText("16_20", this.mLimitListPrice[1], this.mLimitListAgeMin[1], this.mLimitListAgeMax[1]);
        }

        // 20歳以上
        if(this.mLimitListPrice.Length >= 3) {
            _ResetFormText("20", this.mLimitListPrice[2], this.mLimitListAgeMin[2], this.mLimitListAgeMax[2]);
        }
    }

    private void _ResetFormText(string targetsufix, int listprice, int listmin, int listmax)
    {
        // Both labels are looked up under the root by the suffix, and the row is written only when
        // both are found.
        GameObject root = GameObject.Find(mRootObjectName);

        GameObject labelA1Obj = cGameObjectUtl.FindInChildren(root, "cmn_button08(" + targetsufix + ")/cmn_font(" + targetsufix + ")");
        UILabel labelA1 = (labelA1Obj == null) ? null : labelA1Obj.GetComponent<UILabel>();

        GameObject labelA2Obj = cGameObjectUtl.FindInChildren(root, "/cmn_font(" + targetsufix + ")");
        UILabel labelA2 = (labelA2Obj == null) ? null : labelA2Obj.GetComponent<UILabel>();

        if (labelA1 != null && labelA2 != null) {
            //表示を書き換える

            cMenuTextManager manager = cMenuTextManager.GetManager();
            if (manager == null) {
                return;
            }

            // -1 marks an open bound. Min -1 and max 15 uses AgeVerificationRate1 with 15; min 16
            // and max 19 uses Rate2 with both; min 20 and max -1 uses Rate3 with 20. If both are
            // -1, the text is left as it was.
            if (listmin == -1 && listmax != -1) {
                labelA1.text = string.Format(manager.GetMenuTexts("AgeVerificationRate1")[2], listmax);
            }
            if (listmin != -1 && listmax != -1) {
                labelA1.text = string.Format(manager.GetMenuTexts("AgeVerificationRate2")[2], listmin, listmax);
            }
            if (listmin != -1 && listmax == -1) {
                labelA1.text = string.Format(manager.GetMenuTexts("AgeVerificationRate3")[2], listmin);
            }

            // A price of -1 uses the AgeVerificationLimit2 text, which has no number; a price of
            // 5000 is formatted into Limit1.
            if (listprice != -1) {
                labelA2.text = string.Format(manager.GetMenuTexts("AgeVerificationLimit1")[2], listprice);
            } else {
                labelA2.text = manager.GetMenuTexts("AgeVerificationLimit2")[2];
            }
        }
    }

    /// <summary>
    /// Picks the youngest band. The limit comes from row 0, or is 5000 when the table has no rows.
    /// mbMature is set only when that row's minimum age is 20 or more. Ending the scene then runs
    /// SceneEndNortifyMessage.
    /// </summary>
    private void Under15()
    {
        cAgeVerifyParam.PurchaseAgeType = 0;
        this.mbCancel = false;
        this.mbMature = false;

        if (this.mLimitListAgeMin != null && this.mLimitListAgeMin.Length >= 1) {
            if (this.mLimitListAgeMin[0] >= 20) {
                this.mbMature = true;
            }

            cAgeVerifyParam.PurchaseLimitMax = this.mLimitListPrice[0];
        } else {
            cAgeVerifyParam.PurchaseLimitMax = 5000;
        }

        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "AgeVerification", false);
    }

    /// <summary>
    /// Same steps for row 1, with 20000 when the table has fewer than two rows.
    /// </summary>
    private void Under19()
    {
        cAgeVerifyParam.PurchaseAgeType = 1;
        this.mbCancel = false;
        this.mbMature = false;

        if (this.mLimitListAgeMin != null && this.mLimitListAgeMin.Length >= 2) {
            if (this.mLimitListAgeMin[1] >= 20) {
                this.mbMature = true;
            }

            cAgeVerifyParam.PurchaseLimitMax = this.mLimitListPrice[1];
        } else {
            cAgeVerifyParam.PurchaseLimitMax = 20000;
        }

        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "AgeVerification", false);
    }

    /// <summary>
    /// Starts as mature, and stays mature with a -1 limit when row 2 is missing. With row 2, its
    /// minimum age decides maturity and its upperLimit becomes the limit.
    /// </summary>
    private void Over20()
    {
        cAgeVerifyParam.PurchaseAgeType = 2;
        this.mbCancel = false;
        this.mbMature = true;

        if (this.mLimitListAgeMin != null && this.mLimitListAgeMin.Length >= 3) {
            this.mbMature = this.mLimitListAgeMin[2] >= 20;

            cAgeVerifyParam.PurchaseLimitMax = this.mLimitListPrice[2];
        } else {
            cAgeVerifyParam.PurchaseLimitMax = -1;
        }

        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "AgeVerification", false);
    }

    /// <summary>
    /// Reached from the back button, the maintenance dialog and OnBackButton. It marks a cancel
    /// before ending, so SceneEndNortifyMessage opens nothing.
    /// </summary>
    private void Cancel()
    {
        this.mbCancel = true;
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "AgeVerification", "OnEndScene", string.Empty, false);

        // 一段ずつ前の画面へ戻る（年齢確認画面で戻る。購入画面、厩舎へ戻る）
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);
    }

    /// <summary>
    /// Asks the player to confirm before buying. Yes starts PurchaseScreenJem, and the scene-end
    /// cancel callback sends back keys to the Shop, Training and Doll groups in that order. Nothing
    /// is shown when the text manager is missing.
    /// </summary>
    private void SetAgeVerificationConfirm()
    {
        cMenuTextManager manager = cMenuTextManager.GetManager();
        if (manager == null) {
            return;
        }

        string[] textData = manager.GetMenuTexts("AgeVerificationConfirm");
        string title = textData [1];
        string text = textData [2];
        cScrDialogYesNo dialog = cScrCommon.ShowDialogYesNo(
            title,
            text,
            string.Empty,
            null,
            delegate {
                cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "PurchaseScreenJem", false);
            }, 13);

        if (dialog != null) {
            dialog.SetSceneEndCancelCallback(
                delegate {
                    cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Shop, true, string.Empty);
                    cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
                    cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);
                });
        }
    }

    private void SetAgeVerificationMature()
    {
        // 年齢成人ならそのまま購入させてよいんや!!!
        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "PurchaseScreenJem", false);
    }

    /// <summary>
    /// Ignores the back key unless the scene is in its main state with a root, and while any
    /// TweenScale under the root is enabled, so a press during the open or close animation is
    /// dropped.
    /// </summary>
    protected override void OnBackButton()
    {
        if (this.m_state != cScene.eState.Main || this.m_root == null) {
            return;
        }

        // 上の木構造含めて存在する TweenScale のうち TweenScale.enabled なのがないか確認する
        TweenScale[] scales = this.m_root.GetComponentsInChildren<TweenScale>();
        if (scales != null) {
            foreach (TweenScale scale in scales) {
                if (scale.enabled) {
                    // 判定のみだが、再生中に通知が来たらここで破棄
                    return;
                }
            }
        }

        // キャンセルを押す
        var subs = this.m_root.GetComponentsInChildren<cButtonExpand>();
        // Plays the sound of the first expand button whose situation is not Decide, so the back
        // key sounds like a button press.
        if (subs != null) {
            foreach (cButtonExpand sub in subs) {
                if( sub.Situation != SoundController.SfxSituation.Decide ) {
                    sub.SendMessage("PlaySE");
                    break;
                }
            }
        }

        // SendMessage calls the private Cancel by name on this object's components.
        base.SendMessage("Cancel");
    }
}
