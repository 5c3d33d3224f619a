/*
 * Holds a snapshot doll's basic data plus four stat-bonus JSON strings, which are turned by their
 * own methods into a cStatusInfo or cResistInfo and then cleared; UserDollSnapshot calls all four
 * right after this container is parsed. The skill-key strings stay raw and are parsed on each
 * request.
 */
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// 人形情報（スナップショット版）
	/// </summary>
	[Serializable]
	public class UserDoll_DollSnapshotContainer{
		public	string									dollName;												// 人形名
		public	string									dollId;													// マスター上の人形ID
		public	uint									level;													// レベル
		public	uint									age;													// 年齢(年にしているが精度ありません)
		public string									biasParamsJson;											// 利き手加算値
		public string									growParamsJson;											// 成長値加算値
		public string									biasResistJson;											// 利き手耐性加算値
		public string									growResistJson;											// 成長値耐性加算値
		public cStatusInfo								biasStatus	= null;										// 利き手加算値
		public cStatusInfo								growStatus	= null;										// 成長値加算値
		public cResistInfo								biasResist	= null;										// 利き手耐性加算値
		public cResistInfo								growResist	= null;										// 成長値耐性加算値
		public string									awakeSkillKey;											// 覚醒スキルキー
        public string									inheritSkillKey;										// 継承スキルキー

		public void DeserializeBiasParamsContainer()
		{
			// Uses ParamsContainer to parse and convert; setting the string to null afterwards
			// marks it consumed, and the other three methods follow the same pattern.
			biasStatus = ParamsContainer.DeserializeParamsContainer(biasParamsJson).GetStatusInfo();
			biasParamsJson = null;
		}

		public void DeserializeGrowParamsContainer()
		{
			growStatus = ParamsContainer.DeserializeParamsContainer(growParamsJson).GetStatusInfo();
			growParamsJson = null;
		}


		public void DeserializeBiasResistContainer()
		{
			biasResist = ResistContainer.DeserializeResistContainer(biasResistJson).GetResistInfo();
			biasResistJson = null;
		}


		public void DeserializeGrowResistContainer()
		{
			growResist = ResistContainer.DeserializeResistContainer(growResistJson).GetResistInfo();
			growResistJson = null;
		}

		/// <summary>
		/// 覚醒スキルキーの一覧を取得する
		/// </summary>
		public Dictionary<string, Skill.cSkillKey> GetAwakeSkillList()
		{
			// Null or empty text gives a new empty dictionary; otherwise the JSON is parsed anew
			// on every call, so each caller gets a fresh dictionary.
			if (string.IsNullOrEmpty(awakeSkillKey)) return new Dictionary<string, Skill.cSkillKey>();
			return LitJson.JsonMapper.ToObject<Dictionary<string, Skill.cSkillKey>>(awakeSkillKey);
		}

		/// <summary>
		/// 継承スキルキーの一覧を取得する
		/// </summary>
		public Dictionary<string, Skill.cSkillKey> GetInheritSkillList()
		{
			// Same rules as GetAwakeSkillList, applied to inheritSkillKey.
			if (string.IsNullOrEmpty(inheritSkillKey)) return new Dictionary<string, Skill.cSkillKey>();
			return LitJson.JsonMapper.ToObject<Dictionary<string, Skill.cSkillKey>>(inheritSkillKey);
		}
	}
}
