/*
 * Fetches a mission master record by ID from the m_mission table held by the IDBManager singleton.
 */
using UnityEngine;

using GameSys.Data;

public class cMstUtl {
public static GameSys.Data.IDB.Impl.MstMission GetMstMission(string strId) {
    GameSys.Data.IDB.Impl.MstMissionList mstList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_mission] as GameSys.Data.IDB.Impl.MstMissionList;
    GameSys.Data.IDB.Impl.MstMission mst = mstList[strId];
    return mst;
}


}
