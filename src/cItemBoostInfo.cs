using UnityEngine;

/// <summary>
/// ブ`スト力・仕|・チ控用情
/// </summary>
public class cItemBoostInfo{
	/// <summary>
	/// 明
	/// </summary>
	public string Description;
	/// <summary>
	/// 消費コスト
	/// </summary>
	public int CostNum;

}
