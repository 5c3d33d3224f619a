/// <summary>
/// Compeミッションのラウンド取得
/// </summary>
public class CompeCategoryRoundData : CategoryRoundData
{
    /// <summary>
    /// Uses the Compe round list API and Compe master and user tables in place of the base ones.
    /// </summary>
    public override EvviNix.Game.Const.eApiInfo MstRoundApiName {
        get { return EvviNix.Game.Const.eApiInfo.GetRoundCompeDataList; }
    }
    public override GameSys.Data.IDB.eIDBD MstRoundIDB {
        get { return GameSys.Data.IDB.eIDBD.m_compe_round; }
    }
    public override GameSys.Data.IDB.eIDBD UserRoundIDB {
        get { return GameSys.Data.IDB.eIDBD.compe_round_stats; }
    }
    public override EvviNix.Game.Const.eMissionKind MissionKind {
        get { return EvviNix.Game.Const.eMissionKind.Compe; }
    }
}
