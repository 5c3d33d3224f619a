/*
 * Caches achievement flag words and answers whether a numbered flag is set. Each entry is keyed
 * "cluster.index", and its count is tested against a 64-bit mask, so flag no sits in word no/64 at
 * bit no%64. Full loads, single-entry updates and partial updates all write into the shared list,
 * and the CheckFlag helpers read it. The subclasses differ only in their data tag and in how they
 * build the cluster id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace GameSys.Data.IDB.Impl {
	[Serializable]
	public abstract class UserAchievementDataList : BaseListCacheData<UserAchievementData> {
		/// <summary>
		/// Cluster for flags that are not tied to a doll; the mission lists parse it to 0 before
		/// they add their clear or unlock digit.
		/// </summary>
		public const string NAMELESS_FLAG_CLUSTER_ID = "0";//DBの共通カラム
		
		protected UserAchievementDataList() : base() { }

		/// <summary>
		/// Parses a JSON object of entries keyed by string and injects them with the update flag
		/// forced on. A null result returns null, and so does a parse failure after it is logged.
		/// </summary>
		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			Dictionary<string, UserAchievementData> dese_obj = null;
			try {
				dese_obj = JsonMapper.ToObject<Dictionary<string, UserAchievementData>>( json_text );
				if ( dese_obj == null ) {
					return null;
				}
				this.list.InjectionFromDictionary( dese_obj, true ); // 更新Flagが無くても 更新する
			} catch( Exception e) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + this.GetType().Name );
				return null;
			}
			return this;
		}

		/// <summary>
		/// Null JSON removes every entry whose id equals key and reports success; otherwise the
		/// parsed entry is stored under key, and a null parse or an exception returns false.
		/// </summary>
		public override bool applyForInnerEntryFromJSON(string json_text, string key) {
			if ( json_text == null ) { // 空Json文字列は処理しない
				string del_id = key;
				this.list.RemoveMatches( ( x ) => x.id == del_id );
				return true;
			}
			UserAchievementData dese_obj = null;
			try {
				dese_obj = JsonMapper.ToObject<UserAchievementData>( json_text );
				if ( dese_obj == null ) {
					return false;
				}
				this.list[key] = dese_obj;
			} catch( Exception e) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + this.GetType().Name );
				return false;
			}
			return true;
		}

		/// <summary>
		/// The two keys are the cluster id and the word index, joined as CheckFlag joins them.
		/// </summary>
		public override int needPartialDataKeysNum ()
		{
			return 2;
		}
		
		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys)
		{
			//Key生成
			string keyName = data_keys[0] + "." + data_keys[1];

			// Example: keys "0" and "2" look up "0.2"; on a miss a fresh entry is built and is
			// added only after the payload has been copied in.
			UserAchievementData partial = this[keyName];
			bool isNew = false;
			if (partial == null) {
				partial = new UserAchievementData();
				isNew = true;
			}

			//Partialデータの値取得
			UserAchievementData payload = JsonMapper.ToObject<UserAchievementData>(payload_json);
			// The payload is parsed before this check, so malformed JSON throws out of the method;
			// an unknown group returns false and leaves the list unchanged.
			if (!GameSys.Data.IDB.Impl.UserAchievementData._partialGroups.ContainsKey (partial_group_name)) {
				Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
				return false;
			}

			//Partial項目毎に更新
			foreach (string key_name in GameSys.Data.IDB.Impl.UserAchievementData._partialGroups[partial_group_name]) {

				GameSys.Data.IDB.Impl.UserAchievementData._partialActions [key_name] (partial, payload);
			}

			//新規の場合、リストへ登録する
			if (isNew) {
				// A new entry is stored under its own GetUniqueKey(), which is computed after the
				// copy and not taken from keyName.
				this[partial.GetUniqueKey()] = partial;
			}
			return true;
		}
		
		/// <summary>
		/// Example: no 130 gives index 2, offset 2 and mask 4, so it reads bit 2 of entry id+".2".
		/// A missing entry counts as unset.
		/// </summary>
		protected bool CheckFlag(string id, int no) {
			int index = no / 64;
			int offset = no % 64;
			long bitPattern = (1L << offset);
			string key =  id+ "." +index;
			UserAchievementData data = this.list.Find( ( x ) => x.GetUniqueKey() == key );
			if( data == null ) {
				return false;
			}
			return cUtl.isFlag(data.count, (long)bitPattern);
		}
	}


	public class UserAchievementTrainingDataList : UserAchievementDataList {
		public UserAchievementTrainingDataList () : base () { }
		
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.flags_training;
		}
		public bool CheckFlag(int no) {
			return this.CheckFlag(NAMELESS_FLAG_CLUSTER_ID,no);
		}
	}


	public class UserAchievementTrainingUnlockDataList : UserAchievementDataList {
		public UserAchievementTrainingUnlockDataList () : base () { }
		
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.flags_training_unlock;
		}
		public bool CheckFlag(int no) {
			return this.CheckFlag(NAMELESS_FLAG_CLUSTER_ID,no);
		}
	}


	public class UserAchievementUserCommonDataList : UserAchievementDataList {
		public UserAchievementUserCommonDataList () : base () { }
		
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.flags_user_common;
		}
		public bool CheckFlag(int no) {
			return this.CheckFlag(NAMELESS_FLAG_CLUSTER_ID,no);
		}
	}


	public class UserAchievementDollCommonDataList : UserAchievementDataList {
		public UserAchievementDollCommonDataList () : base () { }
		
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.flags_doll_common;
		}

		/// <summary>
		/// The doll id itself is the cluster; for example pid 12 reads keys "12.n".
		/// </summary>
		public bool CheckFlag(int no, int doll_pid) {
			return this.CheckFlag(doll_pid.ToString(),no);
		}

		/// <summary>
		/// Scans FLAG from the end and returns the index of the highest set flag, or -1 if none is
		/// set; flags 97 and 99 set give 3. All nine flags fall in word 1, so only entry pid+".1"
		/// is read.
		/// </summary>
		public int GetRank(int doll_pid) {
			int[] FLAG = new int[] {
				0096,	// Rank[-]班員
				0097,	// Rank[0]伍長
				0098,	// Rank[1]軍曹
				0099,	// Rank[2]曹長
				0100,	// Rank[3]准尉
				0101,	// Rank[4]少尉
				0102,	// Rank[5]中尉
				0103,	// Rank[6]大尉
				0104,	// Rank[7]少佐
			};
			
			int rank = -1;
			for (int i = FLAG.Length-1 ; i >= 0; --i) {
				if( !this.CheckFlag(doll_pid.ToString(), FLAG[i]) ) { continue; }
				rank = i;
				break;
			}
			return rank;
		}
	}
	
	public class UserAchievementMissionCategoryUnlockDataList : UserAchievementDataList {
		public UserAchievementMissionCategoryUnlockDataList () : base () { }
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.flags_mission_ctg_unlock;
		}
		
		/// <summary>
		/// The cluster is baseId*10 plus 0 for clear or 1 for unlock: the user reads "0" and "1",
		/// and doll 12 reads "120" and "121". A doll id of 0 would share the user clusters.
		/// </summary>
		private int GetId(int baseId, int index)
		{
			return (baseId*10)+index;
		}
		public bool CheckFlag_UserClear(int no)
		{
			int id = this.GetId(int.Parse(NAMELESS_FLAG_CLUSTER_ID), 0);
			return this.CheckFlag(id.ToString(),no);
		}
		public bool CheckFlag_DollClear(int no, int doll_pid)
		{
			int id = this.GetId(doll_pid, 0);
			return this.CheckFlag(id.ToString(),no);
		}
		public bool CheckFlag_UserUnlock(int no)
		{
			int id = this.GetId(int.Parse(NAMELESS_FLAG_CLUSTER_ID), 1);
			return this.CheckFlag(id.ToString(),no);
		}
		public bool CheckFlag_DollUnlock(int no, int doll_pid)
		{
			int id = this.GetId(doll_pid, 1);
			return this.CheckFlag(id.ToString(),no);
		}
	}

	public class UserAchievementMissionDataList : UserAchievementDataList {
		public UserAchievementMissionDataList () : base () { }
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.flags_mission;
		}
		
		/// <summary>
		/// Same cluster scheme as in the category list above.
		/// </summary>
		private int GetId(int baseId, int index)
		{
			return (baseId*10)+index;
		}
		public bool CheckFlag_UserClear(int no)
		{
			int id = this.GetId(int.Parse(NAMELESS_FLAG_CLUSTER_ID), 0);
			return this.CheckFlag(id.ToString(),no);
		}
		public bool CheckFlag_DollClear(int no, int doll_pid)
		{
			int id = this.GetId(doll_pid, 0);
			return this.CheckFlag(id.ToString(),no);
		}
		public bool CheckFlag_UserUnlock(int no)
		{
			int id = this.GetId(int.Parse(NAMELESS_FLAG_CLUSTER_ID), 1);
			return this.CheckFlag(id.ToString(),no);
		}
		public bool CheckFlag_DollUnlock(int no, int doll_pid)
		{
			int id = this.GetId(doll_pid, 1);
			return this.CheckFlag(id.ToString(),no);
		}
	}
}
