/*
 * Plugs the special-event mission tables and the SpEvent round list into cMissionList. It has no
 * GetStartMissionNo or CreateMissionInfo of its own, so the base versions handle numbering and
 * mission info.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cSpMissionList : cMissionList {
	public cSpMissionList( EvviNix.Game.Const.eMissionKind kind, cMenuDoll menuDoll ) : base( kind, menuDoll ) {}

	protected override MstMissionList GetMstMissionList() {
		// Cast to the special-event list type; any other type in that slot yields null.
		MstMissionList mst = IDBManager.Instance[ eIDBD.m_sp_mission ] as MstSpMissionList;
		return mst;
	}

	protected override UserMissionAchievementList GetUserMissionAchievementList() {
		UserMissionAchievementList achieveUserMissionList = null;
		achieveUserMissionList =
			IDBManager.Instance[ eIDBD.sp_mission_achievement ] as UserSpMissionAchievementList;
		return achieveUserMissionList;
	}

	protected override UserMissionList GetUserMissionList() {
		UserMissionList userMissionList = null;
		userMissionList = IDBManager.Instance[ eIDBD.sp_mission_stats ] as UserSpMissionList;
		return userMissionList;
	}

	protected override UserMission GetUserMission( string missionId ) {
		UserMissionList userMissionList = GetUserMissionList();
		// A missing or mistyped stats table gives null.
		if( userMissionList == null ) {
			return null;
		}
		
		UserMission userMission = userMissionList[ missionId ];
		return userMission;
	}

	protected override cRoundList CreateRoundList() {
		// Rounds are built for the SpEvent kind, not for the kind passed to the constructor.
		return cRoundFactory.Create( EvviNix.Game.Const.eMissionKind.SpEvent );
	}
}
