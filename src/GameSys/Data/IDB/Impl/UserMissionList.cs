using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ミッションの戦績.
	/// Filled from the mission_list of GetUserMissionData; entries are keyed by mission id.
	/// </summary>
	[Serializable]
	public class UserMissionList : BaseListCacheData<UserMission> {
		public UserMissionList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.mission_stats;
		}
	}
}
