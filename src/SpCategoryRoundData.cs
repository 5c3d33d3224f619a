/*
 * Specializes CategoryRoundData for SpEvent missions without adding logic. It only overrides the
 * reported API, master round table, user round-stats table and mission kind.
 * cCategoryRoundDataRequestBase takes its API info from MstRoundApiName, so requests for this type
 * report the Sp round API.
 */
using UnityEngine;

using GameSys.Data.IDB;
using LitJson;

/// <summary>
/// Spミッションの取得
/// </summary>
public class SpCategoryRoundData : CategoryRoundData
{
    /// <summary>
    /// Spミッション情報取得
    ///     ※APIやマスターDB取得にcategoryId、stage_capが利用される可能性があるため、
    ///       各APIの実装プラットフォーム（Classのサブクラス）で以下のメソッドを上書きすることも想定される
    /// </summary>
    public override EvviNix.Game.Const.eApiInfo MstRoundApiName {
        get { return EvviNix.Game.Const.eApiInfo.GetRoundSpDataList; }
    }
    public override GameSys.Data.IDB.eIDBD MstRoundIDB {
        get { return GameSys.Data.IDB.eIDBD.m_sp_round; }
    }
    public override GameSys.Data.IDB.eIDBD UserRoundIDB {
        get { return GameSys.Data.IDB.eIDBD.sp_round_stats; }
    }
    public override EvviNix.Game.Const.eMissionKind MissionKind {
        get { return EvviNix.Game.Const.eMissionKind.SpEvent; }
    }
}
