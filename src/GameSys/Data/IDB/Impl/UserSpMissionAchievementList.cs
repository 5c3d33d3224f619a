using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// Spミッションカテゴリ毎の達成状況.
	/// Same layout as the mission achievement list, tagged apart so Sp data has its own slot.
	/// </summary>
	[Serializable]
	public class UserSpMissionAchievementList : UserMissionAchievementList {
		public UserSpMissionAchievementList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.sp_mission_achievement;
		}
	}
}
