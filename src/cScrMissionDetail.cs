/*
 * Mission detail dialog that lists the current mission's rounds and shows their count and summed
 * cost. On scene start, Init loads the round list from the mission cache, fills the two labels and
 * fills the scroll view with one panel per round; only then are the buttons wired. mRoundPanelList
 * is shared by every step, and a null list is treated as empty. Close ends the scene, and
 * OpenRoundBefore ends it and then opens RoundBefore.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

using EvviNix.Game.Const;

/// <summary>
/// ミッション詳細表示
/// </summary>
public class cScrMissionDetail : cScene
{
    private cScrollInfoView mScrollInfoView;
    private List<cRoundPanelInfo> mRoundPanelList;

    /// <summary>
    /// Each entry pairs a button object name under mRootObjectName with the method on this scene
    /// that it calls, so close_window calls Close.
    /// </summary>
    private cButtonEvent[] mMissionSelectButtonList = new cButtonEvent[] {
        new cButtonEvent("close_window", "Close")
    };
    /// <summary>
    /// Prefix for the button and label paths. A change to the UI hierarchy must update this path
    /// and the names appended to it.
    /// </summary>
    private string mRootObjectName = "Mission/mission03/Anchor(center)/center_scale/Sprite (cmn_bg06)/";
    private string mTotalRoundNumObjectName = "line01/cmn_font(round)";
    private string mTotalRoundCostObjectName = "line02/cmn_font(needhp)";

    //Sceneが開始する時に呼ばれます.
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
        SoundController.Instance.PlaySfx(
            SoundController.SfxSituation.OpenDialog,
            false);
    }

    //Sceneの開始時に呼ばれます.
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        Init();

        foreach (cButtonEvent buttonEvent in mMissionSelectButtonList)
        {
            cButtonUtl.AddButtonEvent(mRootObjectName + buttonEvent.buttonName, this, buttonEvent.methodName);
        }
    }

    private void Init()
    {
        // This must run first because the round count, the cost and the scroll panels all read
        // mRoundPanelList.
        DownloadRoundList();

        SetTotalRoundNumText(GetRoundNum());
        SetTotalRoundCostText(GetTotalCost());

        InitScrollView();
    }

    /// <summary>
    /// ラウンド数取得
    /// </summary>
    /// <returns></returns>
    private int GetRoundNum()
    {
        // With no list loaded, the count label shows 0 instead of throwing.
        if (mRoundPanelList == null)
        {
            return 0;
        }
        return mRoundPanelList.Count;
    }

    /// <summary>
    /// 総コスト取得
    /// </summary>
    /// <returns></returns>
    private int GetTotalCost()
    {
        if (mRoundPanelList == null)
        {
            return 0;
        }
        // Rounds costing 5, 3 and 2 give a total of 10. A null list gives 0.
        int totalCost = 0;
        foreach (cRoundPanelInfo round in mRoundPanelList)
        {
            totalCost += round.Cost;
        }
        return totalCost;
    }

    /// <summary>
    /// ラウンドリストダウンロード
    /// </summary>
    private void DownloadRoundList()
    {
        // The mission id and mission type both come from the loaded cache, and the type selects
        // which cRoundList implementation the factory returns.
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();

        string missionId = cache.mMissionData.Id;

        cRoundList roundList = cRoundFactory.Create(cache.MissionType);
        mRoundPanelList = roundList.GetRoundList(missionId);
    }

    /// <summary>
    /// インフォ・スクロール初期化.
    /// </summary>
    private void InitScrollView()
    {
        GameObject baseRootObj = this.FindUIObject(mGUIObjectNames[0]);
        if (baseRootObj == null)
        {
            return;
        }
        mScrollInfoView = this.GetScrollInfoView();
        if (mScrollInfoView == null)
        {
            return;
        }
        // Existing panels are cleared first so that filling the view again does not duplicate
        // rounds.
        mScrollInfoView.DeleteScrollObjectAll(false);

        cInfoViewPanelCreator panelCreator = cInfoViewPanelCreator.GetCreator();
        if (mRoundPanelList != null)
        {
            foreach (cRoundPanelInfo info in mRoundPanelList)
            {
                GameObject panel
                           = panelCreator.CreatePanel(info, mScrollInfoView.transform);
                // A round whose panel cannot be created is skipped, so the count label can exceed
                // the number of visible panels.
                if (panel == null)
                {
                    continue;
                }
                panel.SetActive(true);
                mScrollInfoView.AddScrollObject(panel, true);
            }
        }
        // The position is reset only after every panel has been added.
        mScrollInfoView.InitScrollViewPosion();
    }

    /// <summary>
    /// MissionSelectSectionシーンのスクロールリストを取得します
    /// </summary>
    /// <returns></returns>
    private cScrollInfoView GetScrollInfoView()
    {
        // Lookup order: the cached view, then an existing cScrollInfoView under the root, and
        // otherwise a new one attached to the first UIScrollView found. Null is returned if
        // neither is present.
        if (mScrollInfoView != null)
        {
            return mScrollInfoView;
        }
        GameObject baseRootObj = this.FindUIObject(mGUIObjectNames[0]);
        if (baseRootObj == null)
        {
            return null;
        }
        mScrollInfoView = baseRootObj.GetComponentInChildren<cScrollInfoView>();
        if (mScrollInfoView != null)
        {
            return mScrollInfoView;
        }
        UIScrollView uiScrollView = baseRootObj.GetComponentInChildren<UIScrollView>();
        if (uiScrollView == null)
        {
            return null;
        }
        mScrollInfoView = uiScrollView.gameObject.AddComponent<cScrollInfoView>();
        return mScrollInfoView;
    }

    /// <summary>
    /// 出撃準備シーンを開く
    /// </summary>
    public void OpenRoundBefore()
    {
        // This dialog is ended before RoundBefore is opened.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Mission, "MissionDetail", false);
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "RoundBefore", false, true);
    }

    /// <summary>
    /// 「<」押下処理
    /// </summary>
    public void Close()
    {
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Mission, "MissionDetail", false);
    }

    //----------------------------------------------------------------------
    //文字設定
    //----------------------------------------------------------------------
    /// <summary>
    /// ラウンド数設定
    /// </summary>
    /// <param name="roundNum"></param>
    private void SetTotalRoundNumText(int roundNum)
    {
        UILabel label = this.FindUILabel(mRootObjectName + mTotalRoundNumObjectName);
        // A missing label leaves the text unchanged.
        if (label == null)
        {
            return;
        }
        label.text = roundNum.ToString();
    }

    /// <summary>
    /// 総コスト設定
    /// </summary>
    /// <param name="cost"></param>
    private void SetTotalRoundCostText(int cost)
    {
        UILabel label = this.FindUILabel(mRootObjectName + mTotalRoundCostObjectName);
        if (label == null)
        {
            return;
        }
        label.text = cost.ToString();
    }
}
