/*
 * Runs the title screen scene: booting it clears caches, removes objects and textures left by
 * other scenes, loads the title atlas and any pending asset bundles, and resets the local data
 * store when the stored client version differs from the configured one. Starting it registers the
 * configured button callbacks, sets which buttons show, fills the version and public ID labels and
 * activates Play Games sign-in. A start tap plays a title call, waits for the audio, passes
 * through the terms of service if needed, then changes to LoginCheck. m_change_scene_flag blocks
 * other buttons once that transition begins, and m_cacheclear_flag carries a cache clear over to
 * the next boot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using GooglePlayGames;

public class cScrTitle : cScene
{
    /// <summary>
    /// Name under which this scene is attached in the Home group; ChangeScene, IsActiveScene and
    /// GetSceneObject all address this scene through the scene loader with it.
    /// </summary>
    public const string mAttachObjectName = "TitleNewPlayer";
    //
    private const string GPGS_LOGIN_BUTTON_NAME  = "GameObject/Sprite(games_controller)";
    private const string AGREEMENT_BUTTON_NAME   = "GameObject/cmn_button02";
    private const string SUCCESSION_BUTTON_NAME  = "GameObject/cmn_button03";
    private const string CACHECLEAR_BUTTON_NAME  = "GameObject/Sprite(cash_clear)";
    private const string SUPPORT_BUTTON_NAME     = "GameObject/Sprite(Support)";
    private const string WAIT_START_NAME         = "GameObject/Sprite (title_text02)";
    private const string ACTION_START_NAME       = "GameObject/Sprite (title_add_text02)";
    private const string APPVERSION_NAME         = "cmn_font(version)";
    private const string USERID_NAME             = "cmn_font(publicUserId)";

    /// <summary>
    /// Each entry's buttonName is bound to the method named by methodName on this scene in
    /// SceneStartNortifyMessage.
    /// </summary>
    public cScene.cButtonEvent[] mTitleButtonList;
    /// <summary>
    /// SceneStartNortifyMessage sets the agreement button's visibility to the negation of this
    /// flag, so with false it is always shown.
    /// </summary>
    readonly bool AGREEMENT_MENTE_FLAG = false;         //利用規約メンテ中に押させたくない時はtrue

    /// <summary>
    /// Set by ChangeSceneMenu once a transition begins. ChangeSceneMenu, OpenTransferAfter,
    /// OpenSupportMail and OpenCacheClear return early while it is set. It is cleared on boot, or
    /// when the terms dialog is declined.
    /// </summary>
    bool m_change_scene_flag;
    /// <summary>
    /// Set inside the cache-clear action and consumed on the next boot so the CacheClear atlas is
    /// loaded there once, then reset.
    /// </summary>
    bool m_cacheclear_flag;

    /// <summary>
    /// Empties the user sequence list and deletes menu dolls and the menu background before
    /// switching the Home group to this scene. The camera is disabled only after the change
    /// request, and only when the caller passes true.
    /// </summary>
    public static void ChangeScene(bool bDisableCamera = false)
    {
        ((UserSequenceList)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_sequence]).Clear();
        cMenuDollManager dMan = cMenuDollManager.GetManager();
        if(dMan != null)
        {
            //  nscに変更したタイミングで、ホームへ行くときにはほぼ確実に消えている
            dMan.DeleteMenuDollAll();
        }
        cMenuBg.Delete();

        cScrHeader.Error();
        cScrFooter.Error();
        cSceneLoader sl = cSceneLoader.GetMan();
        sl.ChangeScene(cSceneGroup.Group.Home, mAttachObjectName, false, true);
        if (bDisableCamera == true)
        {
            cNguiUtl.EnableCamera(false);
        }
    }

    public static bool IsActiveScene()
    {
        return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Home, mAttachObjectName);
    }

    public static GameObject GetSceneObject()
    {
        return cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Home, mAttachObjectName);
    }

    /// <summary>
    /// Filled in the inspector; RemoveOtherResources destroys each named object it finds, skipping
    /// empty names and names that match nothing.
    /// </summary>
    [SerializeField]
    string[] mRemoveObjectNames;

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        //  canvasの前の処理が必要
        cPartsInfo.ClearSkillCache();
        cIconUtl.ClearIconCache();
        cDollUtl.ClearCharaDataCache();
        cSkillInfoList.ClearCache();

        //  refresh
        RemoveOtherResources();

        cNguiUtl.EnableCamera(true);//カメラを有効にする

        cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.Title);
        // With the flag set, the CacheClear atlas is loaded on top of Title. Resetting it here
        // means only the first boot after a cache clear does this.
        if (m_cacheclear_flag == true)
        {
            cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.CacheClear);
            m_cacheclear_flag = false;
        }

        // WaitStart keeps the listener entered until the voice pack bundle finishes loading, so
        // the boot phase cannot complete before it.
        StartCoroutine("WaitStart", listener);
        //  キャッシュの整理
        UnityEngine.Caching.CleanCache();

        //----------------------------
        //  アニメーション初期化
        ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + WAIT_START_NAME, true);
        // The waiting prompt is shown and the tap prompt hidden; ChangeSceneMenu swaps them when
        // the player taps.
        ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + ACTION_START_NAME, false);

        //----------------------------
        //  要求と取得してしまっているのでここで読み出してしまう
        if (cScrLoginCheck.NeedBundles.Count > 0)
        {
            cScrLoginCheck.LoadedBundle = false;//  NOTE:このフラグは、ここでfalseになるみたい
            // LoadedBundle stays false until the load callback fires. With no pending keys it is
            // set true at once, so anything waiting on it is not held.
            string[] keys = cScrLoginCheck.NeedBundles.ToArray();
            AssetBundleDLFromXML.LoadFromKeys(keys, () => {
                cScrLoginCheck.LoadedBundle = true;
            }, false);
        }
        else
        {
            cScrLoginCheck.LoadedBundle = true;
        }

        // Cleared so the buttons respond again when this scene boots after an earlier transition.
        m_change_scene_flag = false;

        //  ゲームの開始起動１回ごとにお知らせ表示のフラグを立てる
        SingletonFactory<cTemporaryStorage>.getInstance(false).Save(Common.Game.Const.eTemporaryStorage.BOOT_NOTICE, true);
        
        //=================================
        //  クライアントが新規でなかったばあい、キャッシュしてあるリストを読み込み直し
        {
            // When the stored client version differs from the configured one, the data store is
            // cleared, saved empty and reloaded. The stored version is then overwritten and saved,
            // so the reset runs only once per version change.
            var clientVersonData = SysDataManager.Get<SystemData.CommData>().clientVersion_102;
            string version_100 = clientVersonData.version.Val;
            string version_200 = SingletonBehaviour<ConfigSelector>.Instance.Comm.ClientVersion;
            if (version_100 != version_200)
            {
                //  キャッシュクリア
                SingletonBehaviour<IDBManager>.Instance.Clear();
                // Saving right after Clear writes the empty state, so the following Load reads
                // that empty state back.
                SingletonBehaviour<IDBManager>.Instance.Save();
                SingletonBehaviour<IDBManager>.Instance.Load();
                //  クライアントバージョン更新
                clientVersonData.version.Val = version_200;
                SysDataManager.SaveAt<SystemData.CommData>();
            }
        }
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        //------------------------
        //  Tapjoyのキャンペーン開始中なら再リクエストを促す
        Debug.Log("[Tapjoy]campain request");
        TapjoyContentController.RequestCampain(TapjoyContentController.PlacementType.IN_HOME
            , TapjoyContentData.ShowType.MANUAL);
        
        // cbAgree starts the dedicated loading scene when leaving; if it is still up when the
        // title starts, it is ended here.
        if(cScrDedicatedLoading.IsActiveScene())
            cScrDedicatedLoading.EndScene();
        
        //----------------------------
        //  GUI
        foreach (cScene.cButtonEvent bevent in mTitleButtonList)
        {
            cButtonUtl.AddButtonEvent(bevent.buttonName, this, bevent.methodName);
        }
        // Automatic while on the title; cbAgree switches to ManualON just before leaving.
        SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);

        //  利用規約ボタンの表示
        GameObject agreementObj = ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + AGREEMENT_BUTTON_NAME, !AGREEMENT_MENTE_FLAG);
        // The collider is enabled whether or not the button is shown; ChangeAllButtonEnable later
        // toggles the same collider.
        cGameObjectUtl.ChangeColiderActive(agreementObj, true);
        
        {
            //  引き継げるかどうか
            {
                // The takeover button is shown unless the function switch marks "TAKEOVER_END" as
                // hidden.
                GameObject lockObj = ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + SUCCESSION_BUTTON_NAME, !SingletonFactory<FunctionSwitchInfo>.getInstance(false).isHidden("TAKEOVER_END"));
                cGameObjectUtl.ChangeColiderActive(lockObj, true);
            }
            //  キャッシュクリアボタン
            {
                GameObject lockObj = ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + CACHECLEAR_BUTTON_NAME, true);
                cGameObjectUtl.ChangeColiderActive(lockObj, true);
            }
            //  アプリケーションバージョン
            ShowAppicationVersion();
            //パブリックユーザーID
            ShowPublicUserID();
        }

        ApiModule_CheckTimeSpan.ClearKeyList();
        
        // GPGSの初期化
        PlayGamesPlatform.Activate();
        // ログインボタンの表示切替
        InitGPGSLoginButton(Social.localUser.authenticated);
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        // Title objects are removed before the base shutdown handling runs; Wait then keeps the
        // listener entered for one frame.
        RemoveResource();

        base.ListenSceneShutdownWaitMessage(listener);
        StartCoroutine("Wait", listener);
    }

    IEnumerator WaitStart(IWaitListener listener)
    {
        listener.Enter(this);
        {
            bool bLoaded = false;

            string strBundle = cFilename.VoicePacks();
            
            string[] strKeys = new string[] { strBundle };
            AssetBundleDLFromXML.LoadFromKeys(strKeys, () => {
                bLoaded = true;
            }, false);

            // Polled once per frame; if the load callback never fires, the listener is never
            // exited and the boot phase stays waiting.
            while (!bLoaded)
            {
                yield return null;
            }
        }
        listener.Exit(this);
    }

    IEnumerator Wait(IWaitListener listener)
    {
        listener.Enter(this);
        yield return null;
        listener.Exit(this);
    }

    public static void RemoveResource()
    {
        GameObject root = null;
        Transform handler = null;

        //  タイトルシーンの消去
        root = GameObject.Find("UI_2D/Camera/Anchor/Panel/Home");
        // Destroy is deferred to the end of the frame, so the child is detached first to drop it
        // from the hierarchy immediately and keep later lookups this frame from finding it.
        handler = root.transform.Find("title03");
        if (handler != null)
        {
            Debug.Log("remove-resource:title03");
            handler.parent = null;
            GameObject.Destroy(handler.gameObject);
        }
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
        // Releases the Title atlas loaded during boot.
        cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Title);
    }

     protected override void OnBackButton()
    {
        if (m_state == cScene.eState.Main)
        {
            // The ApplicationEnd scene opens only when no web view, slide view, dialog or terms
            // screen is showing. Pausing afterwards makes repeated back presses do nothing until
            // OnEndApplicationEnd restores Main.
            if (cScrWebviewBase.IsActiveWebView == false && cScrSlideView.IsActiveSlideView == false &&
                cScrCommon.IsActiveDialogOK() == false && cScrCommon.IsActiveDialogYesNo() == false &&
                cScrCommon.IsActiveErrorDialogOK() == false && cScrCommon.IsActiveErrorDialogYesNo() == false &&
                cScrTermsOfService.IsShow() == false)
            {
                cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "ApplicationEnd", false);
                m_state = cScene.eState.Pause;
            }            
        }
    }

    protected override void OnStartScene(object parameter)
    {
        if (m_state == cScene.eState.Main)
        {
            // Any sub-scene start pauses the title so OnBackButton ignores the back key;
            // OnEndScene reverses this.
            m_state = cScene.eState.Pause;
        }
    }

    protected override void OnEndScene(object parameter)
    {
        // The parameter is the key of the ending scene. ApplicationEnd resumes only after that
        // scene is gone; any other key switches Pause back to Main at once.
        string actionKey = (string)parameter;
        if (actionKey.Equals("ApplicationEnd"))
        {
            StartCoroutine(OnEndApplicationEnd());
            return;
        }

        if (m_state == cScene.eState.Pause)
        {
            m_state = cScene.eState.Main;
        }
    }

    IEnumerator OnEndApplicationEnd()
    {
        // Polls each frame so Main is restored only once the ApplicationEnd scene is no longer
        // active.
        while (cScrApplicationEnd.IsActiveScene())
        {
            yield return null;
        }

        m_state = cScene.eState.Main;
    }

    // ボタンコールバック
    private void ChangeSceneMenu()
    {
        // Ignores further taps once a transition has begun.
        if(m_change_scene_flag) return;

        AudioSource audio_source = null;
		// The returned source is what co_WaitTitleCall waits on; null skips the wait.
		audio_source = SoundController.Instance.TitleCall(0);

        //  タイトルロゴの変更
        GameObject uiTouch = ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + ACTION_START_NAME, true);
        if (uiTouch != null)
        {
            //  タップしたときのエフェクト
            UITweener[] ress = uiTouch.GetComponents<UITweener>();
            if (ress != null)
            {
                foreach (UITweener res in ress)
                {
                    // Each tween restarts from its first frame, so repeated taps replay the effect
                    // from the start.
                    res.ResetToBeginning();
                    res.PlayForward();
                }
            }
        }
        ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + WAIT_START_NAME, false);
        // Without a prior agreement, the terms screen opens after the call ends. Agreeing
        // continues to cbAgree. Declining re-enables the buttons, restores the waiting prompt and
        // clears the transition flag.
        if (!cScrTermsOfService.isAgree())
        {
            StartCoroutine(co_WaitTitleCall(() =>
            {
                cScrTermsOfService.Show(() =>
                {
                    cbAgree();
                },
                    () =>
                    {
                        ChangeAllButtonEnable(true);
                        ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + ACTION_START_NAME, false);
                        ChangeUIActive(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + WAIT_START_NAME, true);
                        m_change_scene_flag = false;
                    });
            }, audio_source));
        }
        else
        {
            StartCoroutine(co_WaitTitleCall(() =>
            {
                cbAgree();
            }, audio_source));
        }


        // ボタンを押さないようにする処理
        ChangeAllButtonEnable(false);

        // When the audio is null or already stopped, StartCoroutine runs the action before
        // returning, so that action runs ahead of the button disable and this flag.
        m_change_scene_flag = true;
    }

    private void cbAgree()
    {
        Action action = () =>
        {
            // Switches the service mode from the title's Automatic to ManualON and marks the data
            // store dirty before the LoginCheck change. The dedicated loading scene is started
            // only if it is not already active.
            SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);
            SingletonBehaviour<IDBManager>.Instance.SetDirty(true);

            //  メニューへ遷移
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "LoginCheck", false, true);

            if (false == cScrDedicatedLoading.IsActiveScene())
                cScrDedicatedLoading.StartScene();

        };

        action();
    }

    /// <summary>
    /// Waits frame by frame while the clip plays, then invokes the action; a null action is
    /// skipped.
    /// </summary>
    IEnumerator co_WaitTitleCall(System.Action action, AudioSource audio_source)
    {
        if (audio_source != null)
        {
            while (audio_source.isPlaying)
            {
                yield return null;
            }
        }

        if (action != null)
            action();
    }

    //  転送ページに移行する
    private void OpenTransferAfter()
    {
        if (m_change_scene_flag)
            return;
        
        // Guarded only by the transition flag, not by open dialogs.
        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "TransferAfter", "OnStartScene", "TransferAfter");
    }
    //  ユーザー規約の表示
    private void OpenUserPolicy()
    {
        SetUserPolicy();
    }
    //  ユーザー規約内容の表示
    private void SetUserPolicy()
    {
        // Returns silently when the text manager or the policy text is missing, so no dialog
        // appears.
        cMenuTextManager textMan = cMenuTextManager.GetManager();
        if (textMan == null)
        {
            return;
        }
        cMenuTextManager.cCommonDialogInfo info = textMan.GetUserPolicyText();
        if (info == null)
        {
            return;
        }
        cScrCommon.ShowDialogNotice(info.Title, info.Body, string.Empty, null, null);
        // Font sizes are applied after the notice dialog has been opened.
        cScrCommon.SetDialogNoticeFontSize(30, 24, 20);
    }

    /// <summary>
    /// GooglePlayServiceログイン
    /// </summary>
    private void LoginGPGS()
    {
        // Runs only when not yet signed in; the login result feeds InitGPGSLoginButton, which
        // hides the button on success.
        if (!Social.localUser.authenticated)
        {
            GooglePlayGameInterface.OnLoginCallback = InitGPGSLoginButton;
            GooglePlayGameInterface.Login();
        }
    }

    /// <summary>
    /// GPGSでのログイン結果によってログインボタンの表示制御を行う
    /// </summary>
    /// <param name="success">ログイン結果</param>
    private void InitGPGSLoginButton(bool success)
    {
        // The login button stays visible only while sign-in has failed or not happened; a missing
        // object is ignored.
        GameObject obj = FindUIObject(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + GPGS_LOGIN_BUTTON_NAME);
        if(obj != null)
        {
            obj.SetActive(!success);
        }
    }

    //  問い合わせ
    private void OpenSupportMail()
    {
        if (m_change_scene_flag)
            return;

        cScrInquiry.SetInquiry();
    }

    //  キャッシュクリア
    private void OpenCacheClear()
    {
        if (m_change_scene_flag)
            return;

        SetCacheClear();
    }

    //  キャッシュクリア内容の表示
    private void SetCacheClear()
    {
        // Tears down menu dolls, sounds, effects, backgrounds, icon and text caches, textures and
        // downloaded-data caches, then resets the data store. It ends by setting m_cacheclear_flag
        // for the next boot. It is passed to the yes/no dialog ahead of the callback that
        // schedules SetCacheClearComplete two seconds later.
        Action onClick =
            () =>
            {
                cMenuDollManager dMgr = cMenuDollManager.GetManager();
                dMgr.DeleteMenuDollAll();

                SoundController.Instance.DeleteResource();  //  音リストは、ここでしか消えない

                ApiModule_CheckTimeSpan.ClearKeyList();//  可変ファイルのキーリストを消去する
                AssetBundleDLFromXML.StopLoadFromKeys();
                oMotionGroup.Clear();

                cPartsInfo.ClearSkillCache();
                cIconUtl.ClearIconCache();
                cDollUtl.ClearCharaDataCache();
                cEffectMan.Remove();
                cMenuBg.Delete();
                cMenuBg.Remove2d();
                cTrainingInfoView.cUtl.ClearIconCache();

                cMenuTextManager.GetManager().UnloadAll();
                // Text is unloaded and then reloaded from local data, so the text manager still
                // has content after the clear.
                cMenuTextManager.GetManager().LoadLocalData();

                cMenuManager.GetManager().RemoveResources();

                //コスチュームソート画面のカラー情報キャッシュクリア
                cParameterColorContainerUtl.RemoveResources();

                //API_998_02でテクスチャが消えているので
                cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.CacheClear);

                cIconUtl.RemoveGeneralIconTable();

                //PNGのキャッシュクリア
                UtilityAssetBundleLoading.CleanCache();
                //ダウンロードタイマーのキャッシュクリア
                SingletonBehaviour<DataDownloadController>.Instance.DownloadTimeClear();
                //  IDB
                {
                    // Clear, then SetDirty(true) so Save writes the emptied state, then Load reads
                    // it back.
                    SingletonBehaviour<IDBManager>.Instance.Clear();
                    SingletonBehaviour<IDBManager>.Instance.SetDirty(true);
                    SingletonBehaviour<IDBManager>.Instance.Save();
                    SingletonBehaviour<IDBManager>.Instance.Load();
                }

                //シーンが終わった後で再度アトラステクスチャを読み込みたいので、ここでフラグを立てる
                m_cacheclear_flag = true;
            };

        string title = "キャッシュクリア";
        string body = "キャッシュをクリアしますか？\n\n" +
                        "この操作でゲームの\n" +
                        "データは消えません。";
        //  キャッシュクリアの表示
        cScrCommon.ShowDialogYesNo(title, body, string.Empty, onClick,
            () =>
            {
                //  キャッシュクリア完了
                Invoke("SetCacheClearComplete", 2.0f);
            },
            13, null);//  No Action
    }

    private void SetCacheClearComplete()
    {
        // Entries are picked by the eConvert title and body values; confirming the dialog reboots
        // through cDataCheck into the Menu scene.
        string[] textTable = new string[]{
            "CompleteCashClear",
            "キャッシュクリア完了",
            "キャッシュをクリアしました。\n"
        };
        cScrCommon.ShowDialogOK(
            textTable[(int)eConvert.title], textTable[(int)eConvert.body], string.Empty, null, () => 
            {
                cDataCheck.Boot(cBootstrap.eUnityScene.Menu);
            }, 0);
    }

    /// <summary>
    /// Toggles only the colliders of the agreement, takeover, cache-clear and support buttons;
    /// visibility and the login button are untouched.
    /// </summary>
    private void ChangeAllButtonEnable(bool flag)
    {
        GameObject agreementObj = FindUIObject(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + AGREEMENT_BUTTON_NAME);
        cGameObjectUtl.ChangeColiderActive(agreementObj, flag);

        GameObject ungradeObj = FindUIObject(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + SUCCESSION_BUTTON_NAME);
        cGameObjectUtl.ChangeColiderActive(ungradeObj, flag);

        GameObject cashClearObj = FindUIObject(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + CACHECLEAR_BUTTON_NAME);
        cGameObjectUtl.ChangeColiderActive(cashClearObj, flag);

        GameObject supportObj = FindUIObject(mGUIObjectNames[(int)eGUIDepth.Window] + "/" + SUPPORT_BUTTON_NAME);
        cGameObjectUtl.ChangeColiderActive(supportObj, flag);
    }

    //  アプリケーションのバージョンを表示
    private void ShowAppicationVersion()
    {
        GameObject rootObj = FindUIObject(mGUIObjectNames[(int)eGUIDepth.Window]);
        GameObject uiObj = cGameObjectUtl.FindInChildren(rootObj, APPVERSION_NAME);
        // The label is found by name anywhere under the Window root and shows the app version from
        // the plugin.
        cNguiUtl.SetLabel(uiObj, PluginInterface.GetAppVersion());
    }

    //パブリックユーザーIDの表示
    private void ShowPublicUserID()
    {
        GameObject rootObj = FindUIObject(mGUIObjectNames[(int)eGUIDepth.Window]);
        GameObject uiObj = cGameObjectUtl.FindInChildren(rootObj, USERID_NAME);

        string publicUserID = SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val;
        // An empty or missing ID hides the label; for example an ID of 123 is shown as "ID:123".
        if (string.IsNullOrEmpty(publicUserID))
        {
            //登録されていない
            uiObj.SetActive(false);
        }
        else
        {
            uiObj.SetActive(true);
            string versionText = string.Format("ID:{0}", publicUserID);
            cNguiUtl.SetLabel(uiObj, versionText);
        }
    }

    private void RemoveOtherResources()
    {
        int i, n;
        // m_root is saved here and restored at the end, because InitRoot(string.Empty) is called
        // before the FindObj lookups.
        GameObject obj = m_root;
        GameObject handler = null;

        //  キー開放
        InitRoot(string.Empty);

        n = mRemoveObjectNames.Length;
        for (i = 0; i < n; i++)
        {
            if (string.IsNullOrEmpty(mRemoveObjectNames[i]))
            {
                continue;
            }

            handler = this.FindObj(mRemoveObjectNames[i]);
            if (handler == null)
            {
                continue;
            }

            Debug.LogWarning("home - remove : " + mRemoveObjectNames[i]);

            GameObject.Destroy(handler);
            handler = null;
        }

        //  別シーンから移動して、使わなくなるシーンの消去
        handler = GameObject.Find("Scene/Gacha");
        GameObject.Destroy(handler);
        handler = null;

        //  2dシーンの背景だけ
        cMenuBg.Remove2d();

        cAtlasManager atlasMan = cAtlasManager.GetManager();
        if (atlasMan != null)
        {
            //  レースで使っていたテクスチャ
            atlasMan.DeleteTexture(cAtlasManager.eAtlasType.Race);
            atlasMan.DeleteTexture(cAtlasManager.eSceneType.RaceResult);
            atlasMan.DeleteTexture(cAtlasManager.eAtlasType.RaceEffTap04);
        }

        //  キーだけ開放とかする場合、強制的に解放してしまう
        Resources.UnloadUnusedAssets();

        m_root = obj;
    }
}
