/*
 * Shared base for snapshot lists. A full load parses a JSON array of snapshots, parses each one's
 * inner containers and injects them into the cached list. A partial update merges one payload
 * snapshot into the entry found under a single data key. The shown subclasses add only their data
 * tag.
 */
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// プレイヤー人形スナップショットリストのベースクラスです。<br />
	/// GameSys.Data.IDB.Impl.IDBDictionaryData&lt;SKLGameSys.SKLClientServer.SKL.Data.IDB.Impl.UserDollSnapshot&gt; の実装です。
	/// </summary>
	[Serializable]
	public abstract class UserDollSnapshotList : BaseListCacheData<UserDollSnapshot> {
		protected UserDollSnapshotList() {
		}

        public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data)
        {
			List<UserDollSnapshot> snapshots = null;
            try
            {
                // 必要なデータをDeserialize
				snapshots = LitJson.JsonMapper.ToObject<List<UserDollSnapshot>>(json_text);
				// A JSON null array gives null, the same result as a parse error.
				if (snapshots == null) return null;
				// 各プレイヤー人形スナップショットのDeserialize
				foreach(UserDollSnapshot entry in snapshots) {
					// Containers are parsed before injection, so stored entries already hold typed
					// data.
					entry.DeserializeAllContainer();
				}
				// 得られたインデックス情報を実際のデータへ挿入。
				list.InjectionFromList(snapshots, !is_patch_data);
            }
			catch (Exception e) {
				// Any exception while parsing or injecting is logged and reported as null instead
				// of being thrown.
				Debug.LogException(e);
                Debug.LogError("Data parse error in " + this.GetType().Name );
				return null;
			}
            
            return this;
        }

        /// <summary>
        /// indexUpdateに必要なdataKeyの数.
        /// </summary>
        /// <returns></returns>
        public override int needPartialDataKeysNum() {
            // Matches applyPartialUpdate, which reads only data_keys[0].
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
            // The key is looked up among entries stored by GetUniqueKey, that is gameuserId; a new
            // entry is stored under the gameuserId the payload supplies.
            string targrt_key = data_keys[0];

            // とってくるトコ的に初期化は不要.
            UserDollSnapshot targetEntry = this[targrt_key];
            bool is_added = false;
            if (targetEntry == null)
            {
                // 初期化
                targetEntry = new UserDollSnapshot();
                is_added = true;
            }

            // Parse errors here are not caught and reach the caller.
            UserDollSnapshot payloadEntry = LitJson.JsonMapper.ToObject<UserDollSnapshot>(payload_json);

            // An unknown group fails before any field is copied, and a new entry is then not
            // added.
            if (!UserDollSnapshot._partialGroups.ContainsKey(partial_group_name)) {
                Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
                return false;
            }
            foreach (string item_name in UserDollSnapshot._partialGroups[partial_group_name])
            {
                UserDollSnapshot._partialActions[item_name](targetEntry, payloadEntry);
            }
            if (is_added)
            {
                this[targetEntry.GetUniqueKey()] = targetEntry;
            }

            return true;
        }

        /// <summary>
        /// Injects already-built entries without running DeserializeAllContainer, passing
        /// !is_patch_data just as applyFromJSON does.
        /// </summary>
        public void applyData(List<UserDollSnapshot> dese_obj, bool is_patch_data)
        {
            // 得られたインデックス情報を実際のデータへ挿入。
			list.InjectionFromList(dese_obj, !is_patch_data);
        }
	}
}
