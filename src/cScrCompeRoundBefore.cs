/*
 * Prepares the pre-round screen for a competition mission. In the starting wait phase it reads the
 * cached mission and fills in the bonus badge and the course panel. It also supplies the round
 * info view component, the doll info used for the race and the stamp sheet id. The mission cache
 * from cMissionManager is the shared source for all of these steps, and the other lifecycle
 * overrides only forward to the base scene.
 */
using UnityEngine;
using Common.Game;

public class cScrCompeRoundBefore : cScrRoundBefore
{
    //-----------------------------------------------------------
    /// <summary>
    /// IWaitListener ここから------
    /// </summary>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
    }

    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        // Base handling runs before the mission cache is read. The inner block then fills the
        // badge from the category and mission ids, and the course panel from the round's course
        // id.
        base.ListenSceneStartingWaitMessage(listener);
        {
            cMissionInfoCache info = cMissionManager.LoadMissionCache();
            SetCompeInfo(info.CategoryId, info.MissionId);

            var courseData = cDataContainerUtl.LoadData<cCourseData>(info.mRoundData.CourseId);
            SetCourseInfo(courseData);
        }
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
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

    //バトルカテゴリ情報セット
    void SetCompeInfo(string categoryId, string missionId)
    {
        // The category and mission ids are converted to numeric group and detail ids, and together
        // these select the competition detail whose sprite number and second detail text drive the
        // badge.
        var groupId = (int)cCompeUtl.GetGroupId(categoryId);
        var detailId = (int)cCompeUtl.GetDetailId(missionId);

        var detail_data = cCompeUtl.GetCompeDetailData(groupId, detailId);

        var info_root = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/balloon_0001/Sprite(Race_Badge)");

        // The badge is shown only when the detail has both a non-zero item sprite number and a
        // non-empty second text. For example, sprite 0 or an empty text hides the badge root
        // instead of leaving it showing.
        if (detail_data.ItemSpriteNo != 0 && !string.IsNullOrEmpty(detail_data.DetailText2))
        {
            info_root.SetActive(true);
            var bonus_text = detail_data.DetailText2;
            var label_root = info_root.transform.Find("cmn_font(top)");
            cNguiUtl.SetLabel(label_root, bonus_text);
        }
        else
        {
            info_root.SetActive(false);
        }
    }

    public override cRoundInfoViewDetail GetRoundViewComponent()
    {
        var gameObject = FindUIObject(mGUIObjectNames[0]);
        // Returns null when the root object named by the first GUI object name is missing.
        // Otherwise the competition detail view is added at most once and the existing one is
        // reused.
        if (gameObject == null) return null;
        return cGameObjectUtl.AddComponentOnce<cCompeRoundInfoViewDetail>(gameObject);
    }

    void SetCourseInfo(cCourseData data)
    {
        var gameObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/CourseInfo/right_slide/Sprite (cmn_bg07)02");
        // Returns without doing anything when the course panel path is not found, so the course
        // info is left unset.
        if (gameObject == null) return;

        var course_info_view = cUtl.GetComponent<cCourseInfoView>(gameObject);
        course_info_view.SetCourseInfo(new cCourseInfo(data));
    }

    protected override cRaceDollInfo _MakeDollInfo(cMenuDollParameterInfo userDollParam, bool bCPU)
    {
        // userDollParamに値が入っていたら、それをもとにドール情報を作る
        if (userDollParam != null)
        {
            var misInfo = cMissionManager.LoadMissionCache();

            cRaceDollInfo info = null;

            // When the mission uses the album, the player's doll is wrapped as a stored-doll info,
            // and otherwise as a plain user doll info. Both are built from the same parameters.
            if (misInfo.CheckUseAlbum())
            {
                info = new UserStoreedRaceDollInfo(userDollParam);
            }
            else
            {
                info = new UserRaceDollInfo(userDollParam);
            }

            return info;
        }

        // With no user parameters, the doll comes from temporary storage under the NPC race doll
        // key. The as-cast yields null if the stored object is not a cRaceDollInfo.
        return SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.RACE_NPC_DOLL) as cRaceDollInfo;
    }

    protected override string GetStampSheetId()
    {
        var info = cMissionManager.LoadMissionCache();
        var missionId = info.MissionId;
        // The stamp sheet id is derived from the cached mission id through the same lookup that
        // the stamp sheet top screen uses.
        return cCompeUtl.GetStampSheetId(missionId);
    }
}
