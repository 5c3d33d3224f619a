/*
 * Drives the inquiry screen. On start it wires the buttons named in mButtonList and resets the
 * scroll view position; one button opens the Help scene and another shows a yes/no dialog.
 * Accepting that dialog, or calling SetInquiryForErrorDialog directly, builds a mail subject,
 * destination and body and hands them to cUtl.OpenMail. The body combines menu texts with the user
 * ID, OS, device model, app version, send time and reserved memory. If the mail texts are missing
 * or in the wrong shape, no mail is opened.
 */
using UnityEngine;
using System;

public class cScrInquiry : cScene
{
	public cScene.cButtonEvent[]	mButtonList;

	// Use this for initialization
	public override void SceneStartNortifyMessage (IWaitListener listener)
	{	
		base.SceneStartNortifyMessage (listener);

		foreach(cScene.cButtonEvent eventInfo in mButtonList)
		{
			// Button names are used exactly as given, with no root prefix, unlike the help scenes.
			cButtonUtl.AddButtonEvent( eventInfo.buttonName, this, eventInfo.methodName );
		}

		// 初期化
		InitScroll();
	}

	/**
	 * @brief スクロールビュー初期化
	 */
	private void InitScroll()
	{
		// ScrollView取得
		cScrollInfoView curScrollViewInfo = GetScrollInfoView();
		if( curScrollViewInfo == null ) {
			return;
		}
		//表示位置情報を初期化
		curScrollViewInfo.InitScrollViewPosion();
	}

	/**
	 * @brief scrollview取得
	 */
	private cScrollInfoView GetScrollInfoView() {
		// This lookup is not cached, so the search, and the attach when no cScrollInfoView exists,
		// run on every call.
		GameObject curObj = FindUIObject( mGUIObjectNames[0] );
		if( curObj == null ) {
			return null;
		}
		
		//コンポーネントアタッチ
		cScrollInfoView	component = curObj.GetComponentInChildren<cScrollInfoView>();
		if( component != null ) {
			return component;
		}

		UIScrollView uiScrollView = curObj.GetComponentInChildren< UIScrollView >();
		component = uiScrollView.gameObject.AddComponent< cScrollInfoView >();

		return component;
	}

	/**
	 * @brief ヘルプモード
	 */
	private void OpenHelp()
	{
		// Starts Help alongside this scene instead of changing to it.
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Home, "Help", false );
	}

	/**
	 * @brief 問い合せ
	 */
	private void OpenInquiry()
	{
		SetInquiry();
	}

	public static void SetInquiry()
	{
		// ダイアログ表示
		string[] texts = cMenuTextManager.GetDialogTexts("InquiryDialog");

		// Declining the dialog, or the dialog scene ending by cancel, sends the back key message
		// with true and no target name.
		System.Action cancelAction = () =>
		{
			cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Home , true, string.Empty );
		};

		cScrDialogYesNo dialog = cScrCommon.ShowDialogYesNo(
					texts[1],
					texts[2],
					string.Empty,
                    () => OpenInquiryMailer() ,
					cancelAction,
					13,
					null);
		if(dialog != null )
		{
			// Only when the dialog was created is the cancel action also tied to scene-end cancel,
			// and the back key pointed at DialogYesNo.
			dialog.SetSceneEndCancelCallback( cancelAction );
			cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Home , false , "DialogYesNo");
		}
	}

	/**
	 * @brief エラーダイアログ問い合せ
	 */
	public static void SetInquiryForErrorDialog()
	{
		OpenInquiryMailer();
	}

	/**
	 * @brief 問い合せメール送信
	 */
	private static void OpenInquiryMailer()
	{
		// メールボディを取得
		string subject;
		string adress;
		string body ;
		
		// A false result means the mail texts were not in the expected shape, and nothing is
		// opened.
		if(CreateBody( out subject , out adress , out body ) == false )
		{
			return ;
		}
		
		OpenMail( subject , adress , body );
	}

	/**
	 * @brief メールをエディタに組み込む
	 * @param subject 件名
	 * @param body 本文
	 */
	private static void OpenMail( string subject, string adress,string body)
	{
		// メールボタンクリック
		cUtl.OpenMail(adress, subject, body);
	}

	/**
	 * @brief メールボディの作成
	 * @param adress 送信先アドレス
	 * @param subject 件名
	 * @param body 本文
	 * @return false:失敗
	 */
	private static bool CreateBody(out string subject , out string adress , out string body )
	{
		// The send time fields below are formatted without zero padding, so hour 9, minute 5,
		// second 7 prints as 9:5:7.
		DateTime nowtime = DateTime.Now;
		
		//UserID
		string userId = SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val;
		//OSのバージョン
		string osVersion = SystemInfo.operatingSystem;
		//デバイスモデル
		string deviceModel = SystemInfo.deviceModel;
		//アプリVersion
		string appVerison = PluginInterface.GetAppVersion();
		
		// 送信日時
		string datatime = string.Format( "{0}-{1}-{2} {3}:{4}:{5}" , 
		                            nowtime.Year.ToString(),
		                            nowtime.Month.ToString(),
		                            nowtime.Day.ToString(),
		                            nowtime.Hour.ToString(),
		                            nowtime.Minute.ToString(),
		                            nowtime.Second.ToString());

		// メールを取得
		string[] texts = cMenuTextManager.GetManager().GetMenuTexts("InfoMailData");
		// The out parameters get empty values first, so they are assigned even on the early false
		// return.
		subject = string.Empty;
		adress = string.Empty;
		body = string.Empty;
		
		// Exactly four entries are required. Entry 1 is the subject and entry 2 the destination;
		// entry 3 is a format taking {0} user ID, {1} OS, {2} device model, {3} app version and
		// {4} send time.
		if( texts == null || texts.Length != 4 ) {
			return false;
		}
		
		subject = texts[1];
		adress = texts[2];
		body = string.Format(texts[3],
        userId,
        osVersion,
        deviceModel,
        appVerison,
        datatime);
		
		// ダウンロード（残り、最大メモリサイズ）
		string[] downloadTexts = cMenuTextManager.GetManager().GetMenuTexts("InfoMailDataSub");
		// This line is added only when there are exactly three entries. Reserved memory in bytes
		// is divided by 1024 and placed between entries 1 and 2, so 2,097,152 bytes prints as
		// 2048.
		if( downloadTexts != null && downloadTexts.Length == 3 ) {
			uint	reservedMem = Profiler.GetTotalReservedMemory() / 1024;
			body += downloadTexts[1];
			body += reservedMem.ToString();
			body += downloadTexts[2];
		}

		return true;
	}

	/**
	 * @brief iOSデバイスモデル
	 */
	private static string IOSDeviceModel( string model )
	{
		// This is a flat table of pairs: each even position holds a raw model identifier, and the
		// next position holds the name returned for it.
		string[] typeName = 
		{
			"i386",			"32-bit Simulator",		// シミュレータ
			"x86_64",		"64-bit Simulator",		// シミュレーター64
			"iPod1,1",		"iPodTouch1Gen",
			"iPod2,1",		"iPodTouch2Gen",
			"iPod3,1",		"iPodTouch3Gen",
			"iPod4,1",		"iPodTouch4Gen",
			"iPhone1,1",	"iPhone",
			"iPhone1,2",	"iPhone3G",
			"iPhone2,1",	"iPhone3GS",
			"iPad1,1",		"iPad1Gen",
			"iPad2,1",		"iPad2Gen",
			"iPad3,1",		"iPad3Gen",
			"iPhone3,1",	"iPhone4",
			"iPhone3,3",	"iPhone4",			// Vodafone
			"iPhone4,1",	"iPhone4S",
			"iPhone5,1",	"iPhone5",
			"iPhone5,2",	"iPhone5",
			"iPad3,4",		"iPad4Gen",
			"iPad2,5",		"iPadMini1Gen",
			"iPhone5,3",	"iPhone5C",
			"iPhone5,4",	"iPhone5C",
			"iPhone6,1",	"iPhone5S",
			"iPhone6,2",	"iPhone5S",
			"iPad4,1",		"iPad5Gen",
			"iPad4,2",		"iPad5Gen",
			"iPad4,4",		"iPadMini2Gen",
			"iPad4,5",		"iPadMini2Gen",
			"iPhone7,1",		"iPhone6Plus",
			"iPhone7,2",		"iPhone6",
		};
		
		// The loop runs Length/2 times; pair i is compared at index 2i and answered from 2i+1. A
		// model with no match is returned unchanged.
		for( int i = 0; i < typeName.Length / 2 ; ++i ) {
			if( model.Equals( typeName[i * 2 + 0] ) ) {
				return typeName[i * 2 + 1];
			}
		}
		
		return model;
	}

	/**
	 * @brief URLEncode for メーラー
	 * @param str
	 * @return result
	 */
	private string EscapeURL(string str)
	{
		// "+"変換でスペースなるのでメーラー用に"%20"変換
		return WWW.EscapeURL(str).Replace("+", "%20");
	}
}
