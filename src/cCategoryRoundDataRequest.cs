using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;

/// <summary>
/// SAS Categoryマスタを利用する処理
/// </summary>
public class cCategoryRoundDataRequest : cCategoryRoundDataRequestBase<CategoryRoundData>
{
}
