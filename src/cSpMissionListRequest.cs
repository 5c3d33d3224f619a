using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;

/// <summary>
/// Spミッション用
/// </summary>
public class cSpMissionListRequest : cMissionListRequestBase<SpMissionList>
{
}
