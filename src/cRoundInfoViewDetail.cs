/*
 * Extends the round panel with a detail view. SetRoundInfoDetail shows the doll parameters, builds
 * a course view when course data exists, and attaches a boost list that receives a single fixed
 * boost plus the caller's click callback. The inherited setters still use the base class's private
 * paths, not the constants redeclared here.
 */
using UnityEngine;
using System.Collections.Generic;
using EvviNix.Game.Const;
//
// 出走するコース情報を表示する
//
public class cRoundInfoViewDetail : cRoundInfoView
{
    private const string anchorObject = "Anchor(left)";
    private const string mRoundNoObjectName = "01_Round/UIGrid";
    private const string mRoundCostObjectName = "02_HP/cmn_font(needhp)";
    private const string mCourseNameObjectName = "03_Course/cmn_font(course)";
    private const string mMisteryBoxRootObjectName = "mbox";

    private string dashboostObject = "cmn_button07(dashboost)/cmn_font";
    private string mEnemyCombatPowerObjectName = "05_Strength/cmn_font(AP)";
    private readonly string mAnchorRightPath = "Anchor(right)/right_slide/Sprite (cmn_bg09)/Anchor(topleft)";
    private readonly string mPlayerTotalPowerRootPath = "/status/GameObject00";

    private const string cBoostRootObjectName = "Anchor(center)/ItemWindow/right_slide/Sprite(cmn_bg09)";

    private const string RoundNoRootObjectName = "Round/Sprite(bg14)";
    private const string RoundProgressObjectName = "Prefabs/Gui/Menu/Round/Sprite(RPoint01)";

    private Object mRoundProgressObject=null;

    /// <summary>
    /// A null info returns before any part of the panel is touched.
    /// </summary>
    public void SetRoundInfoDetail(cRoundInfoDetail info, System.Action<cItemBoostInfo> boostClick)
    {
        if (info == null)
        {
            return;
        }

        SetDollParameter(info.DollDict);
        
        cRoundBeforeCourseInfoView courseView = new cRoundBeforeCourseInfoView();
        // The course view is filled only when CourseData is present.
        if (info.CourseData != null) courseView.SetCourseInfo(new cCourseInfo(info.CourseData));

        Transform BoostRoot = transform.FindChild(cBoostRootObjectName);
        if (BoostRoot != null)
        {
            // The list shows one fixed entry with cost 1 and forwards its clicks to boostClick.
            cRoundBeforeBoostListView boostList = cGameObjectUtl.AddComponentOnce<cRoundBeforeBoostListView>(BoostRoot.gameObject);


            boostList.SetBoosts(new List<cItemBoostInfo>()
                {
                    new cItemBoostInfo() { Description = "応援", CostNum = 1 }
                }, boostClick);
        }
    }

    public virtual void SetDollParameter(Dictionary<bool,cRaceDollInfo> dollInfo)
    {
        GameObject DollWindowRoot = null;
		bool bViewMine = true;
        {
			// This block always switches to the enemy side, so the enemy window is used. dollInfo
			// must therefore contain the false key, or the indexer below throws
			// KeyNotFoundException.
			bViewMine = false;
            DollWindowRoot = cGameObjectUtl.FindInChildren (gameObject, "EnemyInfo/right_slide/Sprite (cmn_bg07)02/DollWindow");
        }
        
        cRoundBeforeDollInfoView dollView = new cRoundBeforeDollInfoView(bViewMine , DollWindowRoot);
        dollView.SetDollInfo(dollInfo[bViewMine]);

    }
    
    void OnDestroy()
    {
        if (mRoundProgressObject != null)
        { mRoundProgressObject = null; }
    }

}
