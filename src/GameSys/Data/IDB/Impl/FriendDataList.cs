/*
 * Caches friend records keyed by game-user id. Full loads take a JSON array. Per-entry and partial
 * updates add or overwrite one friend, and a null payload on either path removes the friend whose
 * gameuserId equals the key. Partial updates copy only the fields named by the received group,
 * from a parsed payload onto the existing record or a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

using nsADBDT = GameSys.Data.IDB.eIDBD;


namespace GameSys.Data.IDB.Impl {
	
	[System.Serializable]
	public class FriendDataList : BaseListCacheData<FriendData> {
		public FriendDataList() : base() {}

		public override eIDBD getADBDataTag() {
			return eIDBD.friend_data;
		}

		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			List<FriendData> readData = null;
			try {
				readData = JsonMapper.ToObject<List<FriendData>>(json_text);
				if(readData == null) {
					return null;
				}
				this.list.InjectionFromList(readData, true);
			} catch( Exception e ) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + GetType().Name );
				return null;
			}
			return this;
		}

		public override bool applyForInnerEntryFromJSON(string json_text, string key) {
			if(json_text == null) {
				string del_friend_id = key;
				// Deletion matches on gameuserId rather than on the unique key, so the key must be
				// the friend's game-user id.
				this.list.RemoveMatches((FriendData x) => { return x.gameuserId == del_friend_id; });
				return true;
			}
			try {
				var readData = JsonMapper.ToObject<FriendData>(json_text);
				if(readData == null) {
					return false;
				}
				// Stored under the given key, not under the parsed record's own key.
				this.list[key] = readData;
			} catch( Exception e ) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + GetType().Name );
				return false;
			}
			return true;
		}

		public override int needPartialDataKeysNum() {
			return 1;
		}
		
		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys) {
			string pkey = data_keys[0];
			bool is_new = false;
			var ent = this[pkey];
			// A null payload removes the friend whatever the group name, before any group check.
			if(payload_json == null) {
				this.list.RemoveMatches((x) => { return x.gameuserId == pkey; });
				return true;
			}
			if(ent == null) {
				ent = new FriendData();
				is_new = true;
			}

			var payClass = JsonMapper.ToObject<FriendData>(payload_json);
			if(!FriendData._partialGroups.ContainsKey(partial_group_name)) {
				Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
				return false;
			}
			foreach(var subkey in FriendData._partialGroups[partial_group_name]) {
				FriendData._partialActions[subkey](ent, payClass);
			}

			if(is_new) {
				// A new record is filed under its computed unique key after its fields are set,
				// not under pkey.
				this[ent.GetUniqueKey()] = ent;
			}
			return true;
		}
	}
}
