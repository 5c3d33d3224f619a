using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;

/// <summary>
/// Sp Categoryマスタを利用する処理
/// </summary>
public class cSpCategoryRoundDataRequest : cCategoryRoundDataRequestBase<SpCategoryRoundData>
{
}
