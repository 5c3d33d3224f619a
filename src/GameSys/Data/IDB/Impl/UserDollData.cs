/*
 * Holds one user's doll record as raw stored fields and derives the doll's effective stats from
 * them. Four fields arrive as JSON text; the Deserialize methods turn each into a parsed status or
 * resist object and then null the text, and the stat getters read only those parsed objects. Each
 * stat getter looks the doll up by dollId in the master doll table held by the IDBManager
 * singleton and adds bias and grow bonuses on top of the master value. A static table maps every
 * field name to an action that copies that field from one record into another, and a second table
 * bundles those names into named groups, so a record can be updated one field or one group at a
 * time; copying any of the four JSON fields also runs its parse.
 */
namespace GameSys.Data.IDB.Impl
{
    using GameSys.Data.IDB;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Public fields hold the stored values as they arrive; the capitalised properties below are
    /// read-only views, some of which combine these fields with master data looked up on each read.
    /// </summary>
    [Serializable]
    public class UserDollData : ISKLEntry
    {
        public string userId;
        public uint dollPid;
        public uint nameNo;
        public uint level;
        /// <summary>
        /// Paired with expGauge: Exp is expGauge minus this value, and NeedExp returns it
        /// unchanged.
        /// </summary>
        public uint expLeft;
        public uint expGauge;
        public uint liveTime;
        /// <summary>
        /// Serves as the record's unique key through GetUniqueKey; dollId, not this number, selects
        /// the master doll entry.
        /// </summary>
        public uint dollNo;
        public uint age;
        public uint ratingPoint;
        public string ratingHistory;
        /// <summary>
        /// Key into the master doll table for every derived stat and into cDollUtl.GetDollName; a
        /// value with no master entry makes the stat getters start from 0.
        /// </summary>
        public string dollId;
        public uint ageLiveTime;
        public uint lifetimeLeft;
        public uint physical;
        public uint tension;
        /// <summary>
        /// Transient JSON inputs: each is parsed into the matching object below by its Deserialize
        /// method and then set to null, so after parsing these four strings are empty and only the
        /// parsed objects carry the data.
        /// </summary>
        public string biasParamsJson;
        public string growParamsJson;
        public string biasResistJson;
        public string growResistJson;
        /// <summary>
        /// Parsed bonuses read by the stat getters: bias feeds both the totals and the Base
        /// properties, grow feeds the totals and the Grow properties. Any of the four left null
        /// contributes 0.
        /// </summary>
        public cStatusInfo biasStatus;
        public cStatusInfo growStatus;
        public cResistInfo biasResist;
        public cResistInfo growResist;
        /// <summary>
        /// Twelve appearance slot values, copied together by the "appear" group; none of them
        /// enters a stat calculation here.
        /// </summary>
        public uint bodyPartsSlot;
        public uint armPartsSlot;
        public uint legPartsSlot;
        public uint hairPartsSlot;
        public uint extendPartsSlot_1;
        public uint extendPartsSlot_2;
        public uint bodyOverSlot;
        public uint armOverSlot;
        public uint legOverSlot;
        public uint hairOverSlot;
        public uint extendOverSlot_1;
        public uint extendOverSlot_2;
        public uint inheritBuyCount;
        public string awakeSkillKey;
        public string inheritSkillKey;
        /// <summary>
        /// Field name to copy action: each action takes a target and a source record and writes the
        /// source's value for that one field into the target. Keys are the exact field names, so
        /// renaming a field must be mirrored here and in _partialGroups.
        /// </summary>
        protected internal static Dictionary<string, Action<UserDollData, UserDollData>> _partialActions;
        /// <summary>
        /// Group name to the list of field names it covers; every name listed is a key in
        /// _partialActions. Both tables are static, so they are built once and shared by all
        /// records.
        /// </summary>
        protected internal static Dictionary<string, List<string>> _partialGroups;

        /// <summary>
        /// Runs once before the type is first used and fills both static tables.
        /// </summary>
        static UserDollData()
        {
            // Every stored field has one entry; most actions are plain assignments, while the four
            // JSON entries also parse.
            _partialActions = new Dictionary<string, Action<UserDollData, UserDollData>>
            {
                { "userId", (entry, val) => entry.userId = val.userId },
                { "dollPid", (entry, val) => entry.dollPid = val.dollPid },
                { "nameNo", (entry, val) => entry.nameNo = val.nameNo },
                { "level", (entry, val) => entry.level = val.level },
                { "expLeft", (entry, val) => entry.expLeft = val.expLeft },
                { "expGauge", (entry, val) => entry.expGauge = val.expGauge },
                { "liveTime", (entry, val) => entry.liveTime = val.liveTime },
                { "dollNo", (entry, val) => entry.dollNo = val.dollNo },
                { "age", (entry, val) => entry.age = val.age },
                { "ratingPoint", (entry, val) => entry.ratingPoint = val.ratingPoint },
                { "ratingHistory", (entry, val) => entry.ratingHistory = val.ratingHistory },
                { "dollId", (entry, val) => entry.dollId = val.dollId },
                { "ageLiveTime", (entry, val) => entry.ageLiveTime = val.ageLiveTime },
                { "lifetimeLeft", (entry, val) => entry.lifetimeLeft = val.lifetimeLeft },
                { "physical", (entry, val) => entry.physical = val.physical },
                { "tension", (entry, val) => entry.tension = val.tension },
                {
                    "biasParamsJson", (entry, val) =>
                    {
                        // The incoming JSON is stored on the target before parsing because the
                        // Deserialize method reads the target's own field; parsing then sets that
                        // field back to null, so after the copy the target holds only the
                        // refreshed biasStatus.
                        entry.biasParamsJson = val.biasParamsJson;
                        entry.DeserializeBiasParamsContainer();
                    }
                },
                {
                    "growParamsJson", (entry, val) =>
                    {
                        // Same assign-then-parse order, refreshing growStatus from the source's
                        // growParamsJson.
                        entry.growParamsJson = val.growParamsJson;
                        entry.DeserializeGrowParamsContainer();
                    }
                },
                {
                    "biasResistJson", (entry, val) =>
                    {
                        // Same pattern for the bias resist data, refreshing biasResist.
                        entry.biasResistJson = val.biasResistJson;
                        entry.DeserializeBiasResistContainer();
                    }
                },
                {
                    "growResistJson", (entry, val) =>
                    {
                        // Same pattern for the grow resist data, refreshing growResist.
                        entry.growResistJson = val.growResistJson;
                        entry.DeserializeGrowResistContainer();
                    }
                },
                { "bodyPartsSlot", (entry, val) => entry.bodyPartsSlot = val.bodyPartsSlot },
                { "armPartsSlot", (entry, val) => entry.armPartsSlot = val.armPartsSlot },
                { "legPartsSlot", (entry, val) => entry.legPartsSlot = val.legPartsSlot },
                { "hairPartsSlot", (entry, val) => entry.hairPartsSlot = val.hairPartsSlot },
                { "extendPartsSlot_1", (entry, val) => entry.extendPartsSlot_1 = val.extendPartsSlot_1 },
                { "extendPartsSlot_2", (entry, val) => entry.extendPartsSlot_2 = val.extendPartsSlot_2 },
                { "bodyOverSlot", (entry, val) => entry.bodyOverSlot = val.bodyOverSlot },
                { "armOverSlot", (entry, val) => entry.armOverSlot = val.armOverSlot },
                { "legOverSlot", (entry, val) => entry.legOverSlot = val.legOverSlot },
                { "hairOverSlot", (entry, val) => entry.hairOverSlot = val.hairOverSlot },
                { "extendOverSlot_1", (entry, val) => entry.extendOverSlot_1 = val.extendOverSlot_1 },
                { "extendOverSlot_2", (entry, val) => entry.extendOverSlot_2 = val.extendOverSlot_2 },
                { "inheritBuyCount", (entry, val) => entry.inheritBuyCount = val.inheritBuyCount },
                { "awakeSkillKey", (entry, val) => entry.awakeSkillKey = val.awakeSkillKey },
                { "inheritSkillKey", (entry, val) => entry.inheritSkillKey = val.inheritSkillKey }
            };

            // "all" names every key in _partialActions; "health" covers level, experience, rating,
            // life and condition fields but not age or liveTime; "bonus" holds only the two grow
            // JSON fields, so applying it re-parses growStatus and growResist and leaves the bias
            // objects untouched; "appear" holds the twelve slots; "skill" holds the inherit and
            // awake fields.
            _partialGroups = new Dictionary<string, List<string>>
            {
                {
                    "all", new List<string>
                    {
                        "userId", "dollPid", "nameNo", "level", "expLeft", "expGauge", "liveTime",
                        "dollNo", "age", "ratingPoint", "ratingHistory", "dollId", "ageLiveTime",
                        "lifetimeLeft", "physical", "tension", "biasParamsJson", "growParamsJson",
                        "biasResistJson", "growResistJson", "bodyPartsSlot", "armPartsSlot",
                        "legPartsSlot", "hairPartsSlot", "extendPartsSlot_1", "extendPartsSlot_2",
                        "bodyOverSlot", "armOverSlot", "legOverSlot", "hairOverSlot",
                        "extendOverSlot_1", "extendOverSlot_2", "inheritBuyCount",
                        "awakeSkillKey", "inheritSkillKey"
                    }
                },
                {
                    "health", new List<string>
                    {
                        "level", "expLeft", "expGauge", "ratingPoint", "ratingHistory",
                        "ageLiveTime", "lifetimeLeft", "physical", "tension"
                    }
                },
                {
                    "bonus", new List<string>
                    {
                        "growParamsJson", "growResistJson"
                    }
                },
                {
                    "appear", new List<string>
                    {
                        "bodyPartsSlot", "armPartsSlot", "legPartsSlot", "hairPartsSlot",
                        "extendPartsSlot_1", "extendPartsSlot_2", "bodyOverSlot", "armOverSlot",
                        "legOverSlot", "hairOverSlot", "extendOverSlot_1", "extendOverSlot_2"
                    }
                },
                {
                    "skill", new List<string>
                    {
                        "inheritBuyCount", "awakeSkillKey", "inheritSkillKey"
                    }
                }
            };
        }

        public string dollName
        {
            get
            {
                // Resolved from dollId on every read; nothing is cached on the record.
                return cDollUtl.GetDollName(this.dollId);
            }
        }

        /// <summary>
        /// Returns dollNo in decimal form, e.g. 42 becomes "42"; two records with the same dollNo
        /// give the same key.
        /// </summary>
        public string GetUniqueKey()
        {
            return Convert.ToString(this.dollNo);
        }

        /// <summary>
        /// Total Power is master value plus bias plus grow. Example: master 120, bias 5, grow 10
        /// gives 135. The other status totals below use the same three-part sum with their own
        /// field.
        /// </summary>
        public uint Power
        {
            get
            {
                // The master table is consulted on every read, so a changed dollId takes effect at
                // once.
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                // A missing master entry gives a base of 0 instead of stopping the calculation.
                uint num = (mstDoll != null) ? mstDoll.GetPower() : 0U;
                // Bias and grow are added independently; either may be null without affecting the
                // other.
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Power;
                }
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Power;
                }
                return num;
            }
        }

        /// <summary>
        /// Same sum as Power, using the Speed values from master, bias and grow.
        /// </summary>
        public uint Speed
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetSpeed() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Speed;
                }
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Speed;
                }
                return num;
            }
        }

        /// <summary>
        /// Same sum as Power, using the Technique values.
        /// </summary>
        public uint Technique
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetTechnique() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Technique;
                }
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Technique;
                }
                return num;
            }
        }

        public uint Stamina
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetStamina() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Stamina;
                }
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Stamina;
                }
                return num;
            }
        }

        public uint Mental
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetMental() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Mental;
                }
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Mental;
                }
                return num;
            }
        }

        public uint Heat
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetHeat() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Heat;
                }
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Heat;
                }
                return num;
            }
        }

        /// <summary>
        /// GaugeSpeed follows the same master-plus-bias-plus-grow sum as Power.
        /// </summary>
        public uint GaugeSpeed
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetGaugeSpeed() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.GaugeSpeed;
                }
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.GaugeSpeed;
                }
                return num;
            }
        }

        /// <summary>
        /// Resist totals use the separate biasResist and growResist objects and the master resist
        /// getters, not the status objects; this one reads the resist Heat, which is distinct from
        /// the status Heat used by the Heat property.
        /// </summary>
        public uint ResistHeat
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetResistHeat() : 0U;
                if (this.biasResist != null)
                {
                    num += (uint)this.biasResist.Heat;
                }
                if (this.growResist != null)
                {
                    num += (uint)this.growResist.Heat;
                }
                return num;
            }
        }

        /// <summary>
        /// Same resist sum as ResistHeat, with the Rain values.
        /// </summary>
        public uint ResistRain
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetResistRain() : 0U;
                if (this.biasResist != null)
                {
                    num += (uint)this.biasResist.Rain;
                }
                if (this.growResist != null)
                {
                    num += (uint)this.growResist.Rain;
                }
                return num;
            }
        }

        public uint ResistSnow
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetResistSnow() : 0U;
                if (this.biasResist != null)
                {
                    num += (uint)this.biasResist.Snow;
                }
                if (this.growResist != null)
                {
                    num += (uint)this.growResist.Snow;
                }
                return num;
            }
        }

        public uint ResistDesert
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetResistDesert() : 0U;
                if (this.biasResist != null)
                {
                    num += (uint)this.biasResist.Desert;
                }
                if (this.growResist != null)
                {
                    num += (uint)this.growResist.Desert;
                }
                return num;
            }
        }

        public uint ResistWind
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetResistWind() : 0U;
                if (this.biasResist != null)
                {
                    num += (uint)this.biasResist.Wind;
                }
                if (this.growResist != null)
                {
                    num += (uint)this.growResist.Wind;
                }
                return num;
            }
        }

        /// <summary>
        /// Base values are master plus bias only, leaving out grow; for each stat the total equals
        /// its Base plus its Grow, e.g. Power 135 = PowerBase 125 + PowerGrow 10.
        /// </summary>
        public uint PowerBase
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetPower() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Power;
                }
                return num;
            }
        }

        /// <summary>
        /// Same as PowerBase for Speed: master plus bias, no grow.
        /// </summary>
        public uint SpeedBase
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetSpeed() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Speed;
                }
                return num;
            }
        }

        public uint TechniqueBase
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetTechnique() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Technique;
                }
                return num;
            }
        }

        public uint StaminaBase
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetStamina() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Stamina;
                }
                return num;
            }
        }

        public uint MentalBase
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetMental() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Mental;
                }
                return num;
            }
        }

        public uint HeatBase
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetHeat() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.Heat;
                }
                return num;
            }
        }

        public uint GaugeSpeedBase
        {
            get
            {
                MstDollList mstDollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll] as MstDollList;
                MstDoll mstDoll = mstDollList[this.dollId];
                uint num = (mstDoll != null) ? mstDoll.GetGaugeSpeed() : 0U;
                if (this.biasStatus != null)
                {
                    num += (uint)this.biasStatus.GaugeSpeed;
                }
                return num;
            }
        }

        /// <summary>
        /// Grow values are the grow bonus alone, or 0 when growStatus is null; they need no master
        /// lookup.
        /// </summary>
        public uint PowerGrow
        {
            get
            {
                uint num = 0U;
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Power;
                }
                return num;
            }
        }

        public uint SpeedGrow
        {
            get
            {
                uint num = 0U;
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Speed;
                }
                return num;
            }
        }

        public uint TechniqueGrow
        {
            get
            {
                uint num = 0U;
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Technique;
                }
                return num;
            }
        }

        public uint StaminaGrow
        {
            get
            {
                uint num = 0U;
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Stamina;
                }
                return num;
            }
        }

        public uint MentalGrow
        {
            get
            {
                uint num = 0U;
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Mental;
                }
                return num;
            }
        }

        public uint HeatGrow
        {
            get
            {
                uint num = 0U;
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.Heat;
                }
                return num;
            }
        }

        public uint GaugeSpeedGrow
        {
            get
            {
                uint num = 0U;
                if (this.growStatus != null)
                {
                    num += (uint)this.growStatus.GaugeSpeed;
                }
                return num;
            }
        }

        /// <summary>
        /// Computed as expGauge minus expLeft: with expGauge 100 and expLeft 30 the result is 70.
        /// </summary>
        public uint Exp
        {
            get
            {
                return this.expGauge - this.expLeft;
            }
        }

        /// <summary>
        /// Returns the raw expLeft, so Exp plus NeedExp always equals expGauge.
        /// </summary>
        public uint NeedExp
        {
            get
            {
                return this.expLeft;
            }
        }

        /// <summary>
        /// Returns the raw expGauge, the total that Exp and NeedExp add up to.
        /// </summary>
        public uint NexpExp
        {
            get
            {
                return this.expGauge;
            }
        }

        public uint Age
        {
            get
            {
                return this.age;
            }
        }

        public uint LiveTime
        {
            get
            {
                return this.liveTime;
            }
        }

        public uint AgeLiveTime
        {
            get
            {
                return this.ageLiveTime;
            }
        }

        public uint LifetimeLeft
        {
            get
            {
                return this.lifetimeLeft;
            }
        }

        public uint Physical
        {
            get
            {
                return this.physical;
            }
        }

        public uint Tension
        {
            get
            {
                return this.tension;
            }
        }

        public uint InheritBuyCount
        {
            get
            {
                return this.inheritBuyCount;
            }
        }

        /// <summary>
        /// Parses biasParamsJson into biasStatus and then clears the text, so it must run while the
        /// field still holds the JSON; the biasParamsJson copy action calls it right after
        /// assigning that text.
        /// </summary>
        public void DeserializeBiasParamsContainer()
        {
            this.biasStatus = ParamsContainer.DeserializeParamsContainer(this.biasParamsJson).GetStatusInfo();
            // Clearing the text leaves biasStatus as the only copy of these values.
            this.biasParamsJson = null;
        }

        /// <summary>
        /// Grow counterpart of DeserializeBiasParamsContainer, feeding growStatus and so the totals
        /// and the Grow properties.
        /// </summary>
        public void DeserializeGrowParamsContainer()
        {
            this.growStatus = ParamsContainer.DeserializeParamsContainer(this.growParamsJson).GetStatusInfo();
            this.growParamsJson = null;
        }

        /// <summary>
        /// Parses biasResistJson into biasResist, which the Resist properties read, then clears the
        /// text.
        /// </summary>
        public void DeserializeBiasResistContainer()
        {
            this.biasResist = ResistContainer.DeserializeResistContainer(this.biasResistJson).GetResistInfo();
            this.biasResistJson = null;
        }

        /// <summary>
        /// Parses growResistJson into growResist, then clears the text; the growResistJson copy
        /// action runs it, so the "bonus" group does too.
        /// </summary>
        public void DeserializeGrowResistContainer()
        {
            this.growResist = ResistContainer.DeserializeResistContainer(this.growResistJson).GetResistInfo();
            this.growResistJson = null;
        }
    }
}
