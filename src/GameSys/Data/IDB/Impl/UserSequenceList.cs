using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ユーザーのシーケンス(日替わり・シナリオ実行・トリガー等の処理待ち)リスト.
	/// Filled from the GetUserSequenceData reply and changed by the data updates of the sequence APIs.
	/// </summary>
	[Serializable]
	public class UserSequenceList : BaseListCacheData<UserSequence> {
		public UserSequenceList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.user_sequence;
		}

		/// <summary>
		/// indexUpdateに必要なdataKeyの数. The only key is the entry's "type.subtype".
		/// </summary>
		public override int needPartialDataKeysNum() {
			return 1;
		}

		/// <summary>
		/// partialUpdateによって取得したデータをIDB内へInjectionする.
		/// The sequence the server changed replaces the entry of its key; a finished one keeps its
		/// entry with code eSequenceFinish.ALL.
		/// </summary>
		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys) {
			this[data_keys[0]] = LitJson.JsonMapper.ToObject<UserSequence>(payload_json);
			return true;
		}
	}
}
