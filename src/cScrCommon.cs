/*
 * Static helpers that open and configure dialog scenes in the Common scene group, check whether
 * they are active, and update back-button titles. Most Show methods ask the scene loader to start
 * a named scene, then find the "Scene" root object and the child at "Common/<name>", get its
 * dialog component, and set text, font sizes, callbacks and, for some, a render layer and camera.
 * If the root, child or component is missing, the method returns early (null where a component is
 * returned) after the start request has already been made. The item filter and sort helpers
 * reverse this order: they configure the component first and start the scene only if every lookup
 * succeeded. The title and back-scene helpers push values into cScrBackButton components under the
 * same root.
 */
using UnityEngine;
using System;

/// <summary>
/// 共通シーン
/// </summary>
// ■共通シーンからの起動可能シーンリスト
// ・DialogOK
// ・DialogOKOnly
// ・DialogOKOnly2
// ・DialogYesNo
// ・DialogThreeButtons
// ・DialogNotice
// ・DialogNoticeOK
// ・DialogItemFilter
// ・DialogItemSort
// ・DialogCostConfirm
// ・ErrorDialogOK
// ・ErrorDialogYesNo
public class cScrCommon : cParentScene
{
	// ダイアログ用エフェクトフラグ
	public const	byte	DIALOG_OPEN_EFFECT_FLG					= 0x01;			// ダイアログ表示開始エフェクト
	/// <summary>
	/// The flags are separate bits, so they can be combined: an effectFlag of 0x03 plays both the
	/// open effect and the fireworks, and 0 plays neither.
	/// </summary>
	public const	byte	DIALOG_FIRE_WORK_FLG					= 0x02;			// ダイアログ花火

	// DialogOK判定
	public static bool IsActiveDialogOK()
	{
		// Uses the same group and scene name that ShowDialogOK starts, so it reports on that
		// dialog.
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, "DialogOK");
	}
	// DialogOK Show
	public static cScrDialogOK ShowDialogOK
		( string title
		, string text
		, string date = ""
		, System.Action decideCallback = null
		, System.Action endCallback = null
		, byte effectFlag = 0
	)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		// The start request is issued before any lookup, so a caller that gets null back may still
		// have started the scene.
		loader.StartScene(cSceneGroup.Group.Common, "DialogOK", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return null;
		}
		// The child path is the group folder plus the scene name, and it must match the string
		// passed to StartScene above.
		Transform t = root.transform.FindChild("Common/DialogOK");
		if (t == null)
		{
			return null;
		}
		cScrDialogOK scr = t.GetComponent<cScrDialogOK>();
		if (scr == null)
		{
			return null;
		}

		scr.SetText(title, text, string.Empty);
		// SetDialogOKFontSize finds the component again by its path and applies 36/28/20, so every
		// show resets the sizes to these values, whatever was set before.
		SetDialogOKFontSize(36, 28, 20);	// ダイアログ用サイズ
		scr.SetDecideButtonCallback(decideCallback);
		scr.SetSceneEndCallback(endCallback);

		// フラグでOpen演出
		if ( ( effectFlag & DIALOG_OPEN_EFFECT_FLG ) > 0 )
		{
			scr.PlayDialogOpenEffect();
		}
		// フラグで花火演出
		if ( ( effectFlag & DIALOG_FIRE_WORK_FLG ) > 0 )
		{
			scr.PlayFireworkEffect();
		}
		
		return scr;
	}
	// フォントサイズ変更
	public static void SetDialogOKFontSize(int title = 36, int text = 28, int date = 20)
	{
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		Transform t = root.transform.FindChild("Common/DialogOK");
		if (t == null)
		{
			return;
		}
		cScrDialogOK scr = t.GetComponent<cScrDialogOK>();
		if (scr == null)
		{
			return;
		}

		// Does nothing if the root, child or component is missing, so it is only useful while the
		// DialogOK object exists.
		scr.SetFontSize(title, text, date);
	}

	
	// DialogYesNo判定
	public static bool IsActiveDialogYesNo()
	{
		return cSceneLoader.GetMan().IsActiveScene(
			cSceneGroup.Group.Common,
			"DialogYesNo");
	}
	// DialogYesNo Show
	public static cScrDialogYesNo ShowDialogYesNo(
		string title,
		string text,
		string date = "",
		System.Action decideCallback = null,
		System.Action endCallback = null,
		int forceLayer = 13,
		System.Action cancelCallback = null
	)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.StartScene(cSceneGroup.Group.Common, "DialogYesNo", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return null;
		}
		Transform t = root.transform.FindChild("Common/DialogYesNo");
		if (t == null)
		{
			return null;
		}
		cScrDialogYesNo scr = t.GetComponent<cScrDialogYesNo>();
		if (scr == null)
		{
			return null;
		}

		// The labels are written on every call, so any custom labels left on the component from an
		// earlier use are replaced with the default yes/no text.
		scr.SetButtonTextYes("はい");
		scr.SetButtonTextNo("いいえ");

		scr.SetText(title, text, string.Empty);
		scr.SetDecideButtonCallback(decideCallback);
		scr.SetSceneEndCallback(endCallback);
		scr.SetCancelButtonCallback(cancelCallback);
		// This helper has no parameter for the end-cancel callback, so null is always passed.
		scr.SetSceneEndCancelCallback(null);
		scr.ForceLayer = forceLayer;
		// Layer 13 is the default and keeps the dialog's own camera; any other value, such as 18,
		// attaches the camera returned by cDialogCamera.Get(18, 50). The layer is stored on the
		// component in both cases.
		if (forceLayer != 13)
		{
			scr.SetCamera(cDialogCamera.Get(forceLayer, 50), true, true);
		}
		return scr;
	}
	
	// DialogThreeButtons Show
	public static cScrDialogThreeButtons ShowDialogThreeButtons(
		string title,
		string text,
		string buttonText_01,
		string buttonText_02,
		string buttonText_03,
		System.Action button_01_Callback = null,
		System.Action button_02_Callback = null,
		System.Action button_03_Callback = null,
		System.Action closeCallback = null,
		System.Action endCallback = null,
		int forceLayer = 13
	)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.StartScene(cSceneGroup.Group.Common, "DialogThreeButtons", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return null;
		}
		Transform t = root.transform.FindChild("Common/DialogThreeButtons");
		if (t == null)
		{
			return null;
		}
		cScrDialogThreeButtons scr = t.GetComponent<cScrDialogThreeButtons>();
		if (scr == null)
		{
			return null;
		}

		// Labels and callbacks are paired by index, so button_01_Callback belongs to the button
		// labelled buttonText_01, and so on for 02 and 03.
		scr.SetButtonText_01(buttonText_01);
		scr.SetButtonText_02(buttonText_02);
		scr.SetButtonText_03(buttonText_03);
		scr.SetText(title, text, string.Empty);
		scr.Set_01_ButtonCallback(button_01_Callback);
		scr.Set_02_ButtonCallback(button_02_Callback);
		scr.Set_03_ButtonCallback(button_03_Callback);
		scr.SetCloseButtonCallback(closeCallback);
		scr.SetSceneEndCallback(endCallback);
		scr.SetSceneEndCancelCallback(null);
		scr.ForceLayer = forceLayer;
		if (forceLayer != 13)
		{
			scr.SetCamera(cDialogCamera.Get(forceLayer, 50), true, true);
		}
		return scr;
	}
	
	// DialogNotice Show
	public static void ShowDialogNotice(
		string title,
		string text,
		string date = "",
		System.Action decideCallback = null,
		System.Action endCallback = null
	)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.StartScene(cSceneGroup.Group.Common, "DialogNotice", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		Transform t = root.transform.FindChild("Common/DialogNotice");
		if (t == null)
		{
			return;
		}
		cScrDialogNotice scr = t.GetComponent<cScrDialogNotice>();
		if (scr == null)
		{
			return;
		}

		scr.SetText(title, text, string.Empty);
		// Notice dialogs use a smaller body size (24) than the OK dialog (28);
		// SetDialogNoticeFontSize can change it after this call.
		scr.SetFontSize(36, 24, 20);	// ダイアログ用サイズ
		scr.SetDecideButtonCallback(decideCallback);
		scr.SetSceneEndCallback(endCallback);
	}
	// DialogNotice Show note : フォントサイズ変更
	public static void SetDialogNoticeFontSize(int title = 36, int text = 24, int date = 20)
	{
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		Transform t = root.transform.FindChild("Common/DialogNotice");
		if (t == null)
		{
			return;
		}
		cScrDialogNotice scr = t.GetComponent<cScrDialogNotice>();
		if (scr == null)
		{
			return;
		}

		scr.SetFontSize(title, text, date);
	}

	// ■「通知ダイアログ」を表示する
	public static void ShowDialogNoticeOK(
		string title,
		string text,
		string date = "",
		System.Action decideCallback = null,
		System.Action endCallback = null
	)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.StartScene(cSceneGroup.Group.Common, "DialogNoticeOK", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		Transform t = root.transform.FindChild("Common/DialogNoticeOK");
		if (t == null)
		{
			return;
		}
		cScrDialogNoticeOK scr = t.GetComponent<cScrDialogNoticeOK>();
		if (scr == null)
		{
			return;
		}

		scr.SetText(title, text, string.Empty);
		// Same default sizes as the notice dialog, applied on every show.
		scr.SetFontSize(36, 24, 20);
		scr.SetDecideButtonCallback(decideCallback);
		scr.SetSceneEndCallback(endCallback);
	}
	// DialogNoticeOK Show note : フォントサイズ変更
	public static void SetDialogNoticeOKFontSize(int title = 36, int text = 24, int date = 20)
	{
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		Transform t = root.transform.FindChild("Common/DialogNoticeOK");
		if (t == null)
		{
			return;
		}
		cScrDialogNotice scr = t.GetComponent<cScrDialogNotice>();
		if (scr == null)
		{
			return;
		}

		scr.SetFontSize(title, text, date);
	}

	// DialogItemFilter Show
	public static void ShowDialogItemFilter(cScrDialogItemFilter.enmMode mode, System.Action touchCallback = null, bool fixFlag = false )
	{
		// All lookups happen before the scene starts, so if the object is not under the root,
		// nothing is configured and the scene is never started.
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		Transform t = root.transform.FindChild("Common/DialogItemFilter");
		if (t == null)
		{
			return;
		}
		cScrDialogItemFilter scr = t.GetComponent<cScrDialogItemFilter>();
		if (scr == null)
		{
			return;
		}
		// Mode, callback and fix flag are set before StartScene so the component already holds
		// them when the "OnStartScene" message is delivered.
		scr.Mode = mode;
		scr.SetTouchButtonCallback(touchCallback);
		scr.FixFlag = fixFlag;
		
		cSceneLoader loader = cSceneLoader.GetMan();
		// The loader is null-checked here but not in the other Show methods; when it is null the
		// component keeps the new settings but no scene starts.
		if (loader != null)
		{
			loader.StartScene(cSceneGroup.Group.Common, "DialogItemFilter", "OnStartScene", "DialogItemFilter", false);
			
			// ドールエクスクラメーション用に属性をセットする
			cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Doll, false, "DialogItemFilter" );
		}
	}

	// DialogItemSort Show
	public static void ShowDialogItemSort(System.Action touchCallback = null)
	{
		// As with the filter dialog, the callback is set first and the scene is started only after
		// the lookups succeed.
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		Transform t = root.transform.FindChild("Common/DialogItemSort");
		if (t == null)
		{
			return;
		}
		cScrDialogItemFilter scr = t.GetComponent<cScrDialogItemFilter>();
		if (scr == null)
		{
			return;
		}
		scr.SetTouchButtonCallback(touchCallback);

		cSceneLoader.GetMan().StartScene(
			cSceneGroup.Group.Common,
			"DialogItemSort", false);
	}
		
	// DialogCostConfirm Show
	public static cScrDialogCostConfirm ShowDialogCostConfirm(
		string title,
		string descText,
		string confirmText,
		cItemInfo exchangeItemInfo,
		string needItemName,
		int need,
		int cost,
		System.Action decideCallback = null,
		System.Action endCallback = null)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.StartScene(cSceneGroup.Group.Common, "DialogCostConfirm", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return null;
		}
		Transform t = root.transform.FindChild("Common/DialogCostConfirm");
		if (t == null)
		{
			return null;
		}
		cScrDialogCostConfirm scr = t.GetComponent<cScrDialogCostConfirm>();
		if (scr == null)
		{
			return null;
		}

		// Unlike the other dialogs, the third text slot receives confirmText here rather than an
		// empty string.
		scr.SetText(title, descText, confirmText);
		// The needed item's name, the required amount and the cost are passed through unchanged;
		// the item being exchanged is set separately below.
		scr.SetItemInfo(needItemName, need, cost);
		scr.SetExchangeItemInfo(exchangeItemInfo);
		scr.SetDecideButtonCallback(decideCallback);
		scr.SetSceneEndCallback(endCallback);
		// Both cancel callbacks are always null because this helper takes no cancel parameter.
		scr.SetCancelButtonCallback(null);
		scr.SetSceneEndCancelCallback(null);
		return scr;
	}

	// ErrorDialog判定
	public static bool IsActiveErrorDialogOK()
	{
		return cSceneLoader.GetMan().IsActiveScene(
			cSceneGroup.Group.Common,
			"ErrorDialogOK");
	}
	// ErrorDialogOK Show
	public static cScrDialogOK ShowErrorDialogOK(
		string title,
		string text,
		string date = "",
		System.Action decideCallback = null,
		System.Action endCallback = null)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		// The error dialog has its own scene name and child path but uses the same cScrDialogOK
		// component type as the normal OK dialog.
		loader.StartScene(cSceneGroup.Group.Common, "ErrorDialogOK", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return null;
		}
		Transform t = root.transform.FindChild("Common/ErrorDialogOK");
		if (t == null)
		{
			return null;
		}
		cScrDialogOK scr = t.GetComponent<cScrDialogOK>();
		if (scr == null)
		{
			return null;
		}

		scr.SetText(title, text, string.Empty);
		SetDialogOKFontSize(36, 28, 20);
		scr.SetDecideButtonCallback(decideCallback);
		scr.SetSceneEndCallback(endCallback);

		// ヘルプ表示を無効
		cScrNavigation.EnableHelpText(false);

		// カメラをエラー用に変更しておく
		cDialogCamera.Get(18, 100);
		
		// Help text is disabled and the error camera requested only when all lookups succeeded; an
		// early null return skips both.
		return scr;
	}
	// ErrorDialogYesNo判定
	public static bool IsActiveErrorDialogYesNo()
	{
		return cSceneLoader.GetMan().IsActiveScene(
			cSceneGroup.Group.Common,
			"ErrorDialogYesNo");
	}
	// ErrorDialogYesNo Show
	public static cScrDialogYesNo ShowErrorDialogYesNo(
		string title,
		string text,
		string date = "",
		System.Action decideCallback = null,
		System.Action endCallback = null)
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.StartScene(cSceneGroup.Group.Common, "ErrorDialogYesNo", false);

		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return null;
		}
		Transform t = root.transform.FindChild("Common/ErrorDialogYesNo");
		if (t == null)
		{
			return null;
		}
		cScrDialogYesNo scr = t.GetComponent<cScrDialogYesNo>();
		if (scr == null)
		{
			return null;
		}

		// Unlike ShowDialogYesNo, this method sets no button labels and no layer, so the component
		// keeps whatever it already has for those.
		scr.SetText(title, text, string.Empty);
		scr.SetDecideButtonCallback(decideCallback);
		scr.SetSceneEndCallback(endCallback);
		scr.SetCancelButtonCallback(null);
		scr.SetSceneEndCancelCallback(null);
		
		// ヘルプ表示を無効
		cScrNavigation.EnableHelpText(false);

		// カメラをエラー用に変更しておく
		cDialogCamera.Get(18, 100);

		return scr;
	}

	// セットアップタイトル
	public static void SetTitle(string title)
	{
		// GetComponentsInChildren with no argument skips inactive objects, so only back buttons
		// that are active at call time receive the title.
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		
		// 戻るボタンに設定。
		cScrBackButton[] scr = root.GetComponentsInChildren<cScrBackButton>();
		foreach(cScrBackButton back in scr)
		{
			back.SetTitleText(title);
		}
	}
	
	// 非表示
	public static void SetTitleVisible( bool vis )
	{
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		
		// 戻るボタンに設定。
		cScrBackButton[] scr = root.GetComponentsInChildren<cScrBackButton>();
		// Same search as SetTitle, so visibility is applied only to the back buttons that are
		// active at that moment.
		foreach(cScrBackButton back in scr)
		{
			back.SetTitleVisible(vis);
		}
	}

		// 戻るボタン設定
	public static void SetBackScene(
		cSceneGroup.Group sceneGroup,
		string sceneName)
	{
		GameObject root = GameObject.Find("Scene");
		if (root == null)
		{
			return;
		}
		// 戻るボタンに設定。
		cScrBackButton scr = root.GetComponentInChildren<cScrBackButton>();
		// GetComponentInChildren returns the first active match, so only one back button gets the
		// target scene, while the title helpers update all of them.
		scr.SetBackScene(sceneGroup, sceneName);
	}
}
