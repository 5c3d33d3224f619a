/*
 * Plugs the competition-mission data sources into the shared cMissionList logic by overriding its
 * hooks. The master mission table and the user's achievement and stats tables are each fetched
 * from IDBManager by key and cast to the expected type, so a missing or mismatched entry comes
 * back as null. Each master row becomes a cCompeMissionInfo that carries point, drop and rating
 * data, and rounds come from cRoundFactory for the Compe kind.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cCompeMissionList : cMissionList {
	public cCompeMissionList( EvviNix.Game.Const.eMissionKind kind, cMenuDoll menuDoll ) : base( kind, menuDoll ) {}

	//--------------------------------
	// cMissionListからのオーバーライド
	//--------------------------------
	protected override int GetStartMissionNo() {
		// Competition missions are numbered starting from zero.
		return 0;
	}

	protected override cMissionInfo CreateMissionInfo( MstMission mstMission, int no, string missionName, cRoundList roundList, cMissionInfo.eProgressType progressType, cRoundPanelInfo panelInfo ) {
		// The row must be a MstCompeMission, otherwise the cast yields null and the field reads
		// below throw.
		MstCompeMission mstCompeMission = mstMission as MstCompeMission;

		// Cost and round count are totals over the supplied round list; the fourth argument is
		// fixed at 0.
		cCompeMissionInfo missionInfo = new cCompeMissionInfo( mstCompeMission.missionId, no, missionName, 0, roundList.GetTotalCost(), roundList.GetRoundNum(), progressType, panelInfo, mstCompeMission.acquirePoint, mstCompeMission.baseDrop, mstCompeMission.acquireLevelPointList, mstCompeMission.dropLevelPointList );
		// The win rating point is not a constructor parameter, so it is set afterwards.
		missionInfo.WinRatingPoint = mstCompeMission.missionWinRatingPoint;
		return missionInfo;
	}

	protected override MstMissionList GetMstMissionList() {
		MstMissionList mst = IDBManager.Instance[ eIDBD.m_compe_mission ] as MstMissionList;
		return mst;;
	}

	protected override UserMissionAchievementList GetUserMissionAchievementList() {
		UserMissionAchievementList achieveUserMissionList = null;
		achieveUserMissionList =
			IDBManager.Instance[ eIDBD.compe_mission_achievement ] as UserCompeMissionAchievementList;
		return achieveUserMissionList;
	}

	protected override UserMissionList GetUserMissionList() {
		UserMissionList userMissionList = null;
		userMissionList = IDBManager.Instance[ eIDBD.compe_mission_stats ] as UserMissionList;
		return userMissionList;
	}

	protected override UserMission GetUserMission( string missionId ) {
		UserMissionList userMissionList = GetUserMissionList();
		// A missing or mistyped stats table gives null rather than an exception.
		if( userMissionList == null ) {
			return null;
		}
		
		UserMission userMission = userMissionList[ missionId ];
		return userMission;
	}

	protected override cRoundList CreateRoundList() {
		return cRoundFactory.Create( EvviNix.Game.Const.eMissionKind.Compe );
	}
}
