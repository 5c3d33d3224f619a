using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;

/// <summary>
/// Compeミッション用
/// </summary>
public class cCompeMissionListRequest : cMissionListRequestBase<CompeMissionList>
{
}
