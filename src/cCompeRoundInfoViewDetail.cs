/*
 * Fills the pre-race info panels for a competition race. The doll info is keyed by true for the
 * player and false for the enemy. Names, rankings and levels come from the cached mission data.
 * Each set of values goes to a view built on the child object named "DollInfo" or "EnemyInfo".
 */
using UnityEngine;
using System.Collections.Generic;

/** 
 * コンペレースの順位計算をする
 * */
public class cCompeRoundInfoViewDetail : cRoundInfoViewDetail {

    public cCompeRoundInfoViewDetail() : base() {
    }

    public override void SetDollParameter(Dictionary<bool, cRaceDollInfo> dollInfo) {

        cMissionInfoCache missionInfo = cMissionManager.LoadMissionCache();

        GameObject rootObj = null;
        bool isPlayer = true;

        //Playerの情報設定
        rootObj = cGameObjectUtl.FindInChildren(this.gameObject, "DollInfo");//Root
        cCompeRoundBeforeDollInfoView dollInfoView = new cCompeRoundBeforeDollInfoView(isPlayer, rootObj);
        // The dictionary must hold both keys, or the indexer throws KeyNotFoundException.
        dollInfoView.SetDollInfo(dollInfo[isPlayer], missionInfo.UserRunLevelInfo.playername, missionInfo.UserRunLevelInfo.Ranking, missionInfo.UserRunLevelInfo.Level);


        //Enemyの情報設定
        isPlayer = false;
        rootObj = cGameObjectUtl.FindInChildren(this.gameObject, "EnemyInfo");//Root
        cCompeRoundBeforeDollInfoView dollInfoView2 = new cCompeRoundBeforeDollInfoView(isPlayer, rootObj);
        dollInfoView2.SetDollInfo(dollInfo[isPlayer], missionInfo.NPCRunLevelInfo.playername, missionInfo.NPCRunLevelInfo.Ranking, missionInfo.NPCRunLevelInfo.Level);
    }
}
