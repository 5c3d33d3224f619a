using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ラウンド毎のユーザー情報.
	/// </summary>
	[Serializable]
	public class UserRound : ISKLEntry {
		public string								missionId;									// ミッションID
		public uint									roundNo;									// ラウンドNo
		public uint									dropFlag;									// 獲得済みドロップ(1bit目がスロット1)

		public UserRound() {
		}

		/// <summary>
		/// Key取得。"missionId.roundNo", e.g. mission "m01.3" round 2 gives "m01.3.2".
		/// </summary>
		public string GetUniqueKey() {
			return this.missionId + "." + this.roundNo;
		}
	}
}
