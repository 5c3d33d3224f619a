/*
 * Base scene for web views: a static instance tracks the open one, and StartWebView opens a scene
 * only when none is active and the application is not ending. The start message adds a
 * UIUtil_WebView that loads the subclass's GetURL and registers the close button. Page messages
 * starting with http or https open in the external browser; by default, other messages are stored
 * as a scene name and end this scene, which SceneEndNortifyMessage then changes to. The Android
 * back key runs Close unless a scale tween is still playing.
 */
using UnityEngine;

/// <summary>
/// Webview基底クラス
/// </summary>
public abstract class cScrWebviewBase : cScene
{
	/// <summary>
	/// Set at boot to this scene's component; the static helpers read it to find the open web view.
	/// </summary>
	private static cScrWebviewBase __instance;

	// 閉じるのみのボタン
	private cButtonEvent[] mButtonList = new cButtonEvent[] {
		new cButtonEvent("close_window",		"Close"),
	};

	/// <summary>
	/// Path to the close button, joined as GUI root, then this path, then the button name.
	/// </summary>
	private string mRootObjectName = "/Anchor(center)/center_scale/Sprite (cmn_bg09)/";
	private string mWebViewObjectname = "/view";
	private string mTitleObjectName = "cmn_font(title)";

	/// <summary>
	/// Scene name sent by the page; when it is non-empty, the loader changes to it as this scene
	/// ends.
	/// </summary>
	protected string			mSceneStr;
	private cScrollInfoView		mScrollInfoView;

	public static cScrWebviewBase instance
	{
		get { return __instance; }
		set { __instance = value; }
	}

	public static bool IsActiveWebView
	{
		get
		{
			// Counts as active only when the stored instance's own GameObject is active.
			return (instance != null) && instance.gameObject.activeSelf;
		}
	}

	public static bool StartWebView(cSceneGroup.Group sceneGroup, string scene)
	{
		if (cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, "ApplicationEnd"))
			return false;
		if (IsActiveWebView)
			return false;
		cSceneLoader.GetMan().StartScene(sceneGroup, scene, "OnStartScene", scene);
		return true;
	}

	public static void EndWebView()
	{
		if (!IsActiveWebView)
			return;
		instance.Close();
	}

	// 初期化
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
		{
			// roomスプライト必須！！
			InitRoot(mGUIObjectNames[0]);
		}
		instance = gameObject.GetComponent<cScrWebviewBase>();

		mSceneStr = string.Empty;
	}

	// オブジェクト出現開始
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
	}

	// 初期化
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// コンポーネント追加
		GameObject webView = FindUIObject(mGUIObjectNames[0] + mWebViewObjectname);
		if (webView != null)
		{
			UIUtil_WebView	view = webView.AddComponentOnce<UIUtil_WebView>();
			// 各シーンのセットアップ
			view.Callback = CallbackWebview;
			view.SendMessage("ViewSelectScreen", GetURL());
		}

		// 各ボタンイベントの登録
		foreach( var e in mButtonList ) {
			cButtonUtl.AddButtonEvent( mGUIObjectNames[0] + mRootObjectName + e.buttonName, this, e.methodName );
		}

	}

	// オブジェクト終了開始
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	// 終了開始
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	// 終了直前
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		if (!string.IsNullOrEmpty(mSceneStr))
		{
			cSceneLoader.GetMan().ChangeScene(mSceneStr);
		}
	}

	private void Close()
	{
		if (m_state == cScene.eState.Main)
		{
			// Runs only in Main state, so calls while opening or closing do nothing; it ends with
			// an empty parameter and removes the web view component.
			cSceneLoader.GetMan().EndScene(cSceneGroup.GetGroup(transform.parent.name), transform.name, "OnEndScene", string.Empty);
			GameObject webView = FindUIObject(mGUIObjectNames[0] + mWebViewObjectname);
			UIUtil_WebView view = webView.GetComponent<UIUtil_WebView>();
			if (view != null)
			{
				Destroy(view);
			}
		}
	}

	private void CallbackWebview(string msg)
	{
		// リンク情報と推定される場合、、
		// Excludeしているため、ありえないがとりあえず
		string prefix7 = string.Empty;
		string prefix8 = string.Empty;
		if (!string.IsNullOrEmpty(msg))
		{
			if (msg.Length >= 7)
			{
				prefix7 = msg.Substring(0, 7);
			}
			if (msg.Length >= 8)
			{
				prefix8 = msg.Substring(0, 8);
			}
		}
		if (prefix7.Equals("http://") || prefix8.Equals("https://"))
		{
			Application.OpenURL(msg);
			return;
		}

		_callbackWebview(msg);
	}

	/// <summary>
	/// WebViewコールバックメソッド
	/// </summary>
	/// <param name="msg"></param>
	protected virtual void _callbackWebview(string msg)
	{
		// By default the message is treated as a scene name to change to after this scene ends.
		mSceneStr = msg;
		cSceneLoader.GetMan().EndScene(cSceneGroup.GetGroup(transform.parent.name), transform.name);
	}

	/// <summary>
	/// 表示するURLの取得
	/// </summary>
	/// <returns></returns>
	protected virtual string GetURL()
	{
		return string.Empty;
	}

	/// <summary>
	/// アンドロイド戻るキー処理
	/// </summary>
	protected override void OnBackButton()
	{
		if (this.m_state == eState.Main)
		{
			if (m_root != null)
			{
				// 演出中の戻るキー処理をハネる
				TweenScale[] tweenList = m_root.GetComponentsInChildren<TweenScale>();
				// Any enabled TweenScale under the root means an animation is running, so the key
				// is ignored.
				if (tweenList != null)
				{
					foreach (var t in tweenList)
					{
						// 一個でも有効状態のTweenがあればハネる
						if (t.enabled)
						{
							return;
						}
					}
				}

				// キャンセルボタンイベント
				cButtonExpand buttonExpand = m_root.GetComponentInChildren<cButtonExpand>();
				if (buttonExpand != null)
				{
					buttonExpand.SendMessage("PlaySE");
				}
				if (mButtonList != null && mButtonList.Length > 0)
				{
					// とりあえず最初のボタンイベントでハンドリング
					SendMessage(mButtonList[0].methodName);
				}
			}
		}
	}
}
