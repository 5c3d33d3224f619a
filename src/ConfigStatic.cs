/// <summary>
/// Holds three static read-only strings: an asset bundle address, a config object path and a name.
/// </summary>
public class ConfigStatic
{
	public static readonly string ASSETBUNDLE_URL = "https://patch-cdn.example/AssetBundle";
	public static readonly string CONFIG_OBJECT_PATH = "CommConfig/_for_Release/CommConfig_Release_Android";
	public static readonly string name_of_AssetBundleDLFromXML = "Android_201510a";
}
