using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// Round list for special events; only the master and user tables differ.
/// </summary>
public class cSpRoundList : cRoundList
{
	public cSpRoundList(){}

	/// <summary>
	/// Returns null if the stored table is not an MstSpRoundList.
	/// </summary>
	protected override MstRoundList GetMstRoundList()
	{
		MstRoundList ret = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_sp_round] as MstSpRoundList;
		return ret;
    }

	protected override UserRoundList GetUserRoundList()
	{
		UserRoundList ret = SingletonBehaviour<IDBManager>.Instance[eIDBD.sp_round_stats] as UserSpRoundList;
		return ret;
    }
}
