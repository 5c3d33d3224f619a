/*
 * Loads the competition mission category master table. It parses a list payload and runs each
 * row's schedule, attribute and condition deserialization. It then stores the rows as base
 * MstMissionCategory entries, and it can collect every course code that the categories require.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl {
	/// <summary>
	/// master.m_compe_mission_categoryデータ保持
	/// </summary>
	[Serializable]
	public class MstCompeMissionCategoryList : MstMissionCategoryList {
		public MstCompeMissionCategoryList() { }
		
		public override eIDBD getADBDataTag() {
			return eIDBD.m_compe_mission_category;
		}

		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data) {
			DecodeResultPayloadList<MstCompeMissionCategory> data = null;
			try {
				data = LitJson.JsonMapper.ToObject<DecodeResultPayloadList<MstCompeMissionCategory>>(json_text);
				if (data == null) { return null; }
				// The three derived structures are built before injection, so stored rows are
				// ready for IsOpen.
				foreach (var it in data.res_list) {
					it.DeserializeScheduleData();
					it.DeserializeAtrributeData();
					it.DeserializeConditionContainer();
				}
				// Rows are upcast to the base type because the inherited list holds
				// MstMissionCategory. Any exception in this block is logged and returns null.
				list.InjectionFromList(data.res_list.ConvertAll(x => x as MstMissionCategory), true);
			} catch (Exception ex) {
				Debug.LogException(ex);
				Debug.LogError("Data parse error in " + this.GetType().Name);
				return null;
			}
			return this;
		}

		/// <summary>
		/// Codes are collected in list order, and a code used by several categories appears once
		/// per category. Every stored row is cast to MstCompeMissionCategory.
		/// </summary>
		public List<string> GetCourceConditionList() {
			List<MstMissionCategory> founds = list.FindAll(x => (x as MstCompeMissionCategory).conditionList.Count > 0);
			List<string> ret = new List<string>();
			MstCompeMissionCategory tmp = null;
			for(int i=0; i<founds.Count; i++) {
				tmp = founds[i] as MstCompeMissionCategory;
				ret.AddRange(tmp.conditionList.Keys);
			}
			return ret;
		}
	}
}
