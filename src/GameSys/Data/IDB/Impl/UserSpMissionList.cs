using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// Spミッションの戦績.
	/// Same layout as the mission stats list, tagged apart so Sp stats have their own slot.
	/// </summary>
	[Serializable]
	public class UserSpMissionList : UserMissionList {
		public UserSpMissionList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.sp_mission_stats;
		}
	}
}
