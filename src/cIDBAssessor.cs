/*
 * Fetches the manager's database for an enum key, cast to T, or null when the types don't match.
 */
using UnityEngine;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public static class cIDBAssessor<T> where T : class {
	
	public static T Get(eIDBD db_name){
		return SingletonBehaviour<IDBManager>.Instance[db_name] as T;
	}
	
}
