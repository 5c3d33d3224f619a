using UnityEngine;


/// <summary>
///////////////////////////////////////////////////////////
// 参照する Configuration を読み込む
//
///////////////////////////////////////////////////////////
/// </summary>
public class ConfigSelector : SingletonBehaviour<ConfigSelector> {

	/// <summary>
	/// 通信用のConfig を取得.
	/// </summary>
	public CommConfig Comm;

	/// <summary>
	/// デバッグ用の共通Config を取得.
	/// </summary>
	public DebugCommConfig Debug;


	/// <summary>
	/// Resources.Load with "as" yields null if the asset is missing or not a CommConfig, and the
	/// log line then throws. Debug is not assigned here.
	/// </summary>
	protected sealed override void AwakeImpl() {
		this.Comm = Resources.Load(ConfigStatic.CONFIG_OBJECT_PATH) as CommConfig;
		UnityEngine.Debug.Log("[CONFIG]Comm.Name=" + Comm.name);
	}

	protected sealed override void DestroyImpl() {
	}
}
