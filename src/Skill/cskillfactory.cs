/*
 * Builds cSkill objects for race characters. Create loads the skill's data record by id and level
 * and refuses anything that is not Passive. It then parses the use condition from JSON and turns
 * the master table's effect entries into a ParamEffectList through MakeSkillEffects and
 * MakeSkillEffect. It also computes a Speed value and attaches the parameter type list.
 * CreateByWeather builds a Passive skill from a weather type, a trigger rate and a JSON effect
 * description instead of table data. GetActualList and GetTypeList read the same master skill
 * table, keyed as "id.level".
 */
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data;
using GameSys.Data.IDB.Impl;
using LitJson;

namespace Skill
{
    public class cSkillFactory
    {
        /// <summary>
        /// スキルファクトリ
        /// </summary>
        public cSkillFactory()
        {
        }

        /// <summary>
        /// スキルを作成する
        /// </summary>
        /// <param name="actor">キャラクタ.</param>
        /// <param name="skillPart">パーツ.</param>
        /// <param name="skillId">スキルID.</param>
        /// <param name="skillLevel">スキルレベル.</param>
        /// <param name="possessionType">所持タイプ.</param>
        public cSkill Create(eActor actor, eSkillPart skillPart, string skillId, int skillLevel, PossessionSkillList.eSkillType possessionType)
        {
            // A missing record gives an empty cSkill rather than null, so callers always receive
            // an object.
            cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>(skillId, skillLevel);
            if (skillData == null) {
                Debug.LogError("no cSkillData. id:" + skillId + " lv:" + skillLevel);
                return new cSkill();
            }

			// Only Passive skills are built here. Any other type is logged and also gives an empty
			// cSkill.
			if (skillData.SkillType.Equals(eSkillType.Passive) == false) {
                Debug.LogError("invalid cSkillData. id:" + skillId + " lv:" + skillLevel);
                return new cSkill();
            }

            var condition = new cSkillCondition();
            // With a null or empty condition string, the default-constructed condition is kept.
            if (string.IsNullOrEmpty(skillData.UseCondition) == false) {
                condition = JsonMapper.ToObject<cSkillCondition>(skillData.UseCondition);
            }
            // Effects built here carry id 0. If the table or the row is missing, GetActualList
            // returns null and the list comes back empty.
            ParamEffect.ParamEffectList paramEffectList = MakeSkillEffects (0, actor, GetActualList (skillId, skillLevel));

            // Speed stacks the level and two flags in separate tiers: 1 + level * 10, plus 10000
            // when the list reports IsSkillActualType, plus 100000 when YarisugiId is positive.
            // For example, level 3 with the flag set and YarisugiId 0 gives 10031. The flags
            // outweigh the level term only while the level stays at or below 999.
            int speed = 1;
            speed = speed + skillData.SkillLevel * 10;
            speed += paramEffectList.IsSkillActualType() ? 10000 : 0;        // アイコン 登場
            speed += (skillData.YarisugiId > 0) ? 100000 : 0;           // 持ちスキル

            cSkill result = new cSkill() {
                Actor = actor,
                Id = skillId,
                Level = skillLevel,
                Condition = condition,
                SkillType = skillData.SkillType,
                SkillPart = skillPart,
                SkillEffects = paramEffectList,
                Cap = skillData.Cap,
                GroupId = skillData.GroupId,
                Speed = speed,
                YarisugiId = skillData.YarisugiId,
                PossessionType = possessionType,
				TypeList = GetTypeList (skillId, skillLevel),
            };
            return result;
        }

        public cSkill CreateByWeather(int weatherType, eActor actor, int rate, eSkillActualType actualType, string paramEffectJson) {
            var condition = new cSkillCondition();
            condition.rate = rate;
			// The weather type is passed as the effect id, so every effect built here carries it.
			// Id, Level, Cap and TypeList are left unset, and Speed is 0.
			ParamEffect.ParamEffectList paramEffectList = MakeSkillEffects(weatherType, actor, cSkillUtl.DeserializeActualList(actualType, paramEffectJson));
           
            cSkill result = new cSkill() {
                Actor = actor,
                Condition = condition,
                SkillType = eSkillType.Passive,
                SkillEffects = paramEffectList,
                Speed = 0,
                YarisugiId = 0,
                PossessionType = PossessionSkillList.eSkillType.None,
            };
            return result;
        }

        // 指定idのデータを作成.
        private ParamEffect.ParamEffectList MakeSkillEffects(int id, eActor actor, List<SkillActualData> actualList) {
            // The list is bound to the actor even when there is nothing to add.
            ParamEffect.ParamEffectList paramEffectList = new ParamEffect.ParamEffectList(actor);
            if (actualList == null) {
                return paramEffectList;
            }
            foreach (var actualData in actualList) {
                ParamEffect.ParamEffect paramEffect = MakeSkillEffect(id, actor, actualData);
                // Entries for which MakeSkillEffect returns null (null data, or EXP, LOT and EVT)
                // are skipped.
                if (paramEffect != null) {
                    paramEffectList.Add(paramEffect);
                }
            }
            return paramEffectList;
        }

        // スキルレベル情報の取得.
        private List<SkillActualData> GetActualList(string skillId, int skillLevel) {
            MstSkillList skillList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_skill] as MstSkillList;
            if (skillList == null) {
                return null;
            }
            // Row key is the id and level joined by a dot, for example id "S01" at level 2 gives
            // "S01.2".
            MstSkill skillData = skillList[string.Format("{0}.{1}", skillId, skillLevel)];
            if (skillData == null) {
                return null;
            }
            return skillData.actualList;
        }

		// スキルパラメータ対象取得.
		private ParameterTypeList GetTypeList(string skillId, int skillLevel) {
			MstSkillList skillList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_skill] as MstSkillList;
			if (skillList == null) {
				// Unlike GetActualList, this returns an empty type list rather than null when the
				// table or row is missing.
				return new ParameterTypeList (null);
			}
			MstSkill skillData = skillList[string.Format("{0}.{1}", skillId, skillLevel)];
			if (skillData == null) {
				return new ParameterTypeList (null);
			}
			return skillData.TypeList;
		}

		// スキルエフェクトを作成.
        private ParamEffect.ParamEffect MakeSkillEffect(int id, eActor actor, SkillActualData actualData){
            if (actualData == null) {
                return null;
            }
            eSkillActualType actualType = actualData.ActualType;
            // Every entry is cast to SkillActual_Active before the type switch. An entry of any
            // other class throws InvalidCastException.
            eSkillSetting setting = ((SkillActual_Active)actualData).setting;
            eSkillTargetSide side = ((SkillActual_Active)actualData).side;
            double value = 0.0d;
            // Each of the four stat types reads its own bonus field. Types not listed keep value 0
            // but still produce an effect.
            switch (actualType) {
                case eSkillActualType.ACL:
                    value = ((SkillActualData_ACL)actualData).powBonus;
                    break;
                case eSkillActualType.SPD:
                    value = ((SkillActualData_SPD)actualData).spdBonus;
                    break;
                case eSkillActualType.STM:
                    value = ((SkillActualData_STM)actualData).stmBonus;
                    break;
                case eSkillActualType.CRV:
                    value = ((SkillActualData_CRV)actualData).crvBonus;
                    break;
                // These three types never become a ParamEffect.
                case eSkillActualType.EXP:
                case eSkillActualType.LOT:
                case eSkillActualType.EVT:
                    return null;
            }

            // The bonus is narrowed from double to float here.
            ParamEffect.ParamEffect skillEffect = new ParamEffect.ParamEffect(id, actualType, (float)value, side, setting);
            skillEffect.ActualData = actualData;
            return skillEffect;
        }

    }
}
