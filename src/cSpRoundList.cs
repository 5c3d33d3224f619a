/*
 * Supplies the special-event round master table and special-event user stats table to cRoundList,
 * which builds its round panels from them.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cSpRoundList : cRoundList
{
	public cSpRoundList(){}

	protected override MstRoundList GetMstRoundList()
	{
		return SingletonBehaviour<IDBManager>.Instance[eIDBD.m_sp_round] as MstSpRoundList;
    }

	protected override UserRoundList GetUserRoundList()
	{
		return SingletonBehaviour<IDBManager>.Instance[eIDBD.sp_round_stats] as UserSpRoundList;
    }
}
