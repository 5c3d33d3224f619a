/*
 * Declares the episode scenario master table and its row type; BaseListMasterData does the
 * loading, the list only names its tag, and rows are keyed by id in decimal text.
 */
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
    [Serializable()]
    public class MstEpisodeScenarioDataList : BaseListMasterData<MstEpisodeScenarioData>
    {
        public MstEpisodeScenarioDataList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag()
        {
            return eIDBD.m_episode_scenario_data;
        }
    }


    [Serializable()]
    public class MstEpisodeScenarioData : ISKLEntry
    {
        public uint id;
        public uint manageNo;
        public string dollId;
        public uint order;

        // ISKLEntry 実装 
        public string GetUniqueKey()
        {
            return id.ToString();
        }
    }
}
