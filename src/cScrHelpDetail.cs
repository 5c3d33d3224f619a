/*
 * Shows one help page. cScrHelpSub stores a cHelpInfo through SetHelpInfo, and a deferred _Init
 * turns its title and elements into a scroll view of messages, images and left or right character
 * groups. The back button and OnBackButton go through BackWindow, which runs the base close and
 * switches back to HelpSub. The overridden CloseWindow also clears the submenu selection and ends
 * HelpDetail. OnDisable drops mHelpInfo, so each opening needs a fresh SetHelpInfo before _Init
 * runs.
 */
using UnityEngine;

public class cScrHelpDetail : cScrDialogNorticeBase
{
    /// <summary>
    /// Set by SetHelpInfo and read in _Init without a null check.
    /// </summary>
    private cHelpInfo mHelpInfo;

    /// <summary>
    /// Appended directly to mGUIObjectNames[0], hence the leading slash.
    /// </summary>
    private string mBackButtonName = "/Anchor(center)/center_scale/cmn_button07(back)";

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
        {
            InitRoot(mGUIObjectNames[0]);
        }
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // Invoke with a zero delay schedules _Init instead of running it inline. This leaves room
        // for cScrHelpSub to call SetHelpInfo after it has requested the scene change.
        Invoke("_Init", 0f);
    }

    // 開始後に呼ばれる
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        // The back button goes to BackWindow, returning to the index page rather than closing
        // help.
        cButtonUtl.AddButtonEvent(mGUIObjectNames[0] + mBackButtonName, this, "BackWindow");
    }

    // シーン終了時
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

    /////////////////////////////////////////////
    // 初期化

    private void _Init()
    {
        // Needs mHelpInfo to have been set since the last OnDisable.
        SetTitle(mHelpInfo.Title);
        SetBody(mHelpInfo.Elements);
    }

    protected override void Init()
    {
        base.Init();

        // The scroll view field and its lookup come from the base class. Items left from an
        // earlier page are removed as soon as the view is found.
        mScrollInfoView = GetScrollInfoView();
        if (mScrollInfoView != null)
        {
			mScrollInfoView.DeleteScrollObjectAll( false );
        }
    }
    
    protected override void End()
    {
        base.End();

        if (mScrollInfoView != null)
        {
            mScrollInfoView.DeleteScrollObjectAll(false);
            // Clearing the reference makes the next Init look the view up again.
            mScrollInfoView = null;
        }
    }

    /////////////////////////////////////////////
    // 設定
    public void SetHelpInfo(cHelpInfo info)
    {
        mHelpInfo = info;
    }

    private void SetTitle(string text)
    {
        // The second title text is passed empty.
        SetTitleText(text, string.Empty);
    }
    
    private void SetBody(cHelpElement[] elements)
    {
        // A null element array leaves the view as Init cleared it.
        if (elements == null)
        {
            return;
        }

        mScrollInfoView.InitScrollViewPosion();
        mScrollInfoView.DeleteScrollObjectAll(false);

        // Each prefab is loaded once per call and shared by every element of its kind.
        Object resourceMessage = Resources.Load("Prefabs/Gui/Menu/Common/Message");
        Object resourceImage = Resources.Load("Prefabs/Gui/Menu/Common/Image");
        Object resourceLeft = Resources.Load("Prefabs/Gui/Menu/Common/help(left)");
        Object resourceRight = Resources.Load("Prefabs/Gui/Menu/Common/help(right)");

        FactoryAssetFromAssetBundle< GameObject > factory = new FactoryAssetFromAssetBundle< GameObject >();
        string	eventDataName = "Help";
        // The atlas from the Help asset bundle is passed only to group elements.
        UIAtlas atlas = factory.load<UIAtlas>(eventDataName, "help");

        // The running height is passed by ref through every Create call, so each call can read it
        // and advance it for the next element.
        float curHeight = 0;
        foreach (cHelpElement curElement in elements)
        {
            switch (curElement.mType)
            {
                case cHelpElement.eElementType.Message:
                    CreateMessage(resourceMessage, curElement.mValue, curElement.mAlign, ref curHeight);
                    break;

                case cHelpElement.eElementType.Image:
                    CreateImage(resourceImage, curElement.mValue, curElement.mAlign, ref curHeight);
                    break;

                case cHelpElement.eElementType.Group:
                {
                    // Only Left uses the help(left) prefab; any other alignment uses help(right).
                    // Element types outside these three cases add nothing.
                    if (curElement.mAlign == cHelpElement.eAlignType.Left)
                    {
                        CreateGroup(resourceLeft, curElement.mValue, curElement.mChara, curElement.mReverse, ref curHeight, atlas);
                    }
                    else
                    {
                        CreateGroup(resourceRight, curElement.mValue, curElement.mChara, curElement.mReverse, ref curHeight, atlas);
                    }
                    break;
                }
            }
        }

        // The view is repositioned once, after all elements exist.
        mScrollInfoView.RePosition();
    }

    protected override void CloseWindow()
    {
        // The base close runs before the submenu selection is cleared and the scene is ended.
        base.CloseWindow();
        
        // 選択をキャンセル
        GameObject menu = cScrSubMenuList.GetSceneObject();
        if (menu != null)
        {
            cScrSubMenuList list = menu.GetComponent<cScrSubMenuList>();
            if (list != null)
            {
                list.ButtonSelected = false;
            }
        }

        // Ends HelpDetail with OnEndScene as the named callback.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "HelpDetail", "OnEndScene", string.Empty, false);
    }

    private void BackWindow()
    {
        // Calls the base CloseWindow directly, skipping this class's override. The submenu
        // selection is therefore kept and HelpDetail is not ended here; the change back to HelpSub
        // follows.
        base.CloseWindow();
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "HelpSub", cSceneGroup.Group.Home, "HelpDetail", false);
    }

    private void OnDisable()
    {
        // Clears the page so that a reopened scene cannot show stale info.
        mHelpInfo = null;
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
                        // Any running scale tween blocks the back key.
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

                // Leads to HelpSub rather than closing the whole help flow.
                this.SendMessage("BackWindow");
            }
        }
    }
}
