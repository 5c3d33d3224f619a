/*
 * Runs the bottom navigation footer: buttons that switch scene groups, a scrolling help text band,
 * race badges, help icons on buttons, and slide-in/out motion. The scene lifecycle drives it: boot
 * disables the footer sprites, start attaches the root, registers each click handler by method
 * name and caches the badge objects, and end destroys any help icons. A click handler ignores taps
 * while the buttons are slid down. Otherwise, in the middle of a mission it asks for confirmation,
 * and if not it changes scene directly; ChangeScene then highlights the matching button.
 * buttonFrameNames, indexed by the integer value of cSceneGroup.Group, links each scene group to
 * its button sprite name, and every enable, highlight and select method goes through that table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;

//----------------------------------------------
//! ゲーム画面下ボタンスクリプト
//----------------------------------------------
public class cScrFooter : cScene
{
	/// <summary>
	/// Units per second subtracted from the help label's local x, scaled by Time.deltaTime in
	/// ScrollUpdate.
	/// </summary>
	public float mScrollSpeed = 1.0f;

	private GameObject  mHelpLabelObject = null;
	/// <summary>
	/// Appended to mGUIObjectNames[0] when looked up; the found object is cached in
	/// mHelpLabelObject.
	/// </summary>
	private string      mHelpLabelName = "/Anchor(bottom)/bottom_slide/Infomation/Plate(info_bg)/cmn_font(help)";
	private string      mHelpPlateName = "/Anchor(bottom)/bottom_slide/Infomation/Plate(info_bg)";
	
	/// <summary>
	/// Each entry pairs a button path with the name of the method to run on click;
	/// SceneStartNortifyMessage registers them all through cButtonUtl.AddButtonEvent.
	/// </summary>
	private cButtonEvent[]  mFooterButtonList = new cButtonEvent[]
	{
		new cButtonEvent( mHomeButtonName, "ViewHomeTop" ),
		new cButtonEvent( mTrainingButtonName, "ViewTrainingTop" ),
		new cButtonEvent( mRaceButtonName, "ViewMissionTop" ),
		new cButtonEvent( mGirlButtonName, "ViewDollTop" ),
		new cButtonEvent( mGachaButtonName, "ViewGachaTop" ),
	};

	private string mSelectButtonFrameName = "Sprite(cmn_button_select)";
	/// <summary>
	/// Indexed by (int)cSceneGroup.Group, and empty entries mean that group has no footer button.
	/// Entries are child names under bottom_button: 4 is cmn_button01 (home), 7 cmn_button02
	/// (training), 5 cmn_button03 (race), 2 cmn_button04 (girl), and both 3 and 6 are cmn_button05
	/// (gacha).
	/// </summary>
	private string[] buttonFrameNames = { string.Empty, string.Empty,  
		                                  "Sprite(cmn_button04)", "Sprite(cmn_button05)", "Sprite(cmn_button01)", 
		                                  "Sprite(cmn_button03)", "Sprite(cmn_button05)", "Sprite(cmn_button02)", 
		                                  string.Empty, string.Empty };

	//! ルート
	private const string ROOT_NAME = "/Anchor(bottom)";
	//! 下スライド
	private const string BOTTOM_SLIDE_NAME = ROOT_NAME + "/bottom_slide";
	//! インフォメーション
	private const string INFOMATION_NAME = BOTTOM_SLIDE_NAME + "/Infomation";
	//! ボタン表示シーケンス名
	private const string mSelectButtonParentName = BOTTOM_SLIDE_NAME + "/bottom_button";
	//! 各ボタン
	private const string mHomeButtonName = mSelectButtonParentName + "/Sprite(cmn_button01)";
	private const string mTrainingButtonName = mSelectButtonParentName + "/Sprite(cmn_button02)";
	private const string mRaceButtonName = mSelectButtonParentName + "/Sprite(cmn_button03)";
	private const string mGirlButtonName = mSelectButtonParentName + "/Sprite(cmn_button04)";
	private const string mGachaButtonName = mSelectButtonParentName + "/Sprite(cmn_button05)";

	/// <summary>
	/// Target local y values for co_MoveToTargetPosY: OFF hides the button row, and the INFO values
	/// place the Infomation panel.
	/// </summary>
	private const float OFF_POS_Y        = -220f;
	private const float BTN_ON_POS_Y     = 0f;
	private const float INFO_RETURN_POS_Y = 158f;
	private const float INFO_ON_POS_Y    = 20f;
	private const float INFO_OFF_POS_Y   = -40f;

	/// <summary>
	/// CheckAnimation stays true until mAnimationCount reaches this many counted frames, after
	/// which SceneUpdate stops counting.
	/// </summary>
	private const int DRAW_CALL_LIMIT_COUNT = 25;

	//-------------------------------
	// ゲームボタンのヘルプ用
	//-------------------------------
	private GameObject[]	m_help_objs = new GameObject[5];
	//! 各ボタン（ヘルプ用）
	private const string mTrainingButtonHelpName = mTrainingButtonName + "/Help";
	private const string mRaceButtonHelpName = mRaceButtonName + "/Help";
	private const string mGirlButtonHelpName = mGirlButtonName + "/Help";
	private const string mGachaButtonHelpName = mGachaButtonName + "/Help";

	private bool mbUpdate = true; //更新操作があったかどうかのフラグ
	private GameObject	mRaceBadgeObject = null; //ゲージのゲームオブジェクト
	private const string mRaceBadgeName = mRaceButtonName + "/badge_footer/Sprite(Race_Badge)";
	private GameObject	mRaceBadgeOffObject = null; //ゲージのゲームオブジェクト
	private const string mRaceBadgeOffName = mRaceButtonName + "/badge_footer/Sprite(Race_Badge)2";

	private float    mScrollSize = 0.0f; //スクロールの幅
	private bool mDisableButtonFlag = false; //ボタンを押せるかどうか
	/// <summary>
	/// Counts frames in which no enabled footer button has its collider switched off, and is reset
	/// to 0 at boot and after going home.
	/// </summary>
	private int  mAnimationCount = 0; // アニメーションが完了したか調べるためのカウンタ

	//ホルダー情報を取得する。
	public static string GetInfomationName()
	{
		// Same prefix that SceneStartNortifyMessage passes to InitRoot, so callers get the full
		// path of the Infomation node.
		return "Common/common09" + INFOMATION_NAME;
	}

	public static void Error()
	{
		// Static entry point that works without a reference to the footer; if the Footer scene is
		// not loaded in the Navigation group, nothing happens.
		var parent = cSceneLoader.GetMan().GetSceneObject( cSceneGroup.Group.Navigation, "Footer" );
		if ( parent == null )
		{
			return;
		}

		cScrFooter head = parent.GetComponent< cScrFooter >();
		// The UI list is destroyed before EndScene is called on the Footer scene.
		head.DestroyUIList();

		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Navigation, "Footer", false );
	}

	//更新操作を呼ぶ
	public void OnUpdate()
	{
		mbUpdate = true;
	}

	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );
		
		// Starts each boot with five empty help slots.
		m_help_objs = new GameObject[5];
		for( int i = 0; i < m_help_objs.Length; i++ )
		{
			m_help_objs[i] = null;
		}

		// シーン遷移時はどのボタンも押せなくする。Commonclassから遷移されるまで待つ必要がある。
		ChangeSelectButtonActive( new string[] { buttonFrameNames[ 4 ],
												 buttonFrameNames[ 7 ],
												 buttonFrameNames[ 5 ],
												 buttonFrameNames[ 2 ],
												 buttonFrameNames[ 6 ] },
												 false );
		m_all_button_enabled = false;
		// Restarting the counter makes CheckAnimation true again for the new scene.
		mAnimationCount = 0;
	}

	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

		//アタッチする
		InitRoot( "Common/common09" + BOTTOM_SLIDE_NAME );

		//ボタンのコライダー付加
		foreach ( var buttonEvent in mFooterButtonList )
		{
			// Paths are prefixed with the first root name, so every footer lookup in this class is
			// relative to that root.
			cButtonUtl.AddButtonEvent( mGUIObjectNames[0] + buttonEvent.buttonName, this, buttonEvent.methodName );
		}
		
		// Found once here; ChangeRaceInfo skips whichever badge was not found.
		mRaceBadgeObject = FindUIObject(mGUIObjectNames[0] + mRaceBadgeName);
		mRaceBadgeOffObject = FindUIObject(mGUIObjectNames[0] + mRaceBadgeOffName);

		// ナビゲーションシーンが全部読み込まれてから
		OnUpdate();
	}

	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		if( m_help_objs != null )
		{
			for( int i = 0; i < m_help_objs.Length; i++ )
			{
				if( m_help_objs[i] != null )
				{
					// Each created help icon is destroyed and its slot cleared, so a later
					// CreateButtonHelp can build a fresh one.
					GameObject.Destroy( m_help_objs[i] );
				}

				m_help_objs[i] = null;
			}
		}
	}

	// 毎フレーム呼ばれます
	protected override void SceneUpdate()
	{
		base.SceneUpdate();

		ScrollUpdate();

		// DrawCallが一定数になったら処理を受け付ける
		if ( CheckAnimation() && !CheckButtonAction() ) mAnimationCount++;

		if ( mbUpdate )
		{
			// フラグを落とす
			mbUpdate = false;
		}
	}

	//帯の開始位置の調整
	private void InitHelpPos()
	{
		GameObject label_obj = GetHelpTextObject();
		if( label_obj == null ) return;

		Vector3 pos = label_obj.transform.localPosition;
		// Puts the label at the right end of its travel; ScrollUpdate moves it left from here.
		pos.x = mScrollSize;
		label_obj.transform.localPosition = pos;
	}
	
	//帯のスクロール処理
	private void ScrollUpdate()
	{
		GameObject label_obj = GetHelpTextObject();
		if( label_obj == null ) return;
		
		Vector3 pos = label_obj.transform.localPosition;
		// Wraps to the right end once x passes the left end, e.g. mScrollSize 300 and mScrollSpeed
		// 60 gives a 600-unit run of about 10 seconds before the jump back to 300.
		if( pos.x < -mScrollSize )
		{
			pos.x = mScrollSize;
		}
		// The wrap check runs before the move, so x can sit just below -mScrollSize for one frame.
		pos.x -= Time.deltaTime * mScrollSpeed;

		label_obj.transform.localPosition = pos;
	}

	//帯のスクロールテキストをセット
	public void SetHelpText( string text )
	{
		GameObject help_obj = FindUIObject( mGUIObjectNames[0] + mHelpPlateName );
		if( help_obj == null ) return;

		UIStretch stretch = help_obj.GetComponent<UIStretch>();
		if( stretch == null ) return;

		// Text is applied only after the plate's UIStretch has started, so that SetScrollSize
		// reads the plate width after the stretch component has run.
		if( stretch.isStarted == true )
		{
			//既にStart関数が呼ばれた時の初期化
			_SetHelpText( text );
		}
		else
		{
			//まだStart関数呼ばれていない時、呼ばれるまで待つ
			StartCoroutine( co_SetHelpText( text, stretch ) );
		}
	}

	private IEnumerator co_SetHelpText( string text, UIStretch stretch )
	{
		while( stretch.isStarted == false )
		{
			yield return null;
		}
		_SetHelpText( text );
	}

	private void _SetHelpText( string text )
	{
		// An empty or null text is replaced by a fixed placeholder, so the label is never blank.
		if( string.IsNullOrEmpty( text ) )
		{
			text = " 設定無し ";
		}

		// Activates the cached label object before writing to it.
		EnableHelpText( true );

		UILabel label = GetHelpTextLabel();
		if( label == null ) return;

		label.text = text;

		//スクロール幅の算出
		SetScrollSize( label );

		//帯の開始位置の調整
		InitHelpPos();
	}

	private void SetScrollSize( UILabel label )
	{
		// Width is estimated from character count, e.g. 35 characters at fontSize 20 gives
		// (35-15)*20 = 400; adding a 600-wide plate gives 1000, halved to 500, so x runs from 500
		// to -500. Texts under 15 characters give a negative term that shortens the run.
		int length = label.text.Length - 15;
		int font_size = label.fontSize;
		mScrollSize = length * font_size;

		//プレートのサイズも加算
		GameObject help_obj = FindUIObject( mGUIObjectNames[0] + mHelpPlateName );
		UIWidget widget = help_obj.GetComponent<UIWidget>();
		float width = widget.width;
		mScrollSize += width;

		//左側からも同じだけ考慮し、半分にする
		mScrollSize *= 0.5f;
	}

	private UILabel GetHelpTextLabel()
	{
		GameObject obj = GetHelpTextObject();
		if( obj == null ) return null;

		UILabel label = obj.GetComponent<UILabel>();
		return label;
	}

	//帯の表示 ON/OFF
	public void EnableHelpText( bool bEnabled )
	{
		GameObject text_obj = GetHelpTextObject();
		if( text_obj != null )
		{
			text_obj.SetActive( bEnabled );
		}
	}

	private GameObject GetHelpTextObject()
	{
		// A found object is reused, but a failed lookup is not cached, so ScrollUpdate searches
		// again every frame until the label exists.
		if( mHelpLabelObject != null )
		{
			return mHelpLabelObject;
		}

		mHelpLabelObject = FindUIObject( mGUIObjectNames[0] + mHelpLabelName );
		return mHelpLabelObject;
	}

	//トップに
	private void ViewHomeTop()
	{
		// Taps are ignored while the button row sits below y 0, which covers the slide down and
		// the whole slide back up, since co_MoveToTargetPosY only reaches 0 at its final snap.
		GameObject obj = cGameObjectUtl.FindInChildren( m_root, "bottom_button" );
		if ( obj != null )
		{
			if ( obj.transform.localPosition.y < 0 )
			{
				return;
			}
		}
		ChangeSceneCallback = ChangeHomeScene;

		// Mid-mission the player confirms first, and Yes runs ExitMission; otherwise the scene
		// changes at once.
		if ( CheckYesNoDialog() ) {
			ViewConfirmDialog( "ConfirmAbandon1", this.ExitMission,null );
		} else {
			ChangeHomeScene();
		}
	}

	//出撃に
	private void ViewMissionTop()
	{
		GameObject obj = cGameObjectUtl.FindInChildren( m_root, "bottom_button" );
		if ( obj != null )
		{
			if ( obj.transform.localPosition.y < 0 )
			{
				return;
			}
		}

		ChangeSceneCallback = ChangeMissionScene;

		if ( CheckYesNoDialog() ) {
			ViewConfirmDialog( "ConfirmAbandon1", this.ExitMission,null );
		} else {
			ChangeMissionScene();
		}
	}
	//ドール管理に
	private void ViewDollTop()
	{
		GameObject obj = cGameObjectUtl.FindInChildren( m_root, "bottom_button" );
		if ( obj != null )
		{
			if ( obj.transform.localPosition.y < 0 )
			{
				return;
			}
		}

		ChangeSceneCallback = ChangeDollScene;

		if ( CheckYesNoDialog() ) {
			ViewConfirmDialog( "ConfirmAbandon1", this.ExitMission,null );
		} else {
			ChangeDollScene();
		}
	}
	//ショップに
	private void ViewShopTop()
	{
		GameObject obj = cGameObjectUtl.FindInChildren( m_root, "bottom_button" );
		if ( obj != null )
		{
			if ( obj.transform.localPosition.y < 0 )
			{
				return;
			}
		}

		ChangeSceneCallback = ChangeShopScene;

		if ( CheckYesNoDialog() ) {
			ViewConfirmDialog( "ConfirmAbandon1", this.ExitMission,null );
		} else {
			ChangeShopScene();
		}
	}

	//ガチャに
	private void ViewGachaTop()
	{
		GameObject obj = cGameObjectUtl.FindInChildren( m_root, "bottom_button" );
		if ( obj != null )
		{
			if ( obj.transform.localPosition.y < 0 )
			{
				return;
			}
		}

		ChangeSceneCallback = ChangeGachaScene;

		if ( CheckYesNoDialog() ) {
			ViewConfirmDialog( "ConfirmAbandon1", this.ExitMission,null );
		} else {
			ChangeGachaScene();
		}
	}

	//特訓に
	private void ViewTrainingTop()
	{
		GameObject obj = cGameObjectUtl.FindInChildren( m_root, "bottom_button" );
		if ( obj != null )
		{
			if ( obj.transform.localPosition.y < 0 )
			{
				return;
			}
		}

		ChangeSceneCallback = ChangeTrainingScene;

		if ( CheckYesNoDialog() ) {
			ViewConfirmDialog( "ConfirmAbandon1", this.ExitMission,null );
		} else {
			ChangeTrainingScene();
		}
	}

	private System.Action ChangeSceneCallback = null;


	//ミッションから抜ける
	private void ExitMission()
	{
		// A temporary GameObject hosts the request; DestroyCallback removes it, and on success the
		// footer goes to the Home menu whichever button opened the dialog.
		GameObject requestObj = new GameObject( "cExitMissionRequest" );
		cExitMissionRequest request = cGameObjectUtl.AddComponentOnce<cExitMissionRequest>(requestObj);
		request.AttachComponent();
		request.SucceededCallback = ChangeHomeScene;
		request.DestroyCallback = ()=>{ GameObject.Destroy(requestObj); };
		request.ReqStart();
	}

	//確認ダイアログが必要か
	private bool CheckYesNoDialog()
	{
		// True only when the Mission group is current, the scene is one of the three listed, a
		// mission cache exists and RoundNo is above 1; e.g. RoundNo 1 skips the dialog.
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		if(context.sceneCurrentGroup!=cSceneGroup.Group.Mission) return false;
		string scene = context.sceneCurrent;
		if (scene == null) return false;

		switch (scene)
		{
			case "RoundBefore":
			case "RoundResultWin":
			case "RoundResultLose":
				cMissionInfoCache missionInfo = cMissionManager.LoadMissionCache();
				if ( missionInfo == null ) {
					return false;
				}
				if ( missionInfo.RoundNo <= 1 ) {
					return false;
				}
				return true;
			default:
				break;
		}
		return false;
	}

	//確認ダイアログ表示
	private bool ViewDialog()
	{
		cScrDialogYesNo yesno = null;
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		if(context.sceneCurrentGroup!=cSceneGroup.Group.Mission) return false;
		string scene = context.sceneCurrent;
		if (scene == null) return false;
		switch (scene)
		{
			case "RoundBefore":
			case "RoundResult":
			case "RoundResultWin":
			case "RoundResultLose":
				yesno = ViewConfirmDialog( "ConfirmAbandon1", this.ExitMission,null );
				break;
			default:
				break;
		}
		
		return (yesno!=null);
	}

	//ダイアログ画像読み込み
	private cScrDialogYesNo ViewConfirmDialog( string menuTextName, System.Action endCallback ,System.Action cancelCallback)
	{
		cMenuTextManager menuTextMan = cMenuTextManager.GetManager();
		if ( menuTextMan == null )
		{
			return null;
		}

		// Entries 1 and 2 become the Yes and No labels, and a missing array or null entry leaves
		// that label empty.
		string[]	menuText = menuTextMan.GetMenuTexts( menuTextName );
		string		yesText  = string.Empty;
		string		noText   = string.Empty;
		if ( menuText != null )
		{
			if ( menuText[1] != null )
			{
				yesText = menuText[1];
			}
			if ( menuText[2] != null )
			{
				noText = menuText[2];
			}
		}
		
		cScrDialogYesNo ret = cScrCommon.ShowDialogYesNo(yesText, noText, string.Empty, null, endCallback, 13, null );
		ret.SetCancelButtonCallback(cancelCallback);

		return ret;
	}
	
	//トップへ
	private void ChangeHomeScene()
	{
		ChangeScene( cSceneGroup.Group.Home, "Menu", false );
		// After going home the counter restarts, so CheckAnimation is true again.
		mAnimationCount = 0;
	}
	
	//シーンチェンジ　ミッション
	private void ChangeMissionScene()
	{
		string scene_name;
		// IsAlternation selects the special event mission list rather than the normal one.
		if (cMenuManager.GetManager().IsAlternation() ) {
			//スペシャルレース
			scene_name = cScrMissionGroupSelect.GetObjName( eMissionKind.SpEvent );
		} else {
			//通常
			scene_name = cScrMissionGroupSelect.GetObjName( eMissionKind.Normal );
		}

		ChangeScene( cSceneGroup.Group.Mission, scene_name, false );
	}

	//シーンチェンジ　ドール
	private void ChangeDollScene()
	{
		ChangeScene( cSceneGroup.Group.Doll, "DollMaintenanceSelect", false );
	}
	
	private void ChangeShopScene()
	{
		ChangeScene( cSceneGroup.Group.Shop, "ShopSelect", false );
	}

	//ガチャシーン変え
	private void ChangeGachaScene()
	{
		ChangeScene( cSceneGroup.Group.Gacha, "GachaList", false );
	}
	
	//訓練シーン変え
	private void ChangeTrainingScene()
	{
		ChangeScene( cSceneGroup.Group.Training, "TrainingMenu", false );
	}

	/// <summary>
	/// An empty scene name is resolved to the default of the group's parent scene. If the group and
	/// scene already match the current context, it returns without changing scene or highlight;
	/// with no context that check is skipped.
	/// </summary>
	private void ChangeScene( cSceneGroup.Group sceneGroup, string scene = null, bool repeat = true )
	{
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		if ( context != null )
		{
			if ( string.IsNullOrEmpty( scene ) )
			{
				// 親から取得、もし見つかったらそいつのDefaultにする
				cParentScene parent = GetParentScene(sceneGroup.ToString());
				if ( parent != null )
				{
					scene = parent.defaultSceneName;
				}
			}

			if ( sceneGroup == context.sceneCurrentGroup
			  && scene == context.sceneCurrent )
			{
				return;
			}
		}

		// "Menu" is routed through cScrMenu.ChangeScene; every other scene goes through the scene
		// loader with addSceneOnly false.
		if ( scene == "Menu" )
		{
			cScrMenu.ChangeScene();
		}
		else
		{
			cSceneLoader.GetMan().ChangeScene(
				sceneGroup,
				scene,
				false, // addSceneOnly
				repeat
			);
		}

		// The highlight follows the requested group even before the load finishes.
		ChangeFooterSelectButton( sceneGroup );
	}
	
	// シーン名からシーントップを探して返す
	private cParentScene GetParentScene ( string sceneGroupName ) 
	{
		// シーントップはゲームオブジェクト名Sceneの子に
		var gameObject = UnityEngine.GameObject.Find("Scene");
		// Looks under the global object named "Scene" for a child named after the group's enum
		// name; a missing object or child gives null.
		if (gameObject == null) return null;

		var parentTransform = gameObject.transform.FindChild(sceneGroupName);
		if (parentTransform == null) return null;

		var parentGameObject = parentTransform.gameObject;

		cParentScene parentScene = parentGameObject.GetComponent<cParentScene>();

		return parentScene;
	}

	//ボタン選択強制
	//パラメータ：　どのボタンか
	public void SelectFooterButton( cSceneGroup.Group sceneGroup )
	{
		// Runs the button's NGUI onClick delegates as if it were tapped, so the registered
		// handler's position and dialog checks still apply.
		int footer_id = (int)sceneGroup;
		if ( buttonFrameNames.Length <= footer_id )
		{
			return;
		}

		string button_name = buttonFrameNames[ footer_id ];
		if( string.IsNullOrEmpty( button_name ) )
		{
			return;
		}

		GameObject parent_obj = FindUIObject( mGUIObjectNames[0] + mSelectButtonParentName );
		if ( parent_obj != null )
		{
			Transform obj = parent_obj.transform.FindChild( button_name );
			if ( obj != null )
			{
				UIButton button = obj.GetComponent<UIButton>();
				if( button )
				{
					EventDelegate.Execute( button.onClick );
				}
			}
		}
	}

	//ボタン選択強制
	//パラメータ：　どのボタンか
	//ただ見た目を合わせているだけなので、ボタンではなく板をアクティブで切り替える
	public void ChangeFooterSelectButton( cSceneGroup.Group sceneGroup )
	{
		// Visual only. Every child of bottom_button is visited: the one named in the table keeps
		// its select frame active and all others hide theirs. Groups at index 3 and 6 highlight
		// the same gacha button.
		int footer_id = (int)sceneGroup;
		if ( buttonFrameNames.Length <= footer_id )
		{
			return;
		}

		string button_name = buttonFrameNames[ footer_id ];
		if( string.IsNullOrEmpty( button_name ) )
		{
			return;
		}

		GameObject parent_obj = FindUIObject( mGUIObjectNames[0] + mSelectButtonParentName );
		if ( parent_obj != null )
		{
			int obj_num = parent_obj.transform.childCount;
			Transform obj = null;
			bool active;
			for( int i = 0; i < obj_num; i++ )
			{
				obj = parent_obj.transform.GetChild( i );
				if( obj != null )
				{
					if( obj.name == button_name )
					{
						active = true;
					}
					else
					{
						active = false;
					}

					Transform target_obj = obj.Find( mSelectButtonFrameName );
					if( target_obj != null )
					{
						target_obj.gameObject.SetActive( active );
					}
				}
			}
		}
	}

	// ボタンを押せなくする
	public void ChangeFooterButtonDisableFlag ( bool bDisable )
	{
		// Because each enable method ANDs with the negation of this flag, true keeps buttons off
		// whatever bActive says.
		mDisableButtonFlag = bDisable;
	}

	//全てのボタンの有効化 or 無効化
	//引数：
	//オブジェクトのアクティブフラグ
	//ボタンのコライダーを使う
	public void ChangeAllButtonActive( bool bActive )
	{
		// Applies to every root in mGUIObjectNames, not only the footer row.
		bool active = bActive && !mDisableButtonFlag;
		foreach ( string parent in mGUIObjectNames )
		{
			// それぞれをON/OFFするよー
			cButtonUtl.ChangeChildButtonActive(parent, active);
		}
	}

	//全てのボタンの有効化 or 無効化
	//引数：
	//オブジェクトのアクティブフラグ
	//カラー　とりあえず単色
	//書き換えない例外
	public void ChangeAllButtonActiveAndColor( bool bActive, Color color, string[] exceptButtonNames = null )
	{
		bool active = bActive && !mDisableButtonFlag;
		foreach ( string parent in mGUIObjectNames )
		{
			// The disabled colour is written before the active state, and names in
			// exceptButtonNames keep their colour.
			cButtonUtl.ChangeChildButtonDisabledColor(parent, color, exceptButtonNames);
			cButtonUtl.ChangeChildButtonActive(parent, active);
		}
	}
	//パラメーターのボタンオブジェクトリストに従ってボタンのスプライトアニメーションを切り替え。
	//アクティブのON/OFF
	//アクティブはコライダーでやる
	public void ChangeSelectButtonActive( string[] buttonNames, bool bActive, bool bForce = false )
	{
		//全てのボタンを無効化する
		if ( bForce )
		{
			// Inverse pass: every other button is set to the opposite of bActive, then the listed
			// ones are set to bActive. With bForce the except list is dropped, so all colours are
			// rewritten. E.g. the boot call (false, no force) enables other buttons and leaves the
			// five footer sprites uncoloured, then disables those five.
			ChangeAllButtonActiveAndColor( !bActive, Color.grey );
		}
		else
		{
			ChangeAllButtonActiveAndColor( !bActive, Color.grey, buttonNames );
		}

		// 画面共通のフラグがONだったら処理しない
		bool active = bActive && !mDisableButtonFlag;
		for ( int i = 0 ; i < buttonNames.Length ; i++ )
		{
			// Null entries are skipped, which lets FooterButtonUpdate pass null for buttons whose
			// bit is off.
			if(buttonNames[i]==null) continue;
			// Bare sprite names are searched across the whole scene, and GameObject.Find returns
			// only active objects.
			GameObject button = GameObject.Find( buttonNames[i] );
			if ( button != null )
			{
				cButtonUtl.ChangeButtonActive( button, active, bForce && mDisableButtonFlag );
			}
		}
	}
	
	public void ActivateButton( cSceneGroup.Group sceneGroup, bool bActive )
	{
		int footer_id = (int)sceneGroup;
		if ( buttonFrameNames.Length <= footer_id )
		{
			return;
		}

		string button_name = buttonFrameNames[ footer_id ];
		if( string.IsNullOrEmpty( button_name ) )
		{
			return;
		}

		GameObject parent_obj = FindUIObject( mGUIObjectNames[0] + mSelectButtonParentName );
		Transform obj = parent_obj.transform.Find( button_name );
		if ( obj == null )
		{
			Debug.LogError( "not-found button:" + button_name );
			return;
		}
		if( bActive == false )
		{
			// The grey disabled colour is set only when disabling; enabling leaves the colour as
			// it was.
			cButtonUtl.ChangeButtonDisabledColor( button_name, Color.grey );
		}
		cButtonUtl.ChangeButtonActive( obj.gameObject, bActive, false );
	}

	public void EnabledBoxCollider( bool bActive )
	{
		GameObject parent_obj = FindUIObject( mGUIObjectNames[0] + mSelectButtonParentName );
		if ( parent_obj == null )
		{
			return;
		}
		// Only colliders are toggled and isEnabled stays untouched, so turning them off also stops
		// the counter through CheckButtonAction.
		var buttons = parent_obj.GetComponentsInChildren<UIButton>();
		foreach ( var button in buttons )
		{
			if ( button.collider == null )
			{
				continue;
			}
			button.collider.enabled = bActive;
		}
	}

	//訓練ボタンにスタミナが無い場合は無効時の色になる
	private void CheckStamina()
	{
		int current_stamina = cUserDataManager.GetManager().GetStaminaNow();
		bool active = 0 != current_stamina;
		ActivateButton( cSceneGroup.Group.Training, active );
	}

	//フッターボタン更新
	public void FooterButtonUpdate()
	{
		// 0xFFFF means no tutorial mask, and the screen state decides: a special event enables
		// home, girl and gacha; helper selection enables none; a normal race day adds race; other
		// days add training; and the training result dialog greys everything.
		ushort button_enable_info = SingletonBehaviour<cTutorial>.Instance.IsFooterEnable();

		//ビット情報ではないときは、無効用データを作成
		if ( button_enable_info == 0xFFFF )
		{
			cMenuManager menu_man = cMenuManager.GetManager();
			if ( menu_man && menu_man.IsAlternation() )
			{
				ChangeSelectButtonActive( new string[] { buttonFrameNames[4],
				                                         buttonFrameNames[2],
				                                         buttonFrameNames[6] },
												         true,true );
			}
			else if( SingletonBehaviour<cSequenceManager>.Instance.CheckDollSequence( eDollSequenceType.HELPER_SELECT ) )
			{
				//ヘルパー選択画面では操作不可
				ChangeSelectButtonActive( new string[0], true, true );
			}
			else if ( cScrTrainingResult.IsActiveScene() == false )
			{
				var dateInfo = cUserDataManager.GetManager().GetGameDateTimeInfoNow();
				var isRace = dateInfo.IsNormalRace(true);
				if (isRace)
				{
					// 通常のフッター全部
					ChangeSelectButtonActive( new string[] 
					{
						buttonFrameNames[4],
						buttonFrameNames[2],
						buttonFrameNames[6],
						buttonFrameNames[5]
				  }, true,true );
				}
				else
				{
					// 通常のフッター全部
					ChangeSelectButtonActive( new string[] 
					{
						buttonFrameNames[4],
						buttonFrameNames[2],
						buttonFrameNames[6],
						buttonFrameNames[7]
				  }, true,true );
				}
			}
			else
			{
				//トレーニング終了ダイアログ中
				ChangeAllButtonActiveAndColor( false, Color.gray );
			}

			return;
		}

		//押せるかどうか
		bool h = ( button_enable_info & 0x010 ) > 0;
		bool s = ( button_enable_info & 0x008 ) > 0;
		bool d = ( button_enable_info & 0x004 ) > 0;
		bool g = ( button_enable_info & 0x002 ) > 0;
		bool t = ( button_enable_info & 0x001 ) > 0;

		string[] button_names = new string[]
		{
			h ? buttonFrameNames[ 4 ] : null,
			s ? buttonFrameNames[ 7 ] : null,
			d ? buttonFrameNames[ 5 ] : null,
			g ? buttonFrameNames[ 2 ] : null,
			t ? buttonFrameNames[ 3 ] : null
		};

		//使えるボタンを切り替え
		cSceneGroup.Group scene_group = cSceneGroup.Group.Home;

		// The high byte picks the group to highlight; an unlisted value leaves Home.
		switch ( button_enable_info & 0xFF00 )
		{
		case 0x0800:
			scene_group = cSceneGroup.Group.Training;
			break;
		case 0x0400:
			scene_group = cSceneGroup.Group.Mission;
			break;
		case 0x0200:
			scene_group = cSceneGroup.Group.Doll;
			break;
		case 0x0100:
			scene_group = cSceneGroup.Group.Gacha;
			break;
		case 0xFF00:
			scene_group = cSceneGroup.Group.Navigation;
			break;
		}
		
		if ( cScrTrainingResult.IsActiveScene() == false )
		{
			ChangeSelectButtonActive( button_names, true,true );

			//特殊な処理
			if ( scene_group != 0 ) {
				ChangeFooterSelectButton( scene_group );
			}
		}
		else
		{
			//トレーニング終了ダイアログ中
			ChangeAllButtonActiveAndColor( false, Color.gray );
		}
	}

	//ボタンコライダーが有効かどうか
	private bool CheckButtonAction()
	{
		// True if any enabled UIButton under bottom_button has its collider switched off; buttons
		// without a collider are ignored.
		var parent_obj = FindUIObject( mGUIObjectNames[0] + mSelectButtonParentName );
		if (parent_obj != null)
		{
			var buttons = parent_obj.GetComponentsInChildren<UIButton>();
			foreach (var button in buttons)
			{
				if (!button.isEnabled || button.collider == null)
				{
					continue;
				}
				if (!button.collider.enabled)
				{
					return true;
				}
			}
		}

		return false;
	}

	//アニメーション後処理が完了してるかどうか
	public bool CheckAnimation()
	{
		return mAnimationCount < DRAW_CALL_LIMIT_COUNT;
	}

	/// <summary>
	/// Creates an icon only when the slot is empty and returns it; it returns null if the icon
	/// already exists, the group has no help path, or the root or slots are missing.
	/// </summary>
	public GameObject CreateButtonHelp( cSceneGroup.Group group, bool hand, bool tap )
	{
		GameObject ret = null;
		if( m_root != null && m_help_objs != null )
		{
			string target_obj_name = string.Empty;
			int target_idx = 0;

			if( CheckButtonHelpInfo( group, out target_idx, out target_obj_name ) == true )
			{
				if( m_help_objs[ target_idx ] == null )
				{
					//生成
					m_help_objs[ target_idx ] = CreateHelpIcon( mGUIObjectNames[0] + target_obj_name, 0, hand, tap );
					ret = m_help_objs[ target_idx ];
				}
			}
		}
		return ret;
	}

	public void DeleteButtonHelp( cSceneGroup.Group group )
	{
		string target_obj_name = string.Empty;
		int target_idx = 0;

		if( CheckButtonHelpInfo( group, out target_idx, out target_obj_name ) == true )
		{
			if( m_help_objs != null && m_help_objs[ target_idx ] != null )
			{
				//削除
				GameObject.Destroy( m_help_objs[ target_idx ] );
				m_help_objs[ target_idx ] = null;
			}
		}
	}

	/// <summary>
	/// Home sets idx 0 but returns false, and any unlisted group leaves idx -1 and an empty path,
	/// so callers act only on true.
	/// </summary>
	private bool CheckButtonHelpInfo( cSceneGroup.Group group, out int idx, out string path )
	{
		bool ret = false;

		idx = -1;
		path = string.Empty;

		switch( group )
		{
		case cSceneGroup.Group.Home:
			idx = 0;
			break;
		case cSceneGroup.Group.Training:
			path = mTrainingButtonHelpName;
			idx = 1;
			ret = true;
			break;
		case cSceneGroup.Group.Mission:
			path = mRaceButtonHelpName;
			idx = 2;
			ret = true;
			break;
		case cSceneGroup.Group.Doll:
			path = mGirlButtonHelpName;
			idx = 3;
			ret = true;
			break;
		case cSceneGroup.Group.Gacha:
			path = mGachaButtonHelpName;
			idx = 4;
			ret = true;
			break;
		}
		return ret;
	}
	
	//レース情報を切り替え
	public void ChangeRaceInfo()
	{
		// The race badge is hidden during a special event or when no normal race runs. Otherwise,
		// if it is not active in the hierarchy, the RaceOpen sequence on bottom_button is reset
		// and played, unless it is already playing.
		bool isSpEvent = cMenuManager.GetManager().IsAlternation();
		bool isRace = cUserDataManager.GetManager().GetGameDateTimeInfoNow().IsNormalRace(false);

		//NEWのアイコンを出す
		if ( mRaceBadgeObject != null ) {
			if (isSpEvent || !isRace) {
				//非表示
				mRaceBadgeObject.SetActive(false);
			} else {
				if (!mRaceBadgeObject.activeInHierarchy) {
					GameObject parent_obj = cGameObjectUtl.FindInChildren( m_root, mGUIObjectNames[0] + mSelectButtonParentName);
					if ( parent_obj != null ) {
						var sequence = parent_obj.GetComponent<CompSequenceManager>();
						if ( sequence != null ) {
							if ( sequence.is_playing == false ) {
								sequence.Reset();
								sequence.SetString( "RaceOpen", "1" );
								sequence.Play();
							}
						}
					}
				}
			}
		}

		//バイバイレースを出す
		if ( mRaceBadgeOffObject != null ) {
			// The off badge is shown during a special event, or on a non-race day if currently
			// inactive; this method never hides it.
			if (isSpEvent) {
				//スペシャルレース
				mRaceBadgeOffObject.SetActive(true);
			} else {
				if (!isRace && !mRaceBadgeOffObject.activeSelf) {
					mRaceBadgeOffObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Both coroutines run side by side; MoveToDownward2 differs only in dropping the Infomation
	/// panel lower.
	/// </summary>
	public void MoveToDownward() {
		var btn = this.FindObj("bottom_button");
		var info = this.FindObj("Infomation");
		StartCoroutine(this.co_MoveToTargetPosY(btn, OFF_POS_Y));
		StartCoroutine(this.co_MoveToTargetPosY(info, INFO_ON_POS_Y));
	}

	public void MoveToDownward2() {
		var btn = this.FindObj("bottom_button");
		var info = this.FindObj("Infomation");
		StartCoroutine(this.co_MoveToTargetPosY(btn, OFF_POS_Y));
		StartCoroutine(this.co_MoveToTargetPosY(info, INFO_OFF_POS_Y));
	}

	public void MoveToUpward() {
		var btn = this.FindObj("bottom_button");
		var info = this.FindObj("Infomation");
		StartCoroutine(this.co_MoveToTargetPosY(btn, BTN_ON_POS_Y));
		StartCoroutine(this.co_MoveToTargetPosY(info, INFO_RETURN_POS_Y));
	}

	/// <summary>
	/// Each frame moves halfway to the target and stops once within 0.1, then snaps to it. E.g. 0
	/// to -220 takes 12 frames, since 220/2^12 ≈ 0.054; speed therefore depends on frame rate.
	/// </summary>
	private IEnumerator co_MoveToTargetPosY(GameObject obj0, float targetY)
	{
		float ty = targetY;
		// x and z are read once here and written back every frame along with the new y.
		Vector3 pos0 = obj0.transform.localPosition;
		float cy = pos0.y;
		float sy;
		do {
			sy = ty - cy;
			cy = cy + (sy/2f);
			sy = ty - cy;
			pos0.y = cy;
			obj0.transform.localPosition = pos0;
			yield return null;
		} while (Mathf.Abs(sy) > 0.1f);

		pos0.y = ty;
		obj0.transform.localPosition = pos0;
		yield break;
	}

}
