using UnityEngine;

/// <summary>
/// サポート一覧のパラメータ
/// </summary>
public static class cHelperSelectParam
{
	/// <summary>
	/// ユーザ一覧を強制的に取得するフラグ
	/// </summary>
	public static bool ForceGetFlag { get; set; }
}
