using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// Round list for competitions; only the master and user tables differ.
/// </summary>
public class cCompeRoundList : cRoundList
{
	public cCompeRoundList(){}

	/// <summary>
	/// Returns null if the stored table is not an MstCompeRoundList.
	/// </summary>
	protected override MstRoundList GetMstRoundList()
	{
		MstRoundList ret = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_round] as MstCompeRoundList;
		return ret;
    }

	protected override UserRoundList GetUserRoundList()
	{
		UserRoundList ret = SingletonBehaviour<IDBManager>.Instance[eIDBD.compe_round_stats] as UserCompeRoundList;
		return ret;
    }
}
