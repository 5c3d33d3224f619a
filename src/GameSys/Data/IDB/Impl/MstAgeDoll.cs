/*
 * Holds one master row of per-age doll data, keyed by doll id plus age. The four JSON string
 * fields are parsed into status and resistance objects, and each string is then set to null so
 * only the parsed form stays in memory. Two static tables drive partial updates from
 * MstAgeDollList: one maps a field name to an action that copies that field from a parsed payload,
 * and the other maps a group name to the field names to copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl {
	[Serializable]
	public class MstAgeDoll : ISKLEntry {
		public string id;
		public uint age;
		public uint levelCap;
		public uint lifetime;
		public int skillInheritNum;
		public string growcapParamsJson;
		public string growcapResistJson;
		public cStatusInfo growStatus;
		public cResistInfo growResist;

		public string biasParamsJson;
		public string biasResistJson;
		public cStatusInfo biasStatus;
		public cResistInfo biasResist;

		/// <summary>
		/// Each action copies one field from the payload (val) into the target (entry). The four
		/// JSON actions also deserialize right away, so the target ends with its parsed object set
		/// and its JSON string null.
		/// </summary>
		protected internal static Dictionary<string, Action<MstAgeDoll, MstAgeDoll>> _partialActions;
		/// <summary>
		/// Maps a group name to field keys, which are applied in list order. The only group, "all",
		/// covers all nine copyable fields.
		/// </summary>
		protected internal static Dictionary<string, List<string>> _partialGroups;

		static MstAgeDoll() {
			_partialActions = new Dictionary<string, Action<MstAgeDoll, MstAgeDoll>>() {
				{ "id",					(entry, val) => entry.id = val.id },
				{ "age",				(entry, val) => entry.age = val.age },
				{ "levelCap",			(entry, val) => entry.levelCap = val.levelCap },
				{ "lifetime",			(entry, val) => entry.lifetime = val.lifetime },
				{ "skillInheritNum",	(entry, val) => entry.skillInheritNum = val.skillInheritNum },
				
				{ "growcapParamsJson",	(entry, val) => { entry.growcapParamsJson = val.growcapParamsJson; entry.DeserializeGrowcapParamsContainer(); } },
				{ "growcapResistJson",	(entry, val) => { entry.growcapResistJson = val.growcapResistJson; entry.DeserializeGrowcapResistContainer(); } },

				{ "biasParamsJson",		(entry, val) => { entry.biasParamsJson = val.biasParamsJson; entry.DeserializeBiasParamsContainer(); } },
				{ "biasResistJson",		(entry, val) => { entry.biasResistJson = val.biasResistJson; entry.DeserializeBiasResistContainer(); } },
			};

			_partialGroups = new Dictionary<string, List<string>>() {
				{ "all", new List<string>() { "id", "age", "levelCap", "lifetime", "skillInheritNum", "growcapParamsJson", "growcapResistJson", "biasParamsJson", "biasResistJson" } },
			};
		}

		/// <summary>
		/// The unique key has the form id + "." + age, for example id "d01" and age 3 give "d01.3".
		/// MstAgeDollList.applyPartialUpdate builds the same form from its two data keys.
		/// </summary>
		public string GetUniqueKey() {
			return id + "." + age;
		}

		public void DeserializeGrowcapParamsContainer() {
			// The JSON is nulled after parsing, so a second call without reassigning the string
			// passes null to the parser. The other three Deserialize methods follow the same
			// pattern.
			this.growStatus = ParamsContainer.DeserializeParamsContainer(this.growcapParamsJson).GetStatusInfo();
			this.growcapParamsJson = null;
		}

		public void DeserializeGrowcapResistContainer() {
			this.growResist = ResistContainer.DeserializeResistContainer(this.growcapResistJson).GetResistInfo();
			this.growcapResistJson = null;
		}

		public void DeserializeBiasParamsContainer() {
			this.biasStatus = ParamsContainer.DeserializeParamsContainer(this.biasParamsJson).GetStatusInfo();
			this.biasParamsJson = null;
		}

		public void DeserializeBiasResistContainer() {
			this.biasResist = ResistContainer.DeserializeResistContainer(this.biasResistJson).GetResistInfo();
			this.biasResistJson = null;
		}
	}
}
