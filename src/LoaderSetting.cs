using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;
using System.Xml;

/// <summary>
/// Loaderの各設定値
/// </summary>
public class LoaderSetting : LoaderSetting_Method
{

    public enum pathType
    {
        Prefab,//xml
        Scene,//xml
        Xml,//xml
        Messages,//xml

        AssetBundle,//bundles
        AssetBundleFromWWW,//bundles(サーバから取得)
        AssetBundleList,//xml
        Json,//json

        www,//無し

        VSequence,
        VSequenceMessage,
        Quest,
        PrefabParts,
    }

    public const float audio_fadeout_time = 60f;
    public const float intervaltime_scene = 0.01f;

    static public readonly string library_version = "1.0.0761";//ライブラリの更新日付(XMLEditorに表示)
    static public readonly int targetFrameRate = 60;//FPS設定

    static public readonly string SAVE_DATA_VERSION_DEFAULT = "1401060002";//SaveDataの初期ファイル定義
    static public readonly string CLIENT_VERSION = "1.01.00";//クライアントバージョン(Login通信の送信値)
    static public readonly string VERSIONUP_URL = string.Empty;

    /// <summary>
    /// アセットバンドルと取得ファイルの保存パスのファイル名
    /// </summary>
    /// 
    static public Dictionary<pathType, string> bundlename = new Dictionary<pathType, string>()
	{
		{ pathType.Prefab, "Text_Default" },
		{ pathType.Scene, "Text_Default" },
		{ pathType.Xml, "Text_Default" },
		{ pathType.Messages, "Text_Default" },

		{ pathType.AssetBundle, "Text_Default" },
		{ pathType.AssetBundleFromWWW, "Text_Default" },
		{ pathType.AssetBundleList, "Text_Default" },
		{ pathType.Json, "Text_Default" },

		{ pathType.www, "Text_Default"},
		{ pathType.VSequence, "Text_Default"},
		{ pathType.VSequenceMessage, "Text_Default"},

		{ pathType.Quest, "Text_Default"},
		{ pathType.PrefabParts, "Text_Default"},
	};

    /// <summary>
    /// アセットバンドルの取得ファイルの保存パス
    /// </summary>
    static public Dictionary<pathType, string> filepath = new Dictionary<pathType, string>()
	{
		{ pathType.Prefab, string.Empty },
		{ pathType.Scene, string.Empty },
		{ pathType.Xml, string.Empty },
		{ pathType.Messages, string.Empty },

		{ pathType.AssetBundle, "AssetBundle/" },
		{ pathType.AssetBundleFromWWW, string.Empty },
		{ pathType.AssetBundleList, string.Empty },
		{ pathType.Json, string.Empty },

		{ pathType.www, string.Empty},
		{ pathType.VSequence, string.Empty},
		{ pathType.VSequenceMessage, string.Empty},

		{ pathType.Quest, string.Empty},
		{ pathType.PrefabParts, string.Empty},
	};

    /// <summary>
    /// アセットバンドルのファイル名
    /// </summary>
    static public Dictionary<pathType, string> apiname = new Dictionary<pathType, string>()
	{
		{ pathType.Prefab,"{0}UriOfPrefab_{1}" },
		{ pathType.Scene, "{0}UriOfScene" },
		{ pathType.Xml, "{0}UriOfXml_{1}" },
		{ pathType.Messages, "{0}Message_{1}" },

		{ pathType.AssetBundle, "{0}{1}.unity3d" },
		{ pathType.AssetBundleFromWWW, "{0}{2}/{3}/{1}.unity3d" },
		{ pathType.AssetBundleList, "{0}AssetBundleList_{1}.xml" },
		{ pathType.Json, "{0}LoadJsons_{1}" },
		{ pathType.www,"{0}index.php{1}" },

		{ pathType.VSequence,"{0}Adv_{1}" },
		{ pathType.VSequenceMessage,"{0}Txt_{1}" },
		{ pathType.Quest,"{0}UriOfPrefab_{1}" },//{0}UriOfQuest_{1}"を廃止
		{ pathType.PrefabParts, "{0}{1}" },
	};

    /// <summary>
    /// アセットバンドルの取得ファイルの保存パス
    /// </summary>
    static public Dictionary<pathType, string> filepath_local = new Dictionary<pathType, string>()
	{
		{ pathType.Prefab, "UriOfPrefab/" },
		{ pathType.Scene, "UriOfScene/" },
		{ pathType.Xml, "UriOfXml/" },
		{ pathType.Messages, "Message/" },

		{ pathType.AssetBundle, "AssetBundle/" },
		{ pathType.AssetBundleFromWWW, "AssetBundle" },
		{ pathType.AssetBundleList, "AssetBundle/" },
		{ pathType.Json, "Json/" },

		{ pathType.www, string.Empty},
		{ pathType.VSequence, "AdvSequence/"},
		{ pathType.VSequenceMessage, "AdvText/"},
		{ pathType.Quest, "UriOfQuest/"},
		{ pathType.PrefabParts, "UriOfPrefab/" },
	};

    /// <summary>
    /// アセットバンドルのファイル名
    /// </summary>
    static public Dictionary<pathType, string> apiname_local = new Dictionary<pathType, string>()
	{
		{ pathType.Prefab, "{0}UriOfPrefab_{1}.xml" },
		{ pathType.Scene, "{0}UriOfScene.xml" },
		{ pathType.Xml, "{0}UriOfXml_{1}.xml" },
		{ pathType.Messages, "{0}Message_{1}.xml" },

		{ pathType.AssetBundle, "{0}{1}.unity3d" },
		{ pathType.AssetBundleFromWWW, "{0}{1}.unity3d" },
		{ pathType.AssetBundleList, "{0}AssetBundleList_{1}.xml" },
		{ pathType.Json, "{0}LoadJsons_{1}.txt" },

		{ pathType.www, "{0}index.php{1}" },
		{ pathType.VSequence, "{0}Adv_{1}.xml"},
		{ pathType.VSequenceMessage, "{0}Txt_{1}.xml"},
		{ pathType.Quest, "{0}UriOfPrefab_{1}.xml"},//{0}UriOfQuest_{1}.xml"を廃止
		{ pathType.PrefabParts, "{0}{1}.xml" },
	};

    //AttachEventのMethod名
    static public readonly string LPDAttachEventName = "APEvent_{0}";
    public static IMainframeUpdateTask[] mainframe_update_task = { new MUTaskCheckQue() };

    static public readonly float camera_active_time = 2f;
    static public readonly float check_fps_interval = 1f;
    static public readonly float check_state_interval = 0.1f;
    static public readonly float check_que_interval = 0.03f;
    static public readonly int tryloop_max_try = 0;
    static public readonly float debug_load_streaming_sleeptime = 0.0f;
    static public readonly float load_streaming_sleeptime = 0.1f;

    static public readonly string download_progress_format = "Download ...{0}%";

    static public readonly string defaultbundle_effect = "Prefabs_Effect_mm_Default";//エフェクトのデフォルト
    static public readonly string bg_asset = "BG_Default";
    static public readonly string battleicon_asset = "BattleIcon";
    static public readonly string cutin_asset = "Cutin_Default";
    static public readonly string character_asset = "Character_Default";
    static public readonly string effect_asset = "Effect_Default";
    static public readonly string menuicon_asset = "MenuIcon";
    static public readonly string ui_asset = "UI_Default";
    static public readonly string sound_asset_preload = "UI_Preload";
    static public readonly string sound_asset_se = "SE_Default";
    static public readonly string sound_asset_bgm = "BGM_Default";
    static public readonly string sound_asset_voice = "Voice_Default";
    static public readonly string sound_asset_se_defaultclip = "SE_itemwav";

    static public readonly string scene = ":LoadScenes";
    static public readonly string prefab = ":LoadPrefabs";
    static public readonly string xml = ":LoadXMLs";

    static public readonly string panelname_common = "Common";
    static public readonly string locationroot = "/*";

    static public Dictionary<string, Type> AttatchActions = new Dictionary<string, Type>();



    static public readonly float screenfilter_time = 0.5f;
    static public readonly float sync_screen_size_interval = 0.1f;

    static public readonly Vector3 ticker_speed = Vector3.right * LoaderSetting.intervaltime_scene * -1f;
    static public readonly float ticker_time = LoaderSetting.intervaltime_scene;

    static public readonly int ticker_repeat = 1;
    static public readonly float ticker_repeat_wait = 1f;
    static public readonly float ticker_start_wait = 0.75f;

    static public readonly float loadAssetBundleWaitInterval = 0.1f;
    public static float loader_sequence_check_interval = 0.5f;
    //// <summary>
    /// 画面遷移で何個のアセットバンドルをキャッシュしておくか? DONT_OPTIMIZER_SWITCH時のみ利用
    /// </summary>
    static public int ACCESS_CACHE_USE_MAX = 2;

    /// <summary>
    /// アセットバンドルマスタデータ
    /// </summary>
    static public readonly string assetbundle_content_major_version = "Bundle_Major_Version";
    static public readonly string assetbundle_content_preloadid = "Preload";
    static public readonly string assetbundle_content_tutorialid = "Tutorial";
    static public readonly string assetbundle_content_id = "Default";
    static public readonly string assetbundle_node = "item";

    /// <summary>
    /// SceneGame_BattleコンポーネントでのSetComponents対象の一致確認
    /// 
    /// ここで対象と指定されているもの以外はTextStreamから読み込まれない
    /// </summary>
    static public readonly string[] TEXTSTREAM_FROM_ASSETBUNDLE_BLACKLIST = { 
            "BackGroundFrame",
            "AssetBundleLoading",
            "AssetBundlePreLoading",
    };

    ///<summary>Xmlファイル用タグ</summary>
    public enum XmlKeys
    {
        content,// * root
        elements,// * root > down 
        databind,// * root > up 
        item,// * root > up > down(any)

        basedir,// *
        decorat, //*
        assetbundle,//*
    };


}


/// <summary>
/// LoaderSettingに色々処理を足す場所
/// </summary>
public class LoaderSetting_Method
{
    public static readonly string JSON_NULL_PARAM = ":Missing";

    public static UrlTarget urltarget_instance { get; set; }

    /// <summary>
    /// 利用プラットフォームのパスを返す
    /// </summary>
    public static string getPlatformName()
    {
        string path = string.Empty;

        #if UNITY_ANDROID
        path = "Android";
        #elif UNITY_IPHONE
        path = "iOS";
        #elif UNITY_WEBPLAYER
        path = "WebPlayer";
        #elif UNITY_STANDALONE_WIN
        path = "StandaloneWindows";
        #elif UNITY_STANDALONE_OSX
        path = "StandaloneOSXUniversal";        
        #endif
        return path;
    }


    /// <summary>
    /// タイムスタンプを追加
    /// </summary>
    public static void addTimestamp(ref string filePath)
	{
        //本番アセットバンドルの場合はキャッシュ利用するので強制的にアップデートされるようにする
		if (IS_RELEASE_BUNDLE)
            filePath = filePath + "?uniq=" + UnityEngine.Random.Range(0, 99999999);
	}

    /// <summary>
    /// AssetBundleListのファイルパスを返す（本番用とローカル用があります）
    /// </summary>
    public static string getUrl_OfBundleList(string filename)
    {
        string path = (! IS_RELEASE_BUNDLE ? getUrl_OfFile(filename) : urltarget_instance.AssetBudle + "/" + filename);
        addTimestamp(ref path);
        return path;
    }

    /// <summary>
    /// WWWから取得するAssetBundleのファイルパスを返す（本番用のみ）
    /// </summary>
	public static string getUrl_OfAssetBundleFromWWW(string filename)
	{
        string path = urltarget_instance.AssetBudle + "/" + filename;
		addTimestamp(ref path);
		return path;
	}


    /// <summary>
    /// アセットバンドルの取得パスを返します
    /// ソース上で ASSET_CACHE_USE を無視してStreamingAssetsを参照するようになりました
    /// </summary>
    public static string getUrl_OfAssetBundle(string filename)
    {
        return getUrl_OfFile(filename);
    }

    /// <summary>
    /// Getメソッドの指定パスのファイルパス返す（ローカルのStramingAssetsのみ）
    /// </summary>
    public static string getUrl_OfFile(string path)
    {
        string fileurl = string.Empty;
        fileurl = Application.streamingAssetsPath + "/" + path;
        addTimestamp(ref fileurl);
        return fileurl;
    }

    /// <summary>
    /// Getメソッドの指定パスのURLを返す
    /// </summary>
    public static string getUrl_OfApi(string path)
    {
        string url = urltarget_instance.Api + "/" + path;
        addTimestamp(ref url);
        return url;
    }

    public static string getApiPath(LoaderSetting.pathType type)
    {
        return getApiPath(null, type);
    }
    /// <summary>
    /// ロードの種類に合わせた形式にしてパスを返します
    /// </summary>
    public static string getApiPath(string name, LoaderSetting.pathType type, Dictionary<string, object> getparams = null)
    {
        List<object> arr = new List<object>();
        string fileUri = (isSafeLocation(name) ? LoaderSetting.filepath[type] : LoaderSetting.filepath_local[type]);
        arr.Add(fileUri);

        if (type == LoaderSetting.pathType.www)
        {
            if (getparams != null && getparams.Count > 0)
            {
                string queryString = string.Empty;
                foreach (KeyValuePair<string, object> kv in getparams)
                {
                    if (queryString == string.Empty)
                    {
                        queryString = string.Format("?{0}={1}", kv.Key, kv.Value);
                    }
                    else
                    {
                        queryString = string.Format("{0}&{1}={2}", queryString, kv.Key, kv.Value);
                    }
                }
                arr.Add(queryString);
            }
            else
            {
                arr.Add(string.Empty);
            }
        }
        else if (LoaderSetting.pathType.AssetBundleFromWWW == type)
        {
            arr.Add(name);
            arr.Add(UrlTarget.BUNDLE_MAJOR_VERSION);
            arr.Add(getPlatformName());
        }
        else
        {
            arr.Add(name);
        }
        string fileName = isSafeLocation(name) ? LoaderSetting.apiname[type] : LoaderSetting.apiname_local[type];
        string filePath = string.Format(fileName, arr.ToArray());
        return filePath; ;
    }

    //レスポンスからjson文字のみを切り出します。
    public static string GetWWWText(WWW www)
    {
        string responseText = www.text;
        if (!responseText.StartsWith("[") && !responseText.StartsWith("{"))
        {
            return null;
        }

        //nullは値省略と見做し、プロジェクト独自の文字に変更
        responseText = responseText.Replace(":null", ":\"" + JSON_NULL_PARAM + "\"");

        //{1:1}という項目がWebview経由での通信で存在するためこれだけ除外する
        responseText = responseText.Replace("{\"1\":\"1\"}", "\"1,1\"");

        //json形式でない文章が多いので例外
        if (!responseText.StartsWith("["))
            responseText = JsonNest(responseText);

        return responseText;
    }

    public static string JsonToCheckAndNest(string str)
    {
        return str.StartsWith("[") ? str : JsonNest(str);
    }

    //jsonを array で囲み、異種配列を対策する
    public static string JsonNest(string str)
    {
        return string.Format("[{0}]", str);
    }

    #region 連続通信用のファイル選択
    /// <summary> このファイル名のリストを参照、存在していれば　AssetBundle
    /// から展開するかどうか決める。</summary>


    /// <summary>
    /// リストから含まれていなければリスト内のファイルパスでは無いと判定
    /// </summary>
    public static bool isSafeLocation(string name)
    {
        return name != null && LoaderSetting.TEXTSTREAM_FROM_ASSETBUNDLE_BLACKLIST.All(c => name.IndexOf(c) == -1);
    }

    #endregion

    /// <summary>
    /// アセットバンドルスイッチ
    /// </summary>
    static public bool IS_RELEASE_BUNDLE
    {
        get { return true; }
    }

}
