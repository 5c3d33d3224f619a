/*
 * Loads skill master data and defines the payload class hierarchy for skills. MstSkillList parses
 * the JSON and, for each MstSkill, builds its type list and its list of actual-data objects before
 * replacing the stored list. Skills are keyed by id and level together. SkillActualData splits
 * into active, passive and event branches. The active branch also turns frame counts into seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	[Serializable]
	public class MstSkillList : BaseListMasterData<MstSkill>
	{
		public override eIDBD getADBDataTag () {
			return eIDBD.m_skill;
		}
		
		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
		{
			BaseMasterData.DecodeResultPayload<MstSkill> decoded_data_container = null;
			
			try
			{
				decoded_data_container = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstSkill>>(json_text);
				if(decoded_data_container == null)	return null;

				foreach(KeyValuePair<string, MstSkill> pair in decoded_data_container.res_list)
				{
					// Either step failing makes the whole load return null before injection. Both
					// steps currently always return true.
					if(!pair.Value.DeserializeTypeData())	return null;
					if(!pair.Value.DeserializeActualData())	return null;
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
	public class MstSkill : ISKLEntry
	{
		public string id;
		
		/// <summary>
		/// Lvの一致しないマスターデータも存在する。（＞＿＜）
		/// 取得するには、IDとLVで指定する。
		/// </summary>
		public UInt32 level;

		public eSkillAttributeType attributeType;
		public eSkillActualType actualType;

		public string payload;
		
		public UInt32 ratio;

		public string typeJson;
		public ParameterTypeList TypeList;

		public UInt32 manageNo;

		public UInt32 achievementClass;


		/// <summary>
		/// Initialised empty, so a skill that is never deserialized still has a non-null list.
		/// </summary>
		public List<SkillActualData> actualList = new List<SkillActualData>();

		#region Utils
		/// <summary>
		/// キーの生成。
		/// 今のところはそのまま。
		/// 複合キーが必要になった場合はちゃんと作るっ☆（≧▽≦）ノ
		/// </summary>
		/// <returns></returns>
		public string GetUniqueKey()
		{
			// The level is part of the key, so one id can have several levels; for example, id "X"
			// at level 3 gives "X.3".
			return id + "." + level;
		}
		
		internal bool DeserializeActualData()
		{
			// Which concrete payload classes come back is decided by cSkillUtl from actualType and
			// the payload text. Unlike other masters here, payload is not cleared afterwards.
			actualList = cSkillUtl.DeserializeActualList(actualType, payload);
			return true;
		}
		
		internal bool DeserializeTypeData()
		{
			TypeList = new ParameterTypeList(typeJson);
			return true;
		}
		
		#endregion
	} 

	[Serializable]
	public abstract class SkillActualData
	{
		public eSkillActualType ActualType;

		/// <summary>このアセットがどのスキルであるかを調べる。</summary>
		public abstract eSkillType SkillType {get;}

		internal virtual void ValidationData(){}
	}

	#region アクティブスキルの共通データ
	[Serializable]
	public abstract class SkillActual_Active: SkillActualData
	{
		/// <summary>クールタイムF</summary>
		public UInt32 recastTimeF;
		/// <summary>有効時間F</summary>
		public UInt32 effectiveTimeF;

		public SkillTiming skillTiming;
		public eSkillTargetObject target;
		public eSkillTargetSide side;
		public eSkillSetting setting;

		public double plus;
		public double mul;

		public override eSkillType SkillType {get{return eSkillType.Active;}}

		public double RecastTime {get; private set;}
		public double EffectiveTime {get; private set;}

		/// <summary>
		/// Converts at 60 frames per second; for example, recastTimeF 90 gives a RecastTime of 1.5.
		/// Both seconds values stay 0 until this runs, since they can only be set here.
		/// </summary>
		internal override void ValidationData()
		{
			RecastTime = recastTimeF / 60d;
			EffectiveTime = effectiveTimeF / 60d;
		}
	}

	#endregion

	#region パッシブスキルの共通データ
	[Serializable]
	public abstract class SkillActual_Passive: SkillActualData
	{
		public override eSkillType SkillType {get{return eSkillType.Passive;}}
	}
	#endregion

	#region イベントスキルの共通データ
	[Serializable]
	public abstract class SkillActual_Event: SkillActualData
	{
		public override eSkillType SkillType {get{return eSkillType.Event;}}
	}
	#endregion
}
