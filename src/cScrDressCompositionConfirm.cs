/*
 * Shows a confirmation window listing the dresses to be used up as composition material, then runs
 * the caller's action if the player accepts. The caller must call SetMaterialInfoList and
 * SetYesButtonEvent before the scene boots, because the boot phase reads both. Boot binds the root
 * object, then Init fills the texts, lays out one button per material in a five-column grid, and
 * binds the yes and no buttons by method name. Yes closes the scene and then invokes the stored
 * delegate. No and the back button only close it. Scene end destroys the generated buttons.
 */
using System;
using System.Collections.Generic;

public class cScrDressCompositionConfirm : cScene
{
	/// <summary>
	/// Takes no arguments. It is invoked after the window has been asked to close, so it cannot
	/// read anything from the dialog.
	/// </summary>
	public delegate void YesButtonEventDelegate();

	// ------------------------------------------------------------
	// member
	// ------------------------------------------------------------

	/// <summary>
	/// ルートオブジェクト
	/// </summary>
	private const string m_rootObjectName = "Doll/CompositionConfirm/Anchor(center)/";

	/// <summary>
	/// Window名
	/// </summary>
	private const string m_windowRootObjectPath = m_rootObjectName + "center_scale";

	/// <summary>
	/// DressButtonルートオブジェクト名
	/// </summary>
	private const string m_dressButtonRootPath = "/cmn_window01/Sprite(cmn_bg20f)";

	/// <summary>
	/// 決定ボタン
	/// </summary>
	private const string m_yesBtnObjectPath = "/cmn_button07(yes)";

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	private const string m_noBtnObjectPath	 = "/cmn_button07(no)";

	// ------------ テキスト系 -------------
	/// <summary>
	/// タイトルテキスト
	/// </summary>
	private const string m_titleTextObjectPath = "/cmn_window01/cmn_font(title)";

	/// <summary>
	/// 説明テキスト１
	/// </summary>
	private const string m_descriptionText1ObjPath = "/cmn_window01/cmn_font(message1)";

	/// <summary>
	/// 説明テキスト２
	/// </summary>
	private const string m_descriptionText2ObjPath = "/cmn_window01/cmn_font(message2)";

	//>>>>>>>>>>>>>>>>>>>> イメージ作成系 >>>>>>>>>>>>>>>>>>>>
	/// <summary>
	/// ドレス配置開始位置
	/// </summary>
	private UnityEngine.Vector2 m_dressRootPosition;

	/// <summary>
	/// ドレス配置間隔
	/// </summary>
	private UnityEngine.Vector2 m_dressDrawInterval;

	/// <summary>
	/// 選択しているドレスボタンプレハブ
	/// </summary>
	[UnityEngine.SerializeField] private UnityEngine.GameObject m_dressButtonPrefab;

	//<<<<<<<<<<<<<<<<<<<< イメージ作成系 <<<<<<<<<<<<<<<<<<<<

	// ------ コールバック ------
	/// <summary>
	/// 決定ボタン押下時イベント
	/// </summary>
	private YesButtonEventDelegate yesButtonPressEvent;

	/// <summary>
	/// 作成したドレスボタンリスト
	/// </summary>
	private List<UnityEngine.GameObject> m_dressButtonObjects;

	// -----------------------

	/// <summary>
	/// 合成時に素材として使用するドレスの情報リスト
	/// </summary>
	private List<cPartsInfo>			m_materialInfoList = new List<cPartsInfo>();

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
		{
			this.InitRoot(mGUIObjectNames[0]);
		}

		this.Init();
	}
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		// ドレスボタンを削除する
		this.DestroyDressButton();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Init()
	{
		// テキスト設定
		this.SetText();

		// ドレスボタン生成
		this.CreateDressButton();

		// ボタンのコールバック設定
		cButtonUtl.AddButtonEvent(this.FindUIObject(m_windowRootObjectPath + m_yesBtnObjectPath), this, "ExecuteComposition");
		// Handlers are bound by method name string, so renaming ExecuteComposition or CloseWindow
		// silently breaks the buttons.
		cButtonUtl.AddButtonEvent(this.FindUIObject(m_windowRootObjectPath + m_noBtnObjectPath), this, "CloseWindow");
	}

	/// <summary>
	/// ドレスボタン作成
	/// </summary>
	void CreateDressButton()
	{
		// Grid origin and step. Worked example for i = 7: column 7 % 5 = 2 gives x = -200 + 2*100
		// = 0, and row 7 / 5 = 1 gives y = 55 + 1*(-110) = -55.
		m_dressRootPosition = new UnityEngine.Vector2(-200.0f, 55.0f);
		m_dressDrawInterval = new UnityEngine.Vector2(100.0f, -110.0f);

		m_dressButtonObjects = new List<UnityEngine.GameObject>();

		UnityEngine.GameObject rootObj = this.FindUIObject(m_windowRootObjectPath + m_dressButtonRootPath);
		// If the container is not found, no buttons are made and the list stays empty.
		if (rootObj != null)
		{
			cInfoViewButtonCreator createor = cInfoViewButtonCreator.GetCreator();

			for (int i = 0; i < m_materialInfoList.Count; i++)
			{
				UnityEngine.GameObject obj = createor.CreateCompositionConfirmDressInfoButton(m_materialInfoList[i], rootObj.transform, m_dressButtonPrefab);
				if (obj != null)
				{
					obj.transform.localPosition = new UnityEngine.Vector3(
						m_dressRootPosition.x + ((i % 5) * m_dressDrawInterval.x),
						m_dressRootPosition.y + ((i / 5) * m_dressDrawInterval.y),
						0.0f);
				}

				// A null result is still added, so list indices match material indices.
				// DestroyDressButton skips the nulls.
				m_dressButtonObjects.Add(obj);
			}
		}
	}

	/// <summary>
	/// テキスト設定
	/// </summary>
	void SetText()
	{
		// Entries 1 to 4 of this text set are used here.
		string[] messageText = cMenuTextManager.GetManager().GetMenuTexts("DressCompositionConfirm");

		// 「○○しますか？」
		System.String titleText = messageText[1];
		UnityEngine.GameObject obj = this.FindUIObject(m_windowRootObjectPath + m_titleTextObjectPath);
		if (obj != null)
		{
			cNguiUtl.SetLabel(obj.transform, titleText);
		}

		// 説明テキスト１
		System.String descriptionText1 = messageText[3];
		// Prepends entry 2 three times in front of entry 3. For example, "A" and "B" become
		// "AAAB".
		for (int i = 0; i < 3; i++){
			descriptionText1 = messageText[2] + descriptionText1;
		}

		obj = this.FindUIObject(m_windowRootObjectPath + m_descriptionText1ObjPath);
		if (obj != null)
		{
			cNguiUtl.SetLabel(obj.transform, descriptionText1);
		}

		// 説明テキスト２
		obj = this.FindUIObject(m_windowRootObjectPath + m_descriptionText2ObjPath);
		if (obj != null)
		{
			cNguiUtl.SetLabel(obj.transform, messageText[4]);
		}
	}

	/// <summary>
	/// 合成を実行する
	/// </summary>
	private void ExecuteComposition()
	{
		// The scene end is requested before the callback runs, so the callback may start another
		// scene.
		this.CloseWindow();

		if (this.yesButtonPressEvent != null)
		{
			this.yesButtonPressEvent();
		}
	}

	/// <summary>
	/// 画面を閉じる
	/// </summary>
	private void CloseWindow()
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.EndScene(cSceneGroup.Group.Doll, "DressCompositionConfirm", "OnEndScene", string.Empty, false);
	}

	/// <summary>
	/// 作成したドレスボタンを削除する
	/// </summary>
	void DestroyDressButton()
	{
		// DestroyImmediate removes the buttons synchronously during the end notification. The list
		// is then replaced, so a second call finds nothing to destroy.
		foreach(var it in m_dressButtonObjects)
		{
			if (it != null)
			{
				UnityEngine.GameObject.DestroyImmediate(it);
			}
		}
		m_dressButtonObjects =  new List<UnityEngine.GameObject>();
	}

	// ------------------------------------------------------------
	// Set系
	// ------------------------------------------------------------

	/// <summary>
	/// シーンを開く前に素材として使用するドレスリストを設定してください。
	/// </summary>
	/// <param name="partsInfoList"></param>
	public void SetMaterialInfoList(List<cPartsInfo> partsInfoList)
	{
		// Keeps the caller's list by reference. If it is never set, the initial empty list yields
		// no buttons.
		m_materialInfoList = partsInfoList;
	}

	/// <summary>
	/// シーンを開いた時のYesButtonイベントを設定してください。
	/// </summary>
	/// <param name="pressEvent"></param>
	public void SetYesButtonEvent(YesButtonEventDelegate pressEvent)
	{
		this.yesButtonPressEvent = pressEvent;
	}

	protected override void OnBackButton()
	{
		// Back is handled only in the main state. It is ignored while any TweenScale under the
		// root is still enabled, such as during the opening animation.
		if(m_state == eState.Main && m_root != null)
		{
			TweenScale[] ts = m_root.GetComponentsInChildren<TweenScale>();
			if(ts != null)
			{
				foreach(TweenScale t in ts)
				{
					if(t.enabled == true) return;
				}
			}
			cButtonExpand[] buttons = m_root.GetComponentsInChildren<cButtonExpand>();
			foreach(cButtonExpand cb in buttons)
			{
				// Plays the press sound on each expand button that is not a Decide-type button,
				// then closes the window through the same CloseWindow path as the no button.
				if(cb != null && cb.Situation != SoundController.SfxSituation.Decide)
				{
					cb.SendMessage("PlaySE");
				}
			}

			SendMessage("CloseWindow");
		}
	}

}
