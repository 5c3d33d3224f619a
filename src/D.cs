using UnityEngine;

public class D
{
    /// <summary>
    /// UnityScene [Training_(Main、Menu)] には、カメラが変わるものなので絶対に使用しない
    /// </summary>
    public enum eUnityScene
    {
        boot = 0,
        data,
        menu,
        race,
        race_standby
    }

#if UNITY_EDITOR
    public const bool fromAssetBundle = true;
#else
    public const bool fromAssetBundle = true;
#endif
    public const bool fromAssetBundle_Base = true;      // ベース素体の参照先を切り替える
    public const bool fromAssetBundle_Camera = true;    // カメラを切り替える
    public const bool fromAssetBundle_Course = true;    // 背景を切り替える
    public const bool fromAssetBundle_Viewer = true;    // ビューワ壁を切り替える
    public const bool fromAssetBundle_Bg2d = true;      // 2D背景を切り替える
    public const bool fromAssetBundle_Sounds = true;    // サウンドを切り替える
    public const bool fromAssetBundle_Voice = true;     // ボイスを切り替える
    public const bool fromAssetBundle_Motion = true;    // ガールのモーションを切り替える
    public const bool fromAssetBundle_Faces = true;     // 表情バンドル
    public const bool fromAssetBundle_Doll = true;      // ガール参照用ファイルを切り替える
    public const bool fromAssetBundle_DollInfo = true;  // 育成エミュレータ用素体情報を切り替える
    public const bool fromAssetBundle_DollSwg = true;   // ガールアイコンファイルを切り替える
    public const bool fromAssetBundle_Cpm = true;       // ガールパラメータを切り替える
    public const bool fromAssetBundle_Snap = true;      // レース結果表示の素体画像を切り替える
    public const bool fromAssetBundle_PartsTex = true;  // パーツメッシュ参照ファイルを切り替える
    public const bool fromAssetBundle_PartsSwg = true;  // パーツアイコンファイルを切り替える
    public const bool fromAssetBundle_PartsMsh = true;  // パーツメッシュ参照ファイルを切り替える
    public const bool fromAssetBundle_Data = true;      // データバンドル
    public const bool fromAssetBundle_News = true;      // ニュースバンドル
    public const bool fromAssetBundle_Event = true;     // イベントバンドル
    public const bool fromAssetBundle_Gacha = true;     // ガチャバンドル（PlayConfig_AssetBundle_プラットホームを切り替える　on 自動反映は不可　Prefabは←）
    public const bool fromAssetBundle_ChrIcon = true;    // キャラクターマイルームコーデ用丸アイコン

    // バンドルグループ
    public const int cBundleGroup_Dolls = 20;           // バンドルグループマジック(ロード後のアセット保持期間)　ガール
    public const int cBundleGroup_Parts = 20;           // バンドルグループマジック(ロード後のアセット保持期間)　パーツ
    public const int cBundleGroup_Hairs = 20;           // バンドルグループマジック(ロード後のアセット保持期間)　ヘア
    public const int cBundleGroup_Camera2 = 100;        // バンドルグループマジック(ロード後のアセット保持期間)　カメラ
    public const int cBundleGroup_Motions = 5;          // バンドルグループマジック(ロード後のアセット保持期間)　モーション
    public const int cBundleGroup_Faces = 500;          // バンドルグループマジック(ロード後のアセット保持期間)　表情
    public const int cBundleGroup_MenuBg = 40;          // バンドルグループマジック(ロード後のアセット保持期間)　MenuBg
    public const int cBundleGroup_ChrIcon = 20;         // バンドルグループマジック(ロード後のアセット保持期間)　キャラクターマイルームコーデ用丸アイコン
    public const int cBundleGroup_EventBg = 30;         // バンドルグループマジック(ロード後のアセット保持期間)
    public const int cBundleGroup_EventBanner = 40;     // バンドルグループマジック(ロード後のアセット保持期間)
    public const int cBundleGroup_EventData = 10000000; // バンドルグループマジック(ロード後のアセット保持期間)
    public const int cBundleGroup_Scenario = 10000000;  // バンドルグループマジック(ロード後のアセット保持期間)

    // ガールID系のマジック
    public const int idBaseDoll = 10001;        // ベース素体のガールID
    // メニュー用プライオリティ
    public const float menuPriBg3d = -10;       // メニュー用3D背景プライオリティ
    public const float menuPriBg2d_b = -5;      // メニュー用2D背景プライオリティ-後ろ
    public const float menuPriChr3d = -1;       // メニュー用3Dキャラクタープライオリティ
    public const float menuPriUI2d = 0;         // メニュー用2DUIプライオリティ
    public const float menuPriBg2d_f = 2;       // メニュー用2D背景プライオリティ-前
    public const float menuPriChr3d_f = 5;      // メニュー用3Dキャラクタープライオリティ-前
    public const float menuPriUI2d_f = 10;      // メニュー用2DUIプライオリティ-前
    // ディレクトリマジック
    public const string dirRoot = "Assets";     // プロジェクトディレクトリ
    public const string dirBundle = "AssetBundles"; // バンドルディレクトリ
    public const string dirAndroid = "Android";    // プラットフォームディレクトリ；アンドロイド
    public const string dirIos = "iOS";         // プラットフォームディレクトリ；アイフォン
    public const string dirWebPlayer = "WebPlayer"; // プラットフォームディレクトリ；ウェブ
    public const string dirStandAlone = "StandAlone"; // プラットフォームディレクトリ；スタンドアローン
    public const string dirAloneWin = "Win";    // プラットフォームディレクトリ；スタンドアローン Windows
    public const string dirAloneLinux = "Linux"; // プラットフォームディレクトリ；スタンドアローン Linux
    public const string dirAloneMac = "Mac";    // プラットフォームディレクトリ；スタンドアローン Mac
    public const string dirDesign = "Design";   // デザインディレクトリ
    public const string dirBg = "BG";           // 部屋背景ディレクトリ
    public const string dirViewer = "Viewer";   // 屋内バックスクリーンディレクトリ
    public const string dirBg2d = "BG2D";        // 2D背景ディレクトリ
    public const string dirModels = "Models";   // モデルディレクトリ
    public const string dirMotions = "Motions";  // モーションディレクトリ
    public const string dirMotions2 = "Motions2";  // タイトル用モーションディレクトリ
    public const string dirCamera2 = "Camera2"; // カメラディレクトリ
    public const string dirEffects = "Effects2"; // エフェクトディレクトリ
    public const string dirEffDirc = "EffDirection"; // エフェクト用ガールのボーン情報ディレクトリ 
    public const string dirSounds = "Sounds";   // サウンドディレクトリ
    public const string dirExSounds = "ExSounds"; // 拡張サウンド
    public const string dirExcel = "Excel";     // エクセルディレクトリ
    public const string dirData = "Data";       // データディレクトリ
    public const string dirDataCtnr = "DataContainer";     // データディレクトリ
    public const string dirText = "Text";       // メニューテキスト格納ディレクトリ
    public const string dirGacha = "Gacha";     // ガチャ格納ディレクトリ
    public const string dirDemo = "Demo";       // ガチャ演出用ファイル格納ディレクトリ
    public const string dirDemoAtlas = "DemoAtlas"; // ガチャ演出用アトラスファイル格納ディレクトリ
    public const string dirWinAtlas = "WindowAtlas"; // ガチャ背景用アトラスファイル格納ディレクトリ
    public const string dirTraining = "Training"; // 育成
    
    public const string dirRes = "Resources";   // リソースディレクトリ
    public const string dirScenario = "Scenario"; // シナリオディレクトリ
    public const string dirScenes = "Scenes";   // シーンディレクトリ
    public const string dirTemp = "Temp";       // テンポラリディレクトリ
    public const string dirPrefabs = "Prefabs"; // プレハブディレクトリ
    public const string dirMaterials = "Materials"; // テクスチャディレクトリ
    public const string dirTexChr = "Textures"; // テクスチャディレクトリ
    public const string dirEvent = "Event";     // イベント背景ディレクトリ
    public const string dirDressIcons = "Icons"; // 買い物カゴ画面用グッズアイコン
    public const string dirDolls = "Dolls";     // ガールディレクトリ
    public const string dirParts = "Parts";     // パーツディレクトリ
    public const string dirHairs = "Hairs";     // ヘアディレクトリ
    public const string dirFaces = "Faces";     // 表情ディレクトリ
    public const string dirFacial = "Facial";   // 表情セットディレクトリ
    public const string dirBgm = "Bgm";         // サウンドディレクトリBGM
    public const string dirSe = "Se";           // サウンドディレクトリSE
    public const string dirJingle = "Jingle";   // サウンドディレクトリジングル
    public const string dirVoice = "Voice2";    // ボイスディレクトリ
    public const string dirVoicePacks = "voice_packs"; // 新ボイスディレクトリ
    
    public const string dirChrMdl = "Assets/Design/Models";    // フルパス用モデルディレクトリ
    public const string dirChrMot = "Assets/Design/Motions";   // フルパス用モーションディレクトリ
    // ファイル拡張子マジック
    public const string extPrefab = "prefab";   // プレハブファイル
    public const string extBundle = "unity3d";  // バンドルファイル
    public const string extAsset = "asset";     // アセットファイル
    public const string extTexChr = "psd";      // テクスチャファイル；キャラクター
    public const string extTexViewer = "tga";   // テクスチャファイル；ビューワ背景
    public const string extTexCourse = "tga";   // テクスチャファイル；部屋背景
    public const string extIconChr = "psd";     // テクスチャファイル；キャラクターアイコン画像
    public const string extIconCourse = "psd";  // テクスチャファイル；部屋背景アイコン画像
    public const string extAnim = "anim";       // モーションファイル
    public const string extFbx = "fbx";         // モデルファイル
    public const string extMaterial = "mat";    // マテリアルファイル
    public const string extPng = "png";         // 画像ファイル
    public const string extMp3 = "mp3";         // サウンドファイル
    public const string extMeta = "meta";       // メタファイル
    public const string extTxt = "txt";         // テキストファイル
    public const string extJson = "json";       // jsonファイル
    
    // アセットファイル・プレフィックスマジック
    public const string prefixDollFbx = "fbx_do"; // ガール用モデルファイル・プレフィックス
    public const string prefixDollTex = "img_do"; // ガール用画像ファイル・プレフィックス
    public const string prefixDollDir = "doll"; // ガール用ディレクトリ・プレフィックス
    public const string prefixDollPrefab = "doll"; // ガール用プレハブファイル・プレフィックス
    public const string prefixDollObject = "do";   // ガール用オブジェクト名・プレフィックス
    public const string prefixDollInfo = "info";   // 育成エミュレータ用素体情報ファイル・プレフィックス
    public const string prefixDollSnap = "snap";   // 結果表示用素体画像ファイル・プレフィックス
    public const string prefixDollBundle = "Dolls"; // ガール用バンドル領域の基底文字列
    public const string prefixCamDir = "cam";    // カメラ用ディレクトリ・プレフィックス
    public const string prefixCamFbx = "cam";    // カメラ用モデルファイル・プレフィックス
    public const string prefixCamBundle = "Camera2";   // カメラ用バンドル領域の基底文字列
    public const string prefixCamName = "cam";      // カメラ用オブジェクト名
    public const string prefixCamPrefab = "cam";    // カメラ用プレハブ・プレフィックス
    public const string prefixFaceDir = "face";  // 表情ディレクトリ・プレフィックス
    public const string prefixFaceName = "face";    // 表情オブジェクト名/キー文字列
    public const string prefixFacePrefab = "face";  // 表情用プレハブ・プレフィックス
    public const string prefixFaceBundle = "Faces";    // 表情用バンドル領域の基底文字列
    public const string prefixFacialDir = "facial"; // 表情セットディレクトリ・プレフィックス
    public const string prefixFacialName = "facial";   // 表情セットオブジェクト名
    public const string prefixFacialPrefab = "facial"; // 表情セットプレハブ・プレフィックス
    public const string prefixSoundPrefab = "snd";  // サウンド用プレハブ・プレフィックス
    public const string prefixVoiceDir = "Chr";  // ボイス用ディレクトリ・プレフィックス
    public const string prefixVoicePrefab = "voice";// ボイス用プレハブ・プレフィックス
    public const string prefixVoiceBundle = "voice";   // ボイス用バンドル領域の基底文字列
    public const string prefixMotDir = "mot";    // モーション用ディレクトリ・プレフィックス
    public const string prefixMotFbx = "mot";    // モーション用モデルファイル・プレフィックス
    public const string prefixMotName = "mot";   // モーション用オブジェクト名
    public const string prefixMotPrefab = "mot"; // モーション用プレハブ・プレフィックス
    public const string prefixMotBundle = "Motions";   // モーション用バンドル領域の基底文字列
    public const string prefixVwrDir = "VI";  // ビューワ背景用ディレクトリ・プレフィックス
    public const string prefixVwrPrefab = "vi"; // ビューワ背景用プレハブ・プレフィックス
    public const string prefixVwrBundle = "VI";    // ビューワ背景用バンドル領域の基底文字列
    public const string prefixBg2dPrefab = "BG2D"; // 2D背景用プレハブ・プレフィックス
    public const string prefixBg2dBundle = "BG2D";  // 2D背景用バンドル領域の基底文字列
    public const string prefixEventBg2dBundle = "EventBg";  // 2Dイベント背景用バンドル領域の基底文字列
    public const string prefixEventBg2dPrefab = "Event_BG"; // 2Dイベント背景用プレハブ・プレフィックス

    public const string prefixPartsCpm = "cpm"; // パーツ用パラメータファイル・プレフィックス
    public const string prefixPartsMesh = "mesh"; // パーツ用モデルファイル・プレフィックス
    public const string prefixPartsBone = "Y"; // パーツボーン・プレフィックス
    public const string prefixPartsPrefab = "pa"; // パーツプレハブファイル・プレフィックス
    public const string prefixPartsBundle = "Parts"; // パーツバンドル・プレフィックス
    public const string prefixPartsPhysics = "phs"; // パーツ物理演算ファイル・プレフィックス
    public const string prefixPartsIcon = "icon";   // パーツアイコンファイル・プレフィックス

    public const string prefixHairPrefab = "ha"; // ヘアプレハブファイル・プレフィックス
    public const string prefixHairBundle = "Hairs"; // ヘアバンドル・プレフィックス
    
    public const string prefixPartsTex = "img";  // パーツテクスチャファイル・プレフィックス
    public const string prefixPartsWetTex = "wet";  // パーツテクスチャファイル濡れ画像・プレフィックス

    public const string prefixCourseDir = "BG"; // 部屋背景ディレクトリ・プレフィックス
    public const string prefixCourseIcon = "icon_BG";   // 場所アイコンファイル・プレフィックス
    public const string prefixCourseBundle = "BG";   // 部屋背景用バンドル領域の基底文字列
    public const string prefixCourseLight = "light";   // 部屋背景用平行光源・プレフィックス

    public const string prefixGachaDemo = "demo";   // ガチャ演出用ファイル・プレフィックス
    public const string prefixGachaAtlas = "atlas"; // ガチャ演出用アトラス・プレフィックス
    public const string prefixGachaBannerTex = "GachaAtlas";    // ガチャユーザーバナー用アトラス
    public const string prefixGachaBoxTex = "GachaWinAtlas";       // ガチャ背景用アトラス
    public const string prefixGachaBox = "GachaPrefab";    // ガチャ背景用アトラス

    public const string prefixScenarioDir = "Scenario";     // story dir
    public const string prefixScenarioFile = "scn";         // story prefix

    public const string prefixEventDataDir = "EventData";   // イベントデータ dir
    public const string prefixEventDataFile = "evt";        // イベントデータ prefix

    public const string prefixTrainingBg = "Bg";            // 育成背景prefix
    public const string prefixTrainingChr = "Chr";          // 育成キャラprefix
    public const string prefixTrainingTra = "Tra";          // 育成トレーナーprefi

    public const string prefixSkillRarityIcon = "cmn_ico_SkillRare"; // スキル共通レアリティprefi

    public const string postfixData  = "data";      // アセットの実体パスを記載したテキストファイルのファイル名
    public const string postfixPath  = "path";      // アセットバンドル名を記載したテキストファイルのファイル名
    public const string postfixTable  = "table";      // アセットバンドル名を記載したテキストファイルのファイル名

    // ガール用テクスチャのkey
    public const string texkeyDress = "dress";   // ドレステクスチャ系統文字列
    public const string texkeyInner = "inner";   // インナーテクスチャ系統文字列
    public const string texkeySkin = "skin";     // 肌テクスチャ系統文字列
    public const string texkeyFace = "face";     // 顔テクスチャ系統文字列
    public const string texkeyTere = "tere";     // 照れ顔テクスチャ系統文字列
    public const string texkeyDark = "yami";     // 闇化顔テクスチャ系統文字列
    public const string texkeyAblush = "ablush"; // 赤面顔テクスチャ系統文字列
    public const string texkeySweat = "sweat";   // 焦り顔テクスチャ系統文字列
    public const string texkeyFace06 = "face06"; // 顔テクスチャ06系統文字列
    public const string texkeyFace07 = "face07"; // 顔テクスチャ07系統文字列
    public const string texkeyFace08 = "face08"; // 顔テクスチャ08系統文字列
    public const string texkeyEyes = "eyes";     // 目テクスチャ系統文字列
    public const string texkeyHair = "hair";     // 髪テクスチャ系統文字列
    //Acce1 アクセサリー用
    public const string texkeyAcce1 = "acce1";     // アクセサリー系テクスチャ系統文字列
    //Acce2 アクセサリー用
    public const string texkeyAcce2 = "acce2";      // アクセサリー系テクスチャ系統文字列
    public const string texkeyShadow = "shadow"; // 影テクスチャ系統文字列
    public const string texkeyMSkin = "mskin";    // 素肌が出ている見せブラ 

    // ガール用マテリアルのkey
    public const string matkeyMetal = "metal";   // メタルマテリアル系統文字列
    public const string matkeyCloth = "cloth";   // 布マテリアル系統文字列
    public const string matkeyGold = "gold";     // ゴールドマテリアル系統文字列
    public const string matkeySilver = "silver"; // シルバーマテリアル系統文字列
    public const string matkeySkin = "skin";     // 肌マテリアル系統文字列
    public const string matkeyFace = "face";     // 顔マテリアル系統文字列
    public const string matkeyEyes = "eyes";     // 目マテリアル系統文字列
    public const string matkeyHair = "hair";     // 髪マテリアル系統文字列
    public const string matkeyShadow = "shadow"; // 影マテリアル系統文字列
    public const string matkeyMSkin = "mskin";    // 素肌が出ている見せブラ のマテリアル

    // カメラターゲット名のkey
    public const string camTargetKeyNone = "none";      // 自キャラ対象なし
    public const string camTargetKeyPlayer = "player";  // 自キャラ
    public const string camTargetKeyEnemy = "enemy";    // 敵キャラ

    // カメラターゲット番号
    public const int camTargetNone = 0;                // 自キャラ対象なし
    public const int camTargetPlayer = 1;               // 自キャラ
    public const int camTargetEnemy = 2;                // 敵キャラ

    // 設定ファイルマジック
    // ※ 素体カラム系統
    public const int clmsDollId = 5;            // 素体ID
    public const int clmsDollNum = 3;           // 素体番号
    public const int clmsDollCol = 2;           // 素体色
    // ※ パーツカラム系統
    public const int clmsPartsId = 6;           // パーツID
    public const int clmsPartsTop = 3;          // パーツ最上位ID
    public const int clmsPartsType = 1;         // パーツ種別
    public const int clmsPartsCol = 2;          // パーツ色

    // パーツ種別マジック
    // ※ 着せ替え系統
    public const int regChrHair = 1;            // 髪
    public const int regChrBody = 2;            // 体
    public const int regChrArms = 3;            // 腕
    public const int regChrLegs = 4;            // 足
    public const int regChrAcce1 = 5;           // アクセサリー１
    public const int regChrAcce2 = 6;           // アクセサリー２
    public const int regChrEyes = 7;            // 目
    public const int regChrFace = 8;            // 顔
    public const int regChrFLine = 9;            // 顔
    public const int regChrMAX = 10;             // 部位の数
    // アクセサリー種別マジック
    // ※ 位置系統
    public const int shiftNone = 0;             // シフトなし
    public const int shiftLeft = 1;             // 左にシフト
    public const int shiftRight = 2;            // 右にシフト

    // 表情種別マジック 
    // ※ 表情の部位の番号    
    public const int faceRegEyebrowR = 1;      // 右眉
    public const int faceRegEyebrowL = 2;      // 左眉
    public const int faceRegEyeR = 3;           // 右目
    public const int faceRegEyeL = 4;           // 左目
    public const int faceRegMouth = 5;          // 口
    public const int faceRegMAX = 6;             // 部位の数

    // ※ 表情種別系統:::::パラメータ計算は | で追加していく
    public const int fexNone = 0;                // 表情種別・なし
    public const int fexNormal = 1;              // 表情種別・通常
    public const int fexDelight = 2;             // 表情種別・口あけ笑顔
    public const int fexAngry = 3;               // 表情種別・怒り
    public const int fexSadness = 4;             // 表情種別・悲しみ
    public const int fexRunning = 5;             // 表情種別・走り中
    public const int fexOverheat = 6;            // 表情種別・運動後
    public const int fexSurprise = 7;            // 表情種別・おどろき
    public const int fexJito = 8;                // 表情種別・じと
    public const int fexDelight2 = 9;            // 表情種別・笑顔
    public const int fexFrustration = 10;        // 表情種別・だめ
    public const int fexSurprise2 = 11;          // 表情種別・驚き
    public const int fexAngry2 = 12;             // 表情種別・怒る
    public const int fexBitter = 13;             // 表情種別・苦い
    public const int fexTear = 14;               // 表情種別・泣く
    public const int fexShock = 15;              // 表情種別・衝撃
    public const int fexPinch = 16;              // 表情種別・ピンチ
    public const int fexProudly = 17;            // 表情種別・強気  
    public const int fexGleeful = 18;            // 表情種別・嬉しい
    public const int fexDrain = 19;              // 表情種別・力尽
    public const int fexDazed = 20;              // 表情種別・呆然
    public const int fexExt01 = 21;              // 置き場
    public const int fexExt02 = 22;              // 置き場
    public const int fexExt03 = 23;              // 置き場
    public const int fexExt04 = 24;              // 置き場
    public const int fexExt05 = 25;              // 置き場

    // 表情動作系統
    public const int faceStatNone = 0;           // 表情変化・なし
    public const int faceStatOpen = 1;           // 表情変化・開く
    public const int faceStatClose = 2;          // 表情変化・閉じる
    // テクスチャ種別
    public const int faceTexNone = 0;            // テクスチャ変更・標準
    public const int faceTexNormal = 1;          // テクスチャ変更・通常
    public const int faceTexTere = 2;            // テクスチャ変更・照れ
    public const int faceTexDark = 3;            // テクスチャ変更・闇化
    public const int faceTexAblush = 4;          // テクスチャ変更・赤面
    public const int faceTexSweat = 5;           // テクスチャ変更・焦り
    // パラメータに、追加するかしないかで制御
    public const int paramOff = 0;               // パラメータなし
    public const int paramOn = 1;                // パラメータあり

    // AnimationEvent用 列挙体 
    public const int aevFace = 1;                // 表情系統情報
    public const int aevFaceR = 2;               // 表情部位・右眉・左眉の情報
    public const int aevFaceL = 3;               // 表情部位・右眼・左眼の情報
    public const int aevMouth = 4;               // 表情部位・口の情報
    public const int aevExpr = 5;                // 表情変化
    public const int aevTex = 6;                 // テクスチャ変更
    public const int aevMoveEye = 7;             // 視線移動
    public const int aevMoveHead = 8;             // 視線移動
    public const int aevVoice = 9;               // ボイス

    // ガチャ用のマジック
    public const int gachaRegMaterial = 0;      // マテリアルの島
    public const int gachaRegBody = 1;          // 体プレハブの島
    public const int gachaRegArms = 2;          // 腕プレハブの島
    public const int gachaRegLegs = 3;          // 足プレハブの島
    public const int gachaRegHead = 4;          // HEADプレハブの島


    public const int gachaCamBg = 0;          // 背景カメラ
    public const int gachaCamChr = 1;           // キャラクターカメラ
};
