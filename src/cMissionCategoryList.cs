/*
 * Builds the list of mission categories the player can see right now, each with a progress
 * percent, progress icon, level and rank. GetOpenMissionCategoryList loads the master category
 * table and the user achievement and mission tables into fields. It must run before
 * GetCategoryProgress and IsNewCategory, because both read those fields. Categories are filtered
 * by their hidden mode, using unlock flags and period decisions, sorted by order from highest to
 * lowest, and joined with display data loaded by id. The table getters and
 * CreateMissionCategoryInfo are virtual, so subclasses can swap the source tables and the info
 * type. Mission ids are the category id plus "." plus a 1-based number, and counting stops at the
 * first missing number.
 */
using System;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using PeriodDecision;

public class cMissionCategoryList
{
    /// <summary>
    /// These three fields are set by GetOpenMissionCategoryList and stay null until it has run.
    /// </summary>
    private MstMissionCategoryList mMstCategoryList;
    private UserMissionAchievementList mUserAchievementList;
    private UserMissionList mUserMissionList;

    /// <summary>
    /// Constructing it reads the attribute table from IDBManager when this list is created.
    /// </summary>
    private cMissionAttributeList MissionAttributeList = new cMissionAttributeList();

    public cMissionCategoryList()
    {
    }
    /// <summary>
    /// 開放されているグループ一覧を取得
    /// </summary>
    public List<cMissionCategoryInfo> GetCategoryListOrderByDesc(int leOrder, uint pid, int nextDayOfWeek, List<cMissionCategoryInfo.eSectionType> sectionTypeList = null)
    {
        List<cMissionCategoryInfo> list = new List<cMissionCategoryInfo>();
        // Also refreshes the cached master and user tables used by the progress methods below.
        List<MstMissionCategory> openMissionCategoryList = GetOpenMissionCategoryList(pid, nextDayOfWeek);
        foreach (MstMissionCategory current in openMissionCategoryList) {
            if (null == current) {
                continue;
            }
            // A null sectionTypeList applies no section filter; otherwise the category's section
            // value is compared as an eSectionType.
            if (sectionTypeList != null && !sectionTypeList.Contains((cMissionCategoryInfo.eSectionType)current.section)) {
                continue;
            }
            // Display data is keyed by category id, and a missing entry is logged and the category
            // skipped.
            cMissionCategoryData cMissionCategoryData = cDataContainerUtl.LoadData<cMissionCategoryData>(new object[]
            {
                current.id
            });
            if (cMissionCategoryData == null) {
                Debug.LogError("cMissionCategoryData[key:{0}] is not found!", new object[]
                {
                    current.id
                });
                continue;
            }
            string categoryName = (!(cMissionCategoryData != null)) ? string.Empty : cMissionCategoryData.Name;
            int level = (!(cMissionCategoryData != null)) ? 1 : cMissionCategoryData.Level;
            // The rank comes from the master record's properRank, not from the display data.
            int rank = current.properRank;
            cMissionCategoryInfo.eProgressType progressType = GetProgressType(current, (int)pid);
            int categoryProgress = GetCategoryProgress(current.id);
            // No attribute info is attached to categories in this list.
            cMissionAttributeInfo[] array = null;
            // A null result from an override is skipped.
            cMissionCategoryInfo cMissionCategoryInfo = CreateMissionCategoryInfo(current, categoryName, categoryProgress, progressType, array, level, rank);
            if (cMissionCategoryInfo == null) {
                continue;
            }
            list.Add(cMissionCategoryInfo);
        }
        return list;
    }

    /// <summary>
    /// Extra categories become cExMissionCategoryInfo, and all others become a Normal-section
    /// cMissionCategoryInfo. The box completion rate is always passed as 0.
    /// </summary>
    protected virtual cMissionCategoryInfo CreateMissionCategoryInfo(MstMissionCategory category, string categoryName, int categoryProgress, cMissionCategoryInfo.eProgressType progressType, cMissionAttributeInfo[] attributeList, int level, int rank)
    {
        if (category.IsExtra()) {
            return new cExMissionCategoryInfo(category.id, categoryName, 0, categoryProgress, progressType, attributeList, (int)category.order, level, rank);
        }
        return new cMissionCategoryInfo(category.id, categoryName, 0, categoryProgress, progressType, attributeList, (int)category.order, level, rank, cMissionCategoryInfo.eSectionType.Normal);
    }

    protected List<MstMissionCategory> GetOpenMissionCategoryList(uint pid, int nextDayOfWeek)
    {
        List<MstMissionCategory> list = new List<MstMissionCategory>();
        mMstCategoryList = GetMstMissionCategoryList();
        mUserAchievementList = GetUserMissionAchievementList();
        mUserMissionList = GetUserMissionList();
        UserAchievementMissionCategoryUnlockDataList data = cIDBAssessor<UserAchievementMissionCategoryUnlockDataList>.Get(eIDBD.flags_mission_ctg_unlock);
        // Keeps the categories that CheckOpen accepts; null entries are skipped.
        foreach (MstMissionCategory current in mMstCategoryList) {
            if (current == null) {
                continue;
            }
            if (!CheckOpen(current, data, nextDayOfWeek, (int)pid)) {
                continue;
            }
            list.Add(current);
        }
        // CompareByOrder sorts from the highest order to the lowest.
        list.Sort(new Comparison<MstMissionCategory>(cMissionCategoryList.CompareByOrder));
        return list;
    }

    /// <summary>
    /// Hidden mode 0, or any value not listed, is always open. Mode 1 needs the user unlock flag
    /// for manageNo, mode 11 needs the doll unlock flag for manageNo and pid, and both also need
    /// the period check. Mode 2 needs only the period check. Both checks always run, and either one
    /// failing closes the category.
    /// </summary>
    protected virtual bool CheckOpen(MstMissionCategory category, UserAchievementMissionCategoryUnlockDataList unlockFlag, int nextDayOfWeek, int pid)
    {
        bool result = true;
        var hidden  = category.hidden;
        switch (hidden) {
        case 0:
            break;
        case 11:
            if (!unlockFlag.CheckFlag_DollUnlock((int)category.manageNo, pid)) {
                result = false;
            }
            if (!this.IsOpeningCategory(category, nextDayOfWeek)) {
                result = false;
            }
            break;
        case 1:
            if (!unlockFlag.CheckFlag_UserUnlock((int)category.manageNo)) {
                result = false;
            }
            if (!this.IsOpeningCategory(category, nextDayOfWeek)) {
                result = false;
            }
            break;
        case 2:
            if (!this.IsOpeningCategory(category, nextDayOfWeek)) {
                result = false;
            }
            break;
        }
        return result;
    }

    protected virtual MstMissionCategoryList GetMstMissionCategoryList()
    {
        return (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_mission_category] as MstMissionCategoryList;
    }

    protected virtual UserMissionAchievementList GetUserMissionAchievementList()
    {
        UserMissionAchievementList result = null;
        result = (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.mission_achievement] as UserMissionAchievementList;
        return result;
    }

    protected UserMissionAchievement GetUserMissionAchievement(string categoryId)
    {
        if (mUserAchievementList == null) {
            return null;
        }
        // Looked up by category id in the cached achievement table.
        return mUserAchievementList[categoryId];
    }

    protected virtual MstMissionList GetMstMissionList()
    {
        return (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_mission] as MstMissionList;
    }

    protected virtual UserMissionList GetUserMissionList()
    {
        return (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.mission_stats] as UserMissionList;
    }

    protected UserMission GetUserMission(string missionId)
    {
        if (mUserMissionList == null) {
            return null;
        }
        return mUserMissionList[missionId];
    }

    /// <summary>
    /// True only when order is strictly below leOrder, compared after widening both to long. For
    /// example, order 5 with leOrder 5 gives false.
    /// </summary>
    protected virtual bool CheckOrder(MstMissionCategory category, int leOrder)
    {
        if (category == null) {
            return false;
        }
        return (long)category.order < (long)leOrder;
    }

    /// <summary>
    /// A negative nextDayOfWeek uses the current game turn. Otherwise the value is cast to
    /// DayOfWeek (0 is Sunday, 6 is Saturday) and that weekday's turn is used.
    /// </summary>
    protected virtual bool IsOpeningCategory(MstMissionCategory category, int nextDayOfWeek)
    {
        if (category == null) {
            return false;
        }
        PeriodDecisionFactory periodDecisionFactory = new PeriodDecisionFactory();
        PeriodDecisionConjunction periodDecisionConjunction = periodDecisionFactory.WithMissionCategory(category);
        cDollTurnInfo turnInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo;
        cGameTurnInfo gameTurnInfo = null;
        if (nextDayOfWeek < 0) {
            gameTurnInfo = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
        }
        else {
            gameTurnInfo = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoDayOfWeekTurn((DayOfWeek)nextDayOfWeek));
        }
        return periodDecisionConjunction.IsInside(new PeriodDecision.cCalendarList(nLibAccess.DateTime.AdjustUtcNow, gameTurnInfo, turnInfo));
    }

    /// <summary>
    /// The cleared flag wins over "new"; a category that is neither gets None.
    /// </summary>
    protected cMissionCategoryInfo.eProgressType GetProgressType(MstMissionCategory category, int dollPid)
    {
        UserAchievementMissionCategoryUnlockDataList userAchievementData = cIDBAssessor<UserAchievementMissionCategoryUnlockDataList>.Get(eIDBD.flags_mission_ctg_unlock);
        if (userAchievementData.CheckFlag_UserClear((int)category.manageNo)) {
            return cMissionCategoryInfo.eProgressType.Clear;
        }
        if (this.IsNewCategory(category.id)) {
            return cMissionCategoryInfo.eProgressType.New;
        }
        return cMissionCategoryInfo.eProgressType.None;
    }

    /// <summary>
    /// Probes "id.1", "id.2" and so on until a lookup fails. For example, if "id.1" and "id.2"
    /// exist and "id.3" does not, num stops at 3 and 2 is returned. A gap in the numbering ends the
    /// count early.
    /// </summary>
    protected virtual int GetMissionNum(string categoryId)
    {
        MstMissionList mstMissionList = this.GetMstMissionList();
        if (mstMissionList == null) {
            return 0;
        }
        int num = 1;
        for (;;) {
            MstMission mstMission = mstMissionList[categoryId + "." + num];
            if (mstMission == null) {
                break;
            }
            num++;
        }
        return num - 1;
    }

    /// <summary>
    /// Counts the set bits among the lowest digit bits of flag. For example, digit 3 with flag
    /// 0b1101 counts bits 0 and 2, giving 2. C# masks shift counts to five bits, so digit values
    /// above 32 test bits again.
    /// </summary>
    private int GetFlagTrueNum(int digit, int flag)
    {
        int num = 0;
        for (int i = 0; i < digit; i++) {
            bool flag2 = (flag & 1 << i) > 0;
            if (flag2) {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Logs "digit,flag:count" for a given pair.
    /// </summary>
    private void TestBit(int digit, int flag)
    {
        Debug.Log(string.Concat(new object[]
        {
            digit,
            ",",
            flag,
            ":",
            this.GetFlagTrueNum(digit, flag)
        }));
    }
    /// <summary>
    /// The percentage of missions whose bit is set, truncated. For example, 2 of 3 gives 66.67,
    /// which becomes 66. A missing table, no missions or no achievement record gives 0.
    /// </summary>
    protected int GetCategoryProgress(string categoryId)
    {
        if (this.mUserAchievementList == null) {
            return 0;
        }
        int missionNum = this.GetMissionNum(categoryId);
        if (missionNum <= 0) {
            return 0;
        }
        UserMissionAchievement userMissionAchievement = this.GetUserMissionAchievement(categoryId);
        if (userMissionAchievement == null) {
            return 0;
        }
        uint missionFlag = userMissionAchievement.missionFlag;
        int num = this.GetFlagTrueNum(missionNum, (int)missionFlag);
        num = UnityEngine.Mathf.Clamp(num, 0, missionNum);
        double num2 = (double)num / (double)missionNum * 100.0;
        return (int)num2;
    }

    /// <summary>
    /// A category is new unless one of its user mission records, probed as "id.1", "id.2" and so on
    /// until one is missing, has been tried at least once. A missing user table also counts as new.
    /// </summary>
    private bool IsNewCategory(string categoryId)
    {
        if (mUserMissionList == null) {
            return true;
        }
        int num = 1;
        for (;;) {
            UserMission userMission = GetUserMission(categoryId + "." + num);
            if (userMission == null) {
                break;
            }
            if (userMission.totalTryMission > 0u) {
                return false;
            }
            num++;
        }
        return true;
    }

    private static int CompareByOrder(MstMissionCategory a, MstMissionCategory b)
    {
        // Gives a positive value when b's order is higher, so the list sorts from the highest
        // order to the lowest.
        return (int)(b.order - a.order);
    }
}
