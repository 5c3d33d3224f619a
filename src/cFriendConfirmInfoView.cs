/*
 * Fills a friend confirmation window from a cFriendConfirmInfo and routes its buttons to callbacks
 * set by the caller. SetInfo first attaches a cUserInfoView to the FriendInfoPanel2 child and
 * strips that panel's button components. It then shows the user, a title and a description looked
 * up under a key built from the confirm type, and button wording chosen by that type.
 * AddButtonEvent is a separate call that binds the no, yes and close children. Yes and no only run
 * DecideCallback or CancelCallback, while close ends the scene itself, and OnDestroy drops the
 * callbacks and the view reference.
 */
using System;
using UnityEngine;

/// <summary>
/// フレンド確認ビュー
/// </summary>
public class cFriendConfirmInfoView : MonoBehaviour
{
	/// <summary>
	///ユーザー情報ビュー
	/// </summary>
	private cUserInfoView UserInfoView;

	/// <summary>
	/// はいボタン押下時の返り値
	/// </summary>
	public System.Action DecideCallback
	{
		// Run by OnDecide with no arguments; while it is null, pressing yes only writes a log
		// line.
		set;
		get;
	}
	
	/// <summary>
	/// いいえボタン押下時の返り値
	/// </summary>
	public System.Action CancelCallback
	{
		// Run by OnCancel with no arguments; while it is null, pressing no only writes a log line.
		set;
		get;
	}

	/// <summary>
	/// 更新前の初期化
	/// </summary>
	void Start ()
	{
	}
	
	/// <summary>
	/// フレーム毎に呼び出される更新処理
	/// </summary>
	void Update ()
	{
	}

	/// <summary>
	/// 破棄時の初期化
	/// </summary>
	private void OnDestroy()
	{
		this.DecideCallback = null;
		this.CancelCallback = null;
		this.UserInfoView = null;
	}

	/// <summary>
	/// 各種情報登録
	/// </summary>
	/// <param name='info'>登録情報</param>
	public void SetInfo( cFriendConfirmInfo info )
	{
		// A null info leaves the window untouched, and SetView is not run either.
		if ( info == null )
		{
			return;
		}

		// Must come first, because it assigns UserInfoView, which the next line uses.
		SetView();
		
		this.UserInfoView.SetUserInfo( info.UserInfo );
		
		eFriendConfirmType confirmType = info.ConfirmType;
		// Index 1 of the text set is the title and index 2 the description; a null set leaves both
		// as empty strings.
		string[] texts = cMenuTextManager.GetManager().GetMenuTexts(MakeConfirmWindowLabel(confirmType));
		string title = (texts == null) ? string.Empty : texts[1];
		string description = (texts == null) ? string.Empty : texts[2];
		
		// Any {0} in the description is replaced by the user's name; an empty description stays
		// empty.
		description = string.Format(description, info.UserInfo.UserName);
		
		SetTitle(title);
		SetDescription(description);
		SetButtonText(confirmType);
	}
	
	/// <summary>
	/// ビュー登録
	/// </summary>
	private void SetView()
	{
		GameObject panel = cGameObjectUtl.FindInChildren( gameObject, "FriendInfoPanel2" );
		if ( panel != null )
		{
			this.UserInfoView = cGameObjectUtl.AddComponentOnce<cUserInfoView>( panel );
		
			// Button components are removed so the user panel only shows information;
			// Object.Destroy takes effect after the current Update loop.
			UIButton uiBtn = panel.GetComponent<UIButton>();
			if ( uiBtn != null )
			{
				UnityEngine.Object.Destroy( uiBtn );
			}
		
			UIImageButton uiImageBtn = panel.GetComponent<UIImageButton>();
			if ( uiImageBtn != null )
			{
				UnityEngine.Object.Destroy( uiImageBtn );
			}
		
			cButtonExpand button = panel.GetComponent<cButtonExpand>();
			if ( button != null )
			{
				UnityEngine.Object.Destroy( button );
			}
		}
	}

	/// <summary>
	/// タイトル設定
	/// </summary>
	/// <param name="title">タイトル</param>
	private void SetTitle(string title)
	{
		Transform titleLabel = transform.Find("cmn_font(title)");
		cNguiUtl.SetLabel( titleLabel, title );
	}
	
	/// <summary>
	/// 説明文設定
	/// </summary>
	/// <param name="desctiption">説明文</param>
	private void SetDescription(string desctiption)
	{
		Transform descriptionLabel = transform.Find("Sprite(race_obibg)/cmn_font");
		cNguiUtl.SetLabel( descriptionLabel, desctiption );
	}
	
	/// <summary>
	/// ボタン文字列設定（OK/はい、キャンセル/いいえ）
	/// </summary>
	/// <param name="type">確認用種別</param>
	private void SetButtonText(eFriendConfirmType type)
	{
		string okText = "はい";
		string cancelText = "いいえ";
		
		// Only the two reply types get approve/reject wording; every other type keeps the yes/no
		// default.
		if ( type == eFriendConfirmType.ReplyAgreement || type == eFriendConfirmType.ReplyReject)
		{
			okText = "承認";
			cancelText = "却下";
		}
		
		Transform okButton = transform.Find("cmn_button07(yes)/cmn_font(yes)");
		cNguiUtl.SetLabel(okButton, okText);

		Transform cancelButton = transform.Find("cmn_button07(no)/cmn_font(no)");
		cNguiUtl.SetLabel(cancelButton, cancelText);
	}
	
	/// <summary>
	/// ボタンイベント追加
	/// </summary>
	public void AddButtonEvent()
	{
		GameObject noButton = cGameObjectUtl.FindInChildren(gameObject, "cmn_button07(no)");
		// Handlers are passed as method-name strings, so they must stay in step with the private
		// methods below.
		cButtonUtl.AddButtonEvent(noButton, this, "OnCancel");

		GameObject yesButton = cGameObjectUtl.FindInChildren(gameObject, "cmn_button07(yes)");
		cButtonUtl.AddButtonEvent(yesButton, this, "OnDecide");

		GameObject closeButton = cGameObjectUtl.FindInChildren( this.gameObject, "close_window" );
		cButtonUtl.AddButtonEvent( closeButton, this, "Close" );
	}
	
	/// <summary>
	/// 決定ボタン押下
	/// </summary>
	private void OnDecide()
	{
		Debug.Log("OnDecide");
		if ( DecideCallback != null )
		{
			DecideCallback();
		}
	}
	
	/// <summary>
	/// キャンセルボタン押下
	/// </summary>
	private void OnCancel()
	{
		Debug.Log("OnCancel");
		if ( CancelCallback != null )
		{
			CancelCallback();
		}
	}
	
	/// <summary>
	/// ウィンドウを閉じる。
	/// </summary>
	private void Close()
	{
		// Close does not run CancelCallback; it records the cancel, ends the FriendConfirm scene
		// and sends the Common group's back-key message.
		cFriendManager.SaveFriendCancel(true);
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Friend, "FriendConfirm", "OnEndScene", string.Empty, false);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Common, true, string.Empty);
	}
	
	/// <summary>
	/// フレンド確認用のダイアログを表示する。
	/// </summary>
	/// <param name='type'>確認用種別</param>
	private void DisplayFriendConfirm(eFriendConfirmType type)
	{
		string[] texts = cMenuTextManager.GetManager().GetMenuTexts(MakeConfirmWindowLabel(type));
		string title = (texts == null) ? string.Empty : texts[1];
		string description = (texts == null) ? string.Empty : texts[2];
		
		//	ok dialogを表示する。
		cScrCommon.ShowDialogOK(title, description, null, null, null);
	}
	
	/// <summary>
	/// フレンド確認用ウィンドウのラベル作成
	/// </summary>
	/// <returns>ラベル</returns>
	/// <param name="type">種別</param>
	private string MakeConfirmWindowLabel(eFriendConfirmType type)
	{
		// Example: eFriendConfirmType.Release gives the key "FriendReleaseConfirm".
		return string.Format("Friend{0}Confirm", type.ToString());
	}
}
