/*
 * Shared back button scene. On start it rebinds the header button to SceneBack. The button is
 * enabled unless the tutorial forbids going back or the object is named HelperSelect, and it is
 * greyed when disabled. SceneBack, reached from the button or the back key, goes to mBackScene
 * unless back is disabled or BackOff is set. In some Mission-group result scenes it first asks for
 * confirmation; on yes it sends an exit-mission request whose success redirects to the Home menu.
 * Callers set the target with SetBackScene and can change the title text and visibility.
 */
using UnityEngine;

//-----------------------------------------------------------
/// <summary>
/// 全画面共通戻るボタン
/// </summary>
public class cScrBackButton : cScene
{
	//=============================================
	// public
	//=============================================
	public	cChangeScene	mBackScene;

	//=============================================
	// private
	//=============================================
	private bool m_first_set = true;
	/// <summary>
	/// Blocks SceneBack while true. Each start resets it unless FirstSet was set false beforehand.
	/// </summary>
	private bool m_back_off = false;
	private bool m_enable = false;

	private System.Action ChangeSceneCallback;

	private string	mButtonName					= "common08/Anchor(topleft)/left_slide/Sprite (cmn_bg05)/Sprite (cmn_button06)";
	private string	mMethodName					= "SceneBack";

	/// <summary>
	/// Lazily built table of Mission-group scene names; being static, it is shared across
	/// instances.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, int> aul;

	private string	mTitleLabelName				= "Common/common08/Anchor(topleft)/left_slide/Sprite (cmn_bg05)/titleimage/cmn_font(subtitle)";
	//==================================================
	// system
	//==================================================
	public bool FirstSet { set { m_first_set = value; } }
	public bool BackOff { set { m_back_off = value; } }

	public virtual void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );

		// Back stays disabled until SceneStartNortifyMessage recomputes it.
		m_enable = false;
	}

	/// <summary>
	/// 開始命令
	/// </summary>
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

		InitRoot( mGUIObjectNames[0] );

		cButtonUtl.ClearButtonEvent( mButtonName );
		cButtonUtl.AddButtonEvent( mButtonName, this, mMethodName );

		// チュートリアル中は無効
		m_enable = !cTutorial.Instance.IsNoBack();
		// ステータス画面はfalse(遷移無いので)
		m_enable = m_enable && name != "HelperSelect";

		// 無効時にボタンの色を白→灰
		if( m_enable == true )
		{
			cButtonUtl.ChangeChildButtonDisabledColor( mButtonName, Color.white );
		}
		else
		{
			cButtonUtl.ChangeChildButtonDisabledColor( mButtonName, Color.gray );
		}

		cButtonUtl.ChangeChildButtonActive( mButtonName, m_enable );

		// Example: a caller sets FirstSet = false and BackOff = true before the scene starts. This
		// start keeps BackOff and sets FirstSet back to true, so the following start clears
		// BackOff again.
		if ( m_first_set == true )
		{
			m_back_off = false;
		}
		m_first_set = true;
	}

	//==================================================
	// command
	//==================================================
	/// <summary>
	/// UIを表示するかどうか
	/// </summary>
	public void Visible( bool vis )
	{
		// Visible can be called before the scene starts, so the root is initialised on demand.
		if( m_root == null )
		{
			InitRoot( mGUIObjectNames[0] );
		}
		if( m_root != null )
		{
			m_root.SetActive( vis );
		}
	}

	public void SetTitleVisible( bool vis )
	{
		GameObject topLeft = FindUIObject( mGUIObjectNames[0] + "/Anchor(topleft)/left_slide/Sprite (cmn_bg05)" );
		GameObject titleImage = cGameObjectUtl.FindInChildren( topLeft, "titleimage" );
		GameObject titleBgImage = cGameObjectUtl.FindInChildren( topLeft, "Sprite(cmn_HeadInfoBG)" );

		titleImage.SetActive( vis );
		titleBgImage.SetActive( vis );
	}

	public void SetTitleText(string text)
	{
		// A null or empty title is replaced by a fixed placeholder text.
		if( string.IsNullOrEmpty( text ) ) text = "設定無し";

		UILabel label = FindUILabel( mTitleLabelName );
		if ( label == null )
		{
			return;
		}

		label.text = text;
	}

	public void SetBackScene( cSceneGroup.Group sceneGroup, string sceneName )
	{
		mBackScene.sceneGroup	= sceneGroup;
		mBackScene.SceneName	= sceneName;
	}

	//==================================================
	// game progress
	//==================================================
	/// <summary>
	/// バックキー
	/// </summary>
	private void SceneBack()
	{
		if( CheckBack() )
		{
			// Stored so the exit-mission success lambda can call ChangeScene after redirecting
			// mBackScene.
			ChangeSceneCallback = ChangeScene;

			if( CheckYesNoDialog() )
			{
				ViewConfirmDialog( "ConfirmAbandon1", ExitMission, null );
			}
			else
			{
				ChangeScene();
			}
		}
	}

	private void ChangeScene()
	{
		// An empty name changes to the group with a null scene name. "Menu" goes through
		// cScrMenu.ChangeScene. Any other name changes to that scene in mBackScene.sceneGroup.
		if( string.IsNullOrEmpty( mBackScene.SceneName ) )
		{
			cSceneLoader.GetMan().ChangeScene( mBackScene.sceneGroup, null, false, true );
		}
		else if( mBackScene.SceneName == "Menu" )
		{
			cScrMenu.ChangeScene();
		}
		else
		{
			cSceneLoader.GetMan().ChangeScene( mBackScene.sceneGroup, mBackScene.SceneName, false, true );
		}
	}

	private void ExitMission()
	{
		GameObject obj = new GameObject( "cExitMissionRequest" );
		var script = cGameObjectUtl.AddComponentOnce< cExitMissionRequest >( obj );
		script.AttachComponent();
		// On success the back target becomes Home/Menu before ChangeScene runs, replacing whatever
		// SetBackScene set.
		script.SucceededCallback = () =>
		{
			mBackScene.sceneGroup	= cSceneGroup.Group.Home;
			mBackScene.SceneName	= "Menu";
			ChangeSceneCallback();
		};
		// The request's own GameObject is destroyed through this callback.
		script.DestroyCallback = () =>
		{
			Destroy( obj );
		};

		script.ReqStart();
	}

	private bool CheckYesNoDialog()
	{
		cSceneLoader.SceneChangeContext	context = cSceneLoader.GetContext();
		if( context.sceneCurrentGroup != cSceneGroup.Group.Mission )
			return false;

		string	current = context.sceneCurrent;
		if( current == null )
			return false;

		if( aul == null )
		{
			aul = new System.Collections.Generic.Dictionary<string, int>();
			aul.Add("RoundBefore",		0);
			aul.Add("RoundResult",		0);
			aul.Add("RoundResultWin",	0);
			aul.Add("RoundResultLose",	0);
		}

		int	aulSerial;
		// Example: in the Mission-group scene RoundResult with a cached RoundNo of 2, the dialog
		// is shown. With RoundNo 1, no cache, or a scene outside the table, SceneBack changes
		// scene directly.
		if( aul.TryGetValue( current, out aulSerial ) )
		{
			if( aulSerial != 0 )
				return false;

			cMissionInfoCache	mic = cMissionManager.LoadMissionCache();
			if( mic == null )
				return false;

			if( mic.RoundNo <= 1 )
				return false;

			return true;
		}

		return false;
	}

	private void ViewConfirmDialog( string menuTextName, System.Action endCallback, System.Action cancelCallback )
	{
		cMenuTextManager	mtm = cMenuTextManager.GetManager();
		if( mtm == null )
			return;

		string[]	menuText = mtm.GetMenuTexts( menuTextName );
		string	message = string.Empty;
		string	title = string.Empty;

		if( menuText != null )
		{
			// Entry 1 becomes the message and entry 2 the title; null entries leave them empty.
			if( menuText[1] != null )
				message = menuText[1];
			if( menuText[2] != null )
				title = menuText[2];
		}

		cScrDialogYesNo	sdyn = cScrCommon.ShowDialogYesNo( message, title, string.Empty, null, endCallback, 13 );
		// SceneBack passes null as cancelCallback here.
		sdyn.SetCancelButtonCallback( cancelCallback );
	}

	/// <summary>
	/// Back is allowed only when it was enabled at start and BackOff is not set.
	/// </summary>
	private bool CheckBack()
	{
		// ステータス画面！
		if( m_enable == false )
			return false;
		if( m_back_off == true )
			return false;

		return true;
	}

	/// <summary>
	/// バックキー
	/// </summary>
	protected override void OnBackButton()
	{
		if( m_state == eState.Main && m_root != null )
		{
			// TweenがPlay中であれば終わるまでは無効
			TweenPosition[]	tweenList = m_root.GetComponentsInChildren<TweenPosition>();
			if( tweenList != null )
			{
				foreach( TweenPosition tween in tweenList )
				{
					if( tween.enabled == true )
					{
						return;
					}
				}
			}

			// ステータス画面！(エフェクト表示中の無効はそっちで)
			if( CheckBack() == true )
			{
				// バックボタンを押した時のSE
				cButtonExpand	button = m_root.GetComponentInChildren<cButtonExpand>();
				// The sound plays only when back is allowed. SceneBack is still sent and repeats
				// the same check, so a blocked press neither plays the sound nor changes scene.
				if( button != null )
				{
					button.SendMessage( "PlaySE" );
				}
			}

			// Sent by name to the private SceneBack.
			SendMessage( mMethodName );
		}
	}
}
