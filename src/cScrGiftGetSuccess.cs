/*
 * Lists the gifts just accepted in a bulk receive. Boot sets up the root from the first GUI object
 * name. The start notification fills the gift02 window's scroll view with one panel per entry from
 * cPresentManager.LoadAcceptPresentList, which cScrGiftList fills through SaveAcceptPresentList
 * after a successful request, and then binds the buttons. Decide warns when cScrGiftList stored
 * any ExclusivePresentList ids, removes AcceptPresentList from temporary storage and ends the
 * scene. The back key replays the first button's method.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ギフト一括取得（成功）問い合わせ画面クラス
/// </summary>
public class cScrGiftGetSuccess : cScene
{
    public cScene.cButtonEvent[] mGiftGetSuccessButtonList;
    public string mRootObjectName;
    private cScrGiftList mGiftList;
    /// <summary>
    /// Window path used by the scroll lookup, which prefixes it with gift02/ when searching.
    /// </summary>
    private string mComponentPath = "Anchor(center)/center_scale/cmn_window01";

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // Guarded so a scene without GUI names skips root setup instead of indexing an empty
        // array.
        if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
        {
            this.InitRoot(mGUIObjectNames[0]);
        }

    }

    /// <summary>
    /// 開始
    /// </summary>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
    }

    /// <summary>
    /// リスナー付加が終わった時に呼び出される関数
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        Init();
        foreach (cScene.cButtonEvent methodMap in mGiftGetSuccessButtonList)
        {
            cButtonUtl.AddButtonEvent(mRootObjectName + methodMap.buttonName, this, methodMap.methodName);
        }
    }

    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

    private void Init()
    {
        GameObject rootGObj = GameObject.Find("Scene");
        if (rootGObj == null)
        {
            return;
        }
        // Takes the first cScrGiftList below the Scene object; a missing Scene object returns
        // before the list is filled.
        mGiftList = rootGObj.GetComponentInChildren<cScrGiftList>();
        SetGiftGetInfo();
    }

    private void SetGiftGetInfo()
    {
        cScrollInfoView infoView = GetScrollInfoView();
        if (infoView == null)
        {
            return;
        }
        // Old panels are cleared first so reopening does not append a second copy; a null list
        // leaves the view empty.
        infoView.DeleteScrollObjectAll(false);
        List<cGiftGetInfo> glist = cPresentManager.LoadAcceptPresentList();
        if (glist == null)
        {
            return;
        }
        int listMax = glist.Count;

        for (int i = 0; i < listMax; i++)
        {
            cGiftGetInfo info = glist[i];
            GameObject panelObj = cInfoViewPanelCreator.GetCreator().CreateGiftItemPanel(info);
            // Entries the creator cannot turn into a panel are skipped, so the view may hold fewer
            // panels than the list has entries.
            if (panelObj == null)
            {
                continue;
            }
            infoView.AddScrollObject(panelObj, true);
        }
        infoView.InitScrollViewPosion();
    }

    private cScrollInfoView GetScrollInfoView()
    {
        // Found by global name rather than under this scene's root. If no cScrollInfoView exists,
        // one is attached to the Scroll View child, and null is returned when that child is
        // missing too.
        GameObject rootGObj = GameObject.Find("gift02/" + mComponentPath);
        if (rootGObj == null)
        {
            return null;
        }

        cScrollInfoView infoView = rootGObj.GetComponentInChildren<cScrollInfoView>();
        if (infoView == null)
        {
            Transform parent = rootGObj.transform.FindChild("Scroll View");
            if (parent != null)
            {
                infoView = parent.gameObject.AddComponent<cScrollInfoView>();
            }
        }
        return infoView;
    }

    private void Decide()
    {
        // ExclusivePresentList is saved by cScrGiftList.co_GiftGet with returned ids that were not
        // requested. Any such id shows the GiftGetError texts at entries 1 and 2 before the scene
        // closes.
        List<string> exclusiveList = (List<string>)SingletonFactory<cTemporaryStorage>.getInstance(false).Load("ExclusivePresentList");
        bool bTrue = exclusiveList != null && exclusiveList.Count > 0;
        if (bTrue)
        {
            string[] text = cMenuTextManager.GetManager().GetMenuTexts("GiftGetError");
            cScrCommon.ShowDialogOK(text[1], text[2]);
        }
        // Removes the AcceptPresentList entry from temporary storage; cScrGiftList.co_GiftGet also
        // removes it before each request.
        SingletonFactory<cTemporaryStorage>.getInstance(false).Remove("AcceptPresentList");

        // An empty parameter is the case in which cScrGiftList.OnEndScene sets BackOff back to
        // false.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "GiftGetSuccess", "OnEndScene", string.Empty);
    }

    protected override void OnBackButton()
    {
        if (this.m_state == eState.Main)
        {
            if (m_root != null)
            {
                // While any TweenScale under the root is enabled, the back key is ignored, so it
                // cannot act while the dialog is still scaling.
                TweenScale[] tweenScales = this.m_root.GetComponentsInChildren<TweenScale>();
                if (tweenScales != null)
                {
                    foreach (var tweenScale in tweenScales)
                    {
                        if (tweenScale.enabled)
                        {
                            return;
                        }
                    }
                }

                var closeButton = this.m_root.GetComponentInChildren<cButtonExpand>();
                if (closeButton != null)
                {
                    closeButton.SendMessage("PlaySE");
                }
                // Back acts like pressing the first configured button: it plays the click sound of
                // the first cButtonExpand found, then invokes that button's method through
                // SendMessage.
                if (mGiftGetSuccessButtonList != null && mGiftGetSuccessButtonList.Length > 0)
                {
                    this.SendMessage(mGiftGetSuccessButtonList[0].methodName);
                }
            }
        }
    }


}
