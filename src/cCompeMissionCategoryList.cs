/*
 * Builds the mission category list for competition missions by pointing the shared category-list
 * logic at the compe master and user tables. For each category, CreateMissionCategoryInfo looks up
 * the entry mission, takes group and detail ids from it, and picks a begin and end date depending
 * on the category's period-check flag and the mission number. Whether a category opens is decided
 * only by IsOpeningCategory. That method reads an extra display-day count from the category detail
 * data and passes it to the category's own IsOpen check. The unlock data and the display order are
 * not consulted.
 */
using System;



using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cCompeMissionCategoryList : cMissionCategoryList
{
	public cCompeMissionCategoryList()
	{
	}

	protected override cMissionCategoryInfo CreateMissionCategoryInfo(MstMissionCategory category, string categoryName, int categoryProgress, cMissionCategoryInfo.eProgressType progressType, cMissionAttributeInfo[] attributeList, int level, int rank)
	{
		// A category without an entry mission yields null instead of an info object.
		MstMission entryMission = cCompeUtl.GetEnterMission(category.id);
		if (entryMission == null)
		{
			return null;
		}

		uint groudId = cCompeUtl.GetGroupId(category.id);
		uint detailId = cCompeUtl.GetDetailId(entryMission.missionId);

		System.DateTime beginDate;
		System.DateTime endDate;
		// Stays false except in the end-banner branch below.
		bool nowTimeCheckFlag = false;
		// 期日チェックフラグがONならmission_dataの時間チェックはしない
		if ((category as MstCompeMissionCategory).IsPeriodHaveCheck())
		{
			// With the period-check flag on, both dates are left at the default DateTime value and
			// the mission data is not read.
			beginDate = new System.DateTime();
			endDate = new System.DateTime();
		}
		else
		{
			if (entryMission.missionNo == MstCompeMission.endMissionNo)
			{
				// 終了バナーの場合、開始・終了時刻を指定しない（nullが設定されるのでロジック内の現在時刻チェックが常にOKとなる）
				beginDate = new System.DateTime();
				endDate = new System.DateTime();
				nowTimeCheckFlag = true;
			}
			else
			{
				(entryMission as MstCompeMission).DeserializeTimeContainer(out beginDate, out endDate);

				// For the default mission, dates from the mission data are used only as a signal:
				// equal dates mean "not entered", which keeps both at the default value; different
				// dates switch to the category's scheduled begin and end, and a category with no end
				// keeps the default end.
				if (entryMission.missionNo == MstCompeMission.defaultMissionNo)
				{
					// mission_data.beginDate が未入力（Productionではnullになっているのが望ましい）の場合は開催期間内となるようにmission_data.endDate も0で塗る


					bool timeFlag = beginDate.CompareTo(endDate) != 0;
					// In both outcomes the dates read from the mission data are overwritten, so
					// their values never reach the info object; only whether they differ matters.
					beginDate = timeFlag ? category.scheduledBeginDate.Parse() : new System.DateTime();
					endDate = timeFlag && category.scheduledEndDate != null ? category.scheduledEndDate.Parse() : new System.DateTime();
				}
			}
		}

		// The achievement rate is fixed at 0, and the uint group and detail ids are cast to int.
		return new cCompeMissionCategoryInfo(
			category.id,
			categoryName,
			0, // achievementRate = 0
			categoryProgress,
			progressType,
			attributeList,
			(int)category.order,
			level,
			rank,
			(int)groudId,
			(int)detailId,
			beginDate,
			endDate,
			nowTimeCheckFlag);
	}

	/// <summary>
	/// Returns only the result of IsOpeningCategory; the unlock flags and pid are not used.
	/// </summary>
	protected override bool CheckOpen(MstMissionCategory category, UserAchievementMissionCategoryUnlockDataList unlockFlag, int nextDayOfWeek, int pid)
	{
		var open = true;
		if (!IsOpeningCategory(category, nextDayOfWeek))
		{
			open = false;
		}

		return open;
	}

	protected override GameSys.Data.IDB.Impl.MstMissionCategoryList GetMstMissionCategoryList()
	{
		// Uses an `as` cast, so the result is null if the stored table is not the compe category
		// list.
		var compeList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission_category] as MstCompeMissionCategoryList;
		return compeList;
	}

	protected override UserMissionAchievementList GetUserMissionAchievementList()
	{
		UserMissionAchievementList compeAchievementList = null;
		compeAchievementList = SingletonBehaviour<IDBManager>.Instance[eIDBD.compe_mission_achievement] as UserCompeMissionAchievementList;
		return compeAchievementList;
	}

	protected override MstMissionList GetMstMissionList()
	{
		// ・コンペミッション画面ではm_compe_missionsを使用する
		var compeMissionList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission] as MstCompeMissionList;
		return compeMissionList;
	}

	protected override UserMissionList GetUserMissionList()
	{
		UserMissionList compeList = null;
		compeList = SingletonBehaviour<IDBManager>.Instance[eIDBD.compe_mission_stats] as UserCompeMissionList;
		return compeList;
	}

	/// <summary>
	/// Every category passes the order check, whatever leOrder holds.
	/// </summary>
	protected override bool CheckOrder(MstMissionCategory category, int leOrder) // すれ違いはオーダー関係なく表示
	{
		return true;
	}

	protected override bool IsOpeningCategory(MstMissionCategory category, int nextDayOfWeek)
	{
		// ・「開催期間外でも期間内の先読みカテゴリのみ表示」対応
		var compeCategory = category as MstCompeMissionCategory;

		// カテゴリ詳細データによる制御
		cCategoryDetailData detailData = cDataContainerUtl.LoadData<cCategoryDetailData>(compeCategory.id);
		// When no detail data is stored for the category, 0 extra display days are passed to
		// IsOpen.
		int after_day = (detailData != null) ? detailData.AddDayDisp : 0;

		// 表示しないのならfalse（開催中のカテゴリは必ずtrueになるはず）
		bool isValid = true;
		if (!compeCategory.IsOpen(after_day)) isValid = false;
		if (!isValid)
		{
			return false;
		}

		return true;
	}
}
