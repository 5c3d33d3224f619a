/*
 * Stores the age-doll master table and supports three things. It loads a JSON object of entries
 * and parses each entry's four JSON fields before injecting them into the list. It applies partial
 * updates addressed by id and age. It looks up entries, falling back to age 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl {
	[Serializable]
	public class MstAgeDollList : BaseListCacheData<MstAgeDoll> {
		public MstAgeDollList() {}

		public override eIDBD getADBDataTag() {
			return eIDBD.m_age_doll;
		}

		/// <summary>
		/// Any exception during parsing or injection is logged and gives null. On success the
		/// method returns this.
		/// </summary>
		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			Dictionary<string, MstAgeDoll> dict = null;

			try {
				dict = LitJson.JsonMapper.ToObject<Dictionary<string, MstAgeDoll>>(json_text);
				// A null parse result, such as from the JSON text "null", returns null and leaves
				// the list untouched.
				if (dict == null) { return null; }

				foreach (var it in dict) {
					it.Value.DeserializeGrowcapParamsContainer();
					it.Value.DeserializeGrowcapResistContainer();
					it.Value.DeserializeBiasParamsContainer();
					it.Value.DeserializeBiasResistContainer();
				}
				
				list.InjectionFromDictionary(dict, false);
			
			} catch (Exception ex) {
				Debug.LogException(ex);
				Debug.LogError("Data parse error in " + this.GetType().Name);
				return null;
			}
			
			return this;
		}

		/// <summary>
		/// The two keys that partial updates expect are the doll id and the age.
		/// </summary>
		public override int needPartialDataKeysNum() {
			return 2;
		}

		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys) {
			// Only the first two keys are read, and they must match GetUniqueKey: data_keys
			// ["d01","3"] give "d01.3".
			string key = data_keys[0] + "." + data_keys[1];
			MstAgeDoll gain = this[key];
			bool newflag = false;

			if (gain == null) {
				gain = new MstAgeDoll();
				newflag = true;
			}

			// The payload is parsed before the group is checked. An unknown group returns false,
			// and a newly created entry is then dropped without being stored.
			MstAgeDoll parts = LitJson.JsonMapper.ToObject<MstAgeDoll>(payload_json);
			if (!MstAgeDoll._partialGroups.ContainsKey(partial_group_name)) {
				Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
				return false;
			}

			var targets = MstAgeDoll._partialGroups[partial_group_name];
			foreach (var tag in targets) {
				// Fields missing from the payload keep the parsed object's defaults (null or 0)
				// and overwrite the target. With group "all" a new entry receives its id and age
				// here.
				MstAgeDoll._partialActions[tag](gain, parts);
			}

			if (newflag) {
				// Existing entries are changed in place, so only a new entry has to be stored. It
				// is stored under its own id and age, taken from the payload.
				this[gain.GetUniqueKey()] = gain;
			}

			return true;
		}

		/// <summary>
		/// If no entry matches the requested age, the base row at age 0 is used. For example, (d01,
		/// 5) missing falls back to (d01, 0). The result is null when neither exists.
		/// </summary>
		public MstAgeDoll GetAgeDoll(string doll_id, uint age) {
			MstAgeDoll tmp = FindAgeDoll(doll_id, age);
			if (tmp == null) {
				age = 0;
				tmp = FindAgeDoll(doll_id, age);
			}
			return tmp;
		}

		private MstAgeDoll FindAgeDoll(string doll_id, uint age) {
			return this.Find(x => (x.id == doll_id && x.age == age));
		}

		/// <summary>
		/// Appends matches to the caller's list without clearing it first. Returns true if at least
		/// one entry has the given id.
		/// </summary>
		public bool GetAllAgeDoll(string doll_id, ref List<MstAgeDoll> out_founds) {
			bool ret = false;
			foreach (MstAgeDoll it in this) {
				if (it.id == doll_id) {
					out_founds.Add(it);
					ret = true;
				}
			}
			return ret;
		}
	}
}
