/*
 * Caches album snapshots of dolls, each keyed as "<dollPid>.<slot>". Full loads take a JSON array,
 * call DeserializeAllContainer on each entry, and inject the list with the negated patch flag.
 * Partial updates look up an entry by the first data key. They then copy the field groups named by
 * the group name from a parsed payload onto that entry, or onto a new one, using the group tables
 * of both this type and its parent UserDollSnapshot. A newly created entry is added under the key
 * it computes afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

using nsADBDT = GameSys.Data.IDB.eIDBD;

namespace GameSys.Data.IDB.Impl {

	public class AlbumDollSnapshotList : BaseListCacheData<AlbumDollSnapshot> {

		public AlbumDollSnapshotList() {
		}

		public override nsADBDT getADBDataTag() {
			return nsADBDT.album_doll_snapshot;
		}

		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			List<AlbumDollSnapshot> readData = null;
			try {
				readData = JsonMapper.ToObject<List<AlbumDollSnapshot>>(json_text);
				if(readData == null) {
					return null;
				}

				foreach(var ent in readData) {
					ent.DeserializeAllContainer();
				}

				this.list.InjectionFromList(readData, !is_patch_data);
			} catch( Exception e ) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + GetType().Name );
				return null;
			}
			return this;
		}

		public override int needPartialDataKeysNum() {
			// applyPartialUpdate reads only data_keys[0], as the lookup key for the entry.
			return 2;
		}
		
		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys) {
			string pkey = data_keys[0];
			var ent = this[pkey];

			bool is_new = false;
			// A miss creates a blank entry that is added only after the field actions run, so it
			// is filed under its computed key rather than pkey.
			if(ent == null) {
				ent = new AlbumDollSnapshot();
				is_new = true;
			}

			// This parse is outside any try block, so its exceptions reach the caller.
			var payClass = JsonMapper.ToObject<AlbumDollSnapshot>(payload_json);
			// A group name must exist in the parent or child table; each loop below runs only
			// for a table that defines it.
			if(!AlbumDollSnapshot._partialGroups.ContainsKey(partial_group_name) && !UserDollSnapshot._partialGroups.ContainsKey(partial_group_name)) {
				Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
				return false;
			}
			// Parent-type fields are applied before the album-specific ones. The casts are
			// upcasts, so they always succeed.
			if(UserDollSnapshot._partialGroups.ContainsKey(partial_group_name)) {
				foreach(var subkey in UserDollSnapshot._partialGroups[partial_group_name]) {
					UserDollSnapshot._partialActions[subkey]((UserDollSnapshot)ent, (UserDollSnapshot)payClass);
				}
			}
			if(AlbumDollSnapshot._partialGroups.ContainsKey(partial_group_name)) {
				foreach(var subkey in AlbumDollSnapshot._partialGroups[partial_group_name]) {
					AlbumDollSnapshot._partialActions[subkey](ent, payClass);
				}
			}

			if(is_new) {
				// Example: a new entry receiving dollPid 12 and slot 3 through group "all" is
				// stored under "12.3".
				this[ent.GetUniqueKey()] = ent;
			}
			return true;
		}

		/// <summary>
		/// ドールのパラメーターを取得.
		/// </summary>
		public AlbumDollSnapshot GetSnapshot( uint dollPid, uint slot ) {
			// Builds the same "pid.slot" form as GetUniqueKey, so 7 and 2 give "7.2". It then
			// scans the list with Find instead of using the keyed indexer.
			string key = dollPid + "." + slot;
			return this.list.Find( ( AlbumDollSnapshot x ) => { return x.GetUniqueKey() == key; } );
		}
	}

	[Serializable]
	public class AlbumDollSnapshot : UserDollSnapshot {

		//============================================================
		//  節別の実装
		//============================================================
		public uint dollPid; // 図鑑識別PID
		public uint slot; // 図鑑枠NO

		// 部分更新操作
		new protected internal static Dictionary<string, System.Action<AlbumDollSnapshot, AlbumDollSnapshot>> _partialActions = new Dictionary<string, System.Action<AlbumDollSnapshot, AlbumDollSnapshot>> () {
			{ "dollPid", (entry, val) => { entry.dollPid = val.dollPid; } },
			{ "slot", (entry, val) => { entry.slot = val.slot; } },
		};

		/// <summary>
		/// Group "all" applies both album fields. UserDollSnapshot's own table is consulted
		/// separately for its fields.
		/// </summary>
		protected internal static Dictionary<string, List<string>> _partialGroups = new Dictionary<string, List<string>>() {
			{ "all", new List<string>(){ "dollPid", "slot" } },
		};
		//----------------------------

		public override string GetUniqueKey() {
			return dollPid + "." + slot;
		}
	}
}
