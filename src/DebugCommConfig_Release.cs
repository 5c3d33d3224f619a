using UnityEngine;

/// <summary>
/// デバッグ用通信設定クラス(リリース用).
/// </summary>
public class DebugCommConfig_Release : DebugCommConfig
{
	/// <summary> 名前取得.(デバッグ用) </summary>
	public override string ConfiguratonName { get { return base.name; } }
	
	/// <summary> ランダムネットエラーが有効かどうか </summary>
	public override bool IsEnableRandomNetError
	{
		get { return false; }
	}

	/// <summary> ランダムネットエラー発生確率 </summary>
	public override float RandomNetErrorRate
	{
		get { return 0.0f; }
	}

	/// <summary> API呼び出しパラメータ書き換えが有効かどうか </summary>
	public override bool IsEnableDebugApiParam
	{
		get { return false; }
	}

	/// <summary> API呼び出しパラメータ書き換え内容 </summary>
	public override string DebugApiRequestParam
	{
		get { return string.Empty; }
	}

	/// <summary> デバッグ用データ出力先ディレクトリ名 </summary>
	public override string DebugDataOutputDirName
	{
		// Always this fixed name in release, never empty.
		get { return "_D"; }
	}

	/// <summary> デバッグメニューが有効かどうか </summary>
	public override bool IsDebugMenuEnable
	{
		get { return false; }
	}

	/// <summary> デバッグメニューを呼び出すためのタッチ数 </summary>
	public override int DebugRaiseMenuTouchCount
	{
		// 99 lies outside the 1 to 5 range the develop config accepts; the menu is off here anyway
		// because IsDebugMenuEnable returns false.
		get { return 99; }
	}

	/// <summary> セキュアストレージログ出力をするかどうか </summary>
	public override bool IsOutputSecureSaveLog
	{
		get { return false; }
	}

	public override GUISkin DebugMenuSkin
	{
		// No skin in release, so callers always receive null.
		get { return null; }
	
	}

	/// <summary> クライアントログを送るかどうか </summary>
	public override bool EnabledSendClientLog 
	{ 
		get { return false; } 
	}
}
