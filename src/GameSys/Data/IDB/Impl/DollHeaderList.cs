/*
 * Caches doll header records, each keyed by its doll number as a decimal string. Loading, lookup
 * and per-entry updates are inherited unchanged from BaseListCacheData.
 */
using UnityEngine;

namespace GameSys.Data.IDB.Impl {
	[System.Serializable]
	public class DollHeaderList : BaseListCacheData<DollHeader> {
		public DollHeaderList() : base() {}

		public override eIDBD getADBDataTag() {
			return eIDBD.doll_headers;
		}
	}
	[System.Serializable]
	public class DollHeader : ISKLEntry {
		public uint dollNo; 					/// ドール番号.
		public uint dollPid; 					/// 図鑑識別PID.
		public uint age; 						/// ドール統計年齢.
		public string dollId; 					/// ドールID.
		
		//コレクションで使用.
		public DollHeader() : base() {}
		public string GetUniqueKey() {
			return this.dollNo.ToString();
		}
	}
}
