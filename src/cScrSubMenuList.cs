/*
 * Builds the Home sub-menu scene: it fills a scroll view with buttons and sends each press to a
 * handler that opens another scene, a dialog or an external view. On scene start,
 * SceneStartNortifyMessage resets the selection flag and rebuilds the scroll list from a fixed
 * table of handler names and localized labels. Entries hidden by function switches are left out.
 * It then binds the extra buttons listed in mSubMenuButtonList by name. Each Open handler does
 * nothing while mButtonSelected is set. Dialog handlers freeze the Back button through
 * OnStartScene, and their close callback calls OnEndScene with an empty string to unfreeze it.
 */
using System;
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

//------------------------------------------------------------------------------
// <summary>
// サブメニュー一覧
// </summary>
//------------------------------------------------------------------------------
public class cScrSubMenuList : cScene
{
	// 定数定義
	private const string ACHIEVEMENT_METHODNAME_KEY = "OpenAchievement";
	/// <summary>
	/// Path of the text-button child inside a created sub-menu button; the achievement icon's
	/// anchor is attached to it.
	/// </summary>
	private const string BUTTON_NAME_OBJECT_PATH = "cmn_font(textbutton)";

	// 作成するボタン情報。一旦ここに定数で持つ。
	public cButtonEvent[] mSubMenuButtonList;
	public string		mRootObjectName; // 親のオブジェクト名。
	/// <summary>
	/// Prefab placed under the achievement button only.
	/// </summary>
	public GameObject	mGPGSIconPrefab;

	/// <summary>
	/// Instantiated by startFadeout and parented under the root UI object.
	/// </summary>
	public GameObject	mFadePrefab = null;		// フェードイン用プレハブ

	/// <summary>
	/// Filled lazily by GetScrollInfoView and reused on later calls.
	/// </summary>
	private	cScrollInfoView	mScrollInfoView;

	// ボタン選択済みフラグ。
	private bool mButtonSelected = false;

	// ボタンメソッド名
	private readonly string BUTTON_METHOD_NOTICE_NAME = "OpenNotice";
	/// <summary>
	/// These names are keys in CheckActiveList and must match handler method names exactly, because
	/// buttons are bound to handlers by name string.
	/// </summary>
	private readonly string BUTTON_METHOD_MIGRATION_NAME = "OpenDataMigration";
	private readonly string BUTTON_METHOD_SERIAL_NAME = "OpenSerialCode";
	private readonly string BUTTON_METHOD_REC_NAME = "OpenLobi";

	// ボタンの選択チェック
	public bool ButtonSelected{ set{ mButtonSelected = value;} }

	/// <summary>
	/// Looks up the scene object registered as "SubMenuList" in the Home group.
	/// </summary>
	public static GameObject GetSceneObject()
	{
		return cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Home, "SubMenuList");
	}

	/// <summary>
	/// Order matters: the flag is reset before any button is bound, and the scroll list is built
	/// before the buttons from mSubMenuButtonList are wired.
	/// </summary>
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		Init();
		InitButton();

		// ボタンイベントを登録
		foreach (var buttonEvent in mSubMenuButtonList)
		{
			// Each entry is bound by the button object's name to a method of this class named by
			// methodName.
			cButtonUtl.AddButtonEvent(buttonEvent.buttonName, this, buttonEvent.methodName);
		}
	}

	/// <summary>
	/// ボタン初期化
	/// </summary>
	private void InitButton()
	{
		// Without a scroll view no buttons are created and the scroll position is not reset.
		cScrollInfoView infoView = GetScrollInfoView();
		if(infoView == null)
		{
			return;
		}

		// 追加されるまえに全部削除しておく。
		infoView.DeleteScrollObjectAll(false);

		// ボタンのイベント名と表示文字。
		cScene.ButtonInfo[] buttonInfoList = {
			new cScene.ButtonInfo("OpenFriendMenu",							cText.@get("button_text.FriendMenu")				),
			new cScene.ButtonInfo(BUTTON_METHOD_REC_NAME,					cText.@get("button_text.Lobi")						),
			new cScene.ButtonInfo("OpenUserProfile",						cText.@get("button_text.UserProfile")				),
			new cScene.ButtonInfo(BUTTON_METHOD_MIGRATION_NAME,				cText.@get("button_text.DataMigration")				),
			new cScene.ButtonInfo("OpenOption",								cText.@get("button_text.Option")					),
			new cScene.ButtonInfo("OpenHelp",								cText.@get("button_text.KannaQA")					),
			new cScene.ButtonInfo("OpenInquiry",							cText.@get("button_text.Inquiry")					),
			new cScene.ButtonInfo(ACHIEVEMENT_METHODNAME_KEY,				cText.@get("button_text.Achievement")				),
			new cScene.ButtonInfo("OpenJemInfo",							cText.@get("button_text.JemInfo")					),
			new cScene.ButtonInfo("OpenSpecifiedCommercial",				cText.@get("button_text.SpecifiedCommercial")		),
			new cScene.ButtonInfo("OpenUserPolicy",							cText.@get("button_text.UserPolicy")				),
			new cScene.ButtonInfo("OpenTitle",								cText.@get("button_text.BackTitle")					),
		};

		// NEWアイコン表示アクティブフラグ。
		bool[] badgeButtonList =
		{
			cFriendManager.GetFriendNum( eFriendStatus.Waiting ) > 0,
			false,
			false,
			false,
			false,
			false,
			false,
			false,
			false,
			false,
			false,
			false,
		};

		// buttonInfoList sets the display order, and badgeButtonList is read by the same index, so
		// both must keep the same length and order. Both hold 12 entries now. Only index 0, the
		// friend menu, can get a badge, and only when more than zero friends have Waiting status.
		int buttonNum = buttonInfoList.Length;
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		GameObject buttonObject = null;
		UIButton buttonComponrnt = null;

		for (int i = 0;i < buttonNum;i++)
		{
			// A hidden entry is skipped with continue, so the list gets shorter but i still
			// indexes both arrays. Each remaining entry gets a submenu button whose count argument
			// is the unreceived present total for an "OpenGift" entry and 0 for any other name.
			if (CheckActiveList(buttonInfoList[i].methodName) == false)	continue;

			// ボタン生成
			buttonObject = creator.CreateSubmenuButton(
					buttonInfoList[i].methodName == "OpenGift" ? this.GetCountNotReceivedPresent() : 0,
					null 
			);
			infoView.AddScrollObject(buttonObject, true);
			// The first UIButton under the created object gets both the click binding and the
			// label text.
			buttonComponrnt = buttonObject.GetComponentInChildren<UIButton>();

			cScene.ButtonInfo buttonInfo = buttonInfoList[i];
			// Binding is by method name, so renaming a handler silently unbinds its button.
			cButtonUtl.AddButtonEvent(buttonComponrnt.gameObject, this, buttonInfo.methodName);

			// The badge needs both path levels; if either child is missing, that level is left
			// inactive without error.
			if (badgeButtonList[i])
			{
				var badgeRootObject = buttonObject.transform.FindChild("badge/Sprite(smn_bg2)");
				if (badgeRootObject != null)
				{
					badgeRootObject.gameObject.SetActive(true);

					var badgeSpriteObject = badgeRootObject.FindChild("Sprite (cmn_text89)");	// 【New!】アイコンの取得
					if (badgeSpriteObject != null)
					{
						badgeSpriteObject.gameObject.SetActive(true);
					}
				}
			}

			// 一意に event Method が指定されているものに、onStarecall から destroy されるオブジェクトが
			// UIAnchor の container に設定されている条件で、プレハブから実態を生成し、container の上に被さらないように、一段上に上げる
			// ( 140407 現段階では achievement のみ)
			if (buttonInfo.methodName == ACHIEVEMENT_METHODNAME_KEY)
			{
				// The icon is parented to the button, and its UIAnchor container is pointed at the
				// text-button child so it is placed relative to that object and not the scroll
				// container.
				var GPGIconUI = cGameObjectUtl.CreateGameObject(mGPGSIconPrefab, buttonObject.transform);
				if (GPGIconUI != null)
				{
					var uiAnchor = GPGIconUI.GetComponent<UIAnchor>();
					var buttonUIObject = buttonObject.transform.Find(BUTTON_NAME_OBJECT_PATH);
					if(uiAnchor!=null && buttonUIObject!=null)
					{
						uiAnchor.container = buttonUIObject.gameObject;
					}
				}
			}
			
			// A button without a UILabel keeps its prefab text; continue is harmless here because
			// this is the last step of the loop.
			UILabel textLabel = buttonComponrnt.GetComponentInChildren<UILabel>();
			if (textLabel == null) continue;

			// ボタン文字設定
			textLabel.text = buttonInfo.text;
		}


		// スクロールバーの位置初期化
		infoView.InitScrollViewPosion();
	}

	/// <summary>
	/// 機能スイッチでボタンが表示可能かチェックする。
	/// </summary>
	/// <param name="name">メソッド名。</param>
	/// <returns>
	/// 表示する場合true
	/// </returns>
	private bool CheckActiveList( string name )
	{
		// Rebuilt on every call. It maps handler names to function-switch keys, and any name not
		// in the map is always shown. Example: "OpenLobi" maps to "REC"; if REC is hidden, the
		// result is false and the Lobi button is not created.
		System.Collections.Generic.Dictionary<string,string> activeList = new System.Collections.Generic.Dictionary<string,string>(4);
		activeList.Add( BUTTON_METHOD_NOTICE_NAME		, "INFORMATION" );
		activeList.Add( BUTTON_METHOD_MIGRATION_NAME	, "TAKEOVER_BEGIN" );
		activeList.Add( BUTTON_METHOD_SERIAL_NAME		, "SERIAL_CODE" );
		activeList.Add( BUTTON_METHOD_REC_NAME			, "REC" );
		if(activeList.ContainsKey ( name ))
		{
		    return !SingletonFactory<FunctionSwitchInfo>.getInstance().isHidden( activeList[name] );
		}
		return true;
	}

	/// <summary>
	/// スクロールビューのスクリプト取得。
	/// </summary>
	/// <returns>
	/// スクロールビューのスクリプト。
	/// </returns>
	private cScrollInfoView GetScrollInfoView()
	{
		// Returns the cached view once one has been found or added.
		if (mScrollInfoView != null) return mScrollInfoView;

		// A missing root returns null and caches nothing, so the next call searches again.
		GameObject root = FindUIObject(mGUIObjectNames[0]);

		if (root == null) return null;

		// An existing cScrollInfoView is preferred; otherwise one is added to the object holding
		// the first UIScrollView under the root.
		mScrollInfoView = root.GetComponentInChildren<cScrollInfoView>();
		if (mScrollInfoView != null) return mScrollInfoView;

		UIScrollView scrollView = root.GetComponentInChildren<UIScrollView>();
		mScrollInfoView = scrollView.gameObject.AddComponent<cScrollInfoView>();

		return mScrollInfoView;
	}

	//! 未受領のプレゼント数を取得.
	private int GetCountNotReceivedPresent()
	{
		// A missing arc_present entry, or one of another type, counts as 0.
		UserPresentPacketList list = SingletonBehaviour<IDBManager>.Instance[eIDBD.arc_present] as UserPresentPacketList; 
		if( list == null)	return 0;

		int count = 0;
		// Counts packets not yet received; for example, three packets with one received gives 2.
		foreach (PresentPacket packet in list)
		{
			if (packet.received == false) count += 1;
		}

		return count;
	}


	/*
	 * 以下ボタンイベント
	 */

	/// <summary>
	/// 初期化。
	/// </summary>
	private void Init()
	{
		// Clears the guard so handlers respond again each time the scene starts.
		mButtonSelected = false;
	}

	#region メソッド名付のボタンイベント

	/// <summary>
	/// Noticeを開く。
	/// </summary>
	private void OpenNotice()
	{
		// Pattern shared by every handler: return at once while the guard is set, so no scene
		// opens.
		if (mButtonSelected) return;
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "Notice", false);
	}

	/// <summary>
	/// フレンドメニューを開く。
	/// </summary>
	private void OpenFriendMenu()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Friend, "FriendMenu", false);
	}

	/// <summary>
	/// レック
	/// </summary>
	private void OpenLobi()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "Lobi", "OnStartScene", "Lobi", false);
	}

	/// <summary>
	/// ヘルプを開く。
	/// </summary>
	private void OpenHelp()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "Help", "OnStartScene", "Help", false);
		// The only handler that sets the guard itself. After Help opens, every other press is
		// ignored until Init runs or ButtonSelected is set to false.
		mButtonSelected = true;
	}

	/// <summary>
	/// データ引継(Prefetch)シーンを開く。
	/// </summary>
	private void OpenDataMigration()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "TransferBeforePre", "OnStartScene", "TransferBeforePre", false);
	}
	
	/// <summary>
	/// webを開く。
	/// </summary>
	private void OpenWeb()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "OpenWeb", false);
	}

	/// <summary>
	/// 素材一斉DLを開く。
	/// </summary>
	private void OpenAllDownload()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "AllDownload", false);
	}

	/// <summary>
	/// お問い合わせシーンを開く。
	/// </summary>
	private void OpenInquiry()
	{
		if (mButtonSelected) return;
		// Opening the inquiry is left entirely to cScrInquiry.
		cScrInquiry.SetInquiry();
	}

	/// <summary>
	/// シリアルコード画面を開く。
	/// </summary>
	private void OpenSerialCode()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "SerialCodeList", false);
	}

	/// <summary>
	/// 所持リアルマネー表示。
	/// </summary>
	private void OpenJemInfo()
	{
		if (mButtonSelected) return;

		// With no text manager, no dialog is shown and Back stays enabled.
		cMenuTextManager _menuTextManager = cMenuTextManager.GetManager();
		if (_menuTextManager == null)
		{
			return;
		}

		string[] texts = _menuTextManager.GetMenuTexts("JemInfo");
		// texts[1] is the title. Placeholders 0, 1 and 2 of texts[2] take the total, paid and free
		// counts in that order. If texts is null, both strings are empty but the dialog still
		// opens.
		string title = (texts == null)? string.Empty : texts[1];
		string body = (texts == null)? string.Empty : string.Format(texts[2], cUserDataManager.GetManager().GetJem(), cUserDataManager.GetManager().GetPaidJem(), cUserDataManager.GetManager().GetFreeJem());

		cScrCommon.ShowDialogOK(title, body, string.Empty, null
			, new Action(()=>
				{OnEndScene("");} ));

		// Back is frozen only after the dialog is requested; the dialog's close callback passes ""
		// so OnEndScene unfreezes it.
		OnStartScene("DialogOK");	// ダイアログが出始めるときにBackを切ります
	}

	/// <summary>
	/// 実績を開く。
	/// </summary>
	private void OpenAchievement()
	{
		if (mButtonSelected) return;

		// Achievements are shown through the Google Play Games interface, not through a scene
		// change.
		GooglePlayGameInterface.ShowAchievementsButtonPressed();
	}

	//! 課金に関する表記.
	private void OpenSpecifiedCommercial()
	{
		if (mButtonSelected) return;
		SetSpecifiedCommercial();
	}

	//! 決済代行事業者にかかる開示事項.
	private void OpenSettlementFunds()
	{
		if (mButtonSelected) return;
		SetSettlementFunds();
	}

	//! ユーザーポリシー.
	private void OpenUserPolicy()
	{
		if (mButtonSelected) return;
		SetUserPolicy();
	}

	/// <summary>
	/// チュートリアルを開く。
	/// </summary>
	private void OpenTutorial()
	{
		if (mButtonSelected) return;

		cSceneLoader _loader = cSceneLoader.GetMan();

		_loader.StartScene(cSceneGroup.Group.Common, "SlideView", false);
	}

	/// <summary>
	/// オプション画面を開く
	/// </summary>
	private void OpenOption()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Home, "Option" , "OnStartScene", "Option", false);
	}

	/// <summary>
	/// タイトルへ戻る
	/// </summary>
	private void OpenTitle()
	{
		if (mButtonSelected) return;
		cScrTitle.ChangeScene(false);
	}

	/// <summary>
	/// デバイスフェードアウト開始
	/// </summary>
	/// <returns>成否フラグ</returns>
	private bool startFadeout(string callbackMethodName)
	{
		// フェードアウト開始
		bool ret = false;
		// Puts the fade prefab under the root UI with zero position and unit scale. It turns the
		// sprite black, plays the first TweenAlpha in group 100 forward, and sets
		// callbackMethodName to be called on this object when that tween ends. It returns true
		// only when such a tween is found.
		GameObject obj = Instantiate(mFadePrefab) as GameObject;
		GameObject rootUI = FindUIObject(mGUIObjectNames[0]);
		if (rootUI != null)
		{
			obj.transform.parent = rootUI.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale    = Vector3.one;

			Transform child = obj.transform.FindChild("Stretch/Sprite");
			if (child != null)
			{
				UISprite yurahazuSprite = child.GetComponent<UISprite>();
				if (yurahazuSprite != null)
				{
					yurahazuSprite.color = Color.black;
					TweenAlpha[] tweens = yurahazuSprite.GetComponents<TweenAlpha>();
					foreach (TweenAlpha tween in tweens)
					{
						if (tween.tweenGroup == 100)
						{
							tween.PlayForward();
							tween.callWhenFinished = callbackMethodName;
							tween.eventReceiver    = this.gameObject;
							ret = true;
							break;
						}
					}
				}
			}
		}
		return ret;
	}
	//! フェードアウト終了時。
	private void onCallTitleFadeoutFinished()
	{
		// タイトルに入る
		cBootstrap.Boot(true);
	}

	/// <summary>
	/// Same guard as the other handlers, written as a positive check.
	/// </summary>
	private void OpenUserProfile()
	{
		// ボタンの選択だけチェックする
		if(!mButtonSelected)
		{
			cUserProfileUtl.ShowUserProfile();
		}
	}

	/// <summary>
	/// ギフトを開く
	/// </summary>
	private void OpenGift()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "GiftList", false);
	}

	/// <summary>
	/// イベント選択へ
	/// </summary>
	private void OpenProgressEvent()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Event, "ProgressEventList", false);
	}

	private void OpenDollAlternation()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DollAlternation", false);
	}

	//! 普通のランク戦.
	private void OpenNormalRanking()
	{
		if (mButtonSelected) return;
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.VS, "Ranking" , false);
	}
	#endregion

	#region お知らせ表示

	//! 課金に関する表記.
	private void SetSpecifiedCommercial()
	{
		// Same shape as SetSettlementFunds and SetUserPolicy. A null manager or null text returns
		// without a dialog. Otherwise it shows a notice dialog, applies sizes 30, 24 and 20 after
		// showing it, and freezes Back.
		cMenuTextManager _menuTextManager = cMenuTextManager.GetManager();
		if (_menuTextManager == null)
		{
			return;
		}

		cMenuTextManager.cCommonDialogInfo commonDialogInfo = _menuTextManager.GetSpecifiedCommercialText();
		if (commonDialogInfo == null)
		{
			return;
		}

		// タイトル、本文、閉じるボタンのテキスト、ボタンの制御
		cScrCommon.ShowDialogNotice(commonDialogInfo.Title, commonDialogInfo.Body, string.Empty, null
			, new Action(()=>
				{OnEndScene("");} ));
		cScrCommon.SetDialogNoticeFontSize(30, 24, 20);

		// Called directly after the dialog is shown; the parameter value is not read by this
		// override.
		OnStartScene("DialogNotice");	// ダイアログが出始めるときにBackを切ります
	}

	//! 決済代行事業者にかかる開示事項.
	private void SetSettlementFunds()
	{
		cMenuTextManager _menuTextManager = cMenuTextManager.GetManager();
		if (_menuTextManager == null)
		{
			return;
		}

		cMenuTextManager.cCommonDialogInfo commonDialogInfo = _menuTextManager.GetSettlementFundsText();
		if (commonDialogInfo == null)
		{
			return;
		}

		// タイトル、本文、閉じるボタンのテキスト、ボタンの制御
		cScrCommon.ShowDialogNotice(commonDialogInfo.Title, commonDialogInfo.Body, string.Empty, null
			, new Action(()=>
				{OnEndScene("");} ));
		cScrCommon.SetDialogNoticeFontSize(30, 24, 20);

		OnStartScene("DialogNotice");	// ダイアログが出始めるときにBackを切ります
	}

	//! ユーザーポリシー.
	private void SetUserPolicy()
	{
		cMenuTextManager _menuTextManager = cMenuTextManager.GetManager();
		if (_menuTextManager == null)
		{
			return;
		}

		cMenuTextManager.cCommonDialogInfo commonDialogInfo = _menuTextManager.GetUserPolicyText();
		if (commonDialogInfo == null)
		{
			return;
		}

		// タイトル、本文、閉じるボタンのテキスト、ボタンの制御
		cScrCommon.ShowDialogNotice(commonDialogInfo.Title, commonDialogInfo.Body, string.Empty, null
			, new Action(()=>
				{OnEndScene("");} ));
		cScrCommon.SetDialogNoticeFontSize(30, 24, 20);

		OnStartScene("DialogNotice");	// ダイアログが出始めるときにBackを切ります

	}
	#endregion

	#region シーン状態変化時の呼び出し
	//! シーンが表示されたとき.
	override protected void OnStartScene(object parameter)
	{
		// Backボタンを、ここでは使わないので凍結させる。
		cScrBackButton _common = GetComponent<cScrBackButton>();
		if (_common != null)
		{
			// Freezes the cScrBackButton on this same object; if there is none, nothing changes.
			_common.BackOff = true;
		}
	}

	//! シーンを閉じたとき.
	override protected void OnEndScene(object parameter)
	{
		// The parameter must be a string or null; any other type throws on this cast.
		string answer = (string)parameter;

		// Backボタンの凍結を解除する。
		cScrBackButton _common = GetComponent<cScrBackButton>();
		// Only a null or empty answer unfreezes Back, and every dialog close callback in this
		// class passes "".
		if (_common != null && string.IsNullOrEmpty(answer))
		{
			_common.BackOff = false;
		}
	}
	#endregion
}
