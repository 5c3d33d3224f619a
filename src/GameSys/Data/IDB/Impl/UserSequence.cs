using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// シーケンス1件.
	/// type is an eSequenceType (user or doll), subtype the doll pid as text ("0" for the user) and
	/// code the pending sequence of that type.
	/// </summary>
	[Serializable]
	public class UserSequence : ISKLEntry {
		public uint									type;										// シーケンス種別
		public string								subtype;									// 対象(ドールPID / ユーザーは"0")
		public uint									code;										// シーケンスコード

		public UserSequence() {
		}

		/// <summary>
		/// Key取得。One entry per type and target, e.g. type 1 (DOLL) for doll pid 15 gives "1.15".
		/// </summary>
		public string GetUniqueKey() {
			return this.type + "." + this.subtype;
		}
	}
}
