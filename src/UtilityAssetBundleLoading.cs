/// <summary>
/// アセットバンドル読み込みのユーティリティ
/// </summary>
public class UtilityAssetBundleLoading
{
	/// <summary>
	/// キャッシュのクリア
	/// Empties the engine's download cache and the decrypted bundle files, so every bundle is
	/// downloaded again.
	/// </summary>
	public static void CleanCache(){
		UnityEngine.Caching.CleanCache();
		AssetBundleCacheIO.ClearNow();
	}
}
