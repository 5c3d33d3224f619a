/*
 * Shows the top-level help list. When the scene starts it loads the helpRoot index, sets the title
 * label and adds one scroll button per sub-index file that the index names. Pressing a button
 * requests a switch to the HelpSub scene and hands that scene the chosen cHelpIndex. The back
 * button, or OnBackButton once no scale tween is running, clears the submenu selection and ends
 * the scene. The scroll view component is resolved once and cached in mScrollInfoView; End empties
 * it and drops it, so the next start finds it again.
 */
using UnityEngine;
using System;

public class cScrHelp : cScene
{
    ////////////////////////////////////////////
    // データ
    // 名前
    public cScene.cButtonEvent[]	mButtonList;
	// ヘルプ一覧
	private	cScrollInfoView			mScrollInfoView;
	
	// 戻り先
	private	bool				mbDecide;
    // 初期化
    private bool mbInit;

    /// <summary>
    /// This is an absolute path used for the title label and the configurable buttons, and it does
    /// not depend on mGUIObjectNames.
    /// </summary>
    private string mRootObjectName = "Home/submenu02/Anchor(center)/center_scale/Sprite (cmn_bg06)";
    /// <summary>
    /// It starts with a slash because it is appended straight to mGUIObjectNames[0]; for a root
    /// named R the back button is looked up at R/Anchor(center)/center_scale/...
    /// </summary>
    private string mBackButtonName = "/Anchor(center)/center_scale/Sprite (cmn_bg06)/cmn_button07(back)";
    private string mTitleObjectName = "cmn_font(title)";
    //////////////////////////////////////////////
    // メソッド定義
    //////////////////////////////////////////////
    // 初期化のwaitを管理する場合に、操作を禁止したい場合に派生させる
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
		base.ListenSceneBootPhaseWaitMessage(listener);
		
		// InitRoot is only called when a GUI object name exists. Later steps index
		// mGUIObjectNames[0] with no such check, so the scene relies on at least one entry.
		if(mGUIObjectNames != null && mGUIObjectNames.Length > 0){
			InitRoot(mGUIObjectNames[0]);
		}
	}
	
	// 開始待機となった時に呼ばれる
	// シーンマネージャのListenStartingWaitMessageも参照のこと
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
		base.ListenSceneStartingWaitMessage(listener);

		// 開始時のSE再生
		SoundController.Instance.PlaySfx( SoundController.SfxSituation.OpenDialog, false );
	}
	
	// 開始後に呼ばれる
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
		base.SceneStartNortifyMessage(listener);
		
		// The list is rebuilt on every start, before the buttons are wired.
		Init();
		
		//ボタン処理
		foreach( cScene.cButtonEvent curButtonEvent in mButtonList){
			cButtonUtl.AddButtonEvent(mRootObjectName + "/" + curButtonEvent.buttonName, this, curButtonEvent.methodName);
        }
		// The back button is registered separately from mButtonList, and it always routes to
		// Close.
		cButtonUtl.AddButtonEvent(mGUIObjectNames[0] + mBackButtonName, this, "Close");
	}
	
	// シーン終了時
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
		// Scroll items are deleted before the base end notification runs.
		End();

		base.SceneEndNortifyMessage(listener);
	}
    
    /////////////////////////////////////////////
    // 初期化
    private void Init()
    {
		mbDecide = false;
		InitScrollView();		
	}
	// 終了
	private void End()
    {
        if (mScrollInfoView != null)
        {
			mScrollInfoView.DeleteScrollObjectAll( false );
			// Dropping the cache makes the next GetScrollInfoView search the hierarchy again.
			mScrollInfoView = null;
        }
	}

    private void InitTitle(string title)
    {
        // If the label is missing, the title is left as it was.
        UILabel label = FindUILabel(mRootObjectName + "/" + mTitleObjectName);
        if (label == null)
        {
            return;
        }
        label.text = title;
    }

    private void InitScrollView()
    {
        // ScrollView取得
        cScrollInfoView curScrollViewInfo = GetScrollInfoView();
		if( curScrollViewInfo == null ) {
			return;
		}
		//表示位置情報を初期化
		curScrollViewInfo.InitScrollViewPosion();
        // OnRepositionFlag raises mbInit, and it is lowered here each time the list is rebuilt.
        if (mbInit == true)
        {
            mbInit = false;
        }
		//現存コンテンツを消しておきます。
		curScrollViewInfo.DeleteScrollObjectAll( false );

        // XMLからボタン作成
        cHelpWindowDataList data = new cHelpWindowDataList();
        // The helpRoot index supplies both the window title and the list of sub-index files, one
        // button each.
        data.LoadXml("helpRoot");

        InitTitle(data.mHelpIndex.mTitle);

        string[] indexs = data.mHelpIndex.mIndexs;
        // An empty mIndexs leaves the cleared view empty, with only the title set.
        foreach (string index in indexs)
        {
            // ボタン作成
            AddHelpSubObject(index);
        }
    }

	// scrollview取得
	private cScrollInfoView GetScrollInfoView() {
		if(mScrollInfoView != null) {
			return mScrollInfoView;
		}
		GameObject curObj = FindUIObject( mGUIObjectNames[0] );
		if( curObj == null ) {
			return null;
		}
		
		//コンポーネントアタッチ
		mScrollInfoView = curObj.GetComponentInChildren<cScrollInfoView>();
		if( mScrollInfoView != null ) {
			return mScrollInfoView;
		}

		UIScrollView uiScrollView = curObj.GetComponentInChildren< UIScrollView >();
		mScrollInfoView = uiScrollView.gameObject.AddComponent< cScrollInfoView >();
		
		return mScrollInfoView;
	}
    // ヘルプ一覧を追加
    private void AddHelpSubObject(string path)
    {
        // Every ".xml" occurrence is removed before loading, so "sub01.xml" loads "sub01", and
        // names without the extension pass through unchanged.
        path = path.Replace(".xml", string.Empty);

        cHelpWindowDataList data = new cHelpWindowDataList();
        data.LoadXml(path);

        // The loaded file's index, not its page elements, becomes the button's data.
        AddHelpSubObject(data.mHelpIndex);

    }

    // ヘルプ一覧を追加
    private void AddHelpSubObject(cHelpIndex info)
    {
        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
        cScrollInfoView scrollview = GetScrollInfoView();
        if (scrollview == null)
        {
            return;
        }

        // A null button skips only this entry; the caller's loop goes on with the rest.
        GameObject obj = creator.CreateButton(info, null);
        if (obj == null)
        {
            return;
        }

        scrollview.AddScrollObject(obj, true);
        // Every list button shares Detail, which tells them apart through UIButton.current.
        cButtonUtl.AddButtonEvent(obj, this, "Detail");
    }

    /**
     * @brief 詳細を表示
     */
    private void Detail()
    {
        // The scene change is requested first and the index is handed over afterwards. cScrHelpSub
        // reads mHelpSub in its Init, so the handover has to land before that scene's start
        // notification.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "HelpSub", cSceneGroup.Group.Home, "Help", false);

        // ヘルプidを受け渡し
        cHelpIndex info = GetHelpInfo(UIButton.current);
        SetHelpInfo(info);
    }

    private cHelpIndex GetHelpInfo(UIButton button)
    {
        if (button == null)
        {
            return null;
        }
        // The cHelpIndex is read from the pressed button's cHelpButtonInfoView via GetSubInfo. A
        // button without that component yields null, and nothing is passed on.
        cHelpButtonInfoView view = button.GetComponent<cHelpButtonInfoView>();
        if(view == null)
        {
            return null;
        }
        return view.GetSubInfo();
    }

    private void SetHelpInfo(cHelpIndex info)
    {
        if(info == null)
        {
            return;
        }
        // If the scene object or its cScrHelpSub component is missing, the info is dropped without
        // error.
        GameObject obj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Home, "HelpSub");
        if (obj == null)
        {
            return;
        }

        cScrHelpSub sub = obj.GetComponent<cScrHelpSub>();
        if(sub == null)
        {
            return;
        }
        sub.SetHelpInfo(info);
    }

    private void Close()
    {
        // 選択をキャンセル
        GameObject menu = cScrSubMenuList.GetSceneObject();
        if (menu != null)
        {
            cScrSubMenuList list = menu.GetComponent<cScrSubMenuList>();
            if (list != null)
            {
                // The submenu's selection flag is cleared before this scene is ended.
                list.ButtonSelected = false;
            }
        }

        // Ends the Help scene with OnEndScene as the named callback and an empty argument.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "Help", "OnEndScene", string.Empty, false);
    }

    public void OnRepositionFlag()
    {
        this.mbInit = true;
    }

    protected override void OnBackButton()
    {
        // The key is only handled in the Main state with a root object present.
        if (m_state == eState.Main)
        {
            if (m_root != null)
            {
                // アニメーション中は無効
                TweenScale[] tws = m_root.GetComponentsInChildren<TweenScale>();
                if (tws != null)
                {
                    foreach (TweenScale tw in tws)
                    {
                        if (tw.enabled)
                        {
                            return;
                        }
                    }
                }

                cButtonExpand[] btns = m_root.GetComponentsInChildren<cButtonExpand>();
                if (btns != null)
                {
                    // Plays the sound of the first cButtonExpand that is not a Decide button, then
                    // stops. If every button is Decide, no sound plays.
                    foreach (cButtonExpand btn in btns)
                    {
                        if (btn.Situation == SoundController.SfxSituation.Decide)
                        {
                            continue;
                        }
                        btn.SendMessage("PlaySE");
                        break;
                    }
                }

                // SendMessage reaches the private Close by name, which is the same path the back
                // button takes.
                this.SendMessage("Close");
            }
        }
    }
}
