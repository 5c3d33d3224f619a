using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ミッションカテゴリ毎の達成状況.
	/// Filled from the achieve_list of GetUserMissionData; entries are keyed by category id.
	/// </summary>
	[Serializable]
	public class UserMissionAchievementList : BaseListCacheData<UserMissionAchievement> {
		public UserMissionAchievementList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.mission_achievement;
		}
	}
}
