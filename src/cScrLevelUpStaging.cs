/*
 * Sets up the level-up staging and decides which scene follows it. The staging data is looked up
 * by the main doll's model id and supplies the camera motion, doll motions, variation and voice.
 * The doll panel is filled with before and after levels and status.
 */
using UnityEngine;

using System.Diagnostics;

/// <summary>
/// LevelUpStaging用クラス
/// </summary>
public class cScrLevelUpStaging : cScrStagingBase {
    #region public methods

    /// <summary>
    /// 遷移開始時
    /// </summary>
    /// <param name='listener'>
    /// Listener.
    /// </param>
    public override void SceneStartNortifyMessage(IWaitListener listener) {
        // Init runs before the base start handler, so every staging setting and the next scene are
        // set before it.
        Init();
        base.SceneStartNortifyMessage(listener);
    }

    /// <summary>
    /// 遷移完了時
    /// </summary>
    /// <param name='listener'>
    /// Listener.
    /// </param>
    public override void SceneEndNortifyMessage(IWaitListener listener) {
        base.SceneEndNortifyMessage(listener);
    }

    #endregion

    #region private methods
    private void Init( ) {
        cMissionInfoCache mic = cMissionManager.LoadMissionCache();
        ResultRound.ResultRoundResult roundResult = mic == null ? null : mic.ResultInfo;
        // A missing cache or round result counts as not ended, which leads to RoundResult; only a
        // round result flagged as ended goes to MissionResult.
        bool didMissionEnd = roundResult != null && roundResult.end;

        cSceneGroup.Group sceneGroupNext = cSceneGroup.Group.Mission;
        string sceneNameNext = null;

        if (didMissionEnd) {
            sceneNameNext = "MissionResult";
        }
        else {
            sceneNameNext = "RoundResult";
        }

        int modelId = cDollUtl.GetDollModelId(cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollId);
        cDollLevelUpStagingData data = cDataContainerUtl.LoadData<cDollLevelUpStagingData>(new object[] { modelId });

        SetStartAnimationNo(data.CamMotionNo);
        SetDollAnimationNos(data.MotionNos, data.VariationNo);
        SetVoiceNo(data.VoiceNo);
        SetNextScene(new cChangeScene(sceneGroupNext, sceneNameNext));

        cDollResultInfo dollResultInfo = MakeResultInfo();
        SetDollPanel(dollResultInfo, false);
    }

    /// <summary>
    /// Builds the before and after data for the panel. With no mission cache, it returns an empty
    /// record at level 0. A missing before status falls back to zeroed stats at level 0. The after
    /// values use the main doll's current status, level and the experience needed for the next
    /// level.
    /// </summary>
    cDollResultInfo MakeResultInfo( ) {
        cDollResultInfo info = null;
        cMissionInfoCache cmic = cMissionManager.LoadMissionCache();

        if (cmic == null) {
            return new cDollResultInfo(string.Empty, 0, 0, 0, null, null);
        }

        cDollBuildUpInfo beforeDollStatus = new cDollBuildUpInfo(new cStatusInfo(0, 0, 0, 0, 0, 0, 0), 0);

        if (cmic.BeforeDollStatusInfo != null) {
            beforeDollStatus = cmic.BeforeDollStatusInfo;
        }

        // 現在の育成状態
        cDollBuildUpInfo afterDollStatus = new cDollBuildUpInfo(new cStatusInfo(0, 0, 0, 0, 0, 0, 0), 0);

        cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
        afterDollStatus = new cDollBuildUpInfo(doll.ParamInfo.StatusInfo, doll.ParamInfo.LevelInfo.Level);
        int nextNeedExp = doll.ParamInfo.LevelInfo.NextNeedExp;

        info = new cDollResultInfo(doll.ParamInfo.Name, beforeDollStatus.Level, afterDollStatus.Level, nextNeedExp, beforeDollStatus.StatusInfo, afterDollStatus.StatusInfo);

        return info;
    }
    #endregion
}
