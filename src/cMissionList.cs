/*
 * Builds the list of missions to show for one category by reading mission master records keyed
 * "categoryId.N", starting at GetStartMissionNo and counting up until a key has no master record.
 * Each mission is filtered by its hidden kind, its unlock flags and its opening schedule. Missions
 * that pass get detail data, progress, a round list, the user's rank and their first-clear and
 * completion incentives. The result is sorted by mission number, highest first. GetMissionList
 * stores the master and user lists in fields that GetMissionProgress reads, so progress is only
 * computed inside that call. Virtual hooks let subclasses replace the data sources, the start
 * number, round-list creation and info construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using EvviNix.Game.Const;


public class cMissionList
{
    //======================================================
    // member
    //======================================================

    // マスタ(スロット単位)
    private MstMissionList mstMissionList;

    // ユーザー(スロット単位)
    private UserMissionList mUserMissionList;

    // 各ミッションの締め切り情報.
    private cMissionAttributeList MissionAttributeList;

    // ミッションの種別.
    private eMissionKind MissionKind;

    // 使用ドールパラメータ.
    private cMenuDoll MenuDoll;


    // Constructor.
    public cMissionList(eMissionKind kind, cMenuDoll doll)
    {
        MenuDoll = doll;
        MissionKind = kind;
        // A new attribute list is made for each instance, and IsOpening consults it for every
        // hidden kind.
        MissionAttributeList = new cMissionAttributeList();
    }

    // リスト作成.
    public List<cMissionInfo> GetMissionList(string categoryId, int leOrder, int nextDayOfWeek = -1)
    {
        var list = new List<cMissionInfo>();

        // マスタ(ミッション)
        this.mstMissionList = GetMstMissionList();
        // With no master list, the empty list is returned before any user data is read.
        if (this.mstMissionList == null) return list;

        // ユーザー(ミッション)
        this.mUserMissionList = GetUserMissionList();
        // ユーザー(達成)
        UserAchievementMissionDataList userAchievementList = cIDBAssessor<UserAchievementMissionDataList>.Get(eIDBD.flags_mission);

        // ミッションNoの設定.
        var missionNo = GetStartMissionNo();

        // ミッションNoは表示基準となるので, OrderとQuestNoの存在チェックはしない.
        for (; ; missionNo++)
        {
            // Key作成.
            var key = categoryId + "." + missionNo;
            // マスタ参照.
            MstMission mission = this.mstMissionList[key];
            // The walk stops at the first missing key, so a gap ends the list: with c1.1, c1.2 and
            // c1.4 present, c1.4 is never reached because c1.3 breaks the loop.
            if (mission == null) break;

            // 制限チェック.
            switch (mission.hidden)
            {
                // Doll-gated missions need an unlock flag for this mission's manageNo paired with
                // the selected doll's pid, and they must also be open at the adjusted current UTC
                // time.
                case (byte)eMissionHiddenKind.Doll:
                    // ドール表示.
                    if (!userAchievementList.CheckFlag_DollUnlock((int)mission.manageNo, (int)MenuDoll.ParamInfo.DollPid)) continue;
                    // nextDayOfWeek defaults to -1 and is passed through unchanged for IsOpening
                    // to interpret.
                    if (!MissionAttributeList.IsOpening(key, nLibAccess.DateTime.AdjustUtcNow, nextDayOfWeek)) continue;
                    break;
                // 条件達成後に解放.
                case (byte)eMissionHiddenKind.User:
                    if (!userAchievementList.CheckFlag_UserUnlock((int)mission.manageNo)) continue;
                    if (!MissionAttributeList.IsOpening(key, nLibAccess.DateTime.AdjustUtcNow, nextDayOfWeek)) continue;
                    break;
                // 常時表示.
                case (byte)eMissionHiddenKind.AllTime:
                    // A hidden value matched by no case skips every filter, and the mission is
                    // listed.
                    if (!MissionAttributeList.IsOpening(key, nLibAccess.DateTime.AdjustUtcNow, nextDayOfWeek)) continue;
                    break;
            }

            // マスタ(ミッション詳細情報)
            cMissionData missionData = cDataContainerUtl.LoadData<cMissionData>(key);
            if (missionData == null)
            {
                // A mission without detail data is logged and left out rather than listed with an
                // empty name.
                Debug.LogError("cMissionData[key:{0}] is not found!", key);
                continue;
            }
            var missionName = missionData != null? missionData.Name: string.Empty;

            // 進行度
            cMissionInfo.eProgressType progressType = GetMissionProgress(mission, (int)MenuDoll.ParamInfo.DollPid);

            // ラウンドリスト.
            cRoundList roundList = CreateRoundList();
            // The first panel is passed to CreateMissionInfo below, so a mission with no rounds is
            // dropped here.
            var roundPanelList = roundList.GetRoundList(key);
            
            // ラウンド情報が無いデータを弾く（Debug用）.
            if (roundPanelList.Count <= 0)
            {   
                Debug.LogError("RoundList[missionId:{0}] is empty!", key);
                continue;
            }

            // 情報作成.
            cMissionInfo info = CreateMissionInfo(mission, missionNo, missionName, roundList, progressType, roundPanelList[0]);
            var userMission = GetUserMission(mission.missionId);

            // -1 marks a mission with no user record.
            info.Rank = userMission == null? -1 : userMission.rank;
            info.ProperRank = mission.properRank;

            //初回クリアのインセンティブ.
            cItemInfo incentiveData = cItemInfoFactory.Create(mission.firstRewardType, mission.firstRewardId, 1);
            // The first-clear reward counts as earned once totalClearMission is nonzero.
            bool clearFlag = (userMission != null && userMission.totalClearMission != 0);
            info.MissionClearIncentive = new cIncentive(incentiveData, clearFlag);

            //初回コンプリートのインセンティブ.
            incentiveData = cItemInfoFactory.Create(mission.compRewardType, mission.compRewardId, 1);
            // The completion reward's earned flag comes from the round list rather than from user
            // mission stats.
            clearFlag = roundList.IsCompleteRoundListDrop();
            info.DropCompleteIncentive = new cIncentive(incentiveData, clearFlag);

            list.Add(info);
        }

        // Sort.
        list.Sort(CompareByOrder);

        return list;
    }

    // 進行度.
    private cMissionInfo.eProgressType GetMissionProgress(MstMission mission, int dollPid)
    {
        // The clear flag is checked first, so a cleared mission reports Clear even without a user
        // record.
        var userAchievementList = cIDBAssessor<UserAchievementMissionDataList>.Get(eIDBD.flags_mission);

        // クリア参照.
        if (userAchievementList.CheckFlag_UserClear((int)mission.manageNo)) return cMissionInfo.eProgressType.Clear;

        // ユーザー情報(ミッション)からユーザー情報(クエスト)を解析.
        var userMission = mUserMissionList[mission.missionId];
        // Reads the field set earlier in GetMissionList; a missing record or zero tries both mean
        // New, and anything else is None.
        if (userMission == null) return cMissionInfo.eProgressType.New;
        if (userMission.totalTryMission <= 0) return cMissionInfo.eProgressType.New;

        return cMissionInfo.eProgressType.None;
    }

    //--------------------------------------------
    // protected
    //--------------------------------------------

    // 開始一日情報No取得.
    protected virtual int GetStartMissionNo()
    {
        // Subclasses can override this to start the key walk at another number.
        return 1;
    }

    // MissionInfo作成.
    protected virtual cMissionInfo CreateMissionInfo(MstMission mstMission, int no, string missionName, cRoundList roundList, cMissionInfo.eProgressType progressType, cRoundPanelInfo panelInfo)
    {
        // The fourth constructor argument is always 0 here; cost and round count come from the
        // round list.
        cMissionInfo info = new cMissionInfo(mstMission.missionId, no, missionName, 0, 
            roundList.GetTotalCost(),
            roundList.GetRoundNum(), 
            progressType, panelInfo);
        info.WinRatingPoint = mstMission.missionWinRatingPoint;
        return info;
    }

    // マスタ(ミッション)
    protected virtual MstMissionList GetMstMissionList()
    {
        // The as cast yields null if the slot holds another type, and GetMissionList then returns
        // an empty list.
        return SingletonBehaviour<IDBManager>.Instance[eIDBD.m_mission] as MstMissionList;
    }

    // ユーザー情報(ミッション達成)
    protected virtual UserMissionAchievementList GetUserMissionAchievementList()
    {
        return SingletonBehaviour<IDBManager>.Instance[eIDBD.mission_achievement] as UserMissionAchievementList;
    }

    // ユーザー情報(ミッション)
    protected virtual UserMissionList GetUserMissionList()
    {
        return SingletonBehaviour<IDBManager>.Instance[eIDBD.mission_stats] as UserMissionList;
    }
    protected virtual UserMission GetUserMission(string missionId)
    {
        var userMissionList = GetUserMissionList();
        // Fetches the user list again on each call instead of using the field, and returns null
        // when it is absent.
        if (userMissionList == null) return null;

        var userMission = userMissionList[missionId];
        return userMission;
    }

    // 【検証用】リストに表示する Order かどうか.
    protected virtual bool CheckOrder(MstMission mission, int leOrder)
    {
        if (mission == null) return false;
        // True only when the order is strictly below leOrder: order 3 with leOrder 3 gives false.
        return (mission.order < leOrder);
    }

    // ラウンドリスト取得.
    protected virtual cRoundList CreateRoundList()
    {
        // Always builds a Normal round list, whatever MissionKind this instance was constructed
        // with.
        return cRoundFactory.Create(eMissionKind.Normal);
    }

    //
    // Pivate.
    //
    static private int CompareByOrder(cMissionInfo a, cMissionInfo b)
    {
        // b minus a sorts in descending order: a=2 and b=5 give 3, so a goes after b.
        return (int)(b.MissionNo - a.MissionNo);
    }
}
