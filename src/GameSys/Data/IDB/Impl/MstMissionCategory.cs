/*
 * Loads mission category master data. MstMissionCategoryList parses the server JSON into a keyed
 * result and lets each MstMissionCategory build its schedule filters from scheduleDecs. It then
 * replaces the stored list with that result. Each category is keyed by its id and tagged by
 * section as normal or extra.
 */
using System;
using System.Collections.Generic;
using PeriodDecision;
using UnityEngine;
using LitJson;

using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// ミッションカテゴリーデータ。
	/// </summary>
	[Serializable]
	public class MstMissionCategoryList : BaseListMasterData<MstMissionCategory>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_mission_category;
		}	
		
		/// <summary>
		/// Returns this on success. It returns null when the text decodes to nothing or when any
		/// step throws, and the exception is logged. Schedule parsing runs before injection, so a
		/// failure there leaves the stored list untouched.
		/// </summary>
		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
		{
			BaseMasterData.DecodeResultPayload<MstMissionCategory> decoded_data_container = null;
			
			try
			{
				decoded_data_container = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstMissionCategory>>(json_text);
				if(decoded_data_container == null)	return null;

				foreach(KeyValuePair<string, MstMissionCategory> pair in decoded_data_container.res_list)
				{
					pair.Value.DeserializeScheduleDecs();
				}

				// パッチデータかそうでないかを区別しない。
				// 常に全置き換えさせるっ☆（≧▽≦）
				list.InjectionFromDictionary(decoded_data_container.res_list, true);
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

	[Serializable]
	public class MstMissionCategory : ISKLEntry
	{
		/// <summary>カテゴリの英数ID</summary>
		public string id;
		/// <summary>並び順</summary>
		public UInt32 order;
		/// <summary>一度だけクリアボーナスで報酬がつく場合の報酬の中身</summary>
		public eItemType compRewardType;
		/// <summary>一度だけクリアボーナスで報酬がつく場合の報酬の中身のID</summary>
		public string compRewardId;
		/// <summary>順番で前のカテゴリをクリアしたら自動的に解放にする場合は0、表示しない場合は1</summary>
		public UInt32 hidden;

		/// <summary>ゲーム開始からどのくらい経ってから解放されたことにするのか</summary>
		public nLibAccess.DateTime scheduledBeginDate;
		/// <summary>ゲーム開始からどのくらい経ってからアクセスできなくなるのか</summary>
		public nLibAccess.DateTime scheduledEndDate;
		/// <summary>開催終了条件の詳細</summary>
		public string scheduleDecs;

		public PeriodDecision.cPeriodDecisionList PDList = new PeriodDecision.cPeriodDecisionList();
		
		public UInt32 manageNo;
		public int properRank;

		/// <summary>
		/// 0:通常
		/// 1:おまけ
		/// </summary>
		public UInt32 section;

		#region Utl
		/// <summary>
		/// キーの生成。
		/// 今のところはそのまま。
		/// 複合キーが必要になった場合はちゃんと作るっ☆（≧▽≦）ノ
		/// </summary>
		/// <returns></returns>
		public string GetUniqueKey()
		{
			return id;
		}

		/// <summary>
		/// Fills the PDList created with the object from the scheduleDecs text, and always reports
		/// success.
		/// </summary>
		internal bool DeserializeScheduleDecs()
		{
			PDList.DeserializeFiltersFromJson(scheduleDecs);
			return true;
		}
	
		/// <summary>
		/// A section value other than 0 or 1 makes both IsNormal and IsExtra false.
		/// </summary>
		public bool IsNormal()
		{
			return section == 0;
		}
	
		public bool IsExtra()
		{
			return section == 1;
		}
		#endregion
	}
}
