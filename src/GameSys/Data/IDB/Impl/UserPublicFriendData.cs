/*
 * Holds one public user record keyed by gameuserId. Its jsonData string is expanded into a
 * PublicUserDataContainer held in detail and then dropped. Both list loads and the jsonData
 * partial action trigger that expansion, so detail follows the most recent jsonData received.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;


namespace GameSys.Data.IDB.Impl
{
	[Serializable]
	public class PublicUserData : ISKLEntry {
		
		/// <summary>
		/// The jsonData action expands the copied string at once, so a partial update also
		/// refreshes detail.
		/// </summary>
		protected internal static Dictionary<string, Action<PublicUserData, PublicUserData>> _partialActions =
			new Dictionary<string, Action<PublicUserData, PublicUserData>> () {
			{ "gameuserId", (entry, val) => { entry.gameuserId = val.gameuserId; } },
			{ "userId", (entry, val) => { entry.userId = val.userId; } },
			{ "currentDollNo", (entry, val) => { entry.currentDollNo = val.currentDollNo; } },
			{ "jsonData", (entry, val) => { entry.jsonData = val.jsonData; entry.DeserializePublicUserDataContainer(); } },
			{ "updateDate", (entry, val) => { entry.updateDate = val.updateDate; } }
		};
		protected internal static Dictionary<string, List<string>> _partialGroups =
			new Dictionary<string, List<string>> () {
			{ "all", new List<string>(){ "gameuserId", "userId", "currentDollNo", "jsonData", "updateDate" }
			},
		};
		
		//DBからデシリアライズされた値で確定される値
		public string gameuserId;
		public string userId;
		public uint currentDollNo;
		public string jsonData;
		public nLibAccess.DateTime updateDate; //DBテーブル側の最終更新日

		//シリアライズされるデータ
		public PublicUserDataContainer detail;

		public string GetUniqueKey() {
			return this.gameuserId;
		}

		/// <summary>
		/// Null or the literal "null" leaves detail unchanged. Otherwise detail is replaced and
		/// jsonData is cleared, so a second call does nothing. Parse exceptions propagate to the
		/// caller.
		/// </summary>
		public void DeserializePublicUserDataContainer()
		{
			if (jsonData == null) {
				return;
			}
			if (jsonData == "null") {
				return;
			}
			this.detail = JsonMapper.ToObject<PublicUserDataContainer>(jsonData);
			this.jsonData = null; //未使用の為破棄
		}
	}
	
	[Serializable]
	public class PublicUserDataContainer {
		public string userName;
		public string dollId;
		public int rating;
	}
}
