using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ラウンド撃破数.
	/// Entries are keyed "missionId.roundNo", the same key as the round master.
	/// </summary>
	[Serializable]
	public class UserRoundList : BaseListCacheData<UserRound> {
		public UserRoundList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.round_stats;
		}
	}
}
