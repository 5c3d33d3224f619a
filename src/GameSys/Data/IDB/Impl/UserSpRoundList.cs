using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// Spラウンド撃破数.
	/// Same layout as the round list, tagged apart so Sp round counts have their own slot.
	/// </summary>
	[Serializable]
	public class UserSpRoundList : UserRoundList {
		public UserSpRoundList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.sp_round_stats;
		}
	}
}
