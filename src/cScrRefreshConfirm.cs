/*
 * Asks whether to run a refresh: yes closes this scene and opens PassiveSkillSelect, no closes it
 * and sends a back-key message to the Home group. On start it binds both buttons by method name,
 * rolls the bonus label up from 0 to the main doll's refresh bonus and starts the arrow tweens.
 * The back key acts like the no button, but only in the Main state and not while any TweenScale
 * under the root is still running.
 */
using UnityEngine;

using Common.Game.Const;

public class cScrRefreshConfirm : cScene {

    // 更新対象
    private const string mParameterBonusRoot = "/Anchor(center)/center_scale/cmn_window01/WindowClipPanel/ParameterBonus";

    // トゥイーン対象
    private const string mTweenBGAlpha = "/Anchor(center)/center_scale/cmn_window01/WindowClipPanel/ParameterBonus/Sprite(cmn_bg10)";
    private const string mTweenArrowL = "/Anchor(center)/center_scale/cmn_window01/WindowClipPanel/ParameterBonus/Sprite(cmn_bg_arrow2_l)";
    private const string mTweenArrowR = "/Anchor(center)/center_scale/cmn_window01/WindowClipPanel/ParameterBonus/Sprite(cmn_bg_arrow2_r)";

    // ボタンイベント情報
    cButtonEvent[] mButtonList =
    {
        new cButtonEvent ("cmn_button07(yes)", "Decide"),
        new cButtonEvent ("cmn_button07(no)", "Cancel")
    };

    // シーンロード完了待ち通知
    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener ){
        base.ListenSceneBootPhaseWaitMessage(listener);

        this.InitRoot(mGUIObjectNames[0]);
    }

    // シーン遷移待受け通知
    public override void ListenSceneStartingWaitMessage( IWaitListener listener ){
        base.ListenSceneStartingWaitMessage(listener);
    }

    // シーン開始通知
    public override void SceneStartNortifyMessage( IWaitListener listener ){
        base.SceneStartNortifyMessage(listener);

        // Button names are bound to Decide and Cancel by string, so those methods must keep their
        // names.
        foreach (cButtonEvent buttonEvent in mButtonList)
        {
            cButtonUtl.AddButtonEvent(buttonEvent.buttonName, this, buttonEvent.methodName);
        }

        this.Init();
    }

    // シーン終了待受け通知
    public override void ListenSceneEndingWaitMessage( IWaitListener listener ){
        base.ListenSceneEndingWaitMessage(listener);
    }

    // シーン遷移シャットダウン通知
    public override void ListenSceneShutdownWaitMessage( IWaitListener listener ){
        base.ListenSceneShutdownWaitMessage(listener);
    }

    // シーン終了通知
    public override void SceneEndNortifyMessage( IWaitListener listener ){
        base.SceneEndNortifyMessage(listener);
    }

    #region NGUI
    // 更新決定
    private void Decide()
    {
        // 更新確認から閉じる
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "RefreshConfirm", false);

        // パッシブスキル選択へ
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "PassiveSkillSelect", false, true);
    }

    // 更新キャンセル
    private void Cancel()
    {
        // 更新確認から閉じる
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "RefreshConfirm", false);

        // ホーム画面へ
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
    }
    #endregion

    // 画面初期化
    private void Init()
    {
        // 更新回数値表示
        this.ViewRefreshCount();

        // トゥイーン再生
        InitTweens(
            mTweenBGAlpha,
            mTweenArrowL,
            mTweenArrowR
            );
    }

    // 更新値表示
    private void ViewRefreshCount()
    {
        cRefreshInfo refreshInfo = new cRefreshInfo(cDollUtl.GetMainDoll().ParamInfo);

        // 初期化
        GameObject root = FindObj("Anchor(center)/center_scale/cmn_window01/WindowClipPanel/ParameterBonus/Anchor/ofset/cmn_font(Bonus)");
        // The label is set to 0 first so it shows the start value even when no cLabelRollUp is
        // attached; with one, the animation is stopped, reset and replayed toward CalcBonus, e.g.
        // from 0 up to 12 for a bonus of 12.
        cNguiUtl.SetLabel(root, "0");

        // Up演出
        cLabelRollUp rollUp = root.GetComponent<cLabelRollUp>();
        if (rollUp != null)
        {
            rollUp.Stop();
            rollUp.initValule = 0;
            rollUp.targetValue = refreshInfo.CalcBonus();
            rollUp.Play();
        }
    }

    #region 戻るボタン
    protected override void OnBackButton()
    {
        if (m_state == eState.Main && m_root != null)
        {
            // 演出中でなければ有効
            TweenScale[] tweenScales = m_root.GetComponentsInChildren<TweenScale>();
            // Any enabled TweenScale means a scale tween is still playing, and the back key is
            // ignored until it stops.
            if (tweenScales != null)
            {
                foreach (TweenScale tweenScale in tweenScales)
                {
                    if (tweenScale.enabled)
                    {
                        return;
                    }
                }
            }

            // ボタンの音を設定
            cButtonExpand[] buttonEx = m_root.GetComponentsInChildren<cButtonExpand>();
            if (buttonEx != null)
            {
                // The sound of the first button whose situation is not Decide is played, then
                // Cancel runs by name as if that button had been tapped.
                foreach (cButtonExpand wButtonEx in buttonEx)
                {
                    if (wButtonEx.Situation != SoundController.SfxSituation.Decide)
                    {
                        wButtonEx.SendMessage("PlaySE");
                        break;
                    }
                }
            }

            this.SendMessage("Cancel");
        }
    }
    #endregion 戻るボタン
}
