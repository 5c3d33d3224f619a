/*
 * Caches public user records for friends and helpers, which share one loader and differ only in
 * their data tag. A full load parses a JSON array, expands each record's detail and injects the
 * list. A partial update merges one record by gameuserId through PublicUserData's copy tables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

namespace GameSys.Data.IDB.Impl
{
	[Serializable]
	public abstract class PublicUserDataList : BaseListCacheData<PublicUserData>
	{
		protected PublicUserDataList () : base () { }

		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			List<PublicUserData> deserlize_dat = null;
			try {
				deserlize_dat = JsonMapper.ToObject<List<PublicUserData>>( json_text );
				if( deserlize_dat == null ) {
					return null;
				}
				foreach ( PublicUserData data in deserlize_dat ) {
					data.DeserializePublicUserDataContainer ();
				}
				// Full loads pass true and patches pass false to InjectionFromList.
				this.list.InjectionFromList( deserlize_dat, !is_patch_data );
			} catch( Exception e) {
				Debug.LogException( e );
				Debug.LogError( "Data parse error in " + this.GetType().Name );
				return null;
			}
			return this;
		}

		//Partial更新対応
		public override int needPartialDataKeysNum ()
		{
			// The single key is the gameuserId, the value GetUniqueKey returns.
			return 1;
		}

		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys)
		{
			//Key生成
			string keyName = data_keys[0];

			PublicUserData partial = this[keyName];
			bool isNew = false;
			if (partial == null) {
				partial = new PublicUserData();
				isNew = true;
			}

			//Partialデータの値取得
			PublicUserData payload = JsonMapper.ToObject<PublicUserData>(payload_json);
			// The payload is parsed before the group check, so bad JSON throws even when the group
			// is unknown.
			if (!GameSys.Data.IDB.Impl.PublicUserData._partialGroups.ContainsKey (partial_group_name)) {
				Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
				return false;
			}

			//Partial項目毎に更新
			foreach (string key_name in GameSys.Data.IDB.Impl.PublicUserData._partialGroups[partial_group_name]) {
				GameSys.Data.IDB.Impl.PublicUserData._partialActions [key_name] (partial, payload);
			}

			//新規の場合、リストへ登録する
			if (isNew) {
				this[partial.GetUniqueKey()] = partial;
			}
			return true;
		}

		/// <summary>
		/// Injects the records as given, without DeserializePublicUserDataContainer, so callers
		/// must expand detail first if they need it.
		/// </summary>
		public void applyData(List<PublicUserData> dese_obj, bool is_patch_data)
		{
			this.list.InjectionFromList (dese_obj, !is_patch_data);
		}
		
		/// <summary>
		/// Collects userId in enumeration order, keeping duplicates and nulls; an empty cache gives
		/// an empty array.
		/// </summary>
		public string[] GetUserIds()
		{
			List<string> ids = new List<string>();
			foreach (PublicUserData obj in this) {
				ids.Add (obj.userId);
			}
			return ids.ToArray ();
		}
	}

	public class PublicFriendDataList : PublicUserDataList
	{
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.public_friend_data;
		}
	}

	public class PublicHelperDataList : PublicUserDataList
	{
		public override eIDBD getADBDataTag ()
		{
			return eIDBD.public_helper_data;
		}
	}
}
