using UnityEngine;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// データ取得ユーティリティ
/// </summary>
public class cDataContainerUtl
{

}
