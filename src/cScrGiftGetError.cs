/*
 * Error dialog for gift retrieval. It plays the open sound on start and, after the base start
 * notification, binds each inspector-configured button path under mRootObjectName to its named
 * method. Decide ends this scene in the Home group.
 */
using UnityEngine;

/// <summary>
/// ギフト取得エラー画面クラス
/// </summary>
public class cScrGiftGetError : cScene
{
    public cScene.cButtonEvent[] mGiftGetErrorButtonList;
    public string mRootObjectName;

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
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

        foreach (cScene.cButtonEvent methodMap in mGiftGetErrorButtonList)
        {
            // Button names are appended to mRootObjectName with no separator added, so each name
            // must carry its own leading path separator if one is needed.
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

    private void Decide()
    {
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "GiftGetError");
    }
}
