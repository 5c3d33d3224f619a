using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;
using Master;

/// <summary>
/// Compeミッション用
/// </summary>
public class cCompeMissionListRequest : cMissionListRequestBase<CompeMissionList>
{
}
