/*
 * A special-event variant of the category list. It keeps the base filtering, sorting and progress
 * logic but reads the special-event master and user tables. Every category becomes a
 * cSpMissionCategoryInfo, including Extra ones, and CheckOrder accepts any order.
 */
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cSpMissionCategoryList : cMissionCategoryList
{
    public cSpMissionCategoryList()
        : base()
    {
    }

    protected override cMissionCategoryInfo CreateMissionCategoryInfo(MstMissionCategory category, string categoryName, int categoryProgress, cMissionCategoryInfo.eProgressType progressType, cMissionAttributeInfo[] attributeList, int level, int rank)
    {
        // There is no Extra branch here, unlike the base class.
        return new cSpMissionCategoryInfo(category.id, categoryName, 0, categoryProgress, progressType, attributeList, (int)category.order, level, rank);
    }

    protected override MstMissionCategoryList GetMstMissionCategoryList()
    {
        // The as cast gives null when the entry is not a MstSpMissionCategoryList.
        return (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_sp_mission_category] as MstSpMissionCategoryList;
    }

    protected override UserMissionAchievementList GetUserMissionAchievementList()
    {
        UserMissionAchievementList result = null;
        result = (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.sp_mission_achievement] as UserSpMissionAchievementList;
        return result;
    }

    protected override MstMissionList GetMstMissionList()
    {
        return (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_sp_mission] as MstSpMissionList;
    }

    protected override UserMissionList GetUserMissionList()
    {
        UserMissionList result = null;
        result = (object)SingletonBehaviour<IDBManager>.Instance[eIDBD.sp_mission_stats] as UserSpMissionList;
        return result;
    }

    /// <summary>
    /// Every category passes, whatever leOrder is.
    /// </summary>
    protected override bool CheckOrder(MstMissionCategory category, int leOrder)
    {
        return true;
    }
}
