/*
 * Loads good-training rows, keyed by training id and doll, and finds them per doll or by both
 * keys. A full load clears the list first; a patch adds its rows on top. Parse failures are logged
 * and give null.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstGoodTrainingList: BaseListMasterData<MstGoodTraining>
    {
        public MstGoodTrainingList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_good_training; }

        public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
        {

            DecodeResultPayloadList<MstGoodTraining> dc = null;
            try
            {
                dc = JsonMapper.ToObject<DecodeResultPayloadList<MstGoodTraining>>(json_text);
                if (dc == null) return null;

                // !is_patch_data passes true on a full load and false on a patch, the flag the
                // other tables pass to clear before inserting.
                list.InjectionFromList(dc.res_list, !is_patch_data);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
                UnityEngine.Debug.LogError("Data parse error in " + GetType().Name);
                return null;
            }
            
            return this;
        }

        public List<MstGoodTraining> GetGoodTrainingList(string dollId)
        {
            return list.FindAll(x => x.dollId == dollId);
        }
        public MstGoodTraining GetGoodTraining(uint id, string dollId)
        {
            // Builds the key exactly as GetUniqueKey does: id 4 with doll "a" looks up "4.a".
            return this[id.ToString() + "." + dollId];
        }
    }


    [Serializable()]
    public class MstGoodTraining : ISKLEntry
    {
        public uint id;
        public string dollId;
        public uint type;
        public uint power;
        public uint speed;
        public uint technic;
        public uint stamina;
        public uint mental;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return id.ToString() + "." + dollId; }
    }
}
