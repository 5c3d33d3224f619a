using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ユーザーの所持ポイント(ジェム・メダル・チケット).
	/// Entries are keyed by point type, e.g. "paid_point", "free_point", "free_medal",
	/// "gacha_ticket" or an event ticket id.
	/// </summary>
	[Serializable]
	public class UserWalletList : BaseListCacheData<UserWallet> {
		public UserWalletList() : base() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.user_wallet;
		}

		/// <summary>
		/// indexUpdateに必要なdataKeyの数. The only key is the point type.
		/// </summary>
		public override int needPartialDataKeysNum() {
			return 1;
		}

		/// <summary>
		/// partialUpdateによって取得したデータをIDB内へInjectionする.
		/// A point type not held yet is added under its own key.
		/// </summary>
		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys) {
			if (!UserWallet._partialGroups.ContainsKey(partial_group_name)) {
				Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
				return false;
			}

			string target_key = data_keys[0];
			UserWallet targetEntry = this[target_key];
			bool is_added = false;
			if (targetEntry == null) {
				targetEntry = new UserWallet();
				targetEntry.pointType = target_key;
				is_added = true;
			}

			UserWallet payloadEntry = LitJson.JsonMapper.ToObject<UserWallet>(payload_json);
			foreach (string item_name in UserWallet._partialGroups[partial_group_name]) {
				UserWallet._partialActions[item_name](targetEntry, payloadEntry);
			}
			if (is_added) {
				this[targetEntry.GetUniqueKey()] = targetEntry;
			}
			return true;
		}
	}
}
