/*
 * Supplies the competition round master table and competition user stats table to cRoundList,
 * which builds its round panels from whichever tables these overrides return.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cCompeRoundList : cRoundList
{
	public cCompeRoundList(){}

	protected override MstRoundList GetMstRoundList()
	{
		return SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_round] as MstCompeRoundList;
    }

	protected override UserRoundList GetUserRoundList()
	{
		return SingletonBehaviour<IDBManager>.Instance[eIDBD.compe_round_stats] as UserCompeRoundList;
    }
}
