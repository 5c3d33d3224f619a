using UnityEngine;

using EvviNix.Game.Const;

/// <summary>
/// Compe Categoryマスタを利用する処理
/// </summary>
public class cCompeCategoryRoundDataRequest : cCategoryRoundDataRequestBase<CompeCategoryRoundData>
{
}
