/*
 * Concrete request wrapper that uses the plain MissionList module unchanged.
 */
using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;

public class cMissionListRequest : cMissionListRequestBase<MissionList>
{
}
