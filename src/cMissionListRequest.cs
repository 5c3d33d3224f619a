using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;
using Master;

/// <summary>
/// Uses the base MissionList module with no overrides.
/// </summary>
public class cMissionListRequest : cMissionListRequestBase<MissionList>
{
}
