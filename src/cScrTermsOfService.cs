/*
 * Shows the terms-of-use dialog as the Common/TermsOfService scene and records agreement in
 * PlayerPrefs. Show starts the scene, finds this component and stores the agree and disagree
 * callbacks. In the starting phase, Init0 fills the view with the policy text, binds its buttons
 * and scrolls back to the top. Agreeing saves the preference, ends the scene and then calls the
 * agree callback. Disagreeing or pressing back ends the scene and calls the disagree callback
 * without writing anything. isAgree reads the stored value back.
 */
using UnityEngine;

/// <summary>
/// 利用規約画面.
/// </summary>
public class cScrTermsOfService : cScene
{
	const string c_strRootPath = "Common/dialog07";

	//ユーザー規約に同意したかを判定する値を保存するPref.
	const string c_strConfirmPrefKey = "TermsOfServiceAgreement";
	//ユーザー規約に同意した場合、上記接続Prefに設定する値.
	const string c_strConfirmPrefValueAgree = "agree";
	//ユーザー規約に同意しなかった場合、上記接続Prefに設定する値.
	const string c_strConfirmPrefValueDisagree = "disagree";


	System.Action   m_callbackAgree;
	System.Action   m_callbackDisagree;
	
	/// <summary>
	/// These start empty, so if the text manager or policy text is missing the view is shown with
	/// empty strings.
	/// </summary>
	string m_strTitle = string.Empty;
	string m_strBody = string.Empty;

	cTermsOfServiceView m_view;
	
	#region cScene implement
	
	/// <summary>
	/// 監視.
	/// </summary>
	/// <param name="listener">Listener.</param>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		Init0();

	}
	#endregion
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Init0()
	{
		// View初期化
		InitRoot(c_strRootPath);
		m_view = m_root.GetComponent<cTermsOfServiceView>();
		if(m_view == null)
		{
			Debug.LogError("no cTermsOfServiceView-component at dialog07.");
			return;
		}
		
		
		// The text is loaded here as well as in SetInfo, so the view gets text even if SetInfo has
		// not run.
		LoadText();
		m_view.SetText(m_strTitle, m_strBody);
		// The handlers are bound by method name, so renaming OnAgree or OnDisagree breaks the
		// buttons.
		m_view.SetEvent(this, "OnAgree", "OnDisagree");
		
		//スクロールを一番最初まで戻す.
		var barPaht = "Anchor(center)/center_scale/cmn_window01/Scroll Bar";
		var goBar = this.FindObj(barPaht);
		var scrollBar = goBar != null ? goBar.GetComponent<UIScrollBar>() : null;
		if(scrollBar != null)
		{
			scrollBar.value = 0;
		}
	}
	
	/// <summary>
	/// 同意通知.
	/// </summary>
	private void OnAgree()
	{
		// ユーザー規約に同意した場合に値を保存して、
		// 次回起動時のタイトルよりの表示を抑止できるようにする.
		SaveAgree();

		// The scene is ended before the callback runs, so the callback can start other scenes on
		// top of a closed dialog.
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, "TermsOfService");

		if(m_callbackAgree != null)
		{
			m_callbackAgree();
		}
	}

	/// <summary>
	/// 不同意通知.
	/// </summary>
	private void OnDisagree()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, "TermsOfService");
		
		if(m_callbackDisagree != null)
		{
			m_callbackDisagree();
		}
	}

	/// <summary>
	/// 文言取得.
	/// </summary>
	private void LoadText()
	{
		cMenuTextManager textManager = cMenuTextManager.GetManager();
		if(textManager == null)
		{
			return;
		}

		var info = textManager.GetUserPolicyText();
		if(info == null)
		{
			return;
		}

		m_strTitle = info.Title;
		m_strBody = info.Body;
	}
	
	/// <summary>
	/// セットアップ.
	/// </summary>
	private void SetInfo(System.Action cbAgree, System.Action cbDisagree)
	{
		m_callbackAgree = cbAgree;
		m_callbackDisagree = cbDisagree;
		
		LoadText();
	}

	/// <summary>
	/// 同意したかどうかを判別する用の値を保存する.
	/// </summary>
	static private void SaveAgree()
	{
		// Save writes the value to storage at once, so agreement survives a crash before a normal
		// shutdown.
		PlayerPrefs.SetString(c_strConfirmPrefKey, c_strConfirmPrefValueAgree);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// ユーザー規約に同意したかを判別して返す.
	/// （※ユーザー規約に同意した事がなければfalse が返る）.
	/// </summary>
	/// <returns></returns>
	static public bool isAgree()
	{
		// A missing key falls back to "disagree", so this returns false until SaveAgree has run
		// once. Disagreeing never writes, so an earlier agreement stays in force.
		var nowValue = PlayerPrefs.GetString(c_strConfirmPrefKey, c_strConfirmPrefValueDisagree);
		return nowValue == c_strConfirmPrefValueAgree;
	}
	
	/// <summary>
	/// オープン.
	/// </summary>
	static public void Show(System.Action cbAgree, System.Action cbDisagree)
	{
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "TermsOfService");
		
		GameObject masterObj = GameObject.Find("Scene");
		if(masterObj == null)
		{
			return;
		}
		
		Transform transform = masterObj.transform.FindChild("Common/TermsOfService");
		if(transform == null)
		{
			return;
		}
		
		cScrTermsOfService script = transform.GetComponent<cScrTermsOfService>();
		// The scene is started before the lookup, so the object under Scene/Common/TermsOfService
		// is expected to exist by now.
		script.SetInfo(cbAgree, cbDisagree);
	}
	
	/// <summary>
	/// 表示中かどうか.
	/// </summary>
	/// <returns></returns>
	static public bool IsShow()
	{
		GameObject masterObj = GameObject.Find("Scene");
		if(masterObj == null)
		{
			return false;
		}
		
		Transform transform = masterObj.transform.FindChild("Common/TermsOfService");
		if(transform == null)
		{
			return false;
		}
		
		// Only this object's own active flag is checked.
		return transform.gameObject.activeSelf;
	}

	/// <summary>
	/// Backキー
	/// </summary>
	protected override void OnBackButton()
	{
		// The back key acts only in the Main state with a root present.
		if (this.m_state == eState.Main && this.m_root != null) {

			// If any scale tween under the root is still running, the back key is ignored, so a
			// dialog in the middle of opening or closing cannot be dismissed.
			var tweenScale = this.m_root.GetComponentsInChildren<TweenScale>();
			if (tweenScale != null) {
				foreach (var target in tweenScale) {
					if (target.enabled) {
						return;
					}
				}
			}

			// SEの再生 （OnDisagree を呼ぶ前にSENDが殺されることがある）
			var buttons = m_root.GetComponentsInChildren<cButtonExpand>();
			foreach (var btn in buttons) {
				// Only buttons whose sound situation is not Decide are asked to play their sound
				// effect.
				if (btn != null && btn.Situation != SoundController.SfxSituation.Decide) {
					btn.SendMessage("PlaySE");
				}
			}

			// The message goes to the private OnDisagree by name, so the back key has exactly the
			// same result as the disagree button.
			SendMessage("OnDisagree");
		}
	}
}
