/*
 * Loads part master data and derives per-level stats from it. MstPartsList parses the JSON and,
 * for every part, runs five steps. These turn the base and growth parameter strings, the base and
 * growth resist strings, and the type string into objects. It then replaces the stored list. After
 * those steps a part never has null status, resist or type objects, because missing JSON becomes
 * zeroed or empty ones. The Get methods each compute a base value plus growth times (level − 1),
 * so level 1 yields the base value alone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

using EvviNix.Game.Const;


namespace GameSys.Data.IDB.Impl
{
	[Serializable]
	public class MstPartsList : BaseListMasterData<MstParts>
	{
		public override eIDBD getADBDataTag () {
			return eIDBD.m_parts;
		}
		
		/// <summary>
		/// Returns this on success. It returns null if decoding yields nothing or anything throws,
		/// and the exception is logged. is_patch_data is ignored here.
		/// </summary>
		public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
		{
			BaseMasterData.DecodeResultPayload<MstParts> decoded_data_container = null;
			
			try
			{
				decoded_data_container = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstParts>>(json_text);
				if(decoded_data_container == null)	return null;

				foreach(KeyValuePair<string, MstParts> pair in decoded_data_container.res_list)
				{
					// These five calls must all run before the part is used, since the Get methods
					// read the objects they build rather than the JSON strings.
					pair.Value.DeserializeBaseParamsContainer();
					pair.Value.DeserializeGrowParamsContainer();
					pair.Value.DeserializeBaseResistContainer();
					pair.Value.DeserializeGrowResistContainer();
					pair.Value.DeserializeType();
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
	public class MstParts : ISKLEntry
	{
		/// <summary>IDB 一意識別キー</summary>
		public string id;
		
		public UInt32 manageNo;

		/// <summary>
		/// ジョブ
		/// </summary>
		public ePartsRegionType regionType;

		/// <summary>
		/// レア度
		/// </summary>
		public UInt32 rarity;

		/// <summary>パーツのレアリティに依存在させたい状態変化処理のクラス名</summary>
		public string lvMapClass;

		/// <summary>LvがLvCapを超えないかを調べる基準の値</summary>
		public UInt32 levelLimit;

		/// <summary> LvがLvLimitを超えないかを調べる基準の値</summary>
		public UInt32 lvExpandedLimit;
		
		public string natureSkillId;
		/// <summary>
		/// 特性名の代わり、のはずだった☆（＞＿＜）☆
		/// </summary>
		public UInt32 natureSkillLv;
		/// <summary>
		/// 動的に変化させるのがめんどくさい場合は余裕持って設定しておっけ☆（＞＿＜）☆
		/// </summary>
		public UInt32 skillLvLimit;

		public string natureSkillId_2;
		public UInt32 natureSkillLv_2;
		public UInt32 skillLvLimit_2;

		public string natureSkillId_3;
		public UInt32 natureSkillLv_3;
		public UInt32 skillLvLimit_3;

		
		/// <summary>
		/// このパーツの分解で得られる合成経験値。
		/// </summary>
		public UInt32 compositeExp;

		public UInt32 salesPrice;

		public string baseParamsJson;
		public string growParamsJson;

		public string baseResistJson;
		public string growResistJson;

		public cStatusInfo baseStatus;
		public cStatusInfo growStatus;
		public cResistInfo baseResist;
		public cResistInfo growResist;

		public string typeJson;
		public ParameterTypeList typeList;
		

		#region Utls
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
		/// Level defaults to 1. Either status object being null simply drops its share of the sum.
		/// </summary>
		public UInt32 GetPower(UInt32 level = 1)
		{
			UInt32 ret = 0;

			if(baseStatus != null){ret += (UInt32)baseStatus.Power;}
			// Worked example: base Power 10, grow Power 3 and level 5 give 10 + 3 × 4 = 22.
			if(growStatus != null){ret += (UInt32)(growStatus.Power * (level - 1));}

			return ret;
		}

		public UInt32 GetSpeed(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseStatus != null){ret += (UInt32)baseStatus.Speed;}
			if(growStatus != null){ret += (UInt32)(growStatus.Speed * (level - 1));}
			
			return ret;
		}

		public UInt32 GetTechnique(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseStatus != null){ret += (UInt32)baseStatus.Technique;}
			if(growStatus != null){ret += (UInt32)(growStatus.Technique * (level - 1));}
			
			return ret;
		}

		public UInt32 GetStamina(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseStatus != null){ret += (UInt32)baseStatus.Stamina;}
			if(growStatus != null){ret += (UInt32)(growStatus.Stamina * (level - 1));}
			
			return ret;
		}

		public UInt32 GetMental(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseStatus != null){ret += (UInt32)baseStatus.Mental;}
			if(growStatus != null){ret += (UInt32)(growStatus.Mental * (level - 1));}
			
			return ret;
		}

		public UInt32 GetHeat(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseStatus != null){ret += (UInt32)baseStatus.Heat;}
			if(growStatus != null){ret += (UInt32)(growStatus.Heat * (level - 1));}
			
			return ret;
		}

		public UInt32 GetGaugeSpeed(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseStatus != null){ret += (UInt32)baseStatus.GaugeSpeed;}
			if(growStatus != null){ret += (UInt32)(growStatus.GaugeSpeed * (level - 1));}
			
			return ret;
		}

		/// <summary>
		/// The resist getters follow the same base-plus-growth rule, reading baseResist and
		/// growResist instead of the status objects.
		/// </summary>
		public UInt32 GetResistHeat(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseResist != null){ret += (UInt32)baseResist.Heat;}
			if(growResist != null){ret += (UInt32)(growResist.Heat * (level - 1));}
			
			return ret;
		}

		public UInt32 GetResistRain(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseResist != null){ret += (UInt32)baseResist.Rain;}
			if(growResist != null){ret += (UInt32)(growResist.Rain * (level - 1));}
			
			return ret;
		}

		public UInt32 GetResistSnow(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseResist != null){ret += (UInt32)baseResist.Snow;}
			if(growResist != null){ret += (UInt32)(growResist.Snow * (level - 1));}
			
			return ret;
		}

		public UInt32 GetResistDesert(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseResist != null){ret += (UInt32)baseResist.Desert;}
			if(growResist != null){ret += (UInt32)(growResist.Desert * (level - 1));}
			
			return ret;
		}

		public UInt32 GetResistWind(UInt32 level = 1)
		{
			UInt32 ret = 0;
			
			if(baseResist != null){ret += (UInt32)baseResist.Wind;}
			if(growResist != null){ret += (UInt32)(growResist.Wind * (level - 1));}
			
			return ret;
		}


		public void DeserializeBaseParamsContainer()
		{
			// A missing string yields an all-zero status, so the getters add 0 instead of
			// skipping.
			if(baseParamsJson == null)
			{
				baseStatus = new cStatusInfo(0, 0, 0, 0, 0, 0, 0);
				return;
			}

			ParamsContainer pc = JsonMapper.ToObject<ParamsContainer>(baseParamsJson);

			baseStatus = pc.GetStatusInfo();

			// The string is cleared after parsing. A repeat call would then take the null branch
			// and replace the parsed values with zeros, so this runs once per part.
			baseParamsJson = null;
		}

		public void DeserializeGrowParamsContainer()
		{
			if(growParamsJson == null)
			{
				growStatus = new cStatusInfo(0, 0, 0, 0, 0, 0, 0);
				return;
			}

			ParamsContainer pc = JsonMapper.ToObject<ParamsContainer>(growParamsJson);
			
			growStatus = pc.GetStatusInfo();

			growParamsJson = null;
		}

		public void DeserializeBaseResistContainer()
		{
			if(baseResistJson == null)
			{
				baseResist = new cResistInfo(0, 0, 0, 0, 0);
				return;
			}

			ResistContainer rc = JsonMapper.ToObject<ResistContainer>(baseResistJson);

			baseResist = rc.GetResistInfo();

			baseResistJson = null;
		}

		public void DeserializeGrowResistContainer()
		{
			if(growResistJson == null)
			{
				growResist = new cResistInfo(0, 0, 0, 0, 0);
				return;
			}

			ResistContainer rc = JsonMapper.ToObject<ResistContainer>(growResistJson);
			
			growResist = rc.GetResistInfo();

			growResistJson = null;
		}

		public void DeserializeType()
		{
			// Unlike the other four steps, typeJson is kept. Calling this again rebuilds the same
			// list.
			typeList = null;

			if(typeJson == null)
			{
				typeList = new ParameterTypeList();
				return;
			}

			typeList = new ParameterTypeList(typeJson);
		}
		#endregion
	} 
}
