/*
 * Declares the date scenario master table and its row type, with the same fields as the
 * conditional scenario rows; BaseListMasterData does the loading, and each row is keyed by its id
 * in decimal text.
 */
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
    [Serializable()]
    public class MstDateScenarioDataList : BaseListMasterData<MstDateScenarioData>
    {
        public MstDateScenarioDataList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag()
        {
            return eIDBD.m_date_scenario_data;
        }
    }


    [Serializable()]
    public class MstDateScenarioData : ISKLEntry
    {
        public uint id;
        public uint manageNo;
        public string dollId;
        public uint order;
        public uint condition;

        // ISKLEntry 実装 
        public string GetUniqueKey()
        {
            return id.ToString();
        }
    }
}
