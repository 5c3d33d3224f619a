/*
 * Loads round master data, where each round belongs to a mission and category and lists up to five
 * drop slots. A full load replaces every round. A patch load first removes all rounds of one
 * category, named by the payload's version_fid, and then adds that category's rounds back. Rounds
 * are keyed by mission id and round number.
 */
using System;
using UnityEngine;
using LitJson;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ラウンドデータ。
	/// </summary>
	[Serializable]
	public class MstRoundList : BaseListMasterData<MstRound>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_round;
		}
		
		/// <summary>
		/// This list opts out of the master version check.
		/// </summary>
		public override bool IsUseCheckMasterVersion()
		{
			return false;
		}
		
		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
		{
			BaseMasterData.DecodeResultPayload<MstRound> decoded_data_container = null;
			
			try
			{
				decoded_data_container = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstRound>>(json_text);
				if(decoded_data_container == null)	return null;

				// マスターデータ(パッチデータ)の場合カテゴリを一旦除去して追加しなおす
				if(is_patch_data)
				{
					// Every round whose categoryId equals version_fid is removed before the new
					// ones are added. A patch with no rows therefore clears that category.
					string patch_doll_id = decoded_data_container.version_fid;
					list.RemoveMatches(x => {return x.categoryId == patch_doll_id;});
					
					// 追加するデータがないときは何もしない
					if(decoded_data_container.res_count > 0)
					{
						// In this branch !is_patch_data is always false. The call passes false,
						// unlike the true used by full loads.
						list.InjectionFromDictionary(decoded_data_container.res_list, !is_patch_data);
					}
				}
				else
				{
					// 新規データならすべて書き換える
					list.InjectionFromDictionary(decoded_data_container.res_list, true);
				}
			}
			catch(Exception e)
			{
				Debug.LogException(e);
				Debug.LogError("Data parse error in " + GetType().Name);
				return null;
			}
			
			return this;
		}
	}
	
	/// <summary>
	/// 各場所の各ラウンドのデータ。
	/// </summary>
	[Serializable]
	public class MstRound : ISKLEntry
	{
		/// <summary>所属しているミッションのID</summary>
		public string missionId;
		/// <summary>所属しているミッションがあるカテゴリのID</summary>
		public string categoryId;
		
		/// <summary>ラウンドの番号</summary>
		public UInt32 roundNo;

		/// <summary>ラウンドの戦闘開始前コマンドコスト</summary>
		public UInt32 cost;

		public eItemType drop_1Type;
		public eRoundDropRank drop_1Rare;

		public eItemType drop_2Type;
		public eRoundDropRank drop_2Rare;

		public eItemType drop_3Type;
		public eRoundDropRank drop_3Rare;

		public eItemType drop_4Type;
		public eRoundDropRank drop_4Rare;

		public eItemType drop_5Type;
		public eRoundDropRank drop_5Rare;

		#region Utl
		/// <summary>
		/// キーの作成。
		/// </summary>
		public string GetUniqueKey()
		{
			// For example, missionId "A" and roundNo 2 give "A.2".
			return missionId + "." + roundNo;
		}
		#endregion
	}
}
