/*
 * Specializes MissionList for Sp missions by overriding only the category and mission API
 * identifiers and their master tables. cMissionListRequestBase reports MissionApiName, so requests
 * for this type are named after the Sp mission API.
 */
using UnityEngine;

using GameSys.Data.IDB;
using LitJson;

/// <summary>
/// Spミッションの取得
/// </summary>
public class SpMissionList : MissionList
{
    public override EvviNix.Game.Const.eApiInfo CategoryApiName {
        get { return EvviNix.Game.Const.eApiInfo.GetMissionCategorySpDataList; }
    }
    public override EvviNix.Game.Const.eApiInfo MissionApiName {
        get { return EvviNix.Game.Const.eApiInfo.GetMissionSpDataList; }
    }
    public override GameSys.Data.IDB.eIDBD MstCategoryIDB {
        get { return GameSys.Data.IDB.eIDBD.m_sp_mission_category; }
    }
    public override GameSys.Data.IDB.eIDBD MstMissionIDB {
        get { return GameSys.Data.IDB.eIDBD.m_sp_mission; }
    }
}
