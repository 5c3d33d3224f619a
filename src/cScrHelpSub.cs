/*
 * Shows the entries of one help index. cScrHelp hands over a cHelpIndex through SetHelpInfo, and
 * on start Init sets the title, clears the scroll view and adds one button per page file the index
 * lists. Each button wraps that page's elements in a cHelpInfo. Pressing a button requests the
 * HelpDetail scene and passes it that button's cHelpInfo, while the back button and OnBackButton
 * switch back to Help. The scroll view is cached in mScrollInfoView until End deletes its items
 * and drops it. The back button object under the root is reactivated on every start.
 */
using System;
using UnityEngine;

public class cScrHelpSub : cScene
{
    ////////////////////////////////////////////
    // データ
    // ヘルプサブ情報
    private cHelpIndex mHelpSub;
    // 名前
    public cScene.cButtonEvent[]	mButtonList;
	// ヘルプ一覧
	private	cScrollInfoView			mScrollInfoView;
	// 戻り先
	private	bool				mbDecide;

    /// <summary>
    /// This is the same window path cScrHelp uses, so the title label and buttons are found in the
    /// same place.
    /// </summary>
    private string mRootObjectName = "Home/submenu02/Anchor(center)/center_scale/Sprite (cmn_bg06)";
    private string mBackButtonName = "/Anchor(center)/center_scale/Sprite (cmn_bg06)/cmn_button07(back)";
    private string mTitleObjectName = "cmn_font(title)";

    //////////////////////////////////////////////
    // メソッド定義
    //////////////////////////////////////////////
    // 初期化のwaitを管理する場合に、操作を禁止したい場合に派生させる
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
		base.ListenSceneBootPhaseWaitMessage(listener);
		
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
		
		// The list is rebuilt from mHelpSub on each start.
		Init();
		
		//ボタン処理
		foreach( cScene.cButtonEvent curButtonEvent in mButtonList){
			cButtonUtl.AddButtonEvent(mRootObjectName + "/" + curButtonEvent.buttonName, this, curButtonEvent.methodName);
        }

        // The back button always goes to Back, which returns to the Help list.
        cButtonUtl.AddButtonEvent(mGUIObjectNames[0] + mBackButtonName, this, "Back");
	}
	
	// シーン終了時
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
		// Scroll items are removed before the base end notification.
		End();
		base.SceneEndNortifyMessage(listener);
	}
	
    /////////////////////////////////////////////
    // 初期化
    private void Init()
    {
		mbDecide = false;
		InitScrollView();

        // The root is found by absolute path, and then the back button by child name beneath it.
        // NGUITools.SetActive switches that button on each time this scene starts.
        GameObject button = GameObject.Find(mRootObjectName).transform.Find("cmn_button07(back)").gameObject;
        if (button != null)
        {
            NGUITools.SetActive(button, true);
        }
	}
	
	// 終了
	private void End()
    {
        if (mScrollInfoView != null)
        {
			mScrollInfoView.DeleteScrollObjectAll( false );
			mScrollInfoView = null;
        }
	}

    private void InitTitle(string title)
    {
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
		//現存コンテンツを消しておきます。
		curScrollViewInfo.DeleteScrollObjectAll( false );

        // XMLからボタン取得
        string[] indexs = mHelpSub.mIndexs;

        InitTitle(mHelpSub.mTitle);

        // ボタン作成
        foreach( string index in indexs ) {
			// Each entry is a page file and becomes one detail button.
			AddHelpInfoObject(index);
		}
    }

	// scrollview取得
	private cScrollInfoView GetScrollInfoView() {
		// Returns the cached view, so later calls skip the hierarchy search.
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
        // Loads a nested index and adds a button for every page it lists. This flattens one more
        // level into this same scroll view.
        path = path.Replace(".xml", string.Empty);

        cHelpWindowDataList data = new cHelpWindowDataList();
        data.LoadXml(path);

        // XMLからボタン取得
        string[] indexs = data.mHelpIndex.mIndexs;

        // ボタン作成
        foreach (string index in indexs)
        {
            AddHelpInfoObject(index);
        }
    }

    // ヘルプ内容を追加
    private void AddHelpInfoObject(string path)
    {
        // Every ".xml" occurrence is removed, so "page03.xml" loads "page03".
        path = path.Replace(".xml", string.Empty);

        cHelpWindowData data = new cHelpWindowData();
        data.LoadXml(path);

        // The page's element list is copied into an array inside a new cHelpInfo, so each button
        // carries the full page contents.
        cHelpInfo info = new cHelpInfo(data.mListElement.ToArray());

        AddHelpInfoObject(info);
    }

    // ヘルプ内容を追加
    private void AddHelpInfoObject(cHelpInfo info)
    {
        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
        cScrollInfoView scrollview = GetScrollInfoView();
        if (scrollview == null)
        {
            return;
        }

        // A null button skips only this page.
        GameObject obj = creator.CreateButton(info, null);
        if (obj == null)
        {
            return;
        }

        scrollview.AddScrollObject(obj, true);
        // All page buttons share Detail, which uses UIButton.current to find the pressed one.
        cButtonUtl.AddButtonEvent(obj, this, "Detail");
    }

    /**
     * @brief 詳細を表示
     */
    private void Detail()
    {
        // HelpDetail is requested first. Its _Init runs through a zero-delay Invoke, which lets
        // the info passed below be in place when it builds the page.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "HelpDetail", cSceneGroup.Group.Home, "HelpSub", false);

        cHelpInfo info = GetHelpInfo(UIButton.current);
        SetHelpInfo(info);
    }

    private cHelpInfo GetHelpInfo(UIButton button)
    {
        if (button == null)
        {
            return null;
        }
        cHelpButtonInfoView view = button.GetComponent<cHelpButtonInfoView>();
        if (view == null)
        {
            return null;
        }
        // Reads GetInfo, the page data, whereas cScrHelp reads GetSubInfo from the same component
        // type.
        return view.GetInfo();
    }

    private void SetHelpInfo(cHelpInfo info)
    {
        if (info == null)
        {
            return;
        }
        // If the scene object or its cScrHelpDetail component is missing, the info is dropped
        // without error.
        GameObject obj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Home, "HelpDetail");
        if (obj == null)
        {
            return;
        }

        cScrHelpDetail detail = obj.GetComponent<cScrHelpDetail>();
        if (detail == null)
        {
            return;
        }
        detail.SetHelpInfo(info);
    }

    private void Close()
    {
        // 選択をキャンセル
        GameObject menu = cScrSubMenuList.GetSceneObject();
        if (menu != null)
        {
            cScrSubMenuList list = menu.GetComponent<cScrSubMenuList> ();
            if (list != null)
            {
                list.ButtonSelected = false;
            }
        }

        // Close ends HelpSub outright after clearing the submenu selection, whereas Back returns
        // to Help.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "HelpSub", "OnEndScene", string.Empty, false);
    }

    private void Back()
    {
        // Help is shown again and HelpSub is named as the scene being left.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "Help", cSceneGroup.Group.Home, "HelpSub", false);
    }

    public void SetHelpInfo(cHelpIndex info)
    {
        // Only the reference is stored; the list is built from it at the next start.
        mHelpSub = info;
    }

    protected override void OnBackButton()
    {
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

                // Routes to Back, matching the on-screen back button.
                this.SendMessage("Back");
            }
        }
    }
}
