/*
 * Supplies development debug settings by overriding DebugCommConfig's properties with values from
 * serialized fields set in the inspector. Most getters return a field as is, but the random net
 * error flag and rate both come from one percentage field, and the debug menu flag also checks the
 * touch count range.
 */
using UnityEngine;

/// <summary>
/// デバッグ用通信設定クラス.
/// <remarks>
/// 開発時にしか使用しないので、アタッチしていない場合に備えてデフォルト値を詰めています。
/// 本番時のデフォルト値は<see cref="DebugCommConfig_Release"/>クラス側で
/// プレハブにアタッチされていない場合でも安全なように、と記述しています。
/// </remarks>
/// </summary>
public class DebugCommConfig_Develop : DebugCommConfig
{
	/// <summary>
	/// Whole percent, 0 to disable: IsEnableRandomNetError is true for any value above 0, and
	/// RandomNetErrorRate divides by 100, so 25 yields 0.25.
	/// </summary>
	[SerializeField] private int randomNetErrorRate = 0;
	[SerializeField] private bool isEnableDebugApiParam = false;
	[SerializeField] private string debugApiRequestParam = string.Empty;
	[SerializeField] private string debugDataOutDirName = "DebugOut";
	[SerializeField] private bool debugMenuEnable = false;
	/// <summary>
	/// IsDebugMenuEnable also needs this to be 1 to 5 inclusive, so 3 passes, but 0 or 6 keeps the
	/// menu off even when debugMenuEnable is true.
	/// </summary>
	[SerializeField] private int debugRaiseMenuTouchCount = 3;
	[SerializeField] private bool debugOutputSecureSaveLog = false;
	[SerializeField] private GUISkin debugDebugMenuSkin = null;
	/// <summary>
	/// No initializer, so false unless set.
	/// </summary>
	[SerializeField] private bool enabledSendClientLog;

	/// <summary> 名前取得.(デバッグ用) </summary>
	public override string ConfiguratonName { get { return base.name; } }

	/// <summary> ランダムネットエラーが有効かどうか </summary>
	public override bool IsEnableRandomNetError { get { return this.randomNetErrorRate > 0; } }

	/// <summary> ランダムネットエラー発生確率 </summary>
	public override float RandomNetErrorRate { get { return (float)this.randomNetErrorRate / 100.0f; } }

	/// <summary> API呼び出しパラメータ書き換えが有効かどうか </summary>
	public override bool IsEnableDebugApiParam { get { return this.isEnableDebugApiParam; } }

	/// <summary> API呼び出しパラメータ書き換え内容 </summary>
	public override string DebugApiRequestParam { get { return this.debugApiRequestParam; } }

	/// <summary> デバッグ用データ出力先ディレクトリ名 </summary>
	public override string DebugDataOutputDirName { get { return this.debugDataOutDirName; } }

	/// <summary> デバッグメニューが有効かどうか </summary>
	public override bool IsDebugMenuEnable { get { return debugMenuEnable && 0 < this.debugRaiseMenuTouchCount && this.debugRaiseMenuTouchCount <= 5; } }

	/// <summary> デバッグメニューを呼び出すためのタッチ数 </summary>
	public override int DebugRaiseMenuTouchCount { get { return this.debugRaiseMenuTouchCount; } }

	/// <summary> セキュアストレージログ出力をするかどうか </summary>
	public override bool IsOutputSecureSaveLog { get { return this.debugOutputSecureSaveLog; } }

	/// <summary> クライアントログを送るかどうか </summary>
	public override bool EnabledSendClientLog { get { return this.enabledSendClientLog; } }
	
	public override GUISkin DebugMenuSkin
	{
		get { return this.debugDebugMenuSkin; }
	}
}
