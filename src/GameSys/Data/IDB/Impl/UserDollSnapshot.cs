/*
 * Holds one player-doll snapshot as received: doll, parts and bond data arrive as JSON strings,
 * are parsed with LitJson into typed containers, and each raw string is then set to null.
 * DeserializeAllContainer runs the three parsers, and the partial-update actions run the matching
 * parser as soon as a JSON field is copied. Parts keys with a leading "e" mark parameter parts and
 * all others visual parts; the query methods filter on that before building cPartsInfo objects.
 * The bond dictionary feeds the summed user rank.
 */
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// スナップショット人形データです。
	/// </summary>
	[Serializable]
	public class UserDollSnapshot : ISKLEntry {
		public uint									no;													// DB上の固有キー
		public string								gameuserId;											// プレイヤー人形ID
		public string								missionId;											// 使用したミッションID
		public uint									dollNo;												// 人形NO
		public string								jsonDoll;											// 人形情報
		public string								jsonParts;											// パーツ情報（装備パーツ・着せ替えパーツ含む）
		public string								jsonBeloved;										// 絆情報
		public nLibAccess.DateTime					updateDate;											// 更新日付
		/** デシリアライズ後のデータ **/
		public UserDoll_DollSnapshotContainer		dollDetail;											// 人形情報デシリアライズ後
		public Dictionary<string, UserDoll_PartsSnapshotContainer>	partsDetail;						// パーツ情報デシリアライズ後
		public Dictionary<string, UserDoll_BelovedContainer>		belovedDetail;						// 絆情報デシリアライズ後

		#region Protected Region
		/// <summary>
		/// Each action copies one field from a parsed payload; the JSON fields are parsed at once,
		/// so the stored entry keeps the typed result and its raw string ends up null.
		/// </summary>
		protected internal static Dictionary<String, Action<UserDollSnapshot, UserDollSnapshot>> _partialActions = new Dictionary<String, Action<UserDollSnapshot, UserDollSnapshot>>{
			{"no", 		(entry, val)=> {entry.no=val.no;}},
			{"gameuserId", 		(entry, val)=> {entry.gameuserId=val.gameuserId;}},
			{"missionId", 		(entry, val)=> {entry.missionId=val.missionId;}},
			{"dollNo", 		(entry, val)=> {entry.dollNo=val.dollNo;}},
			{"jsonDoll", 		(entry, val)=> {entry.jsonDoll=val.jsonDoll;entry.DeserializeUserDollSnapshotContainer();}},
			{"jsonParts", 	(entry, val)=> {entry.jsonParts=val.jsonParts;entry.DeserializeUserPartsSnapshotContainer();}},
			{"jsonBeloved", 	(entry, val)=> {entry.jsonBeloved=val.jsonBeloved;entry.DeserializeDollBelovedContainer();}},
		};
		/// <summary>
		/// Every name in a group must also be a key of _partialActions, or applying the group
		/// throws KeyNotFoundException.
		/// </summary>
		protected internal static Dictionary<String, List<String>> _partialGroups = new Dictionary<String, List<String>>{
			{"all", new List<String>{"no","gameuserId","missionId","dollNo","jsonDoll","jsonParts","jsonBeloved"}},
		};
		#endregion // Protected Region

		/// <summary>
		/// Lists key entries by this value; it is virtual, so a subclass may key them differently.
		/// </summary>
		public virtual string GetUniqueKey() {
			return this.gameuserId;
		}

		private void DeserializeUserDollSnapshotContainer()
		{
			// Both a missing field and the literal JSON text null leave dollDetail as it is; after
			// a parse jsonDoll is null, so a repeat call does nothing.
			if (jsonDoll == null) return;
			if (jsonDoll == "null") return;
			dollDetail = LitJson.JsonMapper.ToObject<UserDoll_DollSnapshotContainer>(jsonDoll);
			jsonDoll = null;
			// The four stat JSON strings inside the container are parsed only once the container
			// itself has been parsed.
			if (dollDetail == null) return;
			dollDetail.DeserializeBiasParamsContainer();						// 利き手加算値のInjection
			dollDetail.DeserializeGrowParamsContainer();						// 成長値加算値のInjection
			dollDetail.DeserializeBiasResistContainer();						// 利き手耐性加算値のInjection
			dollDetail.DeserializeGrowResistContainer();						// 成長値耐性加算値のInjection
		}

		private void DeserializeUserPartsSnapshotContainer()
		{
			if (jsonParts == null) return;
			if (jsonParts == "null") return;
			// Same null and "null" guards as the doll parser; if ToObject throws, jsonParts keeps
			// its text.
			partsDetail = LitJson.JsonMapper.ToObject<Dictionary<string, UserDoll_PartsSnapshotContainer>>(jsonParts);
			jsonParts = null;
		}

		private void DeserializeDollBelovedContainer()
		{
			if (jsonBeloved == null) return;
			if (jsonBeloved == "null") return;
			belovedDetail = LitJson.JsonMapper.ToObject<Dictionary<string, UserDoll_BelovedContainer>>(jsonBeloved);
			jsonBeloved = null;
		}

		public void DeserializeAllContainer()
		{
			this.DeserializeUserDollSnapshotContainer();
			this.DeserializeUserPartsSnapshotContainer();
			this.DeserializeDollBelovedContainer();
		}

		/// <summary>
		/// ユーザーランクの計算を行う.
		/// </summary>
		/// <returns>uint ユーザーランクの値</returns>
		public uint GetUserRankParam()
		{
			// No bond data gives 0, and an empty dictionary also gives 0 because the loop adds
			// nothing.
			if (this.belovedDetail == null) return 0;

			uint _groupingNum = 0;

			foreach (KeyValuePair<string, UserDoll_BelovedContainer> val in this.belovedDetail)
			{
				// 各人形ランクから合算設定してランクの値を取得する
				cStatusInfo.eRank _eRank = cStatusInfo.GetTotalRank(val.Value.rank);
				// Each doll's bond rank is mapped to an eRank and then to a number, and the
				// numbers are added: ranks mapping to 1, 2 and 2 give 5.
				_groupingNum += (uint)cStatusInfo.GetTotalRankNum(_eRank);
			}
			
			return _groupingNum;
		}

        /// <summary>
        /// 装備パーツリストを取得する.
        /// </summary>
        /// <returns>cPartsInfo のリスト、パーツ情報が無いなら null</returns>
		private List<cPartsInfo> GetPartsInfoList(int type)
		{
			// Returns null only when no parts were parsed; otherwise it returns a list, which is
			// empty when no key matches the type.
			if (partsDetail == null)
				return null;

			cPartsInfo _cPartsInfo = null;
			List<cPartsInfo> _cPartsInfoList = new List<cPartsInfo>();
			UserDoll_PartsSnapshotContainer _container = null;
			UserDoll_PartsSnapshotContainer.PartsEntity _entity = null;

			foreach (KeyValuePair<string, UserDoll_PartsSnapshotContainer> val in partsDetail)
			{
				// タイプ検査
				if (!this.EqualsEquipType(type, val.Key))
					continue;

				_container = val.Value;
				// Null containers are skipped; a container without an entity still yields a
				// cPartsInfo built from its itemId alone.
				if (_container == null)
					continue;
					
				// 実体があるかないか
				_entity = _container.entity;
				if (_entity != null)
				{
					_cPartsInfo = new cPartsInfo(
						 _container.itemId									// アイテムID
						,_entity.level										// 現在レベル
						,_entity.lvExpanded									// 拡張済レベル
						,_entity.skillLv									// 現在スキルレベル（１つ目）
						,_entity.skillLv_2									// 現在スキルレベル（２つ目）
						,_entity.skillLv_3									// 現在スキルレベル（３つ目）
						,_entity.mtrls										// 強化素材
					);
				}
				else
				{
					_cPartsInfo = new cPartsInfo(_container.itemId);
				}
				_cPartsInfoList.Add(_cPartsInfo);
			}
			return _cPartsInfoList;
		}
		/// <summary>
		/// Parameter parts only, meaning keys starting with "e".
		/// </summary>
		public List<cPartsInfo> GetPartsInfoList()
		{
			return this.GetPartsInfoList((int)eEquipType.Parameter);
		}
		/// <summary>
		/// Visual parts only, meaning keys not starting with "e".
		/// </summary>
		public List<cPartsInfo> GetVisualPartsInfoList()
		{
			return this.GetPartsInfoList((int)eEquipType.Visual);
		}

        /// <summary>
        /// 指定着せ替えパーツを返却する.
        /// <para>見つからないなら null を返す。</para>
        /// </summary>
		private cPartsInfo GetPartsInfo(int type, cDressType.eDressType dressType)
		{
			if (partsDetail == null)
				return null;

			cPartsInfo _cPartsInfo = null;
			UserDoll_PartsSnapshotContainer _container = null;
			UserDoll_PartsSnapshotContainer.PartsEntity _entity = null;

			foreach (KeyValuePair<string, UserDoll_PartsSnapshotContainer> val in partsDetail)
			{
				// タイプ検査
				if (!this.EqualsEquipType(type, val.Key))
					continue;

				_container = val.Value;
				if (_container == null)
					continue;
					
				// 実体があるかないか
				_entity = _container.entity;
				if (_entity != null)
				{
					_cPartsInfo = new cPartsInfo(
						 _container.itemId									// アイテムID
						,_entity.level										// 現在レベル
						,_entity.lvExpanded									// 拡張済レベル
						,_entity.skillLv									// 現在スキルレベル（１つ目）
						,_entity.skillLv_2									// 現在スキルレベル（２つ目）
						,_entity.skillLv_3									// 現在スキルレベル（３つ目）
						,_entity.mtrls										// 強化素材
					);
				}
				else
				{
					_cPartsInfo = new cPartsInfo(_container.itemId);
				}
				// Returns the first match in the dictionary's enumeration order; a miss resets the
				// candidate, so null comes back when nothing matches.
				if (_cPartsInfo.DressType == dressType)
				{
					break;
				}
				_cPartsInfo = null;
			}
			return _cPartsInfo;
		}
		public cPartsInfo GetPartsInfo(cDressType.eDressType dressType)
		{
			return this.GetPartsInfo((int)eEquipType.Parameter, dressType);
		}
		public cPartsInfo GetVisualPartsInfo(cDressType.eDressType dressType)
		{
			return this.GetPartsInfo((int)eEquipType.Visual, dressType);
		}

		/// <summary>
		/// 種類タイプが一致しているか判定する
		/// </summary>
		/// <param name="type"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private bool EqualsEquipType(int type, string key)
		{
			// ここには、パラメータ値装備はいってない
			if ((type == (int)eEquipType.Parameter) && (!this.IsParameterParts(key)))
				return false;
			// ここには、視覚パーツはいってない
			if ((type == (int)eEquipType.Visual) && (this.IsParameterParts(key)))
				return false;
			// Any type other than Parameter or Visual accepts every key.
			return true;
		}

		/// <summary>
		/// パラメータ値があるかどうか
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private bool IsParameterParts(string key)
		{
			// Case-sensitive prefix test: a key like "eA" counts as a parameter part, while "EA"
			// or "vA" does not.
			return key.StartsWith("e");
		}
	}
}
