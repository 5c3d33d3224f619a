/*
 * Supplies the API and asset-bundle base URLs that LoaderSetting_Method joins with file names to
 * build request URLs.
 */
using UnityEngine;

/// <summary>
/// パスに関する事を
/// Ｉｎｓｐｅｃｔｏｒから設定できるItemでシングルトン
/// </summary>
public class UrlTarget : MonoBehaviour {
    public static string BUNDLE_MAJOR_VERSION { get; set; }
	public string Api ;
	public string AssetBudle = "https://patch.example/AssetBundle";

	void Awake(){
		this.AssetBudle = ConfigStatic.ASSETBUNDLE_URL;
		// Must run before any bundle or API URL is built, since those helpers read this instance.
		LoaderSetting_Method.urltarget_instance = this;
		Debug.Log("[CONFIG]AssetBudle URL="+this.AssetBudle);
	}
}
