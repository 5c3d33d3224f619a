/*
 * Shows the conversation log in a scrollable dialog. In the starting phase it clears the scroll
 * view and adds one panel per entry from cScenarioManager's log, in list order. The start
 * notification wires the close button, and the ending phase removes the panels again. Closing ends
 * the EventSpeakDialog scene in the Event group.
 */
using UnityEngine;
using zScn;
using System.Collections.Generic;

public class cScrEventSpeakDialog : cScene
{
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // The dialog is filled during the starting phase, before the close button is wired in the
        // start notification.
        InitDialog();
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        //閉じるボタン
        GameObject go_button = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/close_window");
        // The path is relative to the first GUI object name, so the close button must sit at
        // exactly this place in the prefab hierarchy.
        cButtonUtl.AddButtonEvent(go_button, new EventDelegate.Callback(CloseWindow));
    }

    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        //リスト用の削除
        cScrollInfoView scrollInfo = cNguiUtl.GetScrollInfoView(FindUIObject(mGUIObjectNames[0]));
        // Without a scroll view there are no panels to remove.
        if (scrollInfo == null) return;
        scrollInfo.DeleteScrollObjectAll();
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    { 
        base.SceneEndNortifyMessage(listener);
    }


    private void InitDialog()
    {
        cScrollInfoView scrollInfo = cNguiUtl.GetScrollInfoView(FindUIObject(mGUIObjectNames[0]));
        if (scrollInfo == null) return;
        // Old panels are cleared first so that reopening the dialog does not duplicate entries; an
        // empty log leaves the list empty.
        scrollInfo.DeleteScrollObjectAll();

        cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();

        //履歴取得
        List<cSpeakPanelInfo> logs = SingletonBehaviour<cScenarioManager>.Instance.GetLog();

        //新しく作成
        GameObject speakPanel = null;
        foreach (var log in logs)
        {
            //パネル生成
            speakPanel = creator.CreateSpeakPanel(log);
            scrollInfo.AddScrollObject(speakPanel);
        }
    }

    private void CloseWindow()
    {
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Event, "EventSpeakDialog");
    }

}
