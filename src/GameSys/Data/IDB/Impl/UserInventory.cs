/*
 * Caches the player's inventory slots, keyed by slot number text. A null JSON update empties a
 * slot in place instead of removing it. A partial update first empties an existing slot and then
 * copies the payload fields onto it, so slot keys stay present and the cached item type is parsed
 * again.
 */
using System;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// プレイヤー未配置アイテムリストです。<br />
	/// GameSys.Data.IDB.Impl.IDBDictionaryData&lt;SKLGameSys.SKLClientServer.SKL.Data.IDB.Impl.UserInventory&gt; の実装です。
	/// </summary>
	[Serializable]
	public class UserInventory : BaseListCacheData<InventorySlot> {
		public UserInventory() {
		}
		public override eIDBD getADBDataTag() {
			return eIDBD.user_inventory;
		}

		/// <summary>
		/// 単体データ更新の, ペイロードjsonからApplyするコア処理.
		/// マップ形式のデータの場合, 単独更新以外では本メソッドを使用しない.
		/// </summary>
		/// <param name="json_text">更新データのJson</param>
		/// <param name="key">更新対象データのKey</param>
		/// <returns>成功か否か</returns>
		public override bool applyForInnerEntryFromJSON(string json_text, string key)
		{
			if (json_text == null)
			{
				// A missing key is ignored and still reported as success.
				InventorySlot _dip = list[key];
				if (_dip != null)
				{
					// The slot keeps its slotNo and stays in the list; only its contents are
					// cleared.
					_dip.resetToEmpty();
				}
				return true;
			}
			// Non-null JSON goes through the base class handling.
			return base.applyForInnerEntryFromJSON(json_text, key);
		}

        /// <summary>
        /// indexUpdateに必要なdataKeyの数.
        /// </summary>
        /// <returns></returns>
        public override int needPartialDataKeysNum() {
            return 1;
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
            // One key, matching needPartialDataKeysNum.
            string targrt_key = data_keys[0];

			InventorySlot targetEntry = this[targrt_key];
            bool is_added = false;
            // Resetting an existing slot also clears the cached eItemType; the field actions set
            // only the itemType string, so without the reset ItemType would keep the old type.
            if (targetEntry == null)
            {
                // 初期化
			    targetEntry = new InventorySlot();
                is_added = true;
            }
            else
            {
                // 既存スロットは空にしてから反映する
                targetEntry.resetToEmpty();
            }

			InventorySlot payloadEntry = LitJson.JsonMapper.ToObject<InventorySlot>(payload_json);

            // An unknown group returns false after an existing slot has already been emptied.
            if (!InventorySlot._partialGroups.ContainsKey(partial_group_name)) {
                Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
                return false;
            }
            foreach (string item_name in InventorySlot._partialGroups[partial_group_name])
            {
                InventorySlot._partialActions[item_name](targetEntry, payloadEntry);
            }
            if (is_added)
            {
                // New slots are stored under the slotNo from the payload.
                this[targetEntry.GetUniqueKey()] = targetEntry;
            }

            return true;
        }
	}
}
