/// <summary>
/// アセットバンドルリスト(AssetBundleList_{name}.xml)のローダー
/// </summary>
public class LoadXmls_AssetBundleList : ILoadXmlUser
{
	protected override string getfilename(string name){
		// The list file's path comes from the shared path builder, picked by the AssetBundleList
		// stream type below.
		return LoaderSetting_Method.getApiPath(name, getStreamType());
	}

	public override LoaderSetting.pathType getStreamType(){
		return LoaderSetting.pathType.AssetBundleList;
	}
}
