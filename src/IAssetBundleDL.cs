/// <summary>
/// アセットバンドルのダウンロードを行うロケーション
/// </summary>
public abstract class IAssetBundleDL<T> : LocationEntityBase<T> where T : IAssetBundleDL<T>
{
	/// <summary>
	/// 整合性データのダウンロード記録をリロード
	/// Starts a fresh location, dropping one still running; callback runs once it has finished.
	/// </summary>
	public static void Reload(System.Action callback){
		ClearLocation();
		getInstance().OnLoaded = callback ?? (() => {});
	}
}
