using UnityEngine;


/// <summary>
/// デバッグ用の共通Config.
/// </summary>
public abstract class DebugCommConfig : ScriptableObject
{
	/// <summary>
	/// コンフィグレーション名を取得.
	/// </summary>
	public abstract string ConfiguratonName { get; }

	/// <summary>
	/// 通信時ランダムでエラーをかまくるかの設定.
	/// </summary>
	public abstract bool IsEnableRandomNetError { get; }

	/// <summary>
	/// 通信時ランダムでエラーをかまくる際の確率を取得.
	/// </summary>
	public abstract float RandomNetErrorRate { get; }

	/// <summary>
	/// デバックAPI.
	/// </summary>
	public abstract bool IsEnableDebugApiParam { get; }
	
	/// <summary>
	/// デバックAPI.
	/// </summary>
	public abstract string DebugApiRequestParam { get; }

	/// <summary>
	/// デバッグデータの出力pathを取得.
	/// </summary>
	public abstract string DebugDataOutputDirName { get; }

	/// <summary>
	/// デバックメニューの表示有無を取得.
	/// </summary>
	public abstract bool IsDebugMenuEnable { get; }

	/// <summary>
	/// デバックメニューを表示させるためのタッチ回数を取得.
	/// </summary>
	public abstract int DebugRaiseMenuTouchCount { get; }

	/// <summary>
	/// デバック情報をファイル出力するか.
	/// </summary>
	public abstract bool IsOutputSecureSaveLog { get; }

	/// <summary>
	/// デバックログをサーバーに送信するか.
	/// </summary>
	public abstract bool EnabledSendClientLog { get; }

	/// <summary>
	/// デバックメニューのGUISkinを取得.
	/// </summary>
	public abstract GUISkin DebugMenuSkin{ get; }
}
