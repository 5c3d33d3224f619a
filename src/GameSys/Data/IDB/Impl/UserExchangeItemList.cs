/*
 * Caches the player's exchange items, keyed by item id text. A full load always passes true to
 * InjectionFromList, whatever is_patch_data says, and empty input is handed on as a null
 * dictionary. A single-entry update cuts an "@"-separated key down to its second part, then either
 * removes items by numeric id when the JSON is null or stores the parsed item under the key. A
 * partial update takes its key from data_keys[1] and merges a payload through UserExchangeItem's
 * field actions.
 */
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// プレイヤー換金アイテムリストです。<br />
	/// GameSys.Data.IDB.Impl.IDBDictionaryData&lt;SKLGameSys.SKLClientServer.SKL.Data.IDB.Impl.UserExchangeItem&gt; の実装です。
	/// </summary>
	[Serializable]
	public class UserExchangeItemList : BaseListCacheData<UserExchangeItem> {
		public UserExchangeItemList() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.user_exchange_item;
		}
        /// <summary>
        /// 引渡しにより渡されたjsonのデータを実データにマップしてDictionaryにいれこむ.
        /// 引継ぎしたデータはDictionaryにいれる.
        /// </summary>
		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data)
		{
			// Empty or null text counts as success and is not parsed.
			if (string.IsNullOrEmpty(json_text)) {
				this.list.InjectionFromDictionary(null, true);
				return this;
			}
			// Logs the full incoming JSON text on every non-empty load.
			Debug.Log("UserExchangeItemList.applyFromJSON_Impl() " + json_text);
			List<UserExchangeItem> items = null;
            try
            {
                // 必要なデータをDeserialize
				items = LitJson.JsonMapper.ToObject<List<UserExchangeItem>>(json_text);
				// A JSON null array gives null, as a parse error does.
				if (items == null) return null;
				// 得られたインデックス情報を実際のデータへ挿入。
				this.list.InjectionFromList(items, true);
            }
			catch (Exception e) {
				Debug.LogException(e);
                Debug.LogError("Data parse error in " + this.GetType().Name );
				return null;
			}
            
			return this;
		}

		/// <summary>
		/// 単体データ更新の, ペイロードjsonからApplyするコア処理.
		/// マップ形式のデータの場合, 単独更新以外では本メソッドを使用しない.
		/// </summary>
		/// <param name="json_text">更新データのJson</param>
		/// <param name="key">更新対象データのKey</param>
		/// <returns>成功か否か</returns>
		public override bool applyForInnerEntryFromJSON(string json_text, string key) {
            // Only the part after the first "@" and before any second one is kept: "m@42" becomes
            // "42", and "a@b@c" becomes "b".
            if (key.IndexOf('@') != -1) {
				key = key.Split(new char[] {'@'})[1];
			}
			if (json_text == null) {
				// Null JSON removes every item whose itemId equals the key; a non-numeric key
				// makes uint.Parse throw outside the try.
				uint _uintKey = uint.Parse(key);
				list.RemoveMatches((x)=>{
					return x.itemId == _uintKey;
				});
				return true;
			}
			UserExchangeItem items;
 			try {
				// 必要なデータをDeserialize
				items = LitJson.JsonMapper.ToObject<UserExchangeItem>(json_text);
				// On success the parsed item is stored under the key as given, not under its own
				// GetUniqueKey.
				if (items == null) return false;
				// 得られたインデックス情報を実際のデータへ挿入。
				list[key] = items;
			}
			catch (Exception e) {
				
                Debug.LogException(e);
                Debug.LogError("Data parse error in " + this.GetType().Name );
				return false;
			}
			
			return true;
		}

        /// <summary>
        /// indexUpdateに必要なdataKeyの数.
        /// </summary>
        /// <returns></returns>
        public override int needPartialDataKeysNum() {
            // Two keys are required because applyPartialUpdate reads the entry key from
            // data_keys[1].
            return 2;
        }

        /// <summary>
        /// partialUpdateによって取得したデータをIDB内へInjectionする.
        /// </summary>
        /// <param name="partial_group_name">指定されたPartialGroup</param>
        /// <param name="payload_json">partial Update によって取得されたJson.
        ///                           初回取得時と同じパスで取得できることを想定</param>
        /// <param name="data_keys">下記のIndexUpdateで指定したData Key.</param>
        /// <returns>成否</returns>
        public override bool applyPartialUpdate(
            string partial_group_name, string payload_json, params string[] data_keys)
        {
            string target_key = data_keys[1];
            // mapモード追加で非常に変なことを検索している感じがする。
            if (target_key.IndexOf('@') != -1) {
                // Same "@" cutting as applyForInnerEntryFromJSON.
                target_key = target_key.Split(new char[] {'@'})[1];
            }
            // とってくるトコ的に初期化は不要.
            UserExchangeItem targetEntry = this[target_key];
            bool is_added = false;
            if (targetEntry == null)
            {
                // 初期化
                targetEntry = new UserExchangeItem();
                is_added = true;
            }

            // Parse errors are not caught here.
            UserExchangeItem payloadEntry = LitJson.JsonMapper.ToObject<UserExchangeItem>(payload_json);

            if (!UserExchangeItem._partialGroups.ContainsKey(partial_group_name)) {
                Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
                return false;
            }
            foreach (string item_name in UserExchangeItem._partialGroups[partial_group_name])
            {
                UserExchangeItem._partialActions[item_name](targetEntry, payloadEntry);
            }
            if (is_added)
            {
                // A new entry is stored under the itemId from the payload, not under target_key.
                this[targetEntry.GetUniqueKey()] = targetEntry;
            }

            return true;
        }
	}
}
