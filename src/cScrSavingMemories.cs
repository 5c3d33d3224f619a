/*
 * Memories screen offering three choices, decide, cancel and dress change, wired as callbacks into
 * cSavingMemoriesInfoView. Boot resolves the root and clears the flags; start notification fills
 * the view with the main doll, adds a tutorial help icon when the tutorial check asks for one, and
 * enables selection. Each choice acts only while m_active_select is set and then clears it, so the
 * first press wins. In this class, only answering no in the cancel dialog sets it again. Static
 * helpers find this scene's script or report whether the scene is active.
 */
using UnityEngine;

/// --------------------------------------------------------
/// <summary>
/// スライドショー画面
/// </summary>
/// --------------------------------------------------------
public class cScrSavingMemories : cScene
{
	/// <summary>
	/// チュートリアル時のヘルプ
	/// </summary>
	private GameObject m_tutorial_help;

	/// <summary>
	/// 選択項目を動かせるか？
	/// </summary>
	private bool m_active_select;
	
	/// <summary>
	/// 決定フラグ
	/// </summary>
	private bool m_decide_flag;
	
	/// --------------------------------------------------------
	/// <summary>
	/// 決定フラグ
	/// </summary>
	/// --------------------------------------------------------
	public bool DecideFlag
	{
		get
		{
			// Set only by Decide; DressChange and cancel leave it false.
			return m_decide_flag;
		}
	}

	/// <summary>
	/// シーンを変更したか？
	/// </summary>
	private bool m_scene_change;
	
	/// --------------------------------------------------------
	/// <summary>
	/// シーンを変更したか？
	/// </summary>
	/// --------------------------------------------------------
	public bool SceneChange
	{
		get
		{
			// Set by Decide and DressChange but not by cancel, so together with DecideFlag it
			// separates a decision (both true) from a dress change (only this one).
			return m_scene_change;
		}
	}
	
    /// --------------------------------------------------------
	/// <summary>
	/// 現在のクラス取得
	/// </summary>
	/// <returns>クラス</returns>
	/// --------------------------------------------------------
    public static cScrSavingMemories GetCurrentClass()
    {
        // Returns null when the loader, the scene object or the component is missing, so callers
        // must check the result.
        cSceneLoader sceneLoader = cSceneLoader.GetMan();
        if (null != sceneLoader)
        {
            GameObject sceneObject = sceneLoader.GetSceneObject(cSceneGroup.Group.Home, "SavingMemories");
            if (null != sceneObject)
            {
                cScrSavingMemories script = sceneObject.GetComponent<cScrSavingMemories>();
                if (null != script)
                {
                    return script;
                }
            }
        }
        return null;
    }

    /// --------------------------------------------------------
	/// <summary>
	/// アクティブ判定（シーン稼働中なら真）
	/// </summary>
	/// <returns>アクティブか</returns>
	/// --------------------------------------------------------
    public static bool IsActiveSlideView()
    {
        // Reports false when there is no scene loader.
        cSceneLoader sceneLoader = cSceneLoader.GetMan();
        if (null != sceneLoader)
        {
            return sceneLoader.IsActiveScene(cSceneGroup.Group.Home, "SavingMemories");
        }
        return false;
    }
	
    /// --------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// --------------------------------------------------------
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        //親クラス処理
        base.ListenSceneBootPhaseWaitMessage(listener);

        //ルート解決
        InitRoot(mGUIObjectNames[0]);

		// Cleared at boot so that values from an earlier run of the scene do not carry over.
		m_decide_flag = false;
		m_scene_change = false;
		m_tutorial_help = null;
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// シーン開始時
	/// </summary>
	/// --------------------------------------------------------
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        //親クラス処理
        base.ListenSceneStartingWaitMessage(listener);
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// シーン開始通知
	/// </summary>
	/// --------------------------------------------------------
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        //親クラス処理
        base.SceneStartNortifyMessage(listener);

        //情報セット
        if (null != m_root)
        {
            cSavingMemoriesInfoView infoView = m_root.GetComponent<cSavingMemoriesInfoView>();
            if (null != infoView)
            {
                //ドールのデータ
                cMenuDollManager dollMenu = cMenuDollManager.GetManager();
                if (dollMenu != null)
                {
					//追加管理
					bool add = SingletonBehaviour<cTutorial>.Instance.IsFirstMemories();
					if (add)
					{
						m_tutorial_help = CreateHelpIcon(0, true, true);
					}

                    //情報表示
                    infoView.SetInfo(dollMenu.GetMainDoll(), Decide, Cancel, DressChange, m_tutorial_help);
                }
            }
        }
        
        m_active_select = true;
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// シーン終了時処理
	/// </summary>
	/// --------------------------------------------------------
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        //親クラス処理
        base.ListenSceneEndingWaitMessage(listener);
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// シーン終了前処理
	/// </summary>
	/// --------------------------------------------------------
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        //親クラス処理
        base.ListenSceneShutdownWaitMessage(listener);
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// シーン終了通知
	/// </summary>
	/// --------------------------------------------------------
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        //親クラス処理
        base.SceneEndNortifyMessage(listener);

		//アイコンの削除
		if( null != m_tutorial_help )
		{
			// Destroyed here so that the icon created at start does not outlive the scene.
			Destroy(m_tutorial_help);
			m_tutorial_help = null;
		}
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// 決定処理
	/// </summary>
	/// --------------------------------------------------------
    private void Decide()
    {
        if( m_active_select )
        {
            cSceneLoader sceneLoader = cSceneLoader.GetMan();
            if (sceneLoader)
            {
				// Both flags are set before EndScene is called, so they already hold while the
				// scene ends.
				m_decide_flag = true;
				m_scene_change = true;

                //終了
                sceneLoader.EndScene(cSceneGroup.Group.Home, "SavingMemories", "OnEndScene", string.Empty);
            }
        }
		// Cleared even when the loader is missing, so a press that did nothing still blocks later
		// ones.
		m_active_select = false;
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// 終了処理
	/// </summary>
	/// --------------------------------------------------------
    private void Cancel()
    {
        if( m_active_select )
        {
			string title = string.Empty;
			string message = string.Empty;
			
			cMenuTextManager textManager = cMenuTextManager.GetManager();
			if (null != textManager)
			{
				//種類
				string[] words = textManager.GetMenuTexts("CancelMemories");
				// Needs at least three words because index 2 is read, while index 0 is not used;
				// with fewer words, the dialog gets an empty title and message.
				if (null != words && (2 < words.Length))
				{
					title = words[1];
					message = words[2];
				}
			}

			//ダイアログ表示
			cScrDialogYesNo dialog = cScrCommon.ShowDialogYesNo(title, message, string.Empty, CancelDialogYes);
			if (null != dialog)
			{
				// Answering no calls CancelDialogNo, which re-enables the choices; answering yes
				// leaves them disabled while the scene ends.
				dialog.SetSceneEndCancelCallback(CancelDialogNo);
			}
        }

		m_active_select = false;
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// はい選択時
	/// </summary>
	/// --------------------------------------------------------
    private void CancelDialogYes()
    {
		//終了
		cSceneLoader sceneLoader = cSceneLoader.GetMan();
		if (sceneLoader)
		{
			sceneLoader.EndScene(cSceneGroup.Group.Home, "SavingMemories", "OnEndScene", string.Empty);
		}

		//保存節を解除する
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance(false);
		if( storage != null )
		{
			// Writes false under MEMORIES_SAVE; this happens only on the confirmed cancel, not on
			// Decide or DressChange.
			storage.Save(Common.Game.Const.eTemporaryStorage.MEMORIES_SAVE, false );
		}
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// いいえ選択時
	/// </summary>
	/// --------------------------------------------------------
    private void CancelDialogNo()
    {
        //選択を再度有効にする（リトライされてもいい様に。）
        m_active_select = true;
    }
    
    /// --------------------------------------------------------
	/// <summary>
	/// 着せ替え変更
	/// </summary>
	/// --------------------------------------------------------
    private void DressChange()
    {
        if( m_active_select )
        {
            cSceneLoader sceneLoader = cSceneLoader.GetMan();
            if (sceneLoader)
            {
                //終了
                sceneLoader.EndScene(cSceneGroup.Group.Home, "SavingMemories", "OnEndScene", string.Empty);
                
                //着せ替え確認画面へ
                sceneLoader.ChangeScene(cSceneGroup.Group.Doll, "DressUp", false);
                
                // Only m_scene_change is set here, so DecideFlag stays false; the footer is
                // lowered after the switch to the Doll group's DressUp scene is requested.
                m_scene_change = true;

                cScrNavigation.DownFooter();
            }
        }
		m_active_select = false;
    }

    /// -----------------------------------------------------------
	/// <summary>
	/// バックキー処理.
	/// </summary>
	/// -----------------------------------------------------------
	protected override void OnBackButton()
	{
		// The back key is ignored entirely while the helpMemories tutorial check reports true.
		if(SingletonBehaviour<cTutorial>.Instance.IsFirstOpenTutorial("helpMemories"))
		{
			return;
		}

		if (eState.Main == m_state && null != m_root)
		{
			//ウィンドウ制御中やボタン押下時は無効
			TweenScale[] tsList = m_root.GetComponentsInChildren<TweenScale>();
			if (null != tsList)
			{
				foreach (TweenScale ts in tsList)
				{
					if (ts.enabled)
						return;
				}
			}

			//戻るボタンの効果音を鳴らす
			cButtonExpand[] baList = m_root.GetComponentsInChildren<cButtonExpand>();
			if (null != baList)
			{
				foreach (cButtonExpand ba in baList)
				{
					if (ba.Situation != SoundController.SfxSituation.Decide)
					{
						ba.SendMessage("PlaySE");
						break;
					}
				}
			}
			// Routes the back key to Cancel, which still requires m_active_select, so the key does
			// nothing once a choice has been made.
			SendMessage("Cancel");
		}
		return;
	}
}
