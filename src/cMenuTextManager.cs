/*
 * Loads tab-separated text assets for menus, dialogs, tutorials and web links, and looks up rows
 * in them by a key. Awake fills the menu-text and button-SE fields from local Resources.
 * co_DownloadResourse later unloads all four cached fields and refills them from the "Data" asset
 * bundle, so the name and prize lookups return null until it has run. Row lookups share GetTexts,
 * which splits the text into lines, cleans each with GetText and returns the first row whose first
 * tab field equals the key. The other getters load a one-off bundle asset, read its text, unload
 * it and return the result, and the URL getters format that text with the host from
 * GetWebResourceHost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cMenuTextManager : MonoBehaviour {
	/// <summary>
	/// Name of the scene GameObject that GetManager searches for; the component must sit on it or
	/// on a child, or it is added to it.
	/// </summary>
	public const string mObjName = "MenuManager";
	
	//テキスト.
	private TextAsset mMenuTextAsset;
	//名前.
	private TextAsset mMenuNameAsset;

	/// <summary>
	/// Set both from local Resources and from the bundle, while mPrizeAsset is only set by the
	/// download.
	/// </summary>
	private TextAsset mButtonSEListAsset;
	private TextAsset mPrizeAsset;

	/// <summary>
	/// Loading the local copies here lets GetMenuTexts and GetButtonSEs answer before any bundle
	/// download.
	/// </summary>
	void Awake(){
		LoadLocalData();
	}

	//-----------init-----------------

	public static void DownloadResourse()
	{
		cMenuTextManager manager = cMenuTextManager.GetManager();
		// The coroutine runs on the found instance, so it stops if that GameObject is deactivated
		// or destroyed.
		manager.StartCoroutine(manager.co_DownloadResourse());
	}

	public IEnumerator co_DownloadResourse()
	{
		// Unloading first drops the local copies; afterwards each field holds whatever
		// factory.load returns, which may be null.
		UnloadAll();
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		mMenuTextAsset = factory.load(strBdl, "menu_text");
		mMenuNameAsset = factory.load(strBdl, "menu_name");
		mButtonSEListAsset = factory.load(strBdl, "button_se_list");
		mPrizeAsset = factory.load(strBdl, "dialog_prize");
		
		// The single yield only makes this a coroutine; all four loads happen synchronously in its
		// first step.
		yield return null;
	}

	/// <summary>
	/// Only these two assets have local copies; names and prizes exist only in the bundle.
	/// </summary>
	public void LoadLocalData()
	{
		mMenuTextAsset = Resources.Load("Prefabs/ExText/menu_text") as TextAsset;
		mButtonSEListAsset = Resources.Load("Prefabs/ExText/button_se_list") as TextAsset;
	}

	/// <summary>
	/// Each field is nulled after unloading so later getters treat it as missing rather than
	/// reading a released asset; GetMenuTexts then reloads its field from Resources.
	/// </summary>
	public void UnloadAll(){
		if(mMenuTextAsset != null)
		{
			Resources.UnloadAsset(mMenuTextAsset);
			mMenuTextAsset = null;
		}
		if(mMenuNameAsset != null)
		{
			Resources.UnloadAsset(mMenuNameAsset);
			mMenuNameAsset = null;
		}
		
		if(mButtonSEListAsset != null)
		{
			Resources.UnloadAsset(mButtonSEListAsset);
			mButtonSEListAsset = null;
		}
		
		if(mPrizeAsset != null)
		{
			Resources.UnloadAsset(mPrizeAsset);
			mPrizeAsset = null;
		}
	}

	public static cMenuTextManager GetManager()
	{
		// GameObject.Find returns only active objects, so an inactive "MenuManager" gives null
		// here.
		GameObject obj = GameObject.Find(mObjName);
		if(obj == null)
		{
			return null;
		}
		
		cMenuTextManager manager = obj.GetComponentInChildren<cMenuTextManager>();
		if(manager == null)
		{
			// Adding the component runs its Awake, so the new instance starts with the local menu
			// text and button SE list.
			manager = obj.AddComponent<cMenuTextManager>();
		}
		
		return manager;

	}

	//----ここからテキスト資産
	public string[] GetMenuTexts(string scene)
	{
		if(mMenuTextAsset == null)
		{
			// Lazy reload lets menu text recover after UnloadAll or a failed bundle load.
			mMenuTextAsset = Resources.Load("Prefabs/ExText/menu_text") as TextAsset;
		}
		
		if(mMenuTextAsset == null)
		{
			return null;
		}
		
		string assetText = mMenuTextAsset.text;
		string[] strArray = GetTexts(assetText, scene);
		
		return strArray;
	}
	
	public string[] GetMenuNames(string scene)
	{
		// There is no local fallback, so this stays null until the bundle version has been loaded.
		if(mMenuNameAsset == null)
		{
			return null;
		}
		
		string assetText = mMenuNameAsset.text;
		string[] strArray = GetTexts(assetText, scene);
		
		return strArray;
	}
	
	
	//押したボタンのSE名
	public string[] GetButtonSEs(string name)
	{
		if(mButtonSEListAsset == null)
		{
			return null;
		}
		
		string assetText = mButtonSEListAsset.text;
		// The row is keyed by the button name; the fields after the key are returned unchanged.
		string[] buttonArray = GetTexts(assetText, name);
		
		return buttonArray;
	}
	
	//----ここまでテキスト資産


	//ここからはhelp

	
	public string[] GetPrizeTexts(string scene)
	{
		if(mPrizeAsset == null)
		{
			return null;
		}
		
		string assetText = mPrizeAsset.text;
		string[] strArray = GetTexts(assetText, scene);
		
		return strArray;
	}

	/// <summary>
	/// Returns the whole help asset as one raw string, or empty when it cannot be loaded, and keeps
	/// no cached copy.
	/// </summary>
	private string GetHelpTexts()
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset helpAsset = factory.load(strBdl, "help");
		if(helpAsset == null)
		{
			return string.Empty;
		}
		
		string strText = helpAsset.text;
		Resources.UnloadAsset(helpAsset);
		helpAsset = null;
		return strText;
	}

	//---------------WebView関連
	
	public string GetNoticeURL()
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset noticeUrlAsset = factory.load(strBdl, "NoticeURL");
		if(noticeUrlAsset == null)
		{
			return string.Empty;
		}
		
		// The asset text is a format template with {0} as the host, e.g. "{0}notice" with host
		// "h/" gives "h/notice"; stray braces in the template make string.Format throw.
		string strURL = string.Format(noticeUrlAsset.text, GetWebResourceHost());
		Resources.UnloadAsset(noticeUrlAsset);
		noticeUrlAsset = null;
		return strURL;
	}
	
	public string GetParamDetailURL()
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset paramDetailUrlAsset = factory.load(strBdl, "ParamDetailURL");
		if(paramDetailUrlAsset == null)
		{
			return string.Empty;
		}
		
		string strURL = string.Format(paramDetailUrlAsset.text, GetWebResourceHost());
		Resources.UnloadAsset(paramDetailUrlAsset);
		paramDetailUrlAsset = null;
		return strURL;
	}
	
	public string GetGachaDetailWebURL (uint gachaId)
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset gachaDetailUrlAsset = factory.load(strBdl, "GachaDetailURL");
		if(gachaDetailUrlAsset == null)
		{
			return string.Empty;
		}

		// {1} takes the gacha id, e.g. "{0}gacha/{1}" with id 12 gives "h/gacha/12"; the result is
		// also written to the log as a warning.
		string strURL = string.Format(gachaDetailUrlAsset.text, GetWebResourceHost(), gachaId);
		Resources.UnloadAsset(gachaDetailUrlAsset);
		gachaDetailUrlAsset = null;
		Debug.LogWarning(strURL);
		return strURL;
	}

	public string GetCompeRewardURL (string categoryId)
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";

		TextAsset gachaDetailUrlAsset = factory.load(strBdl, "CompeRewardURL");
		if(gachaDetailUrlAsset == null)
		{
			return string.Empty;
		}
		// {1} takes the category id as given.
		string strURL = string.Format(gachaDetailUrlAsset.text, GetWebResourceHost(), categoryId);
		Resources.UnloadAsset(gachaDetailUrlAsset);
		gachaDetailUrlAsset = null;
		return strURL;
	}	
	
	public string GetCompeRankURL (string categoryId)
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";

		TextAsset gachaDetailUrlAsset = factory.load(strBdl, "CompeRankURL");
		if(gachaDetailUrlAsset == null)
		{
			return string.Empty;
		}
		// Same template scheme as the reward URL, with {1} as the category id.
		string strURL = string.Format(gachaDetailUrlAsset.text, GetWebResourceHost(), categoryId);
		Resources.UnloadAsset(gachaDetailUrlAsset);
		gachaDetailUrlAsset = null;
		return strURL;
	}		

	public string GetCompeDetailURL (string missionId)
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";

		TextAsset compeDetailUrlAsset = factory.load(strBdl, "CompeDetailURL");
		if(compeDetailUrlAsset == null)
		{
			return string.Empty;
		}
		// {1} takes the mission id.
		string strURL = string.Format(compeDetailUrlAsset.text, GetWebResourceHost(), missionId);
		Resources.UnloadAsset(compeDetailUrlAsset);
		compeDetailUrlAsset = null;
		return strURL;
	}

	private string GetWebResourceHost ()
	{
		string webResourceHost = SingletonBehaviour<ConfigSelector>.Instance.Comm.WebResourceHost_Announce;
		// When the function switch reports maintenance for the "REVIEW" key, a fixed host replaces
		// the configured one for every URL getter.
		if(SingletonFactory<FunctionSwitchInfo>.getInstance(false).isMaintenance("REVIEW"))
		{
			webResourceHost = "http://storereview.example/";
		}
		return webResourceHost;
	}
	//---------------------------------


	private string[] GetTexts(string assetText, string scene)
	{
		// Splitting only on '\n' leaves a trailing '\r' from CRLF files on the last field of each
		// row.
		string[] allText = assetText.Split('\n');
		
		string[] strArray = null;
		string[] resultArray = null;
		
		string text = string.Empty;
		
		foreach (string s in allText) {
			
			// Each line is cleaned before the tab split, so keys are compared without quotes; e.g.
			// the line "title\tHello\\nWorld" with key "title" yields ["title", "Hello" newline
			// "World"].
			text = GetText(s);
			// 配列割当
			strArray = text.Split('\t');
			if(strArray.Length >= 1)
			{
				if(strArray[0] == scene)
				{
					// The key stays at index 0 and callers read text from index 1; on duplicate
					// keys the first row wins, and with no match the result is null.
					resultArray = strArray;
					break;
				}
			}
		}
		
		
		return resultArray;
	}
	
	public List<string> GetTutorialTextList()
	{
		List<string> textList = new List<string>();
		
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset textAsset = factory.load(strBdl, "tutorial");
		if(textAsset == null)
		{
			return null;
		}
		
		string assetText = textAsset.text;
		string[] allText = assetText.Split('\n');
		
		string text = string.Empty;
		
		foreach (string s in allText) {
			// Empty lines are skipped; every other line is cleaned with GetText and added in file
			// order.
			if(string.IsNullOrEmpty(s))
			{
				continue;
			}
			
			text = GetText(s);

			textList.Add(text);
		}
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		return textList;
	}
	
	public List<string> GetTutorialViewList(string pathName)
	{
		List<string> textList = new List<string>();
		
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset textAsset = factory.load(strBdl, pathName);
		if(textAsset == null)
		{
			return null;
		}
		
		string assetText = textAsset.text;
		string[] allText = assetText.Split('\n');
		foreach (string s in allText) 
		{
			if(string.IsNullOrEmpty(s))
			{
				continue;
			}
			
			// Lines are added raw, without the GetText cleaning used for tutorial texts.
			textList.Add(s);
		}
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		return textList;
	}
	
	public string GetStoryText()
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset textAsset = factory.load(strBdl, "story");
		if(textAsset == null)
		{
			return string.Empty;
		}
		
		string assetText = textAsset.text;
		// The whole asset is cleaned as one string and not split into rows.
		string text = GetText(assetText);
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		return text;
	}
	
	public cCommonDialogInfo GetUserPolicyText()
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset textAsset = factory.load(strBdl, "list_caption");
		if(textAsset == null)
		{
			return null;
		}
		
		string assetText = textAsset.text;
		// The title is field 1 of the caption row keyed "UserPolicy"; the caption asset is
		// unloaded before the body asset is loaded, so only one is held at a time.
		string[] strArray = GetTexts(assetText, "UserPolicy");
		
		string title = strArray[1];
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		//------テキスト
		textAsset = factory.load(strBdl, "UserPolicy");
		if(textAsset == null)
		{
			return null;
		}
		
		assetText = textAsset.text;
		string body = GetText(assetText);
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		cCommonDialogInfo dialogInfo = new cCommonDialogInfo(title, body);
		
		return dialogInfo;
	}
	
	public cCommonDialogInfo GetSpecifiedCommercialText()
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		const string strBdl = "Data";
		
		TextAsset textAsset = factory.load(strBdl, "list_caption");
		if(textAsset == null)
		{
			return null;
		}
		
		string assetText = textAsset.text;
		string[] strArray = GetTexts(assetText, "SpecifiedCommercial");
		
		string title = strArray[1];
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		//------テキスト
		textAsset = factory.load(strBdl, "SpecifiedCommercialAndroid");
		if(textAsset == null)
		{
			return null;
		}
		
		assetText = textAsset.text;
		string body = GetText(assetText);
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		cCommonDialogInfo dialogInfo = new cCommonDialogInfo(title, body);
		
		return dialogInfo;
	}
	
	public cCommonDialogInfo GetSettlementFundsText()
	{
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();		
		const string strBdl = "Data";
		
		TextAsset textAsset = factory.load(strBdl, "list_caption");
		if(textAsset == null)
		{
			return null;
		}
		
		string assetText = textAsset.text;
		// Same two-asset pattern: caption row for the title, a separate asset for the body.
		string[] strArray = GetTexts(assetText, "SettlementFunds");
		
		string title = strArray[1];
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		//------テキスト
		textAsset = factory.load(strBdl, "SettlementFunds");
		if(textAsset == null)
		{
			return null;
		}
		
		assetText = textAsset.text;
		string body = GetText(assetText);
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;

		cCommonDialogInfo dialogInfo = new cCommonDialogInfo(title, body);

		return dialogInfo;
	}

	public List<cBannerInfo> GetBannerInfoText()
	{
		List<cBannerInfo> bannerInfoList = new List<cBannerInfo>();

		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		// Banner data lives in the "Help" bundle, not in "Data".
		const string strBdl = "Help";
		
		TextAsset textAsset = factory.load(strBdl, "banner_info");
		if(textAsset == null)
		{
			return null;
		}
		
		string assetText = textAsset.text;
		
		//バナー情報.
		string[] bannerInfos = assetText.Split('\n');
		
		foreach (string s in bannerInfos) {
			if(string.IsNullOrEmpty(s))
			{
				continue;
			}
			
			string[] bannerInfoArray = s.Split('\t');
			
			// Each non-empty line needs at least four tab fields, passed in order to cBannerInfo;
			// further fields are ignored and fewer throw IndexOutOfRangeException.
			bannerInfoList.Add(new cBannerInfo(bannerInfoArray[0], bannerInfoArray[1], bannerInfoArray[2], bannerInfoArray[3]));
		}
		
		Resources.UnloadAsset(textAsset);
		textAsset = null;
		
		return bannerInfoList;	
	}

	private string GetText(string assetText)
	{
		// Turns the two-character sequence backslash-n into a real newline, then removes every
		// double quote, e.g. "\"a\\nb\"" becomes "a" newline "b".
		string sendingText = assetText.Replace("\\n", "\n");
		sendingText = sendingText.Replace("\"", string.Empty);
		return sendingText;
	}
	
	/// <summary>
	/// Static shortcut over GetMenuTexts; returns null when no manager is found or the key has no
	/// row.
	/// </summary>
	public static string[] GetDialogTexts(string strKey)
	{
		cMenuTextManager currenttManager = cMenuTextManager.GetManager();
		
		if(currenttManager == null)
		{
			return null;
		}
		
		// テキストを取得.
		string[] strArray = currenttManager.GetMenuTexts(strKey);
		 
		return strArray;		
	}

	/// <summary>
	/// Read-only title and body pair built by the dialog text getters.
	/// </summary>
	public class cCommonDialogInfo
	{
		private string mTitle;
		private string mBody;
		
		public cCommonDialogInfo(string title, string body)
		{
			this.mTitle = title;
			this.mBody = body;
		}
		
		public string Title { get { return mTitle; } }
		public string Body { get { return mBody; } }
	}
}
