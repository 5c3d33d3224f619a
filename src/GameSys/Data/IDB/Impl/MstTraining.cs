/*
 * Loads training master data and supporting consume types. MstTrainingList parses the JSON and,
 * per training, first builds schedule filters and then the effect stats and two consume
 * containers, before injecting the result. A full load passes true and a patch passes false. At
 * run time, IsOpening checks the schedule against the current time and turns, and the state bits
 * mark event, rare, unlocked and enhanced. ConsumeContainer checks whether the user can pay every
 * consume entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using PeriodDecision;

using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// トレーニングデータ。
	/// </summary>
	[Serializable]
	public class MstTrainingList : BaseListMasterData<MstTraining>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_training;
		}

		/// <summary>
		/// Returns this on success, and null on a null decode, a failed entry or an exception,
		/// which is logged.
		/// </summary>
		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
		{
			BaseMasterData.DecodeResultPayload<MstTraining> decoded_data_container = null;
			
			try
			{
				decoded_data_container = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstTraining>>(json_text);
				if(decoded_data_container == null)	return null;

				foreach(KeyValuePair<string, MstTraining> pair in decoded_data_container.res_list)
				{
					pair.Value.DeserializeScheduleDecs();
					if(!pair.Value.DeserializeActualData())	return null;
				}
				
				// マスターデータならJSONで与えられるオブジェクトで置き換える。
				list.InjectionFromDictionary(decoded_data_container.res_list, !is_patch_data);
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
	/// トレーニングのデータ
	/// </summary>
	[Serializable]
	public class MstTraining : ISKLEntry
	{

		/// <summary>
		/// ソートのために加えた任意IDと思わしきもの☆（＞＿＜）☆
		/// </summary>
		private int orderNo = 0;
		public int OrderNo
		{
			get{return orderNo;}
			set{orderNo = value;}
		}

		public UInt32 id;
	
		public UInt32 manageNo;
	
		public UInt32 groupId;
	
		public UInt32 level;
		public UInt32 category;
		public UInt32 type;
		public string name;
		public string note;
		public UInt32 lifeTimeFluctuation;
		public UInt32 useTurn;
		public string consume;
		public int costPhysical;

		public UInt32 lifeTimeBiasBorder;

		public UInt32 lifeTimeBiasAmplitude;
		
		/// <summary>
		/// トレーニングが失敗する確率。
		/// ％で指定。
		/// </summary>
		public UInt32 failureRatio;
		
		public string effect;
		public cStatusInfo effectStruct;

		/// <summary>
		/// 公開日時。
		/// MSTの任意で規定可能。
		/// </summary>
		public nLibAccess.DateTime openedAt;

		/// <summary>
		/// 閉鎖日時。
		/// MSTの任意で規定可能。
		/// </summary>
		public nLibAccess.DateTime closedAt;

		public string schedule;

		#region イベントかとか、解放済みかとか
		/// <summary>
		/// ststebit 1:イベント、2(0b10):レア、4(0b100):解放済、8(0b1000):強化済
		/// </summary>
		public UInt32 state;

		public string unlockConsume;

		public string conditionText;
		
		public UInt32 ratio;
		#endregion

		public PeriodDecision.cPeriodDecisionList PDList = new PeriodDecision.cPeriodDecisionList();

		public ConsumeContainer consumeContainer;
		public ConsumeContainer unlockConsumeContainer;
		
		#region 開催期間とか
		/// <summary>
		/// このトレーニングが開催中であるかを調べる。
		/// </summary>
		public bool IsOpening(cGameTurnInfo game_turn, cDollTurnInfo doll_turn)
		{
			if(this == null)	return true;
			
			PeriodDecisionFactory factory = new PeriodDecisionFactory();
			PeriodDecisionConjunction filter = factory.WithTraining(this);
			// With no filter built for this training, it counts as open.
			if(filter == null)	return true;

			// Checked against the adjusted current UTC time together with the given game and doll
			// turns.
			return filter.IsInside(new cCalendarList(nLibAccess.DateTime.AdjustUtcNow, game_turn, doll_turn));
		}

		public bool IsEvent()
		{
			return 0 != (1u & state);
		}

		public bool IsRare()
		{
			return 0 != (2u & state);
		}

		public bool IsUnlock()
		{
			return 0 != (4u & state);
		}

		public bool IsEnhance()
		{
			return 0 != (8u & state);
		}
		#endregion
		
		/// <summary>
		/// キーの生成。
		/// 今のところはそのまま。
		/// 複合キーが必要になった場合はちゃんと作るっ☆（≧▽≦）ノ
		/// </summary>
		/// <returns></returns>
		public string GetUniqueKey()
		{
			return id.ToString();
		}
		
		internal bool DeserializeActualData()
		{
			// The effect text becomes a status object through ParamsContainer, the same path parts
			// use.
			ParamsContainer pc = JsonMapper.ToObject<ParamsContainer>(effect);
			effectStruct = pc.GetStatusInfo();
			
			// A null string becomes "[]", so the container ends up empty rather than null. The
			// field itself is overwritten with "[]".
			if(consume == null){consume = "[]";}
			List<ConsumeStructure> csl = JsonMapper.ToObject<List<ConsumeStructure>>(consume);
			consumeContainer = new ConsumeContainer();
			csl.ForEach(x => consumeContainer.Add(x.GetConsumeInfo()));

			
			if(unlockConsume == null){unlockConsume = "[]";}
			List<ConsumeStructure> ucsl = JsonMapper.ToObject<List<ConsumeStructure>>(unlockConsume);
			unlockConsumeContainer = new ConsumeContainer();
			ucsl.ForEach(x => unlockConsumeContainer.Add(x.GetConsumeInfo()));
			
			return true;
		}
		
		internal bool DeserializeScheduleDecs()
		{
			PDList.DeserializeFiltersFromJson(schedule);
			return true;
		}
	}

	public class ConsumeStructure
	{
		public ConsumeStructure(){}
		/// <summary>
		/// ItemTypr toString
		/// </summary>
		public string t;
		/// <summary>
		/// ItemID
		/// </summary>
		public object i;
		public int q;

		public ConsumeInfo GetConsumeInfo()
		{
			return new ConsumeInfo(t, i, q);
		}
	}

	[Serializable]
	public class ConsumeInfo
	{
		public ConsumeInfo(string t, object i, int q)
		{
			type = t;
			// i is an object because the item id may arrive as a number or a string; for example,
			// 5 is stored as "5".
			id = i.ToString();
			qty = q;
		}

		public string type;
		public string id;
		public int qty;

		/// <summary>
		/// 指定された消費アイテムを消費可能かを判定する。
		/// </summary>
		public bool IsConsumable()
		{
			// Only the GCN and FCN currency types are checked, against the user's crystal and jem
			// balances.
			if(type == eItemType.GCN.ToString())
			{
				return cUserDataManager.GetManager().CheckEnoughCrystal(qty);
			}
			else if(type == eItemType.FCN.ToString())
			{
				return cUserDataManager.GetManager().CheckEnoughJem(qty);
			}
			// Any other item type counts as not consumable, so a container holding one fails
			// CanConsumable.
			return false;
		}
	}

	[Serializable]
	public class ConsumeContainer : List<ConsumeInfo>
	{
		/// <summary>
		/// このコンテナの中身を事前に全てチェックして、一つでも足りないものがあると
		/// falseを返す。
		/// </summary>
		public bool CanConsumable()
		{
			// Counts the entries that can be paid and compares the count with the size, so an
			// empty container returns true.
			int true_count = 0;
			this.ForEach(x =>{if(x.IsConsumable())	true_count++;});

			return Count == true_count;
		}

		public int getCoinQty()
		{
			// Returns the qty of the first GCN entry only, or 0 when there is none.
			ConsumeInfo ci = Find(x => {return x.type == eItemType.GCN.ToString();});
			if(ci != null)
			{
				return ci.qty;
			}

			return 0;
		}
	}

	[Serializable]
	public class MstTrainingUnlockList : BaseListMasterData<MstTrainingUnlock>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_training_unlock;
		}	
	}
}
