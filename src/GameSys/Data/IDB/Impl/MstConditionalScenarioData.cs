/*
 * Declares the conditional scenario master table and its row type; loading is left to
 * BaseListMasterData, the list only naming its storage tag, and each row is keyed by id as decimal
 * text.
 */
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstConditionalScenarioDataList: BaseListMasterData<MstConditionalScenarioData>
    {
        public MstConditionalScenarioDataList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_conditional_scenario_data; }
    }


    [Serializable()]
    public class MstConditionalScenarioData: ISKLEntry
    {
        public uint           id;
        public uint manageNo;
        public string dollId;
        public uint order;
        public uint           condition;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return id.ToString(); }
    }
}
