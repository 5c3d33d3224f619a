/// <summary>
/// サーバのアセットバンドル({major}/{platform}/{name}.unity3d)のローダー
/// The path is the one the download history checks the cache file of.
/// </summary>
public class LoadAssetBundles_Containts : ILoadAssetBundleUser
{
	protected override string getfilename(string name){
		return LoaderSetting_Method.getApiPath(name, getStreamType());
	}

	public override LoaderSetting.pathType getStreamType(){
		return LoaderSetting.pathType.AssetBundleFromWWW;
	}
}
