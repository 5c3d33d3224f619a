/*
 * Caches the user's part entities, keyed by entity number, with a shortcut for empty full-load
 * input and partial updates that take a single key.
 */
using UnityEngine;
using System;
using LitJson;


namespace GameSys.Data.IDB.Impl
{
	[Serializable]
	public sealed class UserPartsEntities : UserItemEntities<PartsEntity> {
		public UserPartsEntities () : base() { }

		public override eIDBD getADBDataTag() {
			return eIDBD.parts_entity;
		}

		public override BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			if ( string.IsNullOrEmpty( json_text ) ) { // かなり防御的な判定(これが入る意味は無い)
				// 値が送られてくると空文字になる。この場合、空のリスト&&payloadは配列型と成る事が分かった為、ここを実行。
				this.list.InjectionFromDictionary( null, true );
				return this;
			}
			return base.applyFromJSON(json_text, is_patch_data);
		}

		//Partial更新対応
		public override int needPartialDataKeysNum ()
		{
			// The single key is the entity number string that ItemEntityBase.GetUniqueKey
			// produces.
			return 1;
		}

		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys)
		{
			//Key生成
			string keyName = data_keys[0];

			PartsEntity partial = this[keyName];
			bool isNew = false;
			if (partial == null) {
				// A fresh entity has entityNo 0; the "all" group copies the payload's entityNo
				// before registration, so payload 42 is stored under "42".
				partial = new PartsEntity();
				isNew = true;
			}

			//Partialデータの値取得
			PartsEntity payload = JsonMapper.ToObject<PartsEntity>(payload_json);
			// Payload JSON errors are not caught here and reach the caller.
			if (!GameSys.Data.IDB.Impl.PartsEntity._partialGroups.ContainsKey (partial_group_name)) {
				Debug.LogError("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
				return false;
			}

			//Partial項目毎に更新
			foreach (string key_name in GameSys.Data.IDB.Impl.PartsEntity._partialGroups[partial_group_name]) {

				GameSys.Data.IDB.Impl.PartsEntity._partialActions [key_name] (partial, payload);
			}

			//新規の場合、リストへ登録する
			if (isNew) {
				this[partial.GetUniqueKey()] = partial;
			}
			return true;
		}

	}
}
