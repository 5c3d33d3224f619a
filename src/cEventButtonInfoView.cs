/*
 * Sets up one event button from a cEventButtonInfo. SetEventButtonInfo looks up the event title
 * text, then uses the unlock flag to toggle the title labels, the new mark, the lock icons and the
 * condition label. It binds StartEvent as the click handler only when the event is unlocked. The
 * callback kept in mCallback and the info kept in mEventButtonInfo are reused later:
 * OpenDispDialog calls mCallback on Yes, and StartEvent reads mEventButtonInfo to load and start
 * the scenario. The virtual dialog methods read menu texts by key and use entries 1 and 2 as title
 * and body.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zScn;

public class cEventButtonInfoView : MonoBehaviour
{
	// UI部
	private const string mIntimacyPaty = "Intimacy";
	/// <summary>
	/// All paths are relative to this button's root. Labels under Switch are shown once the event
	/// is unlocked, and the top-level labels are shown while it is locked.
	/// </summary>
	private string mUnlockButtonPath = "Icon/Sprite(LockMask)/Sprite(cmn_ico_UnLock)";
	private string mNewIconPath = "Icon/Sprite(cmn_ico44)";
	/// <summary>
	/// This label sits under the Intimacy object, which SetConditionText hides once the event is
	/// unlocked.
	/// </summary>
	private string mConditionPath = "Intimacy/cmn_font(Intimacy)";
	private const string mSwitchPath = "Switch";
	private const string mTitlePath = "cmn_font(EventTitle)";
	private const string mSwitchTitlePath = "Switch/cmn_font(EventTitle)";
	private const string mSubTitlePath = "cmn_font(EventTitleSub)";
	private const string mSwitchSubTitlePath = "Switch/cmn_font(EventTitleSub)";
	/// <summary>
	/// The LockMask object stays active in both states. Only its own UISprite is switched off on
	/// unlock, so its Lock and UnLock children can still show.
	/// </summary>
	private const string mUnlockIconPath = "Icon/Sprite(LockMask)";
	private const string mNowLockIconPath = "Icon/Sprite(LockMask)/Sprite(Lock)";
	private const string mNowUnlockIconPath = "Icon/Sprite(LockMask)/Sprite(UnLock)";
	// コールバックするメソッド
	protected EventDelegate.Callback mCallback;
	/// <summary>
	/// Set by SetEventButtonInfo and read by StartEvent, so StartEvent depends on
	/// SetEventButtonInfo having run first.
	/// </summary>
	protected cEventButtonInfo mEventButtonInfo;


	/// <summary>
	/// 表示イベントボタン情報を設定.
	/// </summary>
	/// <param name="info">Info.</param>
	/// <param name="is_main">Is main.</param>
	public void SetEventButtonInfo(cEventButtonInfo info, bool is_main)
	{
		mEventButtonInfo = info;
		oScnEvent evtInfo = info.ScnEvent;

		// 本文取得
		string s_event_name = cText.get("event_title." + evtInfo.EvtId);

		// 切り替え部分だけ出しておく
		if (info.Unlock) {
			// The Switch subtree is only activated here, for unlocked events. In the locked case
			// its current active state is left as it is.
			GameObject switchObj = cGameObjectUtl.FindInChildren (this.gameObject, mSwitchPath);
			if (switchObj != null) {
				switchObj.SetActive (true);
			}
		}

		// タイトル設定
		this.SetEventName (s_event_name, info.Unlock);
		// newマークの切り替え
		this.SetNewIcon (info.New && info.Unlock);
		// 鍵マーク設定
		this.SetUnlockIcon (info.Unlock, info.UnlockOK);
		// 条件テキスト設定
		this.SetConditionText (info.ConditionText, info.Unlock, is_main);
		// コールバックに開始メソッドを登録
		this.AddButtonEvent (info.Unlock, StartEvent);
	}


	/// <summary>
	/// ボタンイベントを追加する
	/// </summary>
	/// <param name="bUnlock"></param>
	/// <param name="callback"></param>
	protected virtual void AddButtonEvent(bool bUnlock, EventDelegate.Callback callback)
	{
		// The callback is stored even when the event is locked. This lets OpenDispDialog invoke it
		// after the unlock-success dialog has rebound the button.
		mCallback = callback;
		// A locked button gets no click handler here.
		if (bUnlock) {
			// すでに解放済みの場合　ボタンを押すと開始メソッドが呼ばれる
			cButtonUtl.AddButtonEvent (base.gameObject, mCallback);
		}
	}


	/// <summary>
	/// イベント名を設定
	/// </summary>
	/// <param name="eventName"></param>
	private void SetEventName(string eventName, bool unlock)
	{
		// タイトルを改行区切りにする
		string[] br_split = eventName.Replace("\\n", "\n").Split('\n');
		// String.Split always returns at least one element, even for an empty name. So has_title
		// is true whenever this block runs.
		if (br_split != null)
		{
			// For example, the text "Title\nSub" with a literal backslash-n becomes ["Title",
			// "Sub"] after the Replace and Split, which gives both a title and a subtitle.
			bool has_title = br_split.Length > 0;
			bool has_sub_title = br_split.Length > 1;
			
			// タイトル
			if (has_title)
			{
				// 通常用
				GameObject tmpParam1 = cGameObjectUtl.FindInChildren (this.gameObject, mTitlePath);
                // Both label variants receive the same text. Only one of them is active: the
                // normal one while locked, the Switch one once unlocked.
                if ( tmpParam1  != null) { 
					cNguiUtl.SetLabel (tmpParam1,br_split [0]);
					tmpParam1.SetActive (!unlock);
				} 
				// 切り替え用
				tmpParam1 = cGameObjectUtl.FindInChildren (this.gameObject, mSwitchTitlePath);
                if ( tmpParam1  != null) { 
					cNguiUtl.SetLabel (tmpParam1,br_split [0]);
					tmpParam1.SetActive (unlock);
				} 
			}

			// サブタイトル
			if (has_sub_title)
			{
				// 通常用
				GameObject tmpParam = cGameObjectUtl.FindInChildren (this.gameObject, mSubTitlePath);
                // The subtitle uses the same locked/unlocked pairing as the title. If the name has
                // no line break, the subtitle labels are left untouched.
                if ( tmpParam != null) { 
                    cNguiUtl.SetLabel (tmpParam,br_split [1]);
					tmpParam.SetActive (!unlock);
				} 
				// 切り替え用
				tmpParam = cGameObjectUtl.FindInChildren (this.gameObject, mSwitchSubTitlePath);
                if ( tmpParam != null) {
					cNguiUtl.SetLabel (tmpParam,br_split [1]);
					tmpParam.SetActive (unlock);
				} 
			}
		}
	}
	
	/// <summary>
	/// newマークの表示を切り替える
	/// </summary>
	/// <param name="bNew"></param>
	private void SetNewIcon(bool bNew)
	{
		// The path is resolved relative to this transform. If the icon is missing, nothing
		// changes.
		Transform iconTrans = this.transform.Find(mNewIconPath);
		if (iconTrans == null)
		{
			return;
		}

		iconTrans.gameObject.SetActive(bNew);
	}
	/// <summary>
	/// 鍵マーク設定/切り替え
	/// </summary>
	/// <param name="bUnlock"></param>
	/// <param name="bUnlockOK"></param>
	protected void SetUnlockIcon(bool bUnlock, bool bUnlockOK)
	{
		// When unlocked, the mask's sprite is disabled but the object is forced active. Its
		// children then show the UnLock sprite in place of the Lock sprite.
		GameObject iconObj = cGameObjectUtl.FindInChildren(this.gameObject, mUnlockIconPath);
		if (iconObj != null)
		{
			UISprite uiSprite = iconObj.GetComponent<UISprite>();
			if (uiSprite != null)
			{
				uiSprite.enabled = !bUnlock;
			}
			iconObj.SetActive(true);
		}
		
		iconObj = cGameObjectUtl.FindInChildren(this.gameObject, mNowLockIconPath);
		if (iconObj != null)
		{
			iconObj.SetActive(!bUnlock);
		}

		iconObj = cGameObjectUtl.FindInChildren(this.gameObject, mNowUnlockIconPath);
		if (iconObj != null)
		{
			iconObj.SetActive(bUnlock);
		}
	}
	/// <summary>
	/// 必要な条件文字列を設定
	/// </summary>
	/// <param name="text"></param>
	private void SetConditionText(string text, bool unlock, bool is_main)
	{
		GameObject tmpParam = cGameObjectUtl.FindInChildren (this.gameObject, mConditionPath);
		
		string set_text = text;
		// On the main button, only the first run of digits in the text is kept. For example, "Need
		// 30 pts" gives re_list ["30"], so the label shows "30".
		if (is_main){
			List<string> re_list = new List<string> ();

			bool is_ascii = false;
			int tmp = 0;
			// A run of digits is collected in tmp and added to re_list when a non-digit character
			// follows it. Any non-digit character resets the run.
			for (int i = 0; i < set_text.Length; i++){
				char c = set_text [i];
				if (c >= '0' && c <= '9'){
					is_ascii = true;
					tmp *= 10;
					tmp += c - '0';
				}else{
					if (is_ascii){
						re_list.Add (tmp.ToString ());
					}
					is_ascii = false;
					tmp = 0;
				}
			}

			// If no number was found, the full condition text is shown unchanged.
			if (re_list.Count > 0){
				set_text = re_list [0];
			}
		}

        cNguiUtl.SetLabel (tmpParam,set_text);
		// The intimacy condition block is hidden once the event is unlocked.
		tmpParam = cGameObjectUtl.FindInChildren (this.gameObject,mIntimacyPaty);
		if ( tmpParam != null) {
			tmpParam.SetActive(!unlock);
		} 
	}
	
	/// <summary>
	/// 解放不可ダイアログを開く
	/// </summary>
	protected virtual void OpenUnlockDialog()
	{
		// If the text manager is unavailable, the method returns without showing a dialog. The
		// three dialog methods below follow the same pattern.
		cMenuTextManager textManager = cMenuTextManager.GetManager();
		if (textManager == null)
		{
			return;
		}
	
		string[] unlock_ng_texts = null;
		unlock_ng_texts = textManager.GetMenuTexts("DateEventUnlockNG");
		// Entry 1 of the menu texts is the title and entry 2 is the body, which takes a format
		// argument.
		string title = unlock_ng_texts[1];
		string text = string.Format(unlock_ng_texts[2], 100);

		cScrDialogOK dialog = cScrCommon.ShowDialogOK(title, text, string.Empty, null, null);
	}
	/// <summary>
	/// 解放成功確認ダイアログを開く
	/// </summary>
	protected virtual void OpenUnlockSuccessDialog()
	{
		cMenuTextManager textManager = cMenuTextManager.GetManager();
		if (textManager == null)
		{
			return;
		}

		string[] unlock_success_texts = null;
		unlock_success_texts = textManager.GetMenuTexts("DateEventUnlockSuccess");
		string title = unlock_success_texts[1];
		string text = unlock_success_texts[2];
		// After OK is pressed, the lock icon switches to its unlocked state and the button is
		// rebound to open the detail dialog.
		cScrDialogOK dialog = cScrCommon.ShowDialogOK(title, text, string.Empty, null, () => {
			// 鍵表示を解除
			this.SetUnlockIcon(true, true);
			// 解除ボタンを閉じるボタンに
			cButtonUtl.AddButtonEvent(this.gameObject, OpenDispDialog);
		});
	}
	/// <summary>
	/// 解放失敗ダイアログを開く
	/// </summary>
	protected virtual void OpenUnlockErrorDialog()
	{
		cMenuTextManager textManager = cMenuTextManager.GetManager();
		if (textManager == null)
		{
			return;
		}

		string[] unlock_error_texts = null;
		unlock_error_texts = textManager.GetMenuTexts("DateEventUnlockError");
		string title = unlock_error_texts[1];
		string text = unlock_error_texts[2];

		cScrDialogOK dialog = cScrCommon.ShowDialogOK(title, text, string.Empty, null, null);
	}
	/// <summary>
	/// 詳細ダイアログを開く
	/// </summary>
	protected virtual void OpenDispDialog()
	{
		cMenuTextManager textManager = cMenuTextManager.GetManager();
		if (textManager == null)
		{
			return;
		}

		string[] disp_texts = null;
		disp_texts = textManager.GetMenuTexts("DateEventDisp");
		string title = disp_texts[1];
		string text = disp_texts[2];

		// Yes runs the stored mCallback, which SetEventButtonInfo sets to StartEvent, with a null
		// check.
		cScrCommon.ShowDialogYesNo(title, text, string.Empty, () => {
			if (mCallback != null){
				mCallback();
			}
		});
	}


	/// <summary>
	/// シナリオ解放ダイアログを開く
	/// </summary>
	private void OpenUnlockScenarioDialog()
	{
		// Only a success handler is passed, so a failed unlock triggers no dialog from this path.
		this.UnlockScenario(() => {
			this.OpenUnlockSuccessDialog();
		}, null);
	}

	/// <summary>
	/// シナリオの解放
	/// </summary>
	/// <param name="success"></param>
	/// <param name="error"></param>
	protected virtual void UnlockScenario(System.Action success, System.Action error)
	{
		// The base version does no unlocking work and reports success at once. The error action is
		// never called here.
		if (success != null){
			success();
		}

	}


	/// <summary>
	/// シナリオを解放し、イベントを開始する
	/// </summary>
	private void StartEvent()
	{
		// The scenario is loaded by event type and id before it is started. The New flag is passed
		// to the start call, and SelectCallBack runs afterwards.
		SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario(mEventButtonInfo.Type, mEventButtonInfo.ScnEvent.EvtId);
		SingletonBehaviour<cScenarioManager>.Instance.StartMenuEventScenario (mEventButtonInfo.New, null, null);
		
		if (mEventButtonInfo != null){
			if (mEventButtonInfo.SelectCallBack != null) {
				mEventButtonInfo.SelectCallBack ();
			}
		}
	}
}
