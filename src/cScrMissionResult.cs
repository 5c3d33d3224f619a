/*
 * Runs the mission result screen. It shows clear or lose, the per-round records and the dropped
 * boxes, then plays a chain of steps one at a time. Scene start fills the lists, puts prize
 * dialogs in PrizeQueue and step methods in ActionQueue. Each step must end by calling
 * StartNextAction, directly or from an animation callback, dialog OK callback or coroutine, or the
 * chain stalls. The box drop and open passes share mOpeningBoxIdx and can be cut short by Decide,
 * which ends the scene only once ActionQueue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game;
using EvviNix.Game.Const;
using System;

//******************************************************************************
// 冒険リザルト
//******************************************************************************
public class cScrMissionResult : cScene
{
    // ボタンイベントリスト
    public cButtonEvent[] mRoundBeforeButtonList;
    /// <summary>
    /// Prefix joined with "/" to each button name in mRoundBeforeButtonList when button events are
    /// registered at scene start.
    /// </summary>
    public string mRootObjectName;

    /// <summary>
    /// UI camera enabled state, read one frame after scene start just before the camera is forced
    /// on, and written back in ListenSceneEndingWaitMessage.
    /// </summary>
    private bool mbEnableCamera;

    // ---------------------------------------------------------------
    public class cMissionPrize
    {
        /// <summary>
        /// Bundles one prize dialog: the drop type picks the branch in GetPrizeText, the label
        /// picks the menu texts, and the flag is passed unchanged to ShowDialogOK.
        /// </summary>
        public cMissionPrize( eRoundDropType type, string labelName, cMisteryBoxInfo prize, byte effectFlag ) {
            PrizeType = type;
            TextLabelName = labelName;
            Prize = prize;
            DialogEffectFlag = effectFlag;
        }

        public eRoundDropType PrizeType;
        public string TextLabelName;
        public cMisteryBoxInfo Prize {
            get; set;
        }    
        public byte DialogEffectFlag;

    } //cMissionPrize

    // ---------------------------------------------------------------
    private Queue<cMissionPrize> PrizeQueue;
    /// <summary>
    /// Steps run one at a time by co_StartNextAction. It is also the gate in Decide, which refuses
    /// to end the scene while any step is still waiting. PrizeQueue above is drained one dialog per
    /// OK by ShowDialog.
    /// </summary>
    private Queue<Action> ActionQueue;

    /// <summary>
    /// While true, a tap on Decide cuts the box animations short. It is cleared when the open pass
    /// finishes or a skip runs.
    /// </summary>
    private bool EnabledSkipMisteryBoxAnimation;
    /// <summary>
    /// Once set by a skip, EndMisteryBoxOpenAnimation stops advancing, so late callbacks from the
    /// forced openings neither start more boxes nor dequeue a second step.
    /// </summary>
    private bool bSkipMisteryBoxAnimation;
    /// <summary>
    /// Index of the box being animated, shared by the drop pass, the open pass and the skip loop;
    /// each of them resets it to 0 before walking the boxes.
    /// </summary>
    private int mOpeningBoxIdx = -1;

    // ---------------------------------------------------------------
    private void StartNextAction(float delay = 0f)
    {
        // Each call starts its own coroutine, so every call that finds a step waiting dequeues and
        // runs one.
        StartCoroutine(co_StartNextAction(delay));
    }

    /// <summary>
    /// UI root of the FevertimeStamp scene, set by co_PreloadFevertimeStamp. It stays null until
    /// that scene is active, and ShowFevertimeStamp skips its step while it is null.
    /// </summary>
    private GameObject mObjFevertimeStamp;

    // ---------------------------------------------------------------
    private IEnumerator co_StartNextAction(float delay)
    {
        yield return new WaitForSeconds( delay );

        // An empty queue ends the chain quietly; this is where the call made by the last step,
        // EnableLongPress, ends up.
        if (ActionQueue.Count <= 0) {
            yield break;
        }

        Action action = ActionQueue.Dequeue();
        if (action != null) {
            action();
        }
    }

    //*************************************************************************
    // リザルト表示情報を取得
    // パス指定で対象オブジェクトのcScrollInfoViewを取得
    //*************************************************************************
    private cScrollInfoView mMisteryBoxView = null;
    
    /// <summary>
    /// Returns null only when GameObject.Find finds nothing at objPath. Otherwise it returns the
    /// first cScrollInfoView on the object or its children, adding one to the object itself if none
    /// exists.
    /// </summary>
    private cScrollInfoView GetScrollInfoView(string objPath) 
    {
        GameObject objResult = GameObject.Find(objPath);
        if (objResult == null) {
            return null;
        }
        
        cScrollInfoView scrolllist = objResult.GetComponentInChildren<cScrollInfoView>();
        if (scrolllist != null) {
            return scrolllist;
        }

        // 取得できなければ、あらためて追加
        scrolllist = objResult.AddComponent<cScrollInfoView>();
        return scrolllist;
    }


    //*************************************************************************
    // 準備待ち
    //*************************************************************************
    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
    {
        base.ListenSceneBootPhaseWaitMessage( listener );

        // テクスチャセット
        cAtlasManager.GetManager().SetMenuTexture( cAtlasManager.eSceneType.RaceResult );

        // The scene root is taken from the first GUI object name; nothing is set up when no names
        // are configured.
        if (mGUIObjectNames != null && mGUIObjectNames.Length > 0) {
            InitRoot( mGUIObjectNames[0] );
        }

    } // ListenSceneBootPhaseWaitMessage()

    public override void ListenSceneStartingWaitMessage( IWaitListener listener )
    {
        base.ListenSceneStartingWaitMessage( listener );

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();

        // キャッシュが無い場合はクリア判定を行えないのでクリアしたことに
        bool isClear = ( cache == null || cache.ResultInfo == null )
                        || cache.ResultInfo.end;

        // Exactly one of the two sprites is made active, and either may be absent from the
        // hierarchy.
        GameObject objClear = FindUIObject( mGUIObjectNames[0] + "/Anchor(center)/left_slide/00_CLEAR" );
        GameObject objLose  = FindUIObject( mGUIObjectNames[0] + "/Anchor(center)/left_slide/00_LOSE" );

        if (objClear != null) objClear.SetActive( isClear );
        if (objLose  != null) objLose .SetActive(!isClear );
    }

    //*************************************************************************
    // シーン開始
    //*************************************************************************
    public override void SceneStartNortifyMessage( IWaitListener listener )
    {
        base.SceneStartNortifyMessage( listener );

        //----------------------------------------------
        // 保存ボタンイベント設定
        foreach( cButtonEvent data in mRoundBeforeButtonList )
        {
            // Button paths here are relative to mRootObjectName.
            cButtonUtl.AddButtonEvent(mRootObjectName + "/" + data.buttonName, this, data.methodName);
        }

        // ゲームのオブジェクト取得
        GameObject objRoot = FindUIObject(mGUIObjectNames[0]);
        // Without the UI root nothing below runs, and no steps are queued.
        if (objRoot == null) {
            return;
        }

        do
        {
            // 背景オブジェクト取得
            cMissionInfoCache cache = cMissionManager.LoadMissionCache();
            // The background art follows the course of the cached round data.
            if (cache != null) {
                cCourseInfo courseInfo = new cCourseInfo(cDataContainerUtl.LoadData<cCourseData>(cache.mRoundData.CourseId));
                courseInfo.DrawIcon( FindUIObject(mGUIObjectNames[0] + "/Sprite (cmn_bg09)") );
            }

            // 冒険記録情報設定
            SetRoundRecordList();

            // The box list feeds both the scroll view, which shows round drops only, and the prize
            // dialogs, which cover the four reward types.
            cMisteryBoxList boxList = MakeMisteryBoxList();
            SetMisteryBoxItemList( boxList );

            // Call order fixes dialog order: clear reward, first clear, item complete, then
            // category complete. E.g. two clear boxes and one first-clear box give three dialogs,
            // with the two clear ones first.
            PrizeQueue = new Queue<cMissionPrize>();
            MakeMissionPrizeList( boxList, eRoundDropType.MissionClear );
            MakeMissionPrizeList( boxList, eRoundDropType.MissionFirstClear );
            MakeMissionPrizeList( boxList, eRoundDropType.ItemComlete );
            MakeMissionPrizeList( boxList, eRoundDropType.MissionCategoryComplete );

            // The tap-to-next button's automatic sound is turned off. Decide plays it itself only
            // when it actually ends the scene, so taps that only skip the animation or are refused
            // stay silent.
            GameObject objOkBtnSE = FindUIObject( mGUIObjectNames[0] + "/Anchor(center)/right_slide/03_Button/Sprite(Tap2NextBG)" );
            if (objOkBtnSE != null) {
                cButtonExpand btnExpand = objOkBtnSE.GetComponent<cButtonExpand>();
                if (btnExpand != null) {
                    btnExpand.EnableSE = false;
                }
            }

            // ミステリーボックスのスキップアニメーションを許可する
            EnabledSkipMisteryBoxAnimation = true;
            // アニメーションはスキップしない
            bSkipMisteryBoxAnimation = false;

            // Step order: box drop and open passes, prize dialogs, full-box warning, optional
            // fever stamp, unlocked scenario, optional tutorial, then long press turned back on
            // for the boxes.
            ActionQueue = new Queue<Action>();
            ActionQueue.Enqueue( PlayMisteryBoxDropAnimation );
            ActionQueue.Enqueue( ShowDialog );

            ActionQueue.Enqueue( ShowClosetFilledDialog );

            // The stamp step is queued only when the stamp count rose and a sheet id exists. For
            // Compe missions that is enough; for others the section must also be Extra. The stamp
            // scene is preloaded right away, ahead of the step.
            if( cache != null && cache.MissionType == eMissionKind.Compe )
            {
                if( cache.ResultInfo.befor_stamp_num < cache.ResultInfo.after_stamp_num &&
                    string.IsNullOrEmpty( cache.ResultInfo.sheet_id ) == false )
                {
                    // コンペは必ずスタンプが押せることが確定しているのでここで判定する
                    PreloadFevertimeStamp();
                    ActionQueue.Enqueue( ShowFevertimeStamp );
                }
            }
            else if( cache != null )
            {
                if( cache.SectionType == cMissionCategoryInfo.eSectionType.Extra &&
                    cache.ResultInfo.befor_stamp_num < cache.ResultInfo.after_stamp_num &&
                    string.IsNullOrEmpty( cache.ResultInfo.sheet_id ) == false )
                {
                    PreloadFevertimeStamp();
                    ActionQueue.Enqueue( ShowFevertimeStamp );
                }
            }

            ActionQueue.Enqueue(ShowUnlockScenario);

            // The tutorial step is added as long as the firstRaceWin tutorial value has not
            // reached End.
            if( SysDataManager.Get<SystemData.CommData>().tutorial.firstRaceWin.Val != SystemData.Comm.TutorialInfo.eOpen.End.ToString() ) {
                ActionQueue.Enqueue(ShowTutorial);
            }


            ActionQueue.Enqueue(EnableLongPress);

            // Starts the first step; from here each step chains to the next.
            StartNextAction();
            
            // Runs alongside the chain of steps.
            StartCoroutine(co_ActionWait(ActionQueue));
        } while( false );

    } // SceneStartNortifyMessage()

    private IEnumerator co_ActionWait( Queue<Action> ActionQueue )
    {

        yield return null;

        // The camera state is read one frame after start, then the UI camera is forced on for this
        // screen.
        mbEnableCamera = cNguiUtl.IsEnableUICamera();
        cNguiUtl.EnableUICamera( true );
    }

    //*************************************************************************
    // シーン終了前
    //*************************************************************************
    public override void ListenSceneEndingWaitMessage( IWaitListener listener )
    {
        base.ListenSceneEndingWaitMessage( listener );

        // Restores the camera state saved in co_ActionWait.
        cNguiUtl.EnableUICamera( mbEnableCamera );
    } // ListenSceneEndingWaitMessage()

    //*************************************************************************
    // シーン終わり
    //*************************************************************************
    public override void SceneEndNortifyMessage( IWaitListener listener )
    {
        // Releases the texture set loaded at boot.
        cAtlasManager.GetManager().DeleteTexture( cAtlasManager.eSceneType.RaceResult );
    }

    private void ShowDialog()
    {
        // Shows one prize per call. The dialog's OK callback is ShowDialog itself, so each OK
        // shows the next prize, and only the call that finds the queue empty moves the chain on.
        // With two prizes: dialog, OK, dialog, OK, then StartNextAction.
        if (PrizeQueue.Count > 0) {
            cMissionPrize prize = PrizeQueue.Dequeue();
            StartCoroutine(co_ShowDialog(prize));
        } else {
            StartNextAction();
        }
    }

    private IEnumerator co_ShowDialog( cMissionPrize prize )
    {
        // Waits for any open OK dialog to close first, so prize dialogs never overlap.
        while (cScrCommon.IsActiveDialogOK()) {
            yield return null;
        }

        // Index 1 is the title and index 2 the body format; a null title becomes empty.
        string[] texts = cMenuTextManager.GetManager().GetPrizeTexts( prize.TextLabelName );
        string title = (texts[1] == null) ? string.Empty : texts[1];
        string text  = this.GetPrizeText( texts[2], prize );

        cScrCommon.ShowDialogOK( title, text, null, null, ShowDialog, prize.DialogEffectFlag);
    } // co_ShowDialog()

    private string GetPrizeText( string text, cMissionPrize prize )
    {
        // With no format text the dialog body is empty.
        if (text == null) {
            return string.Empty;
        }

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();

        string param1   = string.Empty;
        // The item text is built from the prize's item info, which must be set.
        string itemInfo = prize.Prize.ItemInfo.MakeItemInfoText();

        // 種別によって、パラメータが異なるので取得する情報も異なる
        cMissionData data = null;
        cMissionCategoryData category_data = null;
        // Clear, item complete and category complete fill {0} with a mission or category name and
        // {1} with the item text. First clear fills {0} with the item text. A missing mission or
        // category record gives an empty name, and any other type returns the text unformatted.
        switch( prize.PrizeType )
        {
        case eRoundDropType.ItemComlete:
            // アイテムコンプリート
            data = cDataContainerUtl.LoadData<cMissionData>( cache.MissionId );
            param1 = (data == null)? string.Empty : data.Name;
            return string.Format( text, param1, itemInfo );
        case eRoundDropType.MissionFirstClear:
            // 初回クリア
            data = cDataContainerUtl.LoadData<cMissionData>( cache.MissionId );
            param1 = (data == null)? string.Empty : data.Name;
            return string.Format( text, itemInfo );
        case eRoundDropType.MissionCategoryComplete:
            // グループ初回クリア
            category_data = cDataContainerUtl.LoadData<cMissionCategoryData>( cache.CategoryId );
            param1 = (category_data == null)? string.Empty : category_data.Name;
            return string.Format( text, param1, itemInfo );
        case eRoundDropType.MissionClear:
            // クリア報酬
            data = cDataContainerUtl.LoadData<cMissionData>( cache.MissionId );
            param1 = (data == null)? string.Empty : data.Name;
            return string.Format( text, param1, itemInfo );
        default:
            return text;
        }
    } // GetPrizeText()

    //*************************************************************************
    // 宝箱満杯表示
    //*************************************************************************
    private void ShowClosetFilledDialog()
    {
        // A missing cache or result means no warning, and the chain continues.
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        if (cache == null) {
            StartNextAction();
            return;
        }

        ResultRound.ResultRoundResult result = cache.ResultInfo;
        if (result == null) {
            StartNextAction();
            return;
        }

        // The warning dialog appears only when the result reports that the box capacity is
        // exceeded.
        if (result.IsCapacityOver()) {
            StartCoroutine(co_ShowClosetFilledDialog());
        } else {
            StartNextAction();
        }
    }

    private IEnumerator co_ShowClosetFilledDialog()
    {
        while (cScrCommon.IsActiveDialogOK()) {
            yield return null;
        }

        string[] texts = cMenuTextManager.GetManager().GetMenuTexts( "OverflowBox" );
        string title = (texts[1] == null) ? string.Empty : texts[1];
        string text  = (texts[2] == null) ? string.Empty : texts[2];

        // OK on the warning continues the chain.
        cScrCommon.ShowDialogOK( title, text, null, null, () => { StartNextAction(); }, 0 );

    }

    //*************************************************************************
    // リザルト表示情報を作成
    //*************************************************************************
    private void SetRoundRecordList()
    {
        // The path is resolved through GameObject.Find, not under this scene's root.
        cScrollInfoView scrolllist = GetScrollInfoView( "01_Time/Sprite(cmn_bg13)/Scroll View" );
        if (scrolllist == null) {
            return;
        }
        // Old panels are cleared before the list is refilled.
        scrolllist.DeleteScrollObjectAll( false );

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        if (cache == null) {
            return;
        }

        int count = (int)cache.RoundNum;
        cRoundRecordList recordList = cache.RoundRecordList;
        if (recordList == null) {
            return;
        }

        // Rounds are numbered from 1 to RoundNum. A round with no records gets no panel, and only
        // the first record of a round is shown. E.g. RoundNum 3 with round 2 empty gives panels
        // for rounds 1 and 3.
        for( int n = 1; n <= count; n++ )
        {
            cRoundRecord[] records = recordList.GetRecord(n);
            if( records == null || records.Length <= 0 )
            {
                continue;
            }

            GameObject obj = cInfoViewPanelCreator.GetCreator().CreateRoundRecordPanel( n, count, records[0], records[0].bNewRecord );
            scrolllist.AddScrollObject( obj, true );
        }
    }

    // ミステリーボックス表示
    private void SetMisteryBoxItemList( cMisteryBoxList boxList )
    {
        // Kept in a field because the animation, skip and long-press steps walk this view by
        // index.
        mMisteryBoxView = GetScrollInfoView( "02_Box/Sprite (cmn_bg13)/Scroll View" );
        if (mMisteryBoxView == null) {
            return;
        }
        mMisteryBoxView.DeleteScrollObjectAll( false );

        cInfoViewPanelCreator infoCreator = cInfoViewPanelCreator.GetCreator();

        // Only RoundDrop boxes go into the view; reward boxes appear only as dialogs.
        List<cMisteryBoxInfo> list = boxList.GetBoxList( eRoundDropType.RoundDrop );
        if (list == null || list.Count <= 0) {
            return;
        }

        foreach( cMisteryBoxInfo info in list )
        {
            if (info.ItemInfo == null) {
                continue;
            }

            GameObject obj = infoCreator.CreateItemPanel( info.ItemInfo );
            if (obj != null) {
                cItemInfoView itemInfo = obj.GetComponent<cItemInfoView>();
                if (itemInfo != null) {
                    // These callbacks drive the drop and open chains. Long press stays off until
                    // the EnableLongPress step.
                    itemInfo.EndDropAnimationCallback = EndMisteryBoxDropAnimation;
                    itemInfo.EndOpenAnimationCallback  = EndMisteryBoxOpenAnimation;
                    itemInfo.BoxType    = info.GetBoxType();
                    itemInfo.DisableLongPress(true);
                    itemInfo.View( false );
                }

                // The box icon child is handed to the box info when present.
                Transform transBoxIcon = obj.transform.FindChild( "Sprite(cmn_ico30)" );
                if (transBoxIcon != null) {
                    info.SetMisteryBoxIcon( transBoxIcon.gameObject );
                }

                mMisteryBoxView.AddScrollObject( obj, true );
            }
        }
    }

    private void ShowTutorial()
    {
        Debug.Log( "ShowTutorial" );
        cTutorial.Instance.FirstOpenTutorial("firstRaceWin", true);
        
        // A coroutine waits for the tutorial slide view to close before the chain moves on.
        StartCoroutine(co_ShowTutorial());
    }

    private IEnumerator co_ShowTutorial()
    {
        // ダイアログ表示が終わるまで待つ
        while (cTutorial.IsActiveSlideView()) {
            yield return null;
        }

        Debug.Log( "co_ShowTutorial end" );
        StartNextAction();
    }

    private void ShowUnlockScenario()
    {
        StartCoroutine(co_ShowUnlockScenario());
    }

    private IEnumerator co_ShowUnlockScenario()
    {
        // Runs the whole unlock story sequence before continuing.
        yield return StartCoroutine( cScenarioUtl.co_ShowUnlockStorySequence( ));

        StartNextAction();
    }

    private void ShowFevertimeStamp()
    {
        StartCoroutine( co_ShowFevertimeStamp() );
    }

    private IEnumerator co_ShowFevertimeStamp()
    {
        // The preload may not have finished yet; in that case the stamp step is skipped.
        if( mObjFevertimeStamp == null )
        {
            StartNextAction();
            yield break;
        }

        // The OK button is hidden while the stamp scene shows and shown again once that scene has
        // ended.
        visibleOKButton( false );

        Transform obj = mObjFevertimeStamp.transform.FindChild( "Anchor(center)" );
        if( obj == null ) {
            StartNextAction();
            yield break;
        }

        // オブジェクトの表示をONにして呼ぶ
        TransformUtl.SetActive( obj, true );

        // シーンが消えるまで待つ
        cSceneLoader loader = cSceneLoader.GetMan();
        // Continues only once the FevertimeStamp scene is no longer active.
        while( loader.IsActiveScene( cSceneGroup.Group.Mission, "FevertimeStamp" ) ) {
            yield return null;
        }

        visibleOKButton( true );


        StartNextAction();
    }

    private void PreloadFevertimeStamp()
    {
        StartCoroutine( co_PreloadFevertimeStamp() );
    }

    private IEnumerator co_PreloadFevertimeStamp()
    {
        cSceneLoader loader = cSceneLoader.GetMan();
        // Starts the stamp scene and waits until it is active before touching its objects.
        loader.StartScene( cSceneGroup.Group.Mission, "FevertimeStamp", "OnStartScene", "FevertimeStamp", false );

        // シーン開始を待つ
        while( loader.IsActiveScene( cSceneGroup.Group.Mission, "FevertimeStamp" ) == false ) {
            yield return null;
        }

        // シーンの親オブジェクトを取得
        mObjFevertimeStamp = loader.GetSceneObject( cSceneGroup.Group.Mission, "FevertimeStamp" );

        // NGUIのオブジェクト取得
        mObjFevertimeStamp = FindUIObject( mObjFevertimeStamp.GetComponent<cScene>().mGUIObjectNames[0] );

        // By this point the scene object has been swapped for its UI root, found through the first
        // GUI name of its cScene. The center anchor stays hidden until ShowFevertimeStamp turns it
        // on.
        Transform objStamp = mObjFevertimeStamp.transform.FindChild( "Anchor(center)" );
        if( objStamp != null )
        {
            // 表示まではオブジェクトをOFFにしておく
            TransformUtl.SetActive( objStamp, false );
        }

        // ScrollViewの取得
        Transform transStampScroll = mObjFevertimeStamp.transform.FindChild( "Anchor(center)/center_scale/cmn_window01/Sprite(BG_01)/Sprite(cmn_bg09)/Scroll View" );
        // The known path is tried first, then any cStampScrollView under the root. If neither
        // exists, the sheet is never loaded.
        cStampScrollView stampScroll;
        if( transStampScroll == null ) {
            stampScroll = mObjFevertimeStamp.GetComponentInChildren<cStampScrollView>();
            if( stampScroll == null ) {
                yield break;
            }
        }
        else
        {
            stampScroll = transStampScroll.GetComponent<cStampScrollView>();
        }

        // Windowのタイトルを変更するために情報を取得
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        ResultRound.ResultRoundResult resultInfo = cache.ResultInfo;

        // バーサスとコンペでタイトル画像の切り替えが異なる
        if( cache.SectionType == cMissionCategoryInfo.eSectionType.Extra ) {
            // For the Extra section the default title sprite is hidden and the _sp one shown;
            // other sections keep the scene's own title setup.
            Transform transTitleObjVS = mObjFevertimeStamp.transform.FindChild( "Anchor(center)/center_scale/cmn_window01/Sprite(BG_01)/Sprite(feverstamp_title)" );
            if( transTitleObjVS != null ) {
                transTitleObjVS.gameObject.SetActive( false );
            }
            Transform transTitleObjSP = mObjFevertimeStamp.transform.FindChild( "Anchor(center)/center_scale/cmn_window01/Sprite(BG_01)/Sprite(feverstamp_title_sp)" );
            if( transTitleObjSP != null ) {
                transTitleObjSP.gameObject.SetActive( true );
            }
        }

        Debug.Log( "[!!!!!]before stamp:{0} after stamp:{1} resultInfo.sheet_id:{2}",
                   resultInfo.befor_stamp_num, resultInfo.after_stamp_num, resultInfo.sheet_id );

        // スタンプの再生するか判定する
        bool isEnablePlayStamp = false;
        // The stamp animation plays only when the count changed, e.g. before 2 and after 3. With
        // equal counts the sheet still loads, but without playing.
        if( resultInfo == null ) {
            isEnablePlayStamp = false;
        }
        else if( resultInfo.befor_stamp_num == resultInfo.after_stamp_num ) {
            // 画像に変化が無ければ再生させない
            isEnablePlayStamp = false;
        }
        else {
            isEnablePlayStamp = true;
        }

        // Loads the sheet with the before and after counts cast to int; the completion callback
        // does nothing.
        StartCoroutine( stampScroll.LoadStampSheetAsync( resultInfo.sheet_id, (int)resultInfo.befor_stamp_num, (int)resultInfo.after_stamp_num, isEnablePlayStamp, 1, OnFinishedLoadStamps ) );
    }

    private void OnFinishedLoadStamps()
    {
    }

    private void visibleOKButton( bool visible )
    {
        // Shows or hides the whole 03_Button group.
        GameObject objOK = FindUIObject( mGUIObjectNames[0] + "/Anchor(center)/right_slide/03_Button" );
        if( objOK != null )
        {
            objOK.SetActive( visible );
        }
    }

    private void EnableLongPress()
    {
        // Turns long press back on for every box panel. As the last queued step it leaves the
        // queue empty, which lets Decide end the scene.
        int count = mMisteryBoxView.GetScrollObjectCount();
        GameObject obj = null;

        for (int n = 0; n < count; n++)
        {
            obj = mMisteryBoxView.GetScrollObject(n);
            if (obj == null)
            {
                continue;
            }

            cItemInfoView itemInfo = obj.GetComponent<cItemInfoView>();
            if (itemInfo == null)
            {
                continue;
            }

            itemInfo.DisableLongPress(false);
        }

        StartNextAction();
    }

    //*************************************************************************
    // ミステリーボックス作成
    //*************************************************************************
    protected cMisteryBoxList MakeMisteryBoxList()
    {
        // Returns an empty list, never null, when the cache, result or drop list is missing. Null
        // drops, and drops rejected by MakeMisteryBoxInfo, are left out.
        cMisteryBoxList list = new cMisteryBoxList();

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        if( cache == null) {
            return list;
        }

        ResultRound.ResultRoundResult resultInfo = cache.ResultInfo;
        if( resultInfo == null ) {
            return list;
        }

        List<ResultRound.RoundDropDetail> dropList = resultInfo.r_drop_info;
        if( dropList == null ) {
            return list;
        }

        foreach( ResultRound.RoundDropDetail drop in dropList )
        {
            if( drop == null )
            {
                continue;
            }

            cMisteryBoxInfo info = MakeMisteryBoxInfo( drop );
            if( info == null )
            {
                continue;
            }

            Debug.Log( "MisteryBox ItemType[{0}] ItemId[{1}] Rarity[{2}] DropType[{3}]",
                        info.ItemType, info.ItemId, info.Rarity, info.DropType );

            list.Add( info );
        }

        return list;
    }

    protected cMisteryBoxInfo MakeMisteryBoxInfo( ResultRound.RoundDropDetail drop )
    {
        eItemType itemType  = drop.item_type;
        string    itemId    = drop.item_id;
        eRoundDropRank rare = drop.drop_rank;

        // The invalid and non item types produce no box; every other type does.
        switch( itemType )
        {
        case eItemType.invalid:
            return null;
        case eItemType.non:
            // getは報酬アイテムでアイテムを渡さない運用なのでスキップ
            return null;
        }

        // The rank is passed as its enum name, and DropType is cast from the drop's from value.
        cMisteryBoxInfo info = new cMisteryBoxInfo( rare.ToString(), true, itemType, itemId );

        info.DropType = (eRoundDropType)drop.from;

        return info;
    }

    private void MakeMissionPrizeList( cMisteryBoxList list, eRoundDropType dropType )
    {
        // A null list adds no prizes.
        if (list == null) {
            return;
        }

        List<cMisteryBoxInfo> subList = list.GetBoxList( dropType );
        if (subList == null || subList.Count <= 0) {
            return;
        }

        foreach( cMisteryBoxInfo prize in subList )
        {
            // Every prize gets the same effect flag value, 3.
            byte dialogEffectFlag = 3;
            
            // The label comes from GetMenuTextLabel; a type without a mapping gets null.
            cMissionPrize missionPrize = new cMissionPrize( dropType, GetMenuTextLabel( dropType ), prize, dialogEffectFlag);
            PrizeQueue.Enqueue( missionPrize );
        }
    }

    /// <summary>
    /// Maps the four reward types to their menu text labels; any other type returns null.
    /// </summary>
    private string GetMenuTextLabel( eRoundDropType dropType )
    {
        string ret = null;
        switch( dropType )
        {
        case eRoundDropType.MissionFirstClear:
            ret = "MissionFirstClear";
            break;
        case eRoundDropType.ItemComlete:
            ret = "ItemComplete";
            break;
        case eRoundDropType.MissionCategoryComplete:
            ret = "MissionGroupFirstClear";
            break;
        case eRoundDropType.MissionClear:
            ret = "MissionClear";
            break;
        }
        return ret;
    }

    //*************************************************************************
    // ミステリーボックスのアニメーション処理
    //*************************************************************************
    private void PlayMisteryBoxDropAnimation()
    {
        Debug.Log( "PlayMisteryBoxDropAnimation" );
        // The drop pass starts at box 0 after 0.5 s. It is started by name so
        // SkipMisteryBoxAnimation can stop it by name.
        mOpeningBoxIdx = 0;
        StartCoroutine( "co_PlayMisteryBoxDropAnimation", 0.5f );
    }

    private IEnumerator co_PlayMisteryBoxDropAnimation( float delay )
    {
        yield return new WaitForSeconds(delay);

        // If box 0 cannot be animated, both the drop and open passes are skipped and the chain
        // moves on.
        if (!PlayMisteryBoxDropAnimation( mOpeningBoxIdx ))
        {
            StartNextAction(0);
        }
    }

    private bool PlayMisteryBoxDropAnimation( int idx )
    {
        Debug.Log( "PlayMisteryBoxDropAnimation[{0}]", idx );

        // Returns false when the view gives no object at idx or the object lacks cItemInfoView.
        GameObject objBox = mMisteryBoxView.GetScrollObject( idx );
        if( objBox == null ) {
            return false;
        }
        // Scrollリスト非表示のせいか、表示のアニメーションが動くことが
        // あるので、表示アニメーション方式の場合はONにしておく。
        // ローカルにスクロールリスト等を利用する場合は、全部のオブジェクトを
        // OFFにしてから呼んでください。
        objBox.SetActive( true );

        cItemInfoView itemInfo = objBox.GetComponent<cItemInfoView>();
        if( itemInfo == null ) {
            return false;
        }

        // Completion arrives through EndMisteryBoxDropAnimation, set on the panel in
        // SetMisteryBoxItemList.
        itemInfo.StartDropAnimation();
        return true;
    }

    private void EndMisteryBoxDropAnimation()  // 個別
    {
        Debug.Log( "EndMisteryBoxDropAnimation" );
        // Plays boxes in turn: with 3 boxes, drops 0, 1 and 2 run one after another, then the open
        // pass begins at 0.
        int cnt = mMisteryBoxView.GetScrollObjectCount();
        mOpeningBoxIdx++;
        if( mOpeningBoxIdx < cnt )
        {
            PlayMisteryBoxDropAnimation( mOpeningBoxIdx );
        }
        else
        {
            // 次のアニメーションはここなので
            /* ドロップ終了 */
            /* 宝箱 open開始  */
            PlayMisteryBoxOpenAnimation();
        }
    }

    private void PlayMisteryBoxOpenAnimation()
    {
        Debug.Log( "PlayMisteryBoxOpenAnimation" );
        // Starts the open pass at box 0 with no delay, again by name so a skip can stop it.
        mOpeningBoxIdx = 0; // open初期化
        StartCoroutine( "co_PlayMisteryBoxOpenAnimation", 0f ); // open延長
    }

    private IEnumerator co_PlayMisteryBoxOpenAnimation( float delay )
    {
        yield return new WaitForSeconds(delay);

        // If box 0 cannot be opened, the chain moves straight on.
        if (!PlayMisteryBoxOpenAnimation( mOpeningBoxIdx ))
        {
            StartNextAction(0);
        }
    }

    private bool PlayMisteryBoxOpenAnimation( int idx )
    {
        Debug.Log( "PlayMisteryBoxOpenAnimation[{0}]", idx );

        GameObject objBox = mMisteryBoxView.GetScrollObject( idx );
        if( objBox == null ) {
            return false;
        }
        // Scrollリスト非表示のせいか、表示のアニメーションが動くことが
        // あるので、表示アニメーション方式の場合はONにしておく。
        // ローカルにスクロールリスト等を利用する場合は、全部のオブジェクトを
        // OFFにしてから呼んでください。
        objBox.SetActive( true );

        cItemInfoView itemInfo = objBox.GetComponent<cItemInfoView>();
        if( itemInfo == null ) {
            return false;
        }

        // Completion arrives through EndMisteryBoxOpenAnimation.
        itemInfo.StartOpenAnimation( true );
        return true;
    }

    private void EndMisteryBoxOpenAnimation()  // 個別
    {
           // After a skip, late completions are ignored, so only SkipMisteryBoxAnimation advances
           // the chain.
           if (bSkipMisteryBoxAnimation) { return;
           }

        Debug.Log( "EndMisteryBoxOpenAnimation" );
        int count = mMisteryBoxView.GetScrollObjectCount();
        mOpeningBoxIdx++;
        if(mOpeningBoxIdx < count)
        {
            PlayMisteryBoxOpenAnimation( mOpeningBoxIdx );
        }
        else
        {
            // Once every box is open, skipping is no longer offered and the next step, the prize
            // dialogs, starts after 0.2 s.
            EnabledSkipMisteryBoxAnimation = false;
            StartNextAction(0.2f);
        }
    }

    private void SkipMisteryBoxAnimation()
    {
        // The flag is set first so that open callbacks raised by the forced openings return early.
        bSkipMisteryBoxAnimation = true;
        // Stops any pending delayed start of either pass.
        StopCoroutine( "co_PlayMisteryBoxDropAnimation" );
        StopCoroutine( "co_PlayMisteryBoxOpenAnimation" );
        SkipMisteryBoxDirection();
        EnabledSkipMisteryBoxAnimation = false;
        // Advances the chain itself, since the open callbacks no longer will.
        StartNextAction(0.5f);
    }

    //*************************************************************************
    // 決定
    //*************************************************************************
    public void Decide()
    {
        // A tap during the box animations only skips them. The queue still holds later steps then,
        // so the check below returns.
        if (EnabledSkipMisteryBoxAnimation) {
            SkipMisteryBoxAnimation();
        }

        // The scene ends only after every queued step has been taken off the queue.
        if (ActionQueue.Count > 0) {
            return;
        }

        GameObject objOkBtnSE = FindUIObject( mGUIObjectNames[0] + "/Anchor(center)/right_slide/03_Button/Sprite(Tap2NextBG)" );
        if (objOkBtnSE != null) {
            cButtonExpand btnExpand = objOkBtnSE.GetComponent<cButtonExpand>();
            if (btnExpand != null) {
                // Plays the sound that was turned off at scene start.
                btnExpand.ForcePlaySE();
            }
        }

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        // The eye-catch scene starts unless the mission is Compe; a missing cache counts as not
        // Compe.
        if (cache == null || cache.MissionType != eMissionKind.Compe) {
            cScrEyeCatch.StartScene();
        }

        // 終了
        cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Mission, "MissionResult", false );
    } // Decide()

    /** ミステリーボックスのスキップ処理 */
    public void SkipMisteryBoxDirection()
    {
        // Walks every box, making it active and calling StartOpenAnimation(false) only if its open
        // animation has not played, so boxes already opened are left alone.
        mOpeningBoxIdx = 0;
        int count = mMisteryBoxView.GetScrollObjectCount();

        while(mOpeningBoxIdx < count)
        {
            GameObject objBox = mMisteryBoxView.GetScrollObject( mOpeningBoxIdx );
            if (objBox != null) {
                // Scrollリスト非表示のせいか、表示のアニメーションが動くことが
                // あるので、表示アニメーション方式の場合はONにしておく。
                // ローカルにスクロールリスト等を利用する場合は、全部のオブジェクトを
                // OFFにしてから呼んでください。
                objBox.SetActive( true );
                cItemInfoView itemInfo = objBox.GetComponent<cItemInfoView>();
                if (itemInfo != null && !itemInfo.IsPlayedOpenAnimation) {
                    itemInfo.StartOpenAnimation( false );
                }
            }
            mOpeningBoxIdx++;
        }

        EnabledSkipMisteryBoxAnimation = false; // 宝箱表示が二重に呼ばれるのを防ぐ
    } // SkipMisteryBoxDirection()

    protected override void OnBackButton()
    {
        // Back is ignored unless the state is Main and a root exists, e.g. while paused by another
        // scene.
        if (m_state != eState.Main || m_root == null) {
            return;
        }

        // 決定ボタン
        cButtonSendMessage button = m_root.GetComponentInChildren<cButtonSendMessage>();
        // Acts like a tap only when the first cButtonSendMessage under the root sends to this
        // scene.
        if (button != null) {
            if (button.mEventDelegate != null && button.mEventDelegate.target == this) {
                Decide();
            }
        }
    }

    protected override void OnStartScene( object parameter )
    {
        // Another scene starting pauses this one; OnEndScene resumes only from Pause.
        if( m_state == eState.Main ) {
            m_state = eState.Pause;  // 一時停止
        }
    }

    protected override void OnEndScene( object parameter )
    {
        if( m_state == eState.Pause ) {
            m_state = eState.Main;   // 一時停止を解除
        }
    }
}
