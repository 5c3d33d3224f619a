/*
 * Loads the competition mission master table. It parses a list payload, has each mission build its
 * level-point and condition data, and stores the missions as base MstMission entries. It can also
 * gather the course codes that missions require.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl {
	/// <summary>
	/// master.m_compe_missionデータ保持
	/// </summary>
	[Serializable]
	public class MstCompeMissionList : MstMissionList {
		public MstCompeMissionList() { }
		
		public override eIDBD getADBDataTag() {
			return eIDBD.m_compe_mission;
		}

		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data) {
			DecodeResultPayloadList<MstCompeMission> data = null;
			try {
				data = LitJson.JsonMapper.ToObject<DecodeResultPayloadList<MstCompeMission>>(json_text);
				if (data == null) { return null; }
				// A payload without res_list is rejected as a failed load instead of producing an
				// empty table.
				if (data.res_list == null) { return null; }
				foreach (var it in data.res_list) {
					it.DeserializeAcquireLevelPointContainer();
					it.DeserializeDropLevelPointContainer();
					it.DeserializeConditionContainer();
				}
				// Rows are upcast because the inherited list stores MstMission. Exceptions are
				// logged and give null.
				list.InjectionFromList(data.res_list.ConvertAll(x => x as MstMission), true);
			} catch (Exception ex) {
				Debug.LogException(ex);
				Debug.LogError("Data parse error in " + this.GetType().Name);
				return null;
			}
			return this;
		}

		/// <summary>
		/// Codes are returned in list order, and duplicates across missions are kept.
		/// </summary>
		public List<string> GetCourceConditionList() {
			List<MstMission> founds = list.FindAll(x => (x as MstCompeMission).conditionList.Count > 0);
			List<string> ret = new List<string>();
			MstCompeMission tmp = null;
			for(int i=0; i<founds.Count; i++) {
				tmp = founds[i] as MstCompeMission;
				ret.AddRange(tmp.conditionList.Keys);
			}
			return ret;
		}
	}
}
