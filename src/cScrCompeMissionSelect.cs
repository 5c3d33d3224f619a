/*
 * Competition variant of the mission select screen. Racing is always allowed here. Competition
 * missions get their own button: the ready badge and the enabled state follow is_race, and tap,
 * single-click and long-press callbacks are attached. Other missions fall back to the base button.
 * A tap leads to StartRoundBefore, after a confirmation dialog when the energy is short. The next
 * scene is MissionSelectCompeAfter.
 */
using UnityEngine;
using System;
using GameSys.Data.IDB.Impl;
using EvviNix.Game.Const;

public class cScrCompeMissionSelect : cScrMissionSelect
{
    /// <summary>
    /// レース可能な状態にあるか
    /// </summary>
    /// <returns>レース可能な状態にある場合 true</returns>
    protected override bool IsRaceOK()
    {
        // Always true, so every competition button is created enabled with its ready badge hidden.
        return true;
    }

    /// <summary>
    /// ミッションボタンの生成
    /// </summary>
    /// <param name="creator">生成機</param>
    /// <param name="info">ミッション情報</param>
    /// <param name="scrollInfoView">スクロール用表示クラス</param>
    /// <param name="is_race">レース可能か</param>
    /// <returns>生成したミッションボタンを返す</returns>
    protected override GameObject CreateMissionButton(cInfoViewButtonCreator creator, cMissionInfo info, cScrollInfoView scrollInfoView, bool is_race)
    {
        // Missions that are not competition missions use the base class button unchanged.
        if (!(info is cCompeMissionInfo))
        {
            return base.CreateMissionButton(creator, info, scrollInfoView, is_race);
        }
        GameObject obj = creator.CreateButton(info as cCompeMissionInfo, scrollInfoView.transform);
        if (obj != null)
        {
            GameObject readyBadge = cGameObjectUtl.FindInChildren(obj, "ReadyBadge");
            if (readyBadge)
            {
                // The badge is shown only when racing is not possible.
                readyBadge.SetActive(!is_race);
            }
            obj.SetActive(true);
            UIButton btn = obj.GetComponent<UIButton>();
            if (btn != null)
            {
                btn.isEnabled = is_race;
            }
            cCompeMissionInfoView view = obj.GetComponent<cCompeMissionInfoView>();
            // Without the view component the button cannot get its callbacks, so null is returned
            // even though the object was created.
            if (view == null)
            {
                return null;
            }
            view.OnClickCallback = () =>
            {
                OpenCompeUserSelect(view);
            };
            view.OnOneClickCallback = () =>
            {
                AnimateRatingIndicator(view);
            };
            view.OnLongPressCallback = () =>
            {
                OpenMissionDetail(view);
            };
        }
        return obj;
    }

    /// <summary>
    /// レース出走へ遷移
    /// </summary>
    /// <param name="view"></param>
    private void OpenCompeUserSelect(cCompeMissionInfoView view)
    {
        if (view == null)
        {
            return;
        }
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        eMissionKind missionKind = eMissionKind.Normal;
        // The mission kind defaults to Normal when no cache exists.
        if (cache != null)
        {
            missionKind = cache.MissionType;
        }

        // 実際に強制ステート変更する汎用用デリゲート
        Action changeStateAction = () => StartRoundBefore(view.Info.MissionId, missionKind, view.Info.RoundCount);

        // 足りている場合
        if (view.Info.IsEnoughToRace())
        {
            // With enough resources the transition runs immediately.
            changeStateAction.Invoke();
        }
        else
        {
            // 強制ステート変更の確認メッセージ
            string[] MenuTexts = cMenuTextManager.GetManager().GetMenuTexts("EnergyShortageConfirm");
            // The dialog uses texts 1 and 2 of the EnergyShortageConfirm set. Its Yes action is
            // the same transition delegate, so the player can still proceed when short of energy.
            cScrCommon.ShowDialogYesNo(MenuTexts[1],
                                                    MenuTexts[2],
                                                    null, null,
                                                    changeStateAction,		// 強制ステート変更へ
                                                    13,
                                                    null);
        }
    }

    /// <summary>
    /// Leads to the competition detail scene instead of the base class's next scene.
    /// </summary>
    protected override void ChangeNextScene()
    {
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelectCompeAfter", false, true);
    }
}
