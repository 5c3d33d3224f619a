/*
 * Runs the home menu scene through the cScene lifecycle hooks. The boot phase resets the flags,
 * removes leftover scene objects, starts an asset bundle check and deactivates every side and sub
 * button. The starting phase looks up and hides the badge, help and lock objects, then starts
 * co_StartInit. co_StartInit fills cSequenceManager's shared action queue with startup steps
 * (login bonus, friend list, present list, review popup, new season banner), and each step hands
 * control on through PlayNextAction when it finishes or cannot run. Once the queue drains, the UI
 * camera and tutorials are enabled, and m_is_button_taklock and the one-shot tap flags keep
 * handlers from starting overlapping scene changes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// m_root and mGUIObjectNames are inherited from cScene; most lookups below resolve a path under
/// m_root, and m_root is bound by InitRoot during the boot phase.
/// </summary>
public class cScrMenu : cScene
{
	/// <summary>
	/// Side menu of the home screen.
	/// </summary>
	public class cScrSideMenu
	{
		/// <summary>
		/// Button mask that cTutorial.IsSideMenu returns: 0x08 sub menu, 0x04 notice, 0x02 present,
		/// 0x01 scenario, as the initial button control of this screen reads it.
		/// </summary>
		public enum TUTORIALSTATE : byte
		{
			NONE_ALL		= 0x00,
			RANKINFO		= 0x01,
			/// <summary>
			/// 0x0E sets bits 0x08, 0x04 and 0x02 and leaves 0x01 clear, so it equals ALL without
			/// the lowest bit.
			/// </summary>
			SELECT_FAVORITE	= 0x0E,
			ALL				= 0x0F,
		}
	}

	// ボタン用パス
	public const string mAttachObjectName   = "Menu";
	/// <summary>
	/// The paths below are looked up under m_root by cGameObjectUtl.FindInChildren or FindUIObject,
	/// so renaming a node in the scene hierarchy breaks the matching lookup without a compile
	/// error.
	/// </summary>
	private const string mTopRightName      =  "/Anchor(topright)";
	private const string mRightSlideName    =  "/Anchor(topright)/right_slide";
	private const string mButtonRootName    =  "/Anchor(topright)/right_slide/GameObject";
	private const string mPresentButtonName =  "/Anchor(topright)/right_slide/GameObject/Sprite(home_button01)";
	private const string mSubMenuButtonName =  "/Anchor(topright)/right_slide/Sprite(home_button02)";
	private const string mNoticeButtonName  =  "/Anchor(topright)/right_slide/GameObject/Sprite(home_button04)";
	private const string mScenarioButtonName =  "/Anchor(topright)/right_slide/GameObject/Sprite(home_button05)";
	private const string mRaceRecipeButtonName =  "/Anchor(topright)/right_slide/GameObject/Sprite(home_button06)";
	/// <summary>
	/// Cached during the starting phase and cleared in the boot phase; SetActiveStoryBadgeAnimation
	/// shows or hides it.
	/// </summary>
	private GameObject m_scenario_badge_obj = null;
	// ギフトアイコン用パス
	private const string mGiftCircleObjectName =  "/Anchor(topright)/right_slide/GameObject/Sprite(home_button01)/badge/Sprite(smn_bg2)";
	private const string mGiftNumObjectName    =  "/Anchor(topright)/right_slide/GameObject/Sprite(home_button01)/badge/Sprite(smn_bg2)/Label";
	private const string mGiftPlusIconObjectName = "/Anchor(topright)/right_slide/GameObject/Sprite(home_button01)/badge/Sprite(smn_bg2)/Sprite (cmn_ico15)";
	// N通知アイコン用パス
	private const string mSubmenuIconObjectName=  "/Anchor(topright)/right_slide/Sprite(home_button02)/badge/Sprite(smn_bg2)";
	/// <summary>
	/// Shown by StartMenuUI only while cFriendManager reports at least one friend in Waiting
	/// status.
	/// </summary>
	private GameObject m_submenu_badge_obj = null;
	// ヘルプメニュー用パス
	private const string mCommonHelpName	 = "/Help";
	// ニュースアイコン用パス
	private const string mNoticeBadgeObjectName= "/Anchor(topright)/right_slide/GameObject/Sprite(home_button04)/badge";
	// イベントアイコン用パス
	private const string mScenarioBadgeObjectName = "/Anchor(topright)/right_slide/GameObject/Sprite(home_button05)/badge";
	private const string mScenarioBadgeSpriteObjName = "/Anchor(topright)/right_slide/GameObject/Sprite(home_button05)/badge/Sprite(smn_bg2)";
	private const string mScenarioBadgeShadowObjName = "/Anchor(topright)/right_slide/GameObject/Sprite(home_button05)/badge/BadgeAfterimage";
	/// <summary>
	/// SetActiveStoryBadgeAnimation appends the index to mScenarioBadgeShadowObjName, so with 2 it
	/// looks up BadgeAfterimage0 and BadgeAfterimage1.
	/// </summary>
	private const int mBadgeAfterimageCnt = 2;
	// 更新ボタン
	private const string mVerUpTopObjectName = "/Anchor(topright)/right_slide/VerUPInfo";
	/// <summary>
	/// The refresh button must stay at index 0 of mSubButtonList, because SetSubButton compares
	/// against this path and SetActiveSubButton treats index 0 as the refresh button.
	/// </summary>
	private const string mVerUpObjectName	 = "/Anchor(topright)/right_slide/VerUPInfo/Sprite(cmn_btn_Refresh)";
	private const string mVerUpHelpTapObjectName = "/Anchor(topright)/right_slide/VerUPInfo/Help";
	private const string mVerUpBalloonObjectName = "/Anchor(topright)/right_slide/VerUPInfo/RefreshBonusBalloon";
	// SPレースボタン
	private const string mSpRaceTopObjectName = "/Anchor(topleft)/left_slide/Race";
	private const string mSpRaceBtnObjectName = "/Anchor(topleft)/left_slide/Race/Sprite(cmn_btn_SPRace)";
	private const string mSpRaceHelpObjectName = "/Anchor(topleft)/left_slide/Race/BalloonHelp/Sprite(cmn_bg45b)/Sprite(cmn_bg45)/cmn_font";
	private const string mSpRaceLockObjectName = "/Anchor(topleft)/left_slide/Race/Lock";
	private const string mSpRaceHelpTapObjectName = "/Anchor(topleft)/left_slide/Race/Help";
	/// <summary>
	/// CheckCompeRaceFunctionSwitch hides all three of these when the VS_COMPE function switch is
	/// hidden, and it runs after StartMenuUI has set them, so the switch wins.
	/// </summary>
	private GameObject m_sp_race_btn_obj = null;
	private GameObject m_sp_race_help_obj = null;
	private GameObject m_sp_race_lock_obj = null;
	// 着せ替えボタン
	private const string mGirlChangeObjectName = "/Anchor(topright)/right_slide/GirlChange";
	private const string mGirlChangeBtnObjectName = "/Anchor(topright)/right_slide/GirlChange/Sprite(cmn_btn_Change)";
	private const string mGirlChangeHelpObjectName = "/Anchor(topright)/right_slide/GirlChange/BalloonHelp/Sprite(cmn_bg45b)/Sprite(cmn_bg45)/cmn_font";
	private const string mGirlChangeLockObjectName = "/Anchor(topright)/right_slide/GirlChange/Lock";
	/// <summary>
	/// Its UILabel text is emptied in the starting phase and filled later by SetGirlChangeHelp.
	/// </summary>
	private GameObject m_girl_change_help_obj = null;
	private GameObject m_girl_change_lock_obj = null;
	// チュートリアルヘルプ
	private const string mTutorialHelpPath = "/Anchor(topright)/right_slide/GameObject/Sprite(home_button05)/Help";
	/// <summary>
	/// Created at most once by StartMenuUI and destroyed in SceneEndNortifyMessage.
	/// </summary>
	private GameObject m_tutorial_help_obj = null;

	// 初回起動フラグ
	bool m_active_flag 	 	 	= true;
	/// <summary>
	/// True from instance creation until the first co_StartInit has finished queuing, so the new
	/// season check is skipped on that first pass.
	/// </summary>
	bool m_is_boot_up		 	= true;
	/// <summary>
	/// Overwritten from the BOOT_NOTICE temporary storage entry in StartFirstNotice and cleared
	/// once the notice scene closes.
	/// </summary>
	bool m_notice_flag		 	= false;
	/// <summary>
	/// One-shot guard shared by the side button handlers: the first tap that starts a scene sets
	/// it, and it stays set until the next boot phase or the SelectSideButtonFlag setter clears it.
	/// </summary>
	bool m_select_side_button_flag 	= false;
	// ボタン制御フラグ
	bool m_vs_race_flag	  = false;
	/// <summary>
	/// One-shot guards for OpenRace and OpenGirlChange, reset in the boot phase.
	/// </summary>
	bool m_girl_change_flag  = false;

	/// <summary>
	/// Written together by cbNeedDownload; co_CheckAssetbundleNeedDownload polls the bool, and a
	/// count above zero makes SceneStartNortifyMessage reboot the game.
	/// </summary>
	bool m_bAssetbundleChecked	= false;
	int m_nNeedDownload	= 0;

	/// <summary>
	/// All three arrays are sized from mSubButtonList in the boot phase, so index i always refers
	/// to the same sub button.
	/// </summary>
	private GameObject[] m_sub_button_objs = null;
	/// <summary>
	/// Holds help tap objects found in the scene; the ending phase only drops these references.
	/// </summary>
	private GameObject[] m_sub_help_objs = null;
	/// <summary>
	/// Holds help icons created by CreateHelpIcon; the ending phase destroys each one.
	/// </summary>
	private GameObject[] m_help_objs = null;

	/// <summary>
	/// Fetched in the starting phase; SetActiveSubButton sets IsEnableRefresh on it when the
	/// refresh button is usable.
	/// </summary>
	private cScrRefreshBonusBalloon m_refreshBalloon = null;
	/// <summary>
	/// Set while co_StartInit has queued a new season or evaluate banner, and cleared once the
	/// action queue drains; every side and sub button handler returns at once while it is set.
	/// </summary>
	private bool m_is_button_taklock = false;

	////////////////////////////////////////////////////
	//  Inner Data
	////////////////////////////////////////////////////

	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] {
		new cScene.cButtonEvent( mPresentButtonName, "ViewPresentTop" ),
		new cScene.cButtonEvent( mSubMenuButtonName, "ViewSubMenuTop" ),
		new cScene.cButtonEvent( mNoticeButtonName,  "ViewNotice" ),
		new cScene.cButtonEvent( mScenarioButtonName,  "ViewEventTop" ),
		new cScene.cButtonEvent( mRaceRecipeButtonName, "ViewRaceRecipe" )
	};
	// ボタンを追加したらmSubButtonListのmVerUpObjectName記述部分にインデックスを追加する必要あり
	private cScene.cButtonEvent[] mSubButtonList = new cScene.cButtonEvent[] {
		new cScene.cButtonEvent( mVerUpObjectName, "CheckFirstTutorial" ),
		new cScene.cButtonEvent( mSpRaceBtnObjectName, "OpenRace" ),
		new cScene.cButtonEvent( mGirlChangeBtnObjectName, "OpenGirlChange" ),
	};
	/// <summary>
	/// Read index for index into m_sub_help_objs, so entry i belongs to mSubButtonList entry i, and
	/// both lists need the same length and order.
	/// </summary>
	private string[] mHelpButtonPathList = new string[] {
		mVerUpHelpTapObjectName,
		mSpRaceHelpTapObjectName,
		null,
	};
	/// <summary>
	/// Filled in the inspector; RemoveOtherResources destroys each named object it finds and skips
	/// null or empty entries.
	/// </summary>
	[SerializeField]
	private string[] mRemoveObjectNames;

    /// <summary>
    /// Clears every home badge before switching, so no stale badge shows on the scene being
    /// entered.
    /// </summary>
    public static void ChangeScene()
    {
		BadgeOff();

        ChangeMenuScene();
    }

    /// <summary>
    /// Asks the scene loader about the Menu scene in the Home group.
    /// </summary>
    public static bool IsActiveScene()
    {
        return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Home, mAttachObjectName);
    }
    public static GameObject GetSceneObject()
    {
        return cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Home, mAttachObjectName);
    }

    private static void ChangeMenuScene()
    {
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, mAttachObjectName);
    }

    /// <summary>
    /// Write-only, so another scene can re-enable the side buttons after this scene has consumed a
    /// tap.
    /// </summary>
    public bool SelectSideButtonFlag
    {
        set { m_select_side_button_flag = value; }
    }

	/// <summary>
	/// Boot phase: prepares state and hides the buttons before the scene starts.
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );

		// The check calls Enter and Exit on the same listener, so the boot phase stays open until
		// the download check reports.
		base.StartCoroutine( co_CheckAssetbundleNeedDownload( listener ) );

		AdtechInterface.AdtechLogin();

		GooglePlayGameInterface.CheckLogoutWithUsersOperation();

		// --
		// 初回起動フラグ
		m_active_flag = true;
		// These flags are reset on every boot, because the instance can be reused across visits to
		// the home screen.
		m_notice_flag			= false;
		m_select_side_button_flag	= false;
		// ボタン制御フラグ
		m_vs_race_flag		= false;
		m_girl_change_flag	= false;

		// --
		cUtl.SetSleepable( true );

		// RemoveOtherResources swaps m_root out and restores it, so InitRoot afterwards rebinds
		// m_root to the home GUI root.
		RemoveOtherResources();
		InitRoot( mGUIObjectNames[0] );

		// Records in temporary storage that a login has reached the home screen.
		SingletonFactory<cTemporaryStorage>.getInstance().Save( Common.Game.Const.eTemporaryStorage.LOGIN, (object)true );

		// ヘルパー表示
		if( cMenuDollManager.GetManager() != null ) {
			// The main doll is reloaded and its animation started only when a doll manager exists.
			cMenuDollManager.GetManager().ReloadModel(false, true);
			cMenuDoll mDoll = cMenuDollManager.GetManager().GetMainDoll();
			if (mDoll != null) {
				mDoll.PlayAnimation(cMenuDollManager.mMotId);
				mDoll.SetActiveDoll(true);
			}
		}
		// The UI camera stays disabled until co_StartInit has drained the action queue, so taps
		// cannot arrive during the startup sequence.
		cNguiUtl.EnableUICamera( false );

		cMenuDoll doll = cDollUtl.GetMainDoll();
		// Uses an empty pid when there is no main doll.
		string mainDollPid = (null == doll) ? string.Empty : doll.ParamInfo.DollPid.ToString();
		GameSys.Data.IDB.Impl.UserSequenceList sequences = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.user_sequence] as GameSys.Data.IDB.Impl.UserSequenceList;
		// Looks for a user sequence of type 1 whose subtype is the main doll pid; if none exists,
		// or its code is not 2, the header and footer are started when not already active. With a
		// matching entry whose code is 2, they are left alone.
		GameSys.Data.IDB.Impl.UserSequence holdingPdId = sequences.Find(x => x.type == 1 && x.subtype == mainDollPid);
		if (holdingPdId == null || holdingPdId.code != 2)
		{
			cSceneLoader loader = cSceneLoader.GetMan();
			if (!loader.IsActiveScene(cSceneGroup.Group.Navigation, "Header")) {
				loader.StartScene(cSceneGroup.Group.Navigation, "Header");
			}
			if (!loader.IsActiveScene(cSceneGroup.Group.Navigation, "Footer")) {
				loader.StartScene(cSceneGroup.Group.Navigation, "Footer");
			}
		}

		// Cached objects from a previous visit are dropped here and looked up again in the
		// starting phase.
		m_scenario_badge_obj = null;
		m_submenu_badge_obj = null;
		m_sp_race_btn_obj = null;
		m_sp_race_help_obj = null;
		m_sp_race_lock_obj = null;
		m_girl_change_help_obj = null;
		m_girl_change_lock_obj = null;

		// Fresh arrays are allocated on each boot, since the ending phase nulls m_help_objs and
		// m_sub_help_objs.
		m_sub_button_objs = new GameObject[mSubButtonList.Length];
		m_sub_help_objs = new GameObject[mSubButtonList.Length];
		m_help_objs = new GameObject[mSubButtonList.Length];

		// Every side button is deactivated here; StartMenuUI later reactivates them according to
		// the tutorial mask.
		for( int i = 0; i < mButtonList.Length; ++i ) {
			GameObject button = cGameObjectUtl.FindInChildren( m_root, mGUIObjectNames[0] + mButtonList[i].buttonName );
			cButtonUtl.ChangeButtonActive( button, false, false );
		}

		// Sub buttons are deactivated too, and their cached objects and help entries are cleared.
		for( int i = 0; i < mSubButtonList.Length; ++i ) {
			GameObject button = cGameObjectUtl.FindInChildren( m_root, mSubButtonList[i].buttonName );
			cButtonUtl.ChangeButtonActive( button, false, false );
			m_sub_button_objs[i] = null;
			m_sub_help_objs[i] = null;
			m_help_objs[i] = null;
		}
		// Sets the navigation help text to a single full-width space U+3000.
		cScrNavigation.SetHelp("\u3000");

		// ---
		ChangeDateProc( null, false, true );
		// The date change is first handled with no_anim set, which consumes only a Normal date
		// change; other types are left for SceneStartNortifyMessage.
		cScrNavigation.UpdateInfo();
		cScrNavigation.UpdateRaceInfo();
	}

    /// <summary>
    /// Start notification: either reboots when downloads are needed or binds the button handlers.
    /// </summary>
    public override void SceneStartNortifyMessage( IWaitListener listener )
    {
		base.SceneStartNortifyMessage( listener );

		// 要ダウンロードならエラーダイアログを出して終了（ゲーム再起動させる）
		if( m_nNeedDownload > 0 )
		{
			// A positive download count ends navigation, tweens the home UI out and boots the game
			// again, without binding any buttons.
			cScrNavigation.EndNavigation();

			ExitHomeMenuUI();
			cBootstrap.Boot( true ) ;
			return;
		}

		// Button events are bound only while the HELPER_SELECT doll sequence check returns false;
		// otherwise the buttons get no handlers here.
		if( !SingletonBehaviour<cSequenceManager>.Instance.CheckDollSequence( EvviNix.Game.Const.eDollSequenceType.HELPER_SELECT ) )
		{
			// Side buttons are bound with the GUI root prefix, and each cButtonEvent names the
			// method to call on this component.
			foreach( cScene.cButtonEvent be in mButtonList ) {
				cButtonUtl.AddButtonEvent( mGUIObjectNames[0] + be.buttonName, this, be.methodName );
			}
			foreach( cScene.cButtonEvent be in mSubButtonList ) {
				cButtonUtl.AddButtonEvent( mGUIObjectNames[0] + be.buttonName, this, be.methodName );
			}
		}
		// m_active_flag is true after a boot, so a stored NewSeason date change keeps its type
		// here instead of being treated as Evaluate.
		ChangeDateProc( gameObject, m_active_flag, false );
    }


	/// <summary>
	/// Starting phase: caches the UI objects, sets their initial hidden state and starts
	/// co_StartInit.
	/// </summary>
	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
		// Ends the eye catch transition before the menu shows.
		cScrEyeCatch.EndScene( true );
		// Tapjoy キャンペーン myhome 表示
		if( SingletonBehaviour<cTutorial>.Instance.IsEnd() || SingletonBehaviour<cTutorial>.Instance.IsTapjoyCampainEnable() )
		{
			// The Tapjoy campaign shows when the tutorial has ended or the campaign is enabled
			// during it.
			Debug.Log("#####################[Tapjoy]campain show start#####################");
			TapjoyContentController.ShowCampain(TapjoyContentController.PlacementType.IN_HOME);
		}
		// Tapjoy UserCohort 設定
		TapjoyContentController.SetUserCohort();

		// インターバルインジケータを初期化する
		cScrInterimIndicator.ResetViewGauge( this.gameObject );

		// ----
		// 右スライドメニュー
		// ニュースアイコンは常に非表示
		this.ChangeUIActive( mGUIObjectNames[0] + mNoticeBadgeObjectName, false );

		// The scenario badge starts hidden with its tweens reset; StartMenuUI turns it on when new
		// stories exist.
		m_scenario_badge_obj = cGameObjectUtl.FindInChildren( m_root, mScenarioBadgeObjectName );
		// Called after the lookup so the badge object is already bound.
		SetActiveStoryBadgeAnimation(false);

		// The sub menu badge starts hidden until StartMenuUI checks for waiting friends.
		m_submenu_badge_obj = cGameObjectUtl.FindInChildren( m_root, mSubmenuIconObjectName );
		if (m_submenu_badge_obj != null) {
			m_submenu_badge_obj.SetActive(false);
		}

		// The sp race help and lock start hidden; StartMenuUI decides their final state.
		m_sp_race_btn_obj = cGameObjectUtl.FindInChildren( m_root, mSpRaceBtnObjectName );
		m_sp_race_help_obj = cGameObjectUtl.FindInChildren( m_root, mSpRaceHelpObjectName );
		if (m_sp_race_help_obj != null) {
			m_sp_race_help_obj.SetActive(false);
		}
		m_sp_race_lock_obj = cGameObjectUtl.FindInChildren( m_root, mSpRaceLockObjectName );
		if (m_sp_race_lock_obj != null) {
			m_sp_race_lock_obj.SetActive(false);
		}

		// The girl change help label is emptied until SetGirlChangeHelp writes the text for the
		// current day.
		m_girl_change_help_obj = cGameObjectUtl.FindInChildren( m_root, mGirlChangeHelpObjectName );
		if (m_girl_change_help_obj != null) {
			UILabel text_label = m_girl_change_help_obj.GetComponent<UILabel>();
			if (text_label != null) {
				text_label.text = string.Empty;
			}
		}
		// The lock overlay starts hidden and is shown again by StartMenuUI when IsGirlChange is
		// false.
		m_girl_change_lock_obj = cGameObjectUtl.FindInChildren( m_root, mGirlChangeLockObjectName );
		if (m_girl_change_lock_obj != null) {
			m_girl_change_lock_obj.SetActive(false);
		}

		// The null check matters because the ending phase can leave the other arrays null; this
		// one is only allocated in the boot phase.
		if (m_sub_button_objs != null) {
			// Each sub button is found, its UIButton enabled and the object hidden; SetSubButton
			// later decides which ones show and whether each is enabled.
			for (int i = 0; i < mSubButtonList.Length; i++) {
				m_sub_button_objs[i] = cGameObjectUtl.FindInChildren(m_root, mSubButtonList[i].buttonName);
				GameObject target_obj = m_sub_button_objs[i];
				if (target_obj != null) {
					UIButton button = target_obj.GetComponent<UIButton>();
					if (button != null) {
						button.isEnabled = true;
					}
					target_obj.SetActive(false);
				}
			}
		}
		// m_sub_help_objs is null after an ending phase that ran without a new boot.
		if (m_sub_help_objs != null) {
			// Iterates mHelpButtonPathList, which has the same length as m_sub_help_objs.
			for (int i = 0; i < mHelpButtonPathList.Length; i++) {
				m_sub_help_objs[i] = cGameObjectUtl.FindInChildren( m_root, mHelpButtonPathList[i]);
			}
		}

		// The gift circle starts hidden until the present list request finishes and SetGiftIcon
		// runs.
		GameObject giftCirlce = cGameObjectUtl.FindInChildren( m_root, mGiftCircleObjectName );
		if (giftCirlce != null) {
			giftCirlce.SetActive(false);
		}

		// The refresh bonus balloon is reset to disabled; SetActiveSubButton re-enables refresh
		// only when the refresh button is usable.
		GameObject verUpBalloonObject = cGameObjectUtl.FindInChildren( m_root, mVerUpBalloonObjectName );
		if (verUpBalloonObject != null) {
			m_refreshBalloon = verUpBalloonObject.GetComponent<cScrRefreshBonusBalloon>();
			if (m_refreshBalloon != null) {
				m_refreshBalloon.AlreadyEnabled = false;
				m_refreshBalloon.IsEnableRefresh = false;
				m_refreshBalloon.SetBalloonActive(false);
			}
		}

		// The listener passed here is held by co_StartInit through Enter and Exit until the whole
		// startup sequence ends.
		StartCoroutine(co_StartInit(listener));
	}

	/// <summary>
	/// The action queue owned by cSequenceManager; it is only assigned inside co_StartInit, so
	/// EnqueueAction must not run before that point.
	/// </summary>
	private Queue<System.Action> MenuActionQueue;

	/// <summary>
	/// Appends without starting anything; cSequenceManager.StartNextAction runs the entries.
	/// </summary>
	private void EnqueueAction(System.Action action) {
        MenuActionQueue.Enqueue(action);
	}

	/// <summary>
	/// Builds and runs the startup action queue, then drives the tutorial and login bonus
	/// follow-ups, and exits the listener only when all of them are done.
	/// </summary>
	private IEnumerator co_StartInit(IWaitListener listener)
	{
		// Enter holds the starting phase open until the matching Exit at the end.
		listener.Enter(this);
	
		// Bit set in queueFlg when the new season banner is to be queued later in this method.
		const uint MASK_QUEUE_NEWSEASON = (1u << 1);	// ニューシーズン開始通知キュー投入

		// Starts unlocked; only a pending NewSeason or Evaluate date change locks the buttons.
		m_is_button_taklock = false;
		uint queueFlg = 0;


		// A missing doll manager is logged, and the turn info then stays null.
		cMenuDollManager dm = cMenuDollManager.GetManager();
		if(dm==null){
			Debug.LogError("cMenuDollManager:null");
		}
		cMenuDoll doll = (dm==null) ? null : dm.GetMainDoll();
		// turn0 is null when the doll manager or main doll is missing; the new-season check is
		// then skipped.
		cDollTurnInfo turn0 = (doll==null) ? null : doll.ParamInfo.TurnInfo;

		// turn0 is null when the doll manager or main doll is missing; the new-season check is
		// then skipped.
		if( turn0 != null && turn0.Turn == 0 && SingletonBehaviour<cTutorial>.Instance.IsEnd())
		{
			// Skipped on the first pass after instance creation, because m_is_boot_up is still
			// true then.
			if( !m_is_boot_up )
			{
				cTemporaryStorage tmp = SingletonFactory<cTemporaryStorage>.getInstance();
				if (tmp != null) {
					// Stays -1 when no DATE_CHANGE entry is stored, which matches neither branch
					// below.
					int date_change_type = -1;
					object date_chage_obj = tmp.Load(Common.Game.Const.eTemporaryStorage.DATE_CHANGE);
					if (date_chage_obj != null) {
						date_change_type = (int)date_chage_obj;
					}
					// NewSeason and Evaluate both lock the buttons and queue the same banner. For
					// example, with turn 0, tutorial ended and Evaluate stored, the flag becomes
					// 0x2 and StartNewSeasonBanner is queued.
					if (date_change_type == (int)cScrInterimIndicator.eDateChangeType.NewSeason) {
						m_is_button_taklock = true;
						queueFlg |= MASK_QUEUE_NEWSEASON;
					} else if (date_change_type == (int)cScrInterimIndicator.eDateChangeType.Evaluate) {
						m_is_button_taklock = true;
						queueFlg |= MASK_QUEUE_NEWSEASON;
					}
				}
			}
		}

		// Each yield return null spreads the setup over separate frames.
		yield return null;
		// アクションの設定。
		// 登録された順に順次処理が行われる。
		MenuActionQueue = SingletonBehaviour<cSequenceManager>.Instance.ActionQueue;

		// シーケンス進行を制御しているローカルストレージを通信の直前に保存しておく(メンテナンスやエラー対策)
		SingletonBehaviour<IDBManager>.Instance.Save();
		// The IDB save above happens before any queued action sends a request.
		yield return null;

		// Actions run in the order they are queued; ShowUnlockStorySequence appears twice, here
		// and after the present list request.
		EnqueueAction( ShowUnlockStorySequence );
		// StartSaveMemories advances the queue at once unless a memories save is pending.
		EnqueueAction( StartSaveMemories );
		// The serial code step is queued only when the launch URL carried a code that has not been
		// sent yet.
		if(CheckAutoSerialCodeExist()) {
			EnqueueAction( StartAutoSerialCode );
		}
		// The friend list fetch also refreshes the sub menu badge on success.
		EnqueueAction( StartGetFriendList );
		yield return null;
		// Queued only while the menu manager's IsFriendRequest flag is set; co_StartFriendRequest
		// clears that flag.
		if(CheckFriendRequest()) {
			EnqueueAction( StartFriendRequest );
		}
		// ログインボーナス確認と今週のイベント
		if(CheckGetLoginBonus()) {
			// The login bonus and first notice are queued together and run back to back.
			EnqueueAction( StartLoginBonus );
			EnqueueAction( StartFirstNotice );
		}

		// The ranking reward request is skipped while VS_COMPE is under maintenance.
		if( !SingletonFactory<FunctionSwitchInfo>.getInstance().isMaintenance( "VS_COMPE" ) )
		{	// 闘技場開放後の場合に各種通信
			// Advances the queue only from the request's destroy callback.
			EnqueueAction( RequestGetRankingReward );
			yield return null;
		}
		// The present list result updates the gift badge in both its success and error callbacks.
		EnqueueAction( RequestPresentList );
		// Second pass, so stories unlocked by the steps above can be shown.
		EnqueueAction( ShowUnlockStorySequence );
		// レビュー
		if(IsUserReviewPopupEnabled()) {
			// Queued only in one game week; see IsUserReviewPopupEnabled.
			EnqueueAction( StartUserReviewPopup );
		}
		// ニューシーズン
		if ((queueFlg & MASK_QUEUE_NEWSEASON) > 0) {
			// Runs last among the real actions, after any review popup.
			EnqueueAction( StartNewSeasonBanner );
		}

		// From here on, later starts of this instance do the new season check.
		m_is_boot_up = false;
		yield return null;
		// Starts the viewer in parallel; it does not wait for the queue.
		StartCoroutine(co_StartViewer());
		yield return null;

		// StartMenuUI runs before the queue starts, so the button state is set while the actions
		// play.
		StartMenuUI();
		yield return null;

		// An empty action is appended after the real ones; the wait loop below ends only once
		// cSequenceManager has taken every entry, this one included, off the queue.
		EnqueueAction( () => {} );
		// Starts the first queued action; each action calls PlayNextAction when done, which starts
		// the next.
		SingletonBehaviour<cSequenceManager>.Instance.StartNextAction(0);

		// Waits frame by frame until the queue is empty; co_StartSavingMemories can also end the
		// wait early by clearing the queue.
		while( MenuActionQueue.Count > 0 )
		{
			yield return null;
		}

		// Lifts the tap lock and re-enables the UI camera that the boot phase disabled.
		m_is_button_taklock = false;
		cNguiUtl.EnableUICamera( true );

		// The home tutorial plays unless the tutorial is at its last step and the HELPER_SELECT
		// sequence is set, and only when no memories save is pending.
		if( !SingletonBehaviour<cTutorial>.Instance.IsLast() || !SingletonBehaviour<cSequenceManager>.Instance.CheckDollSequence( EvviNix.Game.Const.eDollSequenceType.HELPER_SELECT ) )
		{
			if( !CheckSavingeMemories() )
			{
				SingletonBehaviour<cTutorial>.Instance.PlayTutorial( cTutorial.enmType.Home );
			}
		}

		// ログインボーナス後処理
		if(CheckGetLoginBonusRequest())
		{
			// When a login bonus request is flagged, waits until the tutorial reports the login
			// bonus as ready, then runs a second queue of bonus, notice and present list.
			while( !SingletonBehaviour<cTutorial>.Instance.IsLoginBonus() ){
				yield return null;
			}

			// Same chaining as the first batch: actions call PlayNextAction, with an empty entry
			// at the end.
			EnqueueAction( StartLoginBonus );
			EnqueueAction( StartFirstNotice );
			EnqueueAction( RequestPresentList );
			EnqueueAction( () => {} );
			SingletonBehaviour<cSequenceManager>.Instance.StartNextAction(0);
			while( MenuActionQueue.Count > 0 )
			{
				yield return null;
			}
		}
		else
		{
			// Set when the VS end slide was active at least once, which means this start came
			// straight from it.
			bool first_memories = false;
			while( SingletonBehaviour<cTutorial>.Instance.IsVsEndSlide()  )
			{
				first_memories = true;
				yield return null;
			}
			if( first_memories )
			{
				// After a one second pause the SavingMemories tutorial plays, and the save
				// memories step runs once its slide view has closed.
				yield return new WaitForSeconds( 1.0f );
				SingletonBehaviour<cTutorial>.Instance.PlayTutorial( cTutorial.enmType.SavingMemories );
				yield return null;
				while( cScrSlideView.IsActiveSlideView )
				{
					yield return null;
				}

				EnqueueAction( StartSaveMemories );
				// Enqueued directly, which has the same effect as EnqueueAction.
				MenuActionQueue.Enqueue( () => {} );
				SingletonBehaviour<cSequenceManager>.Instance.StartNextAction(0);
				while( MenuActionQueue.Count > 0 )
				{
					yield return null;
				}

				// The home tutorial follows only if the memories save did not leave a pending
				// flag.
				if( !CheckSavingeMemories() )
				{
					SingletonBehaviour<cTutorial>.Instance.PlayTutorial( cTutorial.enmType.Home );
				}
			}

		}

		// Ends the starting phase opened by Enter at the top.
		listener.Exit(this);
	}

	/// <summary>
	/// Starts the viewer one frame after being launched; its counterpart ControlEnd runs in
	/// SceneEndNortifyMessage.
	/// </summary>
	private IEnumerator co_StartViewer()
	{
		yield return null;

		cViewerController viewer = gameObject.Component<cViewerController>();
		viewer.ControlStart();
		yield return null;
		// Init has an empty body.
		Init();
	}

    /// <summary>
    /// Ending phase: stops the interim indicator and releases the help objects.
    /// </summary>
    public override void ListenSceneEndingWaitMessage( IWaitListener listener )
    {
		base.ListenSceneEndingWaitMessage( listener );

        // Cleared so that a ChangeDateProc call during a later start sees false until the next
        // boot sets it again.
        m_active_flag = false;

		// インターバルインジケータを終了する
		cScrInterimIndicator cntl = this.gameObject.GetComponent<cScrInterimIndicator>();
		// The indicator component may be absent, so Quit is only called when it exists.
		if( cntl != null )
		{
			cntl.Quit();
		}

		// ヘルプ削除check
		if( m_help_objs != null )
		{
			// Created help icons are destroyed here; the found scene objects in m_sub_help_objs
			// are only dropped, since they belong to the scene.
			for( int i = 0; i < m_help_objs.Length; ++i )
			{
				if( m_help_objs[i] != null )
				{
					GameObject.Destroy( m_help_objs[i] );
					m_help_objs[i] = null;
				}
			}
			m_help_objs = null;
		}
		// Nulling these arrays makes SubButtonCommon and the starting phase loops skip their work
		// until the next boot allocates them.
		if( m_sub_help_objs != null )
		{
			for( int i = 0; i < m_sub_help_objs.Length; ++i )
			{
				m_sub_help_objs[i] = null;
			}
			m_sub_help_objs = null;
		}
	}

	/// <summary>
	/// Stops the viewer started in co_StartViewer and destroys the tutorial help icon.
	/// </summary>
	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );

		// ビューアー破棄
		cViewerController vc = this.gameObject.GetComponent<cViewerController>();
		if( vc != null )
		{
			vc.ControlEnd();
		}

		// Clearing the reference lets StartMenuUI create a new icon on the next start.
		if( m_tutorial_help_obj != null ) {
			GameObject.Destroy( m_tutorial_help_obj );
			m_tutorial_help_obj = null;
		}
	}

	/// <summary>
	/// 日付変更時の処理
	/// </summary>
	public static void ChangeDateProc( GameObject obj, bool evaluate_flag, bool no_anim )
	{
		// Reads DATE_CHANGE from temporary storage, where -1 stands for no entry.
		cTemporaryStorage ts = SingletonFactory<cTemporaryStorage>.getInstance();
		if( ts != null )
		{
			int date_change_type = -1;
			object date_chage_obj = ts.Load( Common.Game.Const.eTemporaryStorage.DATE_CHANGE );
			if( null != date_chage_obj ){
				date_change_type = (int)date_chage_obj;
			}

			if( no_anim )
			{	// 通常の日付変更なら、アニメーションしないでインジケーターを消す
				// With no_anim, only a Normal date change is consumed: the indicator is booted
				// without animation, date info is updated and the entry removed. Other types stay
				// stored for the later call.
				if( date_change_type == (int)cScrInterimIndicator.eDateChangeType.Normal )
				{
					// インジケータを消し、残留フラグを消す
					cScrInterimIndicator.Boot( obj, false );

					cScrNavigation.UpdateDateInfo( true );
					ts.Remove( Common.Game.Const.eTemporaryStorage.DATE_CHANGE );
				}
			}
			else
			{
				// A NewSeason change seen while the scene is not active is downgraded to Evaluate,
				// so the indicator boots without the new season flag.
				if( !evaluate_flag && date_change_type == (int)cScrInterimIndicator.eDateChangeType.NewSeason ) {
					date_change_type = (int)cScrInterimIndicator.eDateChangeType.Evaluate;
				}
				// The second argument is true only for NewSeason, for example after a boot where
				// m_active_flag is true.
				cScrInterimIndicator.Boot( obj, date_change_type  == (int)cScrInterimIndicator.eDateChangeType.NewSeason );
				// The entry is removed only when a positive type was stored, so an empty storage
				// value of -1 leaves nothing to remove.
				if( date_change_type > 0 ) {
					// 評価の場合には、ヘッダーやフッターも選択スライドの直前に更新
					cScrNavigation.UpdateDateInfo( false );
					ts.Remove( Common.Game.Const.eTemporaryStorage.DATE_CHANGE );
				}
			}
		}
	}

	/// <summary>
	/// Sets the visible and enabled state of the side buttons, sub buttons, badges, locks and help
	/// icons from the tutorial, calendar and friend state.
	/// </summary>
	public void StartMenuUI()
	{
		// Read from the menu manager; it decides whether the refresh sub button shows.
		bool is_alternation = cMenuManager.GetManager().IsAlternation();
		bool is_tutorial_girl_change = SingletonBehaviour<cTutorial>.Instance.IsGirlChange();
		bool is_tutorial_refresh = SingletonBehaviour<cTutorial>.Instance.IsRefresh();
		bool is_tutorial_sp_race = SingletonBehaviour<cTutorial>.Instance.IsSpRace();
		// Filled from the current in-game date's IsGirlChange; stays false when there is no user
		// data or date info.
		bool is_sunday = false;

		cUserDataManager user_mgr = cUserDataManager.GetManager();
		if( null != user_mgr )
		{
			cInGameDateTimeInfo info = user_mgr.GetGameDateTimeInfoNow();
			if( null != info ) {
				is_sunday = info.IsGirlChange();
			}
		}

		// Reflects the current story state each time, whether or not new stories were already
		// marked.
		if( null != m_scenario_badge_obj ) {
			//※ 常に現在の状態を反映させる
			bool new_stories = (cScrEventTopList.CheckNewMainStory(true) || cScrEventTopList.CheckNewSideStory(true) || cScrEventTopList.CheckNewDateStory());
			// Any new main story, side story or date story turns the badge and its animation on.
			SetActiveStoryBadgeAnimation(new_stories);
		}
		
		if( null != m_submenu_badge_obj ) {
			// For example, two waiting friend requests make the count 2 and show the badge; zero
			// hides it.
			m_submenu_badge_obj.SetActive( (cFriendManager.GetFriendNum( eFriendStatus.Waiting ) > 0) );
		}

		if( null != m_sp_race_help_obj ) {
			// When IsSpRace returns false, the help balloon, its parent and the lock are shown;
			// when it returns true, all three are hidden.
			m_sp_race_help_obj.SetActive( !is_tutorial_sp_race );
			if( null != m_sp_race_help_obj.transform.parent ) {
				TransformUtl.SetActive( m_sp_race_help_obj.transform.parent, !is_tutorial_sp_race );
			}
		}
		// Lock visibility follows the same IsSpRace flag as the help above.
		if( null != m_sp_race_lock_obj ) {
			m_sp_race_lock_obj.SetActive( !is_tutorial_sp_race );
		}

		// Writes one of three texts; see SetGirlChangeHelp.
		if( null != m_girl_change_help_obj ) {
			SetGirlChangeHelp( m_girl_change_help_obj, is_sunday, is_tutorial_girl_change );
		}
		if( null != m_girl_change_lock_obj ) {
			m_girl_change_lock_obj.SetActive( !is_tutorial_girl_change );
		}

		// Applies visibility and enabled state to each sub button in mSubButtonList order.
		SetSubButton( is_alternation, is_sunday, is_tutorial_girl_change, is_tutorial_refresh, is_tutorial_sp_race );

		// Help icons on the refresh and sp race buttons are only created during the alternation
		// while the tutorial has not ended.
		if( is_alternation && !SingletonBehaviour<cTutorial>.Instance.IsEnd() )
		{	// ここでチュートリアル制御による判定
			// Index 0 is the refresh help and index 1 the sp race help, matching
			// mHelpButtonPathList.
			if( is_tutorial_refresh ) {
				m_help_objs[0] = CreateHelpIcon( m_sub_help_objs[0], 1, true, true );
			}
			if( is_tutorial_sp_race ) {
				m_help_objs[1] = CreateHelpIcon( m_sub_help_objs[1], 2, true, true );
			}
		}

		// 初期ボタンの制御
		byte ctrl = SingletonBehaviour<cTutorial>.Instance.IsSideMenu();
		// Bit 0x08 feeds button_news, 0x04 button_gift, 0x02 button_evet and 0x01 button_sub.
		bool button_news	= ((ctrl & 0x08) != 0) ? true : false;
		bool button_gift	= ((ctrl & 0x04) != 0) ? true : false;
		bool button_evet	= ((ctrl & 0x02) != 0) ? true : false;
		bool button_sub		= ((ctrl & 0x01) != 0) ? true : false;

		// Runs before the side buttons are set and only touches the sp race objects.
		CheckCompeRaceFunctionSwitch();

		// ctrls is matched by position to mButtonList: present takes bit 0x02, sub menu 0x08,
		// notice 0x04, scenario 0x01, and the race recipe button is always active. With a mask of
		// 0x0E, every button except scenario becomes active.
		bool[] ctrls = new bool[] {button_evet, button_news, button_gift, button_sub, true};
		// count walks ctrls in step with mButtonList, so the two must keep the same length.
		int count = 0;
		foreach( cScene.cButtonEvent be in mButtonList ) {
			GameObject button = cGameObjectUtl.FindInChildren( m_root, be.buttonName );
			cButtonUtl.ChangeButtonActive( button, ctrls[count], false );
			++count;
		}
	 
		// チュートリアルヘルプの表示
		if( SingletonBehaviour<cTutorial>.Instance.IsMainScenario(false) || SingletonBehaviour<cTutorial>.Instance.IsSubScenario() ) {
			// The null check keeps repeated StartMenuUI calls from creating a second tutorial help
			// icon.
			if( m_tutorial_help_obj == null ) {
				m_tutorial_help_obj = CreateHelpIcon( mTutorialHelpPath, 0, true, true );
			}
		}
	}

	/// <summary>
	/// Shows or hides the scenario badge and restarts its scale tween and afterimage tweens so the
	/// animation begins from its first frame.
	/// </summary>
	private void SetActiveStoryBadgeAnimation(bool isActive)
	{
		if (null != m_scenario_badge_obj) {
			m_scenario_badge_obj.SetActive(isActive);
		}

		{	// オリジナルのNewマークのアニメーション
			// Enabling the scale tween runs the badge animation, and disabling it stops it;
			// ResetToBeginning puts it back at its start in both cases.
			GameObject bg = cGameObjectUtl.FindInChildren( m_root, mScenarioBadgeSpriteObjName );
			TweenScale ts = null;
			if( null != bg ) {
				ts = bg.GetComponent<TweenScale>();
				if( null != ts ) {
					ts.enabled = isActive;
					ts.ResetToBeginning();
				}
			}
	
			// The afterimage objects are named with an index suffix on this path.
			const string prefix = mScenarioBadgeShadowObjName;
			for( int i=0; i<mBadgeAfterimageCnt; ++i ) {
				// For i = 0 and 1 this resolves BadgeAfterimage0 and BadgeAfterimage1; missing
				// ones are skipped.
				GameObject shadow = cGameObjectUtl.FindInChildren( m_root, prefix + i.ToString() );
				TweenScale sts = null;
				TweenAlpha sta = null;
				if( null != shadow ) {
					shadow.SetActive(isActive);
					sts = shadow.GetComponent<TweenScale>();
					sta = shadow.GetComponent<TweenAlpha>();
					if( null != sts ) {
						sts.ResetToBeginning();
					}
					if( null != sta ) {
						sta.ResetToBeginning();
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides the sp race button, help and lock when the VS_COMPE function switch is hidden;
	/// otherwise it leaves their state unchanged.
	/// </summary>
	private void CheckCompeRaceFunctionSwitch()
	{
		if( SingletonFactory<FunctionSwitchInfo>.getInstance().isHidden( "VS_COMPE" ) )
		{
			if( m_sp_race_btn_obj != null ) {
				m_sp_race_btn_obj.SetActive( false );
			}
			if( m_sp_race_help_obj != null ) {
				m_sp_race_help_obj.SetActive( false );
			}
			if( m_sp_race_lock_obj != null ) {
				m_sp_race_lock_obj.SetActive( false );
			}
		}
	}
	/// <summary>
	/// Chooses the help text: the plain change text when isTutorialGirlChange is false, otherwise
	/// the not-Sunday or Sunday text. For example, with the tutorial flag true on a Saturday the
	/// label shows the not-Sunday text.
	/// </summary>
	private void SetGirlChangeHelp( GameObject obj, bool isSunday, bool isTutorialGirlChange )
	{
		UILabel text_label = obj.GetComponent<UILabel>();
		if ( null != text_label ) {
			if ( !isTutorialGirlChange ) {
				text_label.text = cText.get( cText.UI_INFO_GIRL_CLOTHE_CHANGE );
			} else if ( !isSunday ) {
				text_label.text = cText.get( cText.UI_INFO_GIRL_CLOTHE_CHANGE_NOT_SUNDAY );
			} else {
				text_label.text = cText.get( cText.UI_INFO_GIRL_CLOTHE_CHANGE_SUNDAY );
			}
		}
	}

	/// <summary>
	/// Does nothing when the boot phase has not allocated m_sub_button_objs.
	/// </summary>
	private void SetSubButton( bool isAlternation, bool isSunday, bool isTutorialGirlChange, bool isRefresh, bool isSpRace )
	{
		if( m_sub_button_objs != null ) {
			for( int i = 0; i < mSubButtonList.Length; ++i ) {
				SetSubButton( m_sub_button_objs, i, isAlternation, isSunday, isTutorialGirlChange, isRefresh, isSpRace );
			}
		}
	}

	/// <summary>
	/// Decides whether sub button idx is shown and, if so, sets its enabled state.
	/// </summary>
	private void SetSubButton (GameObject[] objs, int idx, bool isAlternation, bool isSunday, bool isTutorialGirlChange, bool isRefresh, bool isSpRace )
	{
		// Only the refresh button follows isAlternation; every other entry is forced visible.
		bool is_alter = isAlternation ;

		// 更新ボタン以外は常に表示
		if( mVerUpObjectName != mSubButtonList[idx].buttonName ) {
			is_alter = true;
		}

		// Index guard for an array shorter than mSubButtonList.
		if (idx < objs.Length) {
			GameObject obj = objs[ idx ];
			if( null != obj ) {
				obj.SetActive( is_alter );
				if ( is_alter ) {
					SetActiveSubButton( obj, idx, isSunday, isTutorialGirlChange, isRefresh, isSpRace );
				}
			}
		}
	}

	/// <summary>
	/// Enables or disables the UIButton found on or under obj by index: 0 refresh, 1 sp race, 2
	/// girl change.
	/// </summary>
	private void SetActiveSubButton( GameObject obj, int idx, bool isSunday, bool isTutorialGirlChange, bool isRefresh, bool isSpRace )
	{
		UIButton button = obj.GetComponentInChildren<UIButton>();

		// A sub button without a UIButton keeps whatever state it had.
		if ( button == null ) {
			return;
		}

		bool enabled = true;

		// When refresh is not allowed, the button stays visible but disabled and its children are
		// hidden; when allowed, the children are shown and the balloon is told refresh is
		// possible.
		if ( idx == 0 ) {	// 0番目は更新
			if (!isRefresh) {	// 追い込みが出来ないなら、見た目は非表示
				enabled = false;
				for (int i = 0; i < button.transform.childCount; i++) {
					TransformUtl.SetActive(button.transform.GetChild(i), false);
				}
			} else {	// 追い込みが出来る場合には、ボタン自体は表示させておく
				for (int i = 0; i < button.transform.childCount; i++) {
					TransformUtl.SetActive(button.transform.GetChild(i), true);
				}
				m_refreshBalloon.IsEnableRefresh = true;
			}
		} else if ( idx == 1 ) {	// 1番目はVS
			if( !isSpRace ) {
				enabled = false;
			}
		} else if ( idx == 2 ) {	// 2番目は着替え
			// Girl change is enabled only when both the Sunday flag and the tutorial flag are
			// true.
			if( !isSunday || !isTutorialGirlChange ) {
				enabled = false;
			}
		}

		// Any index above 2 keeps enabled at its default of true.
		button.isEnabled = enabled;
	}

	/// <summary>
	/// Returns the MEMORIES_SAVE flag from temporary storage, and false when nothing is stored.
	/// </summary>
	private bool CheckSavingeMemories()
	{
		cTemporaryStorage ts = SingletonFactory<cTemporaryStorage>.getInstance();
		bool ret = false;

		if( null != ts )
		{
			object obj = ts.Load( Common.Game.Const.eTemporaryStorage.MEMORIES_SAVE );

			if( null != obj ) {
				ret = (bool)obj;
			}
		}

		return( ret );
	}

	/// <summary>
	/// True only when the launch URL scheme carried a non-empty serial code that differs from the
	/// last code sent. For example, relaunching with the same code already stored in SentSerialCode
	/// returns false.
	/// </summary>
	private bool CheckAutoSerialCodeExist()
	{
		var ret = false;

		string scheme_serial_code = PluginInterface.GetSerialCodeFromURLSchemeLaunch();
		if( scheme_serial_code != null && scheme_serial_code.Length > 0 )
		{
			ret = true;
			if( scheme_serial_code.Equals( cAutoSerialCode.SentSerialCode ) )
			{
				ret = false;
			}
		}

		return( ret );
	}

	/// <summary>
	/// Reads the menu manager's flag; co_StartFriendRequest clears it once it runs.
	/// </summary>
	private bool CheckFriendRequest()
	{
		return ( cMenuManager.GetManager().IsFriendRequest );
	}

	/// <summary>
	/// Also used as the ready condition in co_StartInit's login bonus follow-up.
	/// </summary>
	private bool CheckGetLoginBonus()
	{
		return ( SingletonBehaviour<cTutorial>.Instance.IsLoginBonus() );
	}

	/// <summary>
	/// Decides whether co_StartInit runs the second login bonus batch.
	/// </summary>
	private bool CheckGetLoginBonusRequest()
	{
		return ( SingletonBehaviour<cTutorial>.Instance.IsLoginBonusRequest() );
	}

	// ActionQueueを可能な限り進行させる為のメソッド
	private void PlayNextAction()
	{
		// Every queued action ends here, or in cSequenceManager.StartNextAction directly, so that
		// the next entry runs.
		SingletonBehaviour<cSequenceManager>.Instance.StartNextAction(0);
	}

	/// <summary>
	/// Creates a temporary request object for the review reward; success opens the store review, an
	/// error just advances the queue, and the object destroys itself through DestroyCallback.
	/// </summary>
	private void RequestReviewDiamondAPI()
	{
		var apiObject = new GameObject("GetReviewReward");
		var apiController = apiObject.AddComponent<cGetReviewReward>();
		apiController.SucceededCallback = () =>
		{
			OpenAppReview();
		};
		// On error the review marker is not written, so the popup can be queued again on a later
		// start during the same game week.
		apiController.ErrorCallback = () =>
		{
			PlayNextAction();
		};
		apiController.DestroyCallback = () =>
		{
			Destroy(apiObject);
		};
		apiController.AttachComponent();
		apiController.ReqStart();
	}

	private void OpenAppReview()
	{
		// Writes the review marker and advances the queue before opening the store URL, so the
		// sequence continues when the app loses focus.
		SaveAlreadyReviewedDialogData();
		PlayNextAction();

		// The store URL is opened only when the config provides a non-empty address.
		var appReviewURL = SingletonBehaviour<ConfigSelector>.Instance.Comm.ApliStoreAddress;
		if (!string.IsNullOrEmpty(appReviewURL))
		{
			Application.OpenURL(appReviewURL);
		}
	}

	/// <summary>
	/// A declined review is recorded the same way, so the popup is not shown again.
	/// </summary>
	private void AppReviewCanceled()
	{
		SaveAlreadyReviewedDialogData();
		PlayNextAction();
	}

	/// <summary>
	/// Only the file's existence matters; IsUserReviewPopupEnabled checks for it, so the written
	/// content is an empty byte array.
	/// </summary>
	private void SaveAlreadyReviewedDialogData()
	{
		byte[] data = System.Text.Encoding.ASCII.GetBytes(string.Empty);
		SecureSaveData.binarySave("rvpu", data, SecureSaveData.eTargetDir.Document);
	}

	private void Init()
	{

	}

	//-----------
	// サブメニュー通知（フレンドリクエスト数）
	static void BadgeSubMenu( bool onoff )
	{
		// Finds the home root by an absolute scene path, independent of m_root, so the static
		// ChangeScene can call it; any missing node ends the call silently.
		GameObject panel = GameObject.Find( "UI_2D/Camera/Anchor/Panel" );
		if( null == panel ) {
			return;
		}
		GameObject home = cScene.FindObj( panel, "Home/home/Anchor(topright)/right_slide" );
		if( null == home ) {
			return;
		}

		GameObject target = cScene.FindObj( home, "Sprite(home_button02)/badge/Sprite(smn_bg2)" );
		if( null != target ) {
			target.SetActive( onoff );
		}
	}

	/// <summary>
	/// Turns the sub menu badge on when at least one friend is in Waiting status.
	/// </summary>
	private void SetSubMenuIcon()
	{
		// サブメニュー（フレンド）
		BadgeSubMenu( cFriendManager.GetFriendNum( eFriendStatus.Waiting ) > 0 );
	}

	//-----------
	// ニュース通知
	static void BadgeNews( bool onoff )
	{
		// Uses the same absolute path lookup as BadgeSubMenu, toggling the whole notice badge
		// node.
		GameObject panel = GameObject.Find( "UI_2D/Camera/Anchor/Panel" );
		if( null == panel ) {
			return;
		}
		GameObject home = cScene.FindObj( panel, "Home/home/Anchor(topright)/right_slide/GameObject" );
		if( null == home ) {
			return;
		}

		GameObject target = cScene.FindObj( home, "Sprite(home_button04)/badge" );
		if( null != target ) {
			target.SetActive( onoff );
		}
	}

	//-----------
	// ギフト通知（受信ギフト数）

	static void BadgePresent( bool onoff )
	{
		// Toggles the present button's badge node; SetGiftIcon then shows or hides the circle
		// inside it.
		GameObject panel = GameObject.Find( "UI_2D/Camera/Anchor/Panel" );
		if( null == panel ) {
			return;
		}
		GameObject home = cScene.FindObj( panel, "Home/home/Anchor(topright)/right_slide/GameObject" );
		if( null == home ) {
			return;
		}

		GameObject target = cScene.FindObj( home, "Sprite(home_button01)/badge" );
		if( null != target ) {
			target.SetActive( onoff );
		}
	}

	/// <summary>
	/// Raises the footer, turns the present badge node on and shows the gift circle only when some
	/// presents are still unreceived.
	/// </summary>
	void SetGiftIcon()
	{
		cScrNavigation.UpFooter();

		BadgePresent( true );

		// Counted from the locally stored present list, which the present list request has just
		// refreshed.
		int num = GetCountNotReceivedPresent();
		bool onoff = num > 0;

		// When the circle exists, onoff is cleared after use, so the number label below is written
		// only when the circle object is missing.
		GameObject gift_circle = FindUIObject(mGUIObjectNames[0] + mGiftCircleObjectName );
		if (gift_circle != null) {
			gift_circle.SetActive(onoff);
			onoff = false;
		}

		if (onoff) {
			GameObject plus_icon = FindUIObject(mGUIObjectNames[0] + mGiftPlusIconObjectName );
			if (plus_icon != null) {
				UILabel giftNumLabel = FindUILabel(mGUIObjectNames[0] + mGiftNumObjectName );
				// Counts of 100 or more show 99 with the plus icon; for example 150 shows 99 plus,
				// while 99 shows 99 without it.
				if (num >= 100) {
					plus_icon.SetActive(true);
					giftNumLabel.text = "99";
				} else {
					plus_icon.SetActive(false);
					giftNumLabel.text = num.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Counts presents whose received flag is false; returns 0 when the present list is not loaded.
	/// </summary>
	private int GetCountNotReceivedPresent()
	{
		// ギフト未受取カウント算出
		GameSys.Data.IDB.Impl.UserPresentPacketList presents	= SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.arc_present] as GameSys.Data.IDB.Impl.UserPresentPacketList;

		if (presents == null) {
			return 0;
		}

		int num = 0;
		foreach(GameSys.Data.IDB.Impl.PresentPacket p in presents){
			if( !p.received ){
				++num;
			}
		}	
		return num;
	}

	/// <summary>
	/// Holds the present list request object so that either callback can destroy it; requests run
	/// one after another in the queue, so one field is enough.
	/// </summary>
	private GameObject requestObj;
	/// <summary>
	/// Success and error do the same work, so the gift badge is refreshed and the queue advances
	/// either way.
	/// </summary>
	void SucceededDownloadPresentList()
	{
		Debug.Log("================ SucceededDownloadPresentList =====================");
		SetGiftIcon();
		PlayNextAction();
		Destroy(requestObj);
	}
	void ErrorDownloadPresentList()
	{
		Debug.Log("================ ErrorDownloadPresentList =====================");
		SetGiftIcon();
		PlayNextAction();
		Destroy(requestObj);
	}

	//-------------------
	// SideButtonTap
	// ギフト一覧
	void ViewPresentTop()
	{
		// Every side button handler returns while the startup tap lock is held.
		if( m_is_button_taklock )
		{
			return;
		}

		// Only the first tap changes scene; later taps are ignored while the flag stays set.
		if( !m_select_side_button_flag ) {
			cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Home, "GiftList" );
			m_select_side_button_flag = true;
		}
	}

	// サブメニュー
	void ViewSubMenuTop()
	{
		if( m_is_button_taklock )
		{
			return;
		}

		if( !m_select_side_button_flag ) {
			cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Home, "SubMenuList" );
			m_select_side_button_flag = true;
		}
	}
        
    //
    // お知らせ一覧
	void ViewNotice()
	{
		if( m_is_button_taklock )
		{
			return;
		}

			if( !m_select_side_button_flag )
			{
				// The flag is set only when the web view actually starts, so a failed start leaves
				// the side buttons usable.
				if( cScrWebviewBase.StartWebView(cSceneGroup.Group.Home, "Notice")){
					m_select_side_button_flag = true;
				}
			}
		}

    void ViewEventTop()
	{
		if( m_is_button_taklock )
		{
			return;
		}

            if (!m_select_side_button_flag) {
                // The event list lives in the Event scene group rather than Home.
                cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Event, "EventTopList");
                m_select_side_button_flag = true;
            }
        }

    void ViewRaceRecipe()
	{
		if( m_is_button_taklock )
		{
			return;
		}

            if (!m_select_side_button_flag) {
                cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "RaceRecipe");
                m_select_side_button_flag = true;
            }
        }
        
	// ビューアートップ
	void ViewViewerTop()
	{
		// Only logs its name and opens nothing.
		Debug.Log("ViewViewerTop");
	}
	
	#region Menu
	// ヘルプ
	void ViewHelp()
	{
		// Starts Help as an additional scene instead of replacing this one.
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Home, "Help" );
	}
	#endregion

	#region subMenu
	// 着る (更新)
	void CheckFirstTutorial()
	{
		// Plays the refresh tutorial first; the coroutine waits for its slide view before opening
		// the confirm scene.
		SingletonBehaviour<cTutorial>.Instance.PlayTutorial( cTutorial.enmType.Refresh );
		StartCoroutine(co_CheckFirstTutorial());
	}
	IEnumerator co_CheckFirstTutorial()
	{
		// When no tutorial slide view is active, the loop exits at once and the confirm opens
		// without waiting a frame.
		while( cTutorial.IsActiveSlideView() ) {
			yield return null;
		}

		OpenDollAlternationConfirm();
	}

	void OpenDollAlternationConfirm()
	{
		// RefreshConfirm is started over the home scene, not swapped in.
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Doll, "RefreshConfirm");
		cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Home, false, "RefreshConfirm" );	// 防衛でバック優先を強制しておく
	}

	// 脱ぐ（更新）
	void OpenDollAlternation()
	{
		// With no doll skills, the alternation request is built and sent directly; with any skill,
		// the passive skill selection scene opens instead.
		int skillCount = cMenuDollManager.GetManager().GetMainDoll().GetDollSkillDataList().Count;

		// スキルの数で分岐
		if(skillCount == 0){

			// Before and after stats come from the main doll's current parameters and the refresh
			// calculation on them.
			cMenuDollParameterInfo paramInfo   = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
			cRefreshInfo           refreshInfo = new cRefreshInfo(paramInfo);
			cStatusInfo            beforeStatus= new cStatusInfo(paramInfo.TotalParam);
			cStatusInfo            afterStatus = refreshInfo.CalcRefreshAfterParameter();

			var alternationInfo = new cDollAlternationInfo (paramInfo.LevelInfo.Level, beforeStatus, afterStatus, paramInfo.DollId, 0, null);

			cScrDollAlternation.DollAlternationRequest (alternationInfo);
		}else{
			cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "PassiveSkillSelect");
		}
	}

	/// <summary>
	/// Selects the Doll footer button, letting the navigation switch scenes.
	/// </summary>
	void OpenGirl()
	{
		cScrNavigation.SelectFooterButton( cSceneGroup.Group.Doll );
	}
	#endregion

	#region newMenu
	/// <summary>
	/// Disables every sub button once one of them has started a scene change.
	/// </summary>
	private void SubButtonCommon()
	{
		// サブボタンを押せないようにする
		if( m_sub_button_objs != null && m_sub_help_objs != null )
		{
			// Loops over m_sub_help_objs while indexing m_sub_button_objs; both are sized from
			// mSubButtonList in the boot phase, so the lengths match.
			for( int i = 0; i < m_sub_help_objs.Length; ++i ) {
				GameObject obj = m_sub_button_objs[i];
				if( null != obj ) {
					UIButton button = obj.GetComponent<UIButton>();
					if( null != button ) {
						button.isEnabled = false;
					}
				}
			}
		}
	}

	// SP変身モード
	void OpenRace()
	{
		// The tap lock applies to the sub buttons as well.
		if( m_is_button_taklock )
		{
			return;
		}

		// After the first tap the flag and the disabled sub buttons keep a second tap from
		// changing scene again.
		if( !m_vs_race_flag )
		{
            cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Mission, "MissionSelectCompe" );
			m_vs_race_flag = true;

			SubButtonCommon();
		}
	}

	// 着替え
	void OpenGirlChange()
	{
		if( m_is_button_taklock )
		{
			return;
		}

		// Same one-shot pattern as OpenRace, with its own flag.
		if( !m_girl_change_flag )
		{
			cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Doll, "DollChangeMenu" );
			m_girl_change_flag = true;

			SubButtonCommon();
		}
	}
	#endregion

	/// <summary>
	/// NEWバッジ外し
	/// </summary>
	/// <param name="onoff"></param>
	static void BadgeEvent( bool onoff )
	{
		// Toggles the scenario badge node through the absolute path lookup used by the other badge
		// helpers.
		GameObject panel = GameObject.Find( "UI_2D/Camera/Anchor/Panel" );
		if( null == panel ) {
			return;
		}
		GameObject home = cScene.FindObj( panel, "Home/home/Anchor(topright)/right_slide/GameObject" );
		if( null == home ) {
			return;
		}

		GameObject target = cScene.FindObj( home, "Sprite(home_button05)/badge" );
		if( null != target ) {
			target.SetActive( onoff );
		}
	}

	/// <summary>
	/// 全部オフ
	/// </summary>
	static void BadgeOff()
	{
		// Returns early when the home right slide root cannot be found, before any of the four
		// badge helpers runs; each helper then looks its target up again.
		GameObject panel = GameObject.Find( "UI_2D/Camera/Anchor/Panel" );
		GameObject home = cScene.FindObj( panel, "Home/home/Anchor(topright)/right_slide/GameObject" );
		if( null == home ) {
			return;
		}

		// Turns off the sub menu, notice, present and scenario badges.
		BadgeSubMenu( false );
		BadgeNews( false );
		BadgePresent( false );
		BadgeEvent( false );
	}

	/// <summary>
	/// Asks the background frame whether asset bundles need downloading, but only when the download
	/// controller says it is time to check.
	/// </summary>
	private IEnumerator co_CheckAssetbundleNeedDownload( IWaitListener listener )
	{
		listener.Enter( this );
		// Reset first, so a skipped check leaves zero and no reboot happens.
		m_nNeedDownload	= 0;

		if( SingletonBehaviour<DataDownloadController>.Instance.isCheckTiming() )
		{
			m_bAssetbundleChecked	= false;	// 監視、初期化
			// cbNeedDownload sets the count and the done flag; the loop below polls that flag each
			// frame.
			LocationEntityBase<BackGroundFrame>.getInstance().CheckNeedDownload(cbNeedDownload);
			while( !m_bAssetbundleChecked ) {
				yield return null;
			}

			// ダウンロードチェックを完了したので、チェック最終日を更新しておく。
			SingletonBehaviour<DataDownloadController>.Instance.UpdateLastTime();
		}

		// Exit is reached on both paths, so the boot phase is always released.
		listener.Exit( this );
		yield return null;
	}

	private void cbNeedDownload( int nCnt )
	{
		// The count is stored before the done flag, so the polling loop never sees the flag
		// without the count.
		m_nNeedDownload		= nCnt;
		m_bAssetbundleChecked	= true;		// 監視終了
	}

	/// <summary>
	/// True only when the REVIEW function is not under maintenance, the review marker file does not
	/// exist and the in-game date is year 1, month 6, week 3. For example, week 2 of that month
	/// returns false.
	/// </summary>
	private bool IsUserReviewPopupEnabled()
	{
		bool result = false;

		bool featureInvalid = SingletonFactory<FunctionSwitchInfo>.getInstance().isMaintenance("REVIEW");
		bool userAlreadyReviewed = SecureSaveData.fileExists("rvpu", SecureSaveData.eTargetDir.Document);
		// The date is fetched three times from the user data manager, once for each field.
		int gameYear = cUserDataManager.GetManager().GetGameDateTimeInfoNow().Year;
		int gameMonth = cUserDataManager.GetManager().GetGameDateTimeInfoNow().Month;
		int gameWeek = cUserDataManager.GetManager().GetGameDateTimeInfoNow().Week;
		bool isRightTimer = (gameYear == 1 && gameMonth == 6 && gameWeek == 3);

		if(!featureInvalid && !userAlreadyReviewed){
			if(isRightTimer){
				result = true;
			}
		}

		return result;
	}

	/// <summary>
	/// Moves the home slide menus out by tween, destroys the tutorial slide and unloads unused
	/// assets before the reboot.
	/// </summary>
	private void ExitHomeMenuUI()
	{
		int ii, total;
		GameObject obj = null;

		string[] ln =
		{
			"Common/common15/Anchor(topleft)/left_slide",
			"Home/home/Anchor(topright)/right_slide",
			"Home/home/Anchor(topleft)/left_slide",
		};

		string[] _ln =
		{
			"Home/TutorialSlide",
		};

		// トゥイーンをアウトへ
		// Footerトゥイーンは色々手が込んでおり、モード変更で非表示判定となるので、ここでは取り逃がしてもらうOK
		total = ln.Length;
		for( ii = 0; ii < total; ++ii )
		{
			// Plays tween 101 on each listed slide root.
			cTweenUtl.PlayTween( ln[ii], 101 );
		}

		total = _ln.Length;
		for( ii = 0; ii < total; ++ii )
		{
			// A missing tutorial slide is logged as an error, and the loop continues.
			obj = GameObject.Find( _ln[ii] );
			if( null == obj ) {
				Debug.LogError( "no-obj. path:" + _ln[ii] );
			} else {
				GameObject.Destroy( obj ) ;
				obj = null;
			}
		}

		// 未使用アセットをアンロードする
		Resources.UnloadUnusedAssets();
	}



	/// <summary>
	/// Destroys objects left over from other scenes and frees the atlases of some scenes, then
	/// restores m_root.
	/// </summary>
	private void RemoveOtherResources()
	{
		int ii, total;

		// 既に同シーンに到達している場合には、現在のオブジェクトを取得する必要がないので一旦置き換えて判定する
		GameObject saveRoot = m_root;

		// 強制的に未初期化状態となり、後の処理で参照した場合AssertError
		InitRoot( string.Empty );

		// FindObj runs while m_root is cleared, so it is not limited to the current home root.
		GameObject obj = null;
		total = mRemoveObjectNames.Length;

		for( ii = 0; ii < total; ++ii )
		{
			// Empty or null names in the inspector list are skipped.
			if( string.IsNullOrEmpty(mRemoveObjectNames[ii]) ) {
				continue;
			}

			obj = FindObj( mRemoveObjectNames[ii] );
			if( null == obj ) {
				continue;
			}

			// Each removal is logged as a warning with its name.
			Debug.LogWarning ("home - remove : " + mRemoveObjectNames [ii]);

			// ゲームオブジェクト削除
			GameObject.Destroy( obj );
			obj = null;
		}

		// --
		// ガチャ用のゲームオブジェクトを削除する
		obj = UnityEngine.GameObject.Find("Scene/Gacha");
		// The Gacha scene root is destroyed when found by its absolute path.
		GameObject.Destroy( obj );
		obj = null;

		// Frees the Training and GachaTop atlas textures before the asset unload below.
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Training);
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.GachaTop);

		// ここでアンロードを挟み、ベースキャンプ遷移時のカクつきを事前に回避するようにしておく
		Resources.UnloadUnusedAssets() ;

		// Restores the root saved before InitRoot cleared it.
		m_root = saveRoot;
	}


	private void StartLoginBonus()
	{
		// Coroutines cannot start on an inactive object, so the queue is advanced directly
		// instead.
		if( this.gameObject.activeInHierarchy )
		{
			// Started by name, so the string must match the coroutine method's name exactly.
			StartCoroutine("co_StartLoginBonus");
		}
		else
		{
			PlayNextAction();
		}
	}

    /// <summary>
    /// ログインボーナスを取得する
    /// </summary>
    /// <returns>コルーチン用</returns>
    private IEnumerator co_StartLoginBonus()
    {

        // A temporary object runs the login bonus check; the loop polls mbFinishLoginBonus, then
        // destroys it and advances the queue.
        GameObject LoginBonus = new GameObject("LoginBonusCheck");
        cLoginBonusCheck LoginBonusCheckScript = LoginBonus.AddComponent<cLoginBonusCheck>();
        LoginBonusCheckScript.Init();
        while (!LoginBonusCheckScript.mbFinishLoginBonus)
        {
            //終わるまで待つ。
            yield return null;
        }

        Destroy(LoginBonus);
        LoginBonus = null;

		PlayNextAction();
    }


	private void ShowUnlockStorySequence()
	{
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine( co_ShowUnlockStorySequence() );
		}
		else
		{
			PlayNextAction();
		}
	}

	private IEnumerator co_ShowUnlockStorySequence()
	{
		// Waits for the shared story unlock sequence to finish before advancing.
		yield return StartCoroutine( cScenarioUtl.co_ShowUnlockStorySequence() );

		PlayNextAction();
	}

	private void StartSaveMemories()
	{
		// The memories scene starts only when MEMORIES_SAVE is set; otherwise the queue moves
		// straight on.
		if(CheckSavingeMemories())
		{
			cSceneLoader loader = cSceneLoader.GetMan();
			if( loader != null )
			{
				loader.StartScene( cSceneGroup.Group.Home, "SavingMemories" );
			}

			// The current memories scene instance is handed to the coroutine, which waits for it
			// to close.
			cScrSavingMemories scene = cScrSavingMemories.GetCurrentClass();
			StartCoroutine(co_StartSavingMemories(scene));
		}
		else
		{
			PlayNextAction();
		}
	}
	private IEnumerator co_StartSavingMemories(cScrSavingMemories scene)
	{
		if( scene != null )
		{
			// Waits until the memories scene object is deactivated, then one more frame before
			// reading its result.
			while( scene.gameObject.activeSelf ) {
				yield return null;
			}

			yield return null;

			// When the memories scene changed scene, the rest of the queue is cleared so its
			// actions do not run on top of the new scene.
			if( scene.SceneChange && MenuActionQueue != null ) {
				MenuActionQueue.Clear();
			}

			// A decision in the memories scene opens the memories selection in save mode.
			if( scene.DecideFlag ) {
				cScrSelectMemories.ChangeScene( cScrSelectMemories.enmType.Save );
			}
		}

		// Called on every path, including a null scene, so the chain always moves on.
		PlayNextAction();
		yield break;
	}

	private void StartAutoSerialCode()
	{
		if( this.gameObject.activeInHierarchy )
		{
			// Started by name, like co_StartLoginBonus.
			StartCoroutine("co_StartAutoSerialCode");
		}
		else
		{
			PlayNextAction();
		}
	}

	private IEnumerator co_StartAutoSerialCode()
	{
		// Both callbacks are empty, so success and failure continue the same way.
		yield return StartCoroutine(cAutoSerialCode.co_AutoSerialCode(()=>{}, ()=>{}));

		PlayNextAction();
	}

	private void StartGetFriendList()
	{
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine("co_StartGetFriendList");
		}
		else
		{
			PlayNextAction();
		}
	}
	private IEnumerator co_StartGetFriendList()
	{
		// Success refreshes the sub menu badge; failure leaves it as it was.
		yield return StartCoroutine(cGetFriendListRequest.co_GetFriendList(()=>{SetSubMenuIcon();}, ()=>{}));

		PlayNextAction();
	}

	private void StartFriendRequest()
	{
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine("co_StartFriendRequest");
		}
		else
		{
			PlayNextAction();
		}
	}
	private IEnumerator co_StartFriendRequest()
	{
		bool bSuccess = false;
		// Cleared before the fetch, so the friend request step is not queued again on later
		// starts.
		cMenuManager.GetManager().IsFriendRequest = false;
		// bSuccess carries each request's result; both must succeed before the confirm opens.
		yield return StartCoroutine(cGetFriendListRequest.co_GetFriendList(()=>{bSuccess = true;}, ()=>{}));

		if( bSuccess )
		{
			bSuccess = false;

			cMenuDoll doll = cDollUtl.GetMainDoll();
			cMenuDollManager dollManager = cMenuDollManager.GetManager();
			GetDollHelper.Helper helper = dollManager.GetHelperData(doll.ParamInfo.DollPid);
			// User details are fetched only when the main doll has helper data and a friend
			// request to that helper is allowed.
			if (helper != null && cRequestFriendRequest.IsFriendRequestOK(helper.helperId))
			{
				yield return StartCoroutine(cGetPublicUserDetailDataRequst.co_GetUserDetailData(helper.helperId, false,()=>{bSuccess = true;}, ()=>{}));
			}
		}

		if( bSuccess )
		{
			// Opens the friend confirm scene and waits until its script reports it has finished
			// processing.
			cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "FriendConfirm");
			GameObject sceneObj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Friend, "FriendConfirm");

			cScrFriendConfirm script = sceneObj.GetComponent<cScrFriendConfirm>();
			
			if(script != null) {
				while(!script.IsEndProcessing) {
					yield return null;
				}
			}
		}

		// Reached on every path, so a failed fetch also continues the queue.
		PlayNextAction();
	}

	private void StartFirstNotice()
	{
		// A stored BOOT_NOTICE value overrides m_notice_flag once and is removed, so the notice
		// opens at most once per stored value.
		object val = SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.BOOT_NOTICE);
		if (val != null) {
			m_notice_flag = (bool)val;
			SingletonFactory<cTemporaryStorage>.getInstance().Remove(Common.Game.Const.eTemporaryStorage.BOOT_NOTICE);
		}

		if(m_notice_flag)
		{
			StartCoroutine(co_StartFirstNotice());
		}
		else
		{
			PlayNextAction();
		}
	}
	private IEnumerator co_StartFirstNotice()
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		// Opens the notice through the same handler as the side button, so the tap lock and side
		// button flag apply here too.
		ViewNotice();

		// Waits until the Notice scene is no longer active; if it never opened, the loop ends at
		// once.
		while(loader.IsActiveScene(cSceneGroup.Group.Home, "Notice"))
		{
			yield return null;
		}
        m_notice_flag = false;

        PlayNextAction();
	}

	private void RequestGetRankingReward()
	{
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine( co_RequestGetRankingReward() );
		}
		else
		{
			PlayNextAction();
		}
	}

	private IEnumerator co_RequestGetRankingReward()
	{
		// The request advances the queue only in DestroyCallback, so it moves on after success or
		// error once the object is torn down.
		var apiRequest = new GameObject("GetRankingReward");
		var script = apiRequest.AddComponent<cGetRankingRewardRequest>();
		script.AttachComponent();
		script.SucceededCallback = () =>
		{};
		script.ErrorCallback = () =>
		{};

		script.DestroyCallback = () =>
		{
			PlayNextAction();
			Destroy(apiRequest);
		};
		script.ReqStart();
		yield return null;
	}

	private void RequestPresentList()
	{
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine( co_RequestPresentList() );
		}
		else
		{
			PlayNextAction();
		}
	}

	private IEnumerator co_RequestPresentList()
	{
		bool canRequest = true;
		if (!canRequest) { yield break;}

		// The request object is stored in requestObj so that SucceededDownloadPresentList or
		// ErrorDownloadPresentList can destroy it.
		requestObj = new GameObject("present_request_object");
		cGetPresentBoxDataRequest request = requestObj.AddComponent<cGetPresentBoxDataRequest>();
		request.AttachComponent();
		request.SucceededCallback = SucceededDownloadPresentList;
		request.ErrorCallback = ErrorDownloadPresentList;
		request.ReqStart();
	}

	private void StartUserReviewPopup()
	{
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine( co_StartUserReviewPopup() );
		}
		else
		{
			PlayNextAction();
		}
	}

	private IEnumerator co_StartUserReviewPopup()
	{
		// texts[1] and texts[2] from the SuggestReview dialog text set are passed to the dialog.
		string[] texts = cMenuTextManager.GetDialogTexts("SuggestReview");
		cScrDialogYesNo dialog;
		// Yes calls RequestReviewDiamondAPI and the last callback calls AppReviewCanceled; the
		// queue advances only from those paths, not from this coroutine.
		dialog = cScrCommon.ShowDialogYesNo(	texts[1],
												texts[2],
												string.Empty,
												() =>
												{
													RequestReviewDiamondAPI();
												},
												null,
												13,
												() =>
												{
													AppReviewCanceled();
												});
		if (dialog != null)
		{
			// The dialog's back key is disabled, so the user has to pick one of the two buttons.
			dialog.SetButtonTextYes("レビューする");
			dialog.SetButtonTextNo("断る");
			dialog.SetBackKeyEnable(false);
		}
		yield return null;
	}

	private void StartNewSeasonBanner()
	{
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine( co_StartNewSeasonBanner() );
		}
		else
		{
			PlayNextAction();
		}
	}
	private IEnumerator co_StartNewSeasonBanner()
	{
		// 画像読込
		cAtlasManager mgr = cAtlasManager.GetManager();
		// The NewSeason atlas is loaded before the banner is requested and freed after it hides.
		if (mgr != null) {
			mgr.SetMenuTexture(cAtlasManager.eSceneType.NewSeason);
		}

		GameObject obj = cScrNavigation.NotfyNewSeason();
		if (obj != null) {
			// Waits until the banner object becomes active, then advances the queue while another
			// coroutine waits for it to close.
			while (!obj.activeSelf) {	// 表示され、開始されるのを待つ
				yield return null;
			}
		}

		// Texture cleanup runs separately so the queue does not wait for the banner to close.
		StartCoroutine(co_StartNewSeasonBannerDeleteTexture(obj, mgr));

		PlayNextAction();
	}
	private IEnumerator co_StartNewSeasonBannerDeleteTexture(GameObject obj, cAtlasManager mgr)
	{
		// One frame passes so the banner can pick up the texture before the hide check starts.
		yield return null;	// 画像設定を待つ。
		if (obj != null) {
			while (obj.activeSelf) {	// 非表示になるのを待つ
				yield return null;
			}
		}
		// The texture is deleted once the banner deactivates, or right away when no banner object
		// came back.
		if (mgr != null) {
			mgr.DeleteTexture(cAtlasManager.eSceneType.NewSeason);
		}
	}

    /// <summary>
    /// バックキーのオーバーライド
    /// </summary>
    protected override void OnBackButton()
    {
        //確認ダイアログ開く
        if (m_state == eState.Main) {
            // The exit dialog opens only in the Main state when no web view, slide view, memories
            // slide or any of the four common dialogs is active; the state then becomes Pause.
            if (! cScrWebviewBase.IsActiveWebView
                && ! cScrSlideView.IsActiveSlideView
                && ! cScrSavingMemories.IsActiveSlideView()
                && ! cScrCommon.IsActiveDialogOK()
                && ! cScrCommon.IsActiveDialogYesNo()
                && ! cScrCommon.IsActiveErrorDialogOK()
                && ! cScrCommon.IsActiveErrorDialogYesNo())
            {
                cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "ApplicationEnd");
                m_state = eState.Pause;
            }
        }
    }
    /// <summary>
    /// Any scene started over this one pauses back key handling.
    /// </summary>
    protected override void OnStartScene(object parameter)
    {
        if (m_state == eState.Main) {
            m_state = eState.Pause;
        }
    }
    protected override void OnEndScene(object parameter)
    {
        // The parameter is expected to be the ended scene's name as a string.
        string spname = (string)parameter;

        // When ApplicationEnd ends, Main is restored only after that scene is no longer active;
        // other scenes restore Main only from Pause.
        if (spname.Equals("ApplicationEnd")) {
            StartCoroutine(OnEndApplicationEnd());
        }
        else if (m_state == eState.Pause) {
            m_state = eState.Main;
        }
    }
    IEnumerator OnEndApplicationEnd()
    {
        while (cScrApplicationEnd.IsActiveScene()){ yield return null;}
        m_state = eState.Main;
    }

    /// <summary>
    /// 10秒後に消すやつ
    /// </summary>
    public class AutoDestroy : MonoBehaviour
    {
        /// <summary>
        /// Accumulates seconds since the component started updating, starting from 0.
        /// </summary>
        float i;
        void Update()
        {
            // The check runs before the add, so the object is destroyed on the first frame after
            // more than 10 seconds have passed.
            if (i > 10) { Destroy(this.gameObject); }
            i += Time.deltaTime;
        }
    }
}
