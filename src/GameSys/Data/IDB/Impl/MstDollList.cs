/*
 * Loads the doll master table from JSON and decodes each doll's packed stat and resistance texts
 * into cStatusInfo and cResistInfo objects before storing the rows. is_patch_data is not read, so
 * patch and full loads take the same path. MstDoll's getters read the decoded objects and give 0
 * when an object is null. They therefore return real values only after both Deserialize methods
 * have run, which applyFromJSON_Impl does for each row it stores.
 */
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstDollList: BaseListMasterData<MstDoll>
	{
        public MstDollList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_doll; }

        public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
        {
            BaseMasterData.DecodeResultPayload<MstDoll> dc = null;
            try
            {
                dc = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstDoll>>(json_text);
                if (dc == null) return null;

                //パラメータのコンテナ文字列デコード
                foreach (var kv in dc.res_list)
                {
                    // Both decodes run before InjectionFromDictionary, so an exception in either
                    // leaves the stored list as it was and the method returns null.
                    kv.Value.DeserializeBaseParamsContainer();
                    kv.Value.DeserializeBaseResistContainer();
                }

                //いずれにしてもクリア
                list.InjectionFromDictionary(dc.res_list);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
                UnityEngine.Debug.LogError("Data parse error in " + GetType().Name);
                return null;
            }
            return this;
        }
	}


    [Serializable()]
    public class MstDoll : ISKLEntry
    {
        public string id;
        public uint manageNo;
        /// <summary>
        /// Raw text from the JSON row; it becomes null once decoded into baseStatus, and
        /// baseResistJson likewise into baseResist.
        /// </summary>
        public string baseParamsJson;
        public string baseResistJson;

        public cStatusInfo baseStatus;
        public cResistInfo baseResist;
        public uint tensionTerm;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return id; }

        /// <summary>
        /// Each getter below returns 0 instead of failing when its object was never decoded.
        /// </summary>
        public uint GetPower()
        {
            return (uint)(baseStatus == null ? 0 : baseStatus.Power);
        }
        public uint GetSpeed()
        {
            return (uint)(baseStatus == null ? 0 : baseStatus.Speed);
        }
        public uint GetTechnique()
        {
            return (uint)(baseStatus == null ? 0 : baseStatus.Technique);
        }
        public uint GetStamina()
        {
            return (uint)(baseStatus == null ? 0 : baseStatus.Stamina);
        }
        public uint GetMental()
        {
            return (uint)(baseStatus == null ? 0 : baseStatus.Mental);
        }

        public uint GetHeat()
        {
            return (uint)(baseStatus == null ? 0 : baseStatus.Heat);
        }
        public uint GetGaugeSpeed()
        {
            return (uint)(baseStatus == null ? 0 : baseStatus.GaugeSpeed);
        }
        public uint GetResistHeat()
        {
            return (uint)(baseResist == null ? 0 : baseResist.Heat);
        }
        public uint GetResistRain()
        {
            return (uint)(baseResist == null ? 0 : baseResist.Rain);
        }
        public uint GetResistSnow()
        {
            return (uint)(baseResist == null ? 0 : baseResist.Snow);
        }
        public uint GetResistDesert()
        {
            return (uint)(baseResist == null ? 0 : baseResist.Desert);
        }
        public uint GetResistWind()
        {
            return (uint)(baseResist == null ? 0 : baseResist.Wind);
        }

        //パラメータ文字列デコード
        public void DeserializeBaseParamsContainer()
        {
            // The text is dropped after decoding, so a second call hands null to ParamsContainer
            // instead of the original text.
            baseStatus = ParamsContainer.DeserializeParamsContainer(baseParamsJson).GetStatusInfo();
            baseParamsJson = null;
        }
        //パラメータ文字列デコード
        public void DeserializeBaseResistContainer()
        {
            // Same one-shot pattern as the stat decode: baseResistJson is nulled after use.
            baseResist = ResistContainer.DeserializeResistContainer(baseResistJson).GetResistInfo();
            baseResistJson = null;
        }
    }
}
