using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ユーザーのシーケンス(日替わり・シナリオ実行・トリガー等の処理待ち)リスト.
	/// Filled from the GetUserSequenceData reply.
	/// </summary>
	[Serializable]
	public class UserSequenceList : BaseListCacheData<UserSequence> {
		public UserSequenceList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.user_sequence;
		}
	}
}
