/*
 * Holds one kind of user points and its count, keyed by the point type. _partialActions copies a
 * named field from the second entry into the first, and _partialGroups names which fields a group
 * update covers.
 */
using System;
using System.Collections.Generic;
using GameSys.Data.IDB;

/// <summary>
/// 所持ポイント1種.
/// </summary>
[Serializable]
public class UserWallet : ISKLEntry {
	public string								pointType;									// ポイント種別
	public uint									point;										// 所持数

	/// <summary>
	/// 部分更新セットのビルドに必要な内部データ.
	/// </summary>
	#region Protected Region
	protected internal static Dictionary<String, Action<UserWallet, UserWallet>> _partialActions = new Dictionary<String, Action<UserWallet, UserWallet>>{
		{"point", 			(entry, val)=> {entry.point=val.point;}},
	};
	/// <summary>
	/// The "all" group lists every key of _partialActions, which here is point alone.
	/// </summary>
	protected internal static Dictionary<String, List<String>> _partialGroups = new Dictionary<String, List<String>>{
		{"all", new List<String>{"point",}},
	};
	#endregion // Protected Region

	public UserWallet() {
	}

	/// <summary>
	/// Key取得。The point type, e.g. "paid_point".
	/// </summary>
	public string GetUniqueKey() {
		return this.pointType;
	}
}
