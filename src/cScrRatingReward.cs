/*
 * Shows the rating reward list: the reward info left in cTemporaryStorage under RATING_REWARD is
 * handed to a cRatingRewardInfoView on the right_slide object and then removed from storage. While
 * the scene is up the BGM volume is lowered and the UI camera is forced on; the earlier camera
 * state is restored when the scene ends, and the view's End is called at the end notification.
 */
using System.Collections.Generic;

using UnityEngine;

public class cScrRatingReward : cScene {

    /// <summary>
    /// Boot sets the BGM volume to this rate, 0.5; shutdown sets it to 0.5 times 4, which is 2.0.
    /// </summary>
    private const float cVolumeRate = 0.5f;

    private bool mbEnableCamera;

    private string mRootObjectName = "/Anchor(center)/right_slide";

    // GUIオブジェクト更新
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
        
        // 音量調節
        SoundController.Instance.SetVolumeBGM(mBgmSituation, cVolumeRate, -1);
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // 魔法書を開く音
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        this.Init();

        // The camera state is saved before forcing it on so ListenSceneEndingWaitMessage can put
        // it back.
        this.mbEnableCamera = cNguiUtl.IsEnableUICamera();
        cNguiUtl.EnableUICamera(true);
    }

    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        cNguiUtl.EnableUICamera(this.mbEnableCamera);
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);

        // 音量調節
        SoundController.Instance.SetVolumeBGM(mBgmSituation, cVolumeRate * 4, -1);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        // 廃棄
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + this.mRootObjectName);
        if (root != null)
        {
            cRatingRewardInfoView rewardInfoView = root.GetComponent<cRatingRewardInfoView>();
            if (rewardInfoView != null)
            {
                rewardInfoView.End();
            }
        }
    }

    // 初期化
    private void Init()
    {
        this.SetRewardInfoView();
    }

    // 報酬リストビューの生成
    private void SetRewardInfoView()
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + this.mRootObjectName);

        cRatingRewardInfoView rewardInfoView = null;

        if (root != null)
        {
            rewardInfoView = root.GetComponent<cRatingRewardInfoView>();
            // The view component is added only when the object lacks one.
            if (rewardInfoView == null)
            {
                rewardInfoView = root.AddComponent<cRatingRewardInfoView>();
            }
        }

        if (rewardInfoView != null)
        {
            cRatingRewardInfo mRatingRewardInfo = cTemporaryStorage.getInstance().Load(Common.Game.Const.eTemporaryStorage.RATING_REWARD) as cRatingRewardInfo;
            // The entry is removed right after loading, so a later open finds nothing unless it is
            // saved again; a missing or other-typed entry reaches SetRatingRewardInfo as null.
            cTemporaryStorage.getInstance().Remove(Common.Game.Const.eTemporaryStorage.RATING_REWARD);
            rewardInfoView.SetRatingRewardInfo(mRatingRewardInfo);
        }
    }
}
