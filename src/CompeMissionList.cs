/// <summary>
/// Compeミッションの取得
/// </summary>
public class CompeMissionList : MissionList
{
    /// <summary>
    /// Uses the Compe category and mission APIs and master tables in place of the base ones.
    /// </summary>
    public override EvviNix.Game.Const.eApiInfo CategoryApiName {
        get { return EvviNix.Game.Const.eApiInfo.GetMissionCategoryCompeDataList; }
    }
    public override EvviNix.Game.Const.eApiInfo MissionApiName {
        get { return EvviNix.Game.Const.eApiInfo.GetMissionCompeDataList; }
    }
    public override GameSys.Data.IDB.eIDBD MstCategoryIDB {
        get { return GameSys.Data.IDB.eIDBD.m_compe_mission_category; }
    }
    public override GameSys.Data.IDB.eIDBD MstMissionIDB {
        get { return GameSys.Data.IDB.eIDBD.m_compe_mission; }
    }
}
