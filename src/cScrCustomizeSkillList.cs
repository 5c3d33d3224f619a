/*
 * Runs the page where the player sets up to six passive skills on the main doll, then either
 * returns to the scene it came from or starts a race. Init reads the stored return scene, and a
 * Mission-group return puts the page in race mode (PageMode 1). Race mode changes the decide
 * button, the background, the footer and, for competition missions that use an album, whether
 * skills are read from and saved to a stored snapshot. Selection changes made here pass through
 * SetSkillButton, which saves the inherited SelectingSkills and rebuilds the scroll view. A
 * successful start request ends the scene, and its ending hook saves race data and loads the race
 * standby level.
 */
using Common.Game.Const;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using System.Linq;
using EvviNix.Game.Const;

/// <summary>
/// スキルカスタム選択ページ
/// </summary>
public class cScrCustomizeSkillList : cScrSkillSelect 
{
	/// <summary>
	/// Number of skill slots. SetSkillButton pads the view with SKILL_MAX minus the shown count as
	/// empty buttons, and the recommend fills stop at this count.
	/// </summary>
	private const int SKILL_MAX = 6;
	/// <summary>
	/// Relative to the root set by InitRoot("Skill/SkillCustom01") in InitAutoButtons;
	/// OnAllRoundType also appends it to mGUIObjectNames[0] for a direct lookup.
	/// </summary>
	private string mGridPath = "Anchor(center)/center_scale/cmn_window01/AutoSet/UIGrid";
	/// <summary>
	/// Hides the base field. Order matters: index 1 is the start button that the second-race
	/// tutorial disables and enables, and index 2 is the skill-book button whose parent is hidden
	/// on pre-race returns. SetDecideButton shows only one of the two decide buttons.
	/// </summary>
	new private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] {
		new cScene.cButtonEvent("Anchor(center)/center_scale/cmn_button07(ok)","OnClickDecideButton"), //持っているスキルから決定
		new cScene.cButtonEvent("Anchor(center)/center_scale/cmn_button07(start)","OnClickDecideButton"), //持っているスキルから決定
		new cScene.cButtonEvent("Anchor(right)/right_slide/button/cmn_button21","OnClickAwakeSkillButton"), //スキル本を開くボタン
	};
	//===============================================================
	public cScene.cButtonEvent[] m_autoSettingButtons = new cScene.cButtonEvent[] {
		new cScene.cButtonEvent("Sprite(cmn_btn_skillBadge01)", "OnAllRoundType"),
		new cScene.cButtonEvent("Sprite(cmn_btn_skillBadge02)", "OnStraightType"),
		new cScene.cButtonEvent("Sprite(cmn_btn_skillBadge03)", "OnCurveType"),
		new cScene.cButtonEvent("Sprite(cmn_btn_skillBadge04)", "OnStaminaType"),
	};
	// Help用
	private GameObject m_help_obj = null;
	/// <summary>
	/// Indexed by SettingHelpIcon: index 0 is shown during tutorial setup, and index 1 after the
	/// all-round button is pressed.
	/// </summary>
	private string[] m_help_obj_path = new string[] {
		"Anchor(center)/center_scale/Help1",
		"Anchor(center)/center_scale/Help2"
	};

	/// <summary>
	/// Set only in SucceededStartRound. The ending hook reads it to launch the race, and the
	/// request's DestroyCallback reads it to decide whether to release the decide guard.
	/// </summary>
	private bool RequestSucceeded = false;
	private bool PlayingDecideButton = false;

	/// <summary>
	/// Taken from the main doll in Init; it owns each rebuilt BringingSkillList and is the key for
	/// the competition snapshot lookup.
	/// </summary>
	private uint m_nDollPid;
	//===============================================================
	private cScene.cChangeScene BackSceneName;

	/// <summary>
	/// Static so other code can read the mode without an instance; Init sets it to 1 when the
	/// return scene is in the Mission group and to 0 otherwise.
	/// </summary>
	private static int m_nPageMode = 0;
	public static int PageMode { get {return m_nPageMode;} }

	/// <summary>
	/// True only in race mode; the footer is lowered on start and raised again when the scene ends.
	/// </summary>
	private bool m_boolLeaveFooter = false;
	
	private cMenuDollParameterInfo m_dollParam = null;
	private PossessionSkillList m_PossessionSkills = null;
	/// <summary>
	/// Skill data cache keyed as id plus "_" plus level. It is recreated at each boot, and failed
	/// loads are cached as null too.
	/// </summary>
	private Dictionary<string, cSkillData> m_dictSkill;
	
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener ) 
	{
		base.ListenSceneBootPhaseWaitMessage( listener );
		// The boot phase prepares the cache and clears the help icon before
		// SceneStartNortifyMessage runs Init.
		InitRoot(this.mGUIObjectNames[ 0 ] );
		m_dictSkill = new Dictionary<string, cSkillData>();
		m_help_obj = null;
		cScrNavigation.SetFooterSelectButton(cSceneGroup.Group.Doll);

	}
	public override void ListenSceneStartingWaitMessage( IWaitListener listener ) 
	{
		base.ListenSceneStartingWaitMessage( listener );
	}
	public override void SceneStartNortifyMessage( IWaitListener listener ) 
	{
		base.SceneStartNortifyMessage( listener );
		// Must run first, because it sets BackSceneName and m_nPageMode, which everything below
		// reads.
		Init();

		if( m_boolLeaveFooter )
		{
			cScrNavigation.DownFooter();
		}

		foreach( var buttonEvent in mButtonList )
		{
			cButtonUtl.AddButtonEvent(mGUIObjectNames[ 0 ] +"/"+ buttonEvent.buttonName, this, buttonEvent.methodName);
		}

		// In the second-race tutorial on the race path, the start button stays disabled until
		// OnAllRoundType turns it back on.
		if( SingletonBehaviour<cTutorial>.Instance.IsSecondRace() &&
				IsRacePage( BackSceneName ) )
		{
			// 決定ボタンOFF
			GameObject obj2 = FindUIObject( mGUIObjectNames[ 0 ] + "/" + mButtonList[1].buttonName );
			if( obj2 != null )
			{
				UIButton btn = obj2.GetComponent< UIButton >();
				if( btn != null )
				{
					btn.isEnabled = false;
				}
			}
		}

		//----------------------------------------------------
		{
			// キャラクタスキル選択背景
			GameObject obj = cGameObjectUtl.FindInChildren( m_root, "Sprite (cmn_bg09)" );
			// In race mode, the cached mission's course icon is drawn onto the background sprite,
			// which is shown only in that mode.
			if( PageMode != 0 )
			{		
				cMissionInfoCache info = cMissionManager.LoadMissionCache();

				cCourseData cCourseData =
					cDataContainerUtl.LoadData<cCourseData>( info.mRoundData.CourseId );

				cCourseInfo cCourseInfo = new cCourseInfo( cCourseData );

				cCourseInfo.DrawIcon( obj );
			}
			if( obj != null ) obj.SetActive( ( PageMode != 0 ) );

			cMenuBg.Display( PageMode == 0 );

			if( PageMode == 0 )
			{
				cScrNavigation.SetFooterSelectButton(cSceneGroup.Group.Doll);
			}
			
			// Wires the four recommend buttons and loads the possessed inherit skills that the
			// recommend handlers read.
			InitAutoButtons();
			// In the first-race tutorial the page and the back button are hidden, and the current
			// selection is decided at once without input.
			if (SingletonBehaviour<cTutorial>.Instance.IsFirstRace())
			{
				if (m_root != null) m_root.SetActive(false);
				cScrBackButton backButton = GetComponent<cScrBackButton>();
				if (backButton != null) backButton.Visible(false);
				// スキルが決定になる
				OnClickDecideButton();
			}else if( IsRacePage( BackSceneName ) ){
				SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.SkilCustom);
			}
			if( m_root != null )
			{
				cScrBackButton con = GetComponent<cScrBackButton>();
				// The skill-book button's parent is hidden when the back target is
				// RoundCompeBefore or RoundBefore, so the skill book can't be opened from either
				// pre-race page.
				bool isBackPageComp = ( con != null
							&& con.mBackScene != null
							&& con.mBackScene.SceneName == "RoundCompeBefore" );
				bool isBackPageRace = ( con != null
							&& con.mBackScene != null
							&& con.mBackScene.SceneName == "RoundBefore" );

				if ( mButtonList != null
					&& mButtonList.Length > 2 )
				{
					GameObject rightButton = cGameObjectUtl.FindInChildren( m_root, mButtonList[ 2 ].buttonName );
					if ( rightButton != null
					&& rightButton.transform.parent != null )
					{
						TransformUtl.SetActive( rightButton.transform.parent, !( isBackPageComp || isBackPageRace ) );
					}
				}
			}
		}
	}
	public override void ListenSceneEndingWaitMessage( IWaitListener listener ) 
	{
		base.ListenSceneEndingWaitMessage( listener );

		// Undoes the footer lowering done at start in race mode.
		if( m_boolLeaveFooter )
		{
			cScrNavigation.UpFooter();
		}

		End();

		// The dedicated loading scene is started only if it isn't already active. co_StartRace
		// then holds the listener until race data is saved and the level is loading.
		if( this.RequestSucceeded )
		{
			// 画面ロック防止…特殊な場合は例外、念のため
			if( ! cScrDedicatedLoading.IsActiveScene() )
			{
				cScrDedicatedLoading.StartScene() ;
			}
			StartCoroutine(this.co_StartRace(listener));
		}
	}
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener ) 
	{
		base.ListenSceneShutdownWaitMessage( listener );
	}
	public override void SceneEndNortifyMessage( IWaitListener listener ) 
	{
		base.SceneEndNortifyMessage( listener );
	}
	//===========================================================
	/// <summary>
	/// 初期化しちゃうおじさん
	/// </summary>
	private void Init() 
	{
		// Both flags are reset on every start, so a decide from an earlier visit can't block this
		// one.
		RequestSucceeded = false;
		PlayingDecideButton = false;

		cMenuDoll slot = cMenuDollManager.GetManager().GetMainDoll();
		cMenuDollParameterInfo info = slot.ParamInfo;
		m_dollParam = info;
		this.m_nDollPid = info.DollPid;

		// Precondition: the stored value must be a cChangeScene, because the following lines read
		// its group and name.
		this.BackSceneName = SingletonFactory <cTemporaryStorage>.getInstance().Load( eTemporaryStorage.CUSTOM_SKILL_PAGE_TYPE ) as cScene.cChangeScene;

		m_nPageMode = this.IsRacePage( this.BackSceneName ) ? 1 : 0;
		m_boolLeaveFooter = (m_nPageMode == 1) ? true : false;

		this.gameObject.GetComponent<cScrBackButton>().SetBackScene( this.BackSceneName.sceneGroup, this.BackSceneName.SceneName );

		
		cMissionInfoCache missionInfo = cMissionManager.LoadMissionCache ();
		
		// The same three-part test appears in SetSkillButton, _MakeDollInfo and
		// MakeBringingSkillList. The snapshot path is taken only in race mode for a Compe mission
		// that uses an album; otherwise the doll's live skills are used.
		if( !IsRacePage( this.BackSceneName ) ||
				missionInfo.MissionType != eMissionKind.Compe ||
					!missionInfo.CheckUseAlbum() )
		{
			this.SelectingSkills = this.LoadBringingSkillList(info);
		}
		else
		{
			// Builds the list from the album slot and the stored snapshot's inherit skills instead
			// of the live doll.
			this.SelectingSkills =
				this.LoadBringingSkillList(
					this.m_nDollPid,
					missionInfo.AlbumSlotNo,
					cCompeUtl.GetStoredSnapshot(this.m_nDollPid).dollDetail.GetInheritSkillList() );
		}
		
		this.SetSkillButton( this.SelectingSkills );
		this.SetDecideButton( this.BackSceneName );
		this.SetCharaIcon( info.DollId );
		this.SetCharaSerif( info.DollId );

		// Cleared after SetCharaSerif has read the character data from the cache.
		cDollUtl.ClearCharaDataCache();
	}
	private void SetCharaIcon( string dollId )
	{
		GameObject characterIcon = FindUIObject( this.mGUIObjectNames[ 0 ] + "/Anchor(center)/center_scale/Sprite(cmn_bg13b)/Texture(chr_00001_02)" );
		Texture2D texture = cDollImageUtl.LoadTexture( dollId, eIconSize.Icon128 );
		
		cNguiUtl.SetTexture( characterIcon, texture );
	}
	private void SetCharaSerif( string dollId )
	{
		GameObject charaSerif = FindUIObject( this.mGUIObjectNames[ 0 ] + "/Anchor(center)/center_scale/Sprite(cmn_bg13b)/Sprite(cmn_bg12)/cmn_font(Point)" );
		cCharacterData chara = cDollUtl.GetCharaDataFromCache( dollId );

		// SkillTexts is indexed by page mode, so entry 0 is the menu line and entry 1 the race
		// line.
		int serifNo = chara.SkillTexts[ m_nPageMode ];
		cNguiUtl.SetLabel( charaSerif, cText.get( ( int )serifNo ) );
	}
	private void SetDecideButton( cScene.cChangeScene scene )
	{
		// Index 0 is start and index 1 is ok; race mode picks start. The loop activates the
		// matching child and deactivates the other.
		string[] buttonName = new string[]{ "cmn_button07(start)", "cmn_button07(ok)" };
		int no = 1;
		if( IsRacePage( scene ) )
		{
			no = 0;
		}

		GameObject parent = FindUIObject( this.mGUIObjectNames[ 0 ] + "/Anchor(center)/center_scale" );
		
		foreach( string name in buttonName )
		{
			TransformUtl.SetActiveChild( parent.transform, name, buttonName[ no ].Equals( name ) );
		}
	}
	protected virtual void End() 
	{
		// Clears the decide guard, removes the help icon and clears the scroll objects.
		PlayingDecideButton = false;

		if( m_help_obj != null)
		{
			Destroy( m_help_obj );
			m_help_obj = null;
		}

		cSkillScrollInfoView infoView = GetScrollInfoView();
		if ( infoView == null ) return;

		infoView.DeleteScrollObjectAll( false );
	}
	/// <summary>
	/// 持っているスキルボタンをセットしちゃう
	/// </summary>
	private void SetSkillButton( BringingSkillList selectSkills ) 
	{
		// Saves the selection first, to the album slot on the snapshot path or to the normal
		// temporary store, then rebuilds the view. It saves SelectingSkills rather than the
		// argument; every caller here passes that same list.
		cMissionInfoCache missionInfo = cMissionManager.LoadMissionCache ();
		
		if( !IsRacePage( this.BackSceneName ) ||
				missionInfo.MissionType != eMissionKind.Compe ||
					!missionInfo.CheckUseAlbum() )
		{
			SystemData.TmpSkillData.SaveSkill( this.SelectingSkills );
		}
		else
		{
			SystemData.TmpSkillData.SaveStoredSkill(
					this.SelectingSkills,
					missionInfo.AlbumSlotNo );
		}

		cSkillScrollInfoView infoView = GetScrollInfoView();
		if ( infoView == null ) return;

		infoView.DeleteScrollObjectAll( false );

		List<cSkillData> skillList = this.MakeBringingSkillDataList( selectSkills );
		Debug.Log("BringingSkillList Count:{0}", skillList.Count );

		infoView.SetInfoView( cSkillScrollInfoView.eType.PassiveButton, skillList, OnClickSkillButton );

		// Example: 4 passive skills loaded leaves 6 - 4 = 2 empty select buttons.
		int emptyNum = SKILL_MAX - skillList.Count;
		infoView.SetSelectSkillButtonInfoView( emptyNum, OnClickSkillButton );
	}
	/// <summary>
	/// スキルデータを使いやすく変換
	/// </summary>
	private List<cSkillData> MakeBringingSkillDataList( BringingSkillList skills )
	{
		List<cSkillData> skillDataList = new List<cSkillData>();

		foreach( Skill.cSkillKey key in skills.Keys )
		{
			cSkillData data = cDataContainerUtl.LoadData<cSkillData>( key.id, key.lv );

			// Keys that fail to load or aren't passive are dropped, so fewer buttons may show than
			// the list holds, and more empty slots appear.
			if( data != null &&
				data.SkillType.Equals( eSkillType.Passive ) )
			{
				skillDataList.Add ( data );
			}
		}

		return skillDataList;
	}
	private cSkillScrollInfoView GetScrollInfoView()
	{
		GameObject scrollInfoView = FindUIObject( this.mGUIObjectNames[ 0 ] + "/Anchor(center)/center_scale/cmn_window01/UIPanel" );
		// When the panel isn't found, null is returned and callers skip all view updates.
		if( scrollInfoView == null ) return null;
		return cGameObjectUtl.AddComponentOnce< cSkillScrollInfoView >( scrollInfoView );
	}
	/// <summary>
	/// スキル本を開くボタンを押した時
	/// </summary>
	private void OnClickAwakeSkillButton()
	{
		cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Doll, "SkillBook", false, true );
	}
	/// <summary>
	/// 持っているスキルから決定ボタンを押した
	/// </summary>
	private void OnClickDecideButton() 
	{
		// Re-entry guard. It is cleared only in Init, in End, when stamina is short, or when the
		// start request is destroyed without success, so a double tap cannot send two start requests.
		if( this.PlayingDecideButton)
		{
			return;
		}
		
		this.PlayingDecideButton = true;

		if( m_help_obj != null)
		{
			m_help_obj.SetActive( false );
		}

		// Outside race mode the page just returns to the stored scene, and the guard stays set
		// until End or Init.
		if( this.IsRacePage( this.BackSceneName ) )
		{
			// レースに行く
			cMissionInfoCache info = cMissionManager.LoadMissionCache();

			// 参加条件を満たしているかチェックする
			if( CheckOpenMission( info.MissionType,
				info.CategoryId,
				info.MissionId) )
			{
				// Example: current stamina 8 against a round cost of 10 takes the shortage branch,
				// which clears the guard so the player can retry after recovering.
				cRoundList roundList = cRoundFactory.Create( info.MissionType );
				cRoundPanelInfo roundInfo = roundList.GetRoundInfo( info.MissionId, info.mRoundData.RoundNo );
				int roundCost = roundInfo.Cost;
				// スタミナチェック
				if( cUserDataManager.GetManager().GetStaminaNow() < roundCost )
				{
					// 足りない
					this.PlayingDecideButton = false;
					NotEnoughEnergy();
				}else{
					cMenuDoll dollA = GetDoll();

					// With no main doll the method returns while the guard is still set, so the
					// button does nothing until the page starts again.
					if( dollA == null  ){
						return;
					}
					// 足りるのでリクエスト開始
					// スキルをセットせずにレース開始ボタンを押した場合はcUserDataManagerのCacheをリクエストに投げる
					// レースをスタートする
					StartRoundRequest( (uint)dollA.ParamInfo.UniqueId, info.AlbumSlotNo );

					// The back button is turned off while the start request is in flight.
					cScrBackButton backButton = GetComponent<cScrBackButton>();
					if( backButton != null )
						backButton.BackOff = true;
				}
			}else{
				// ダイアログ出して終了
				string[] value = cMenuTextManager.GetManager().GetMenuTexts( "CompeMissionStartError" );
				// Menu text entry 1 is the dialog title and entry 2 the message; pressing OK moves
				// to MissionSelectCompe.
				string title = value[1];
				string msg = value[2];
				string btn = string.Empty;
				cScrCommon.ShowDialogOK( title, msg, btn, () => 
				{
					cSceneLoader.GetMan().ChangeScene(
						cSceneGroup.Group.Mission,
						"MissionSelectCompe",
						false,
						true );
				});
			}
		}else{
			// ミッションに戻る
			cSceneLoader.GetMan().ChangeScene( this.BackSceneName.sceneGroup, this.BackSceneName.SceneName, false, true );
		}
	}
	private bool CheckOpenMission( EvviNix.Game.Const.eMissionKind type, string categoryId, string missionId  )
	{
		// Only Compe missions are gated; both the master category and the master mission must
		// report IsOpen(0).
		if( type != eMissionKind.Compe )
		{
			return true;
		}

		MstCompeMissionCategoryList compeMissionCategoryList =
			SingletonBehaviour<IDBManager>.Instance[ eIDBD.m_compe_mission_category ] as MstCompeMissionCategoryList;

		MstCompeMissionCategory compeCategory
			= compeMissionCategoryList[ categoryId ] as MstCompeMissionCategory;

		MstCompeMissionList compeMissionList = 
			SingletonBehaviour<IDBManager>.Instance[ eIDBD.m_compe_mission ] as MstCompeMissionList;

		MstCompeMission compeMission =
			compeMissionList[ missionId ] as MstCompeMission;

		return
			compeCategory.IsOpen( 0 )
			&& compeMission.IsOpen( 0 );
	}
	private string MakeDollSerifKey( int type, string dollId, int no )
	{
		// Example: type 1, doll id "d01" and no 2 give "skillcustom.1_d01_2".
		return string.Format( "skillcustom.{0}_{1}_{2}", type, dollId, no );
	}
	/// <summary>
	/// レース開始リクエストが成功した
	/// </summary>
	private void SucceededStartRound()
	{
		// Ending these scenes runs this page's ending hook, which sees the flag and starts the
		// race.
		this.RequestSucceeded = true;

		cSceneLoader scene = cSceneLoader.GetMan();
		scene.EndScene( cSceneGroup.Group.Navigation, "Header" , false);
		scene.EndScene( cSceneGroup.Group.Navigation, "Footer" , false);
		scene.EndScene( cSceneGroup.Group.Mission, "CustomSkillList" , false);
	}
	/// <summary>
	/// レース開始リクエスト
	/// </summary>
	private void StartRoundRequest( uint dollNo, uint slotNo )
	{
		// The request runs on its own GameObject. DestroyCallback destroys that object and
		// releases the decide guard only on failure, so after success the button stays locked
		// while the scene ends.
		GameObject obj = new GameObject( "cStartRoundRequest" );
		
		cStartRoundRequest comp = cGameObjectUtl.AddComponentOnce< cStartRoundRequest >( obj );
		comp.AttachComponent( dollNo, slotNo);
		comp.SucceededCallback = SucceededStartRound;
		comp.NotEnoughEnergyCallback = NotEnoughEnergy;
		comp.DestroyCallback = () =>
		{
			UnityEngine.Object.Destroy( obj );
			
			if( ! this.RequestSucceeded )
			{
				this.PlayingDecideButton = false;
			}
		};

		comp.ReqStart();
	}
	/// <summary>
	/// エナジー足りない
	/// </summary>
	private void NotEnoughEnergy()
	{
		// すぐにエナジー投入ページに遷移
		RecoverStamina();
	}
	private cMenuDoll GetDoll()
	{
		return cMenuDollManager.GetManager().GetMainDoll();
	}
	/// <summary>
	/// エナジー投入
	/// </summary>
	private void RecoverStamina()
	{
		StartCoroutine( co_RecoverStamina() );
		
	}
	private IEnumerator co_RecoverStamina()
	{
		// メッセージ表示中なら待機
		while( cScrCommon.IsActiveDialogYesNo() ) yield return null;
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Mission, "RoundRecoverStamina", "OnStartScene", ( object )"RoundRecoverStamina", false );
	}
	private IEnumerator co_StartRace( IWaitListener listener ) 
	{
		// Enter and Exit bracket the work, so the scene transition waits for the save and the
		// level load.
		listener.Enter( this );
		
		if( this.RequestSucceeded )
		{
			yield return StartCoroutine(this.co_SaveRaceData(listener));
			
			yield return StartCoroutine(this.co_ChangeRace(listener));
		}
		
		listener.Exit( this );
	}


	private IEnumerator co_ChangeRace( IWaitListener listener ) 
	{
		cMissionManager.SaveNextScene( "race", cSceneGroup.Group.Mission );
		
		AsyncOperation async = Application.LoadLevelAsync( "race_standby" );
		while( async.progress < 1.0f ) yield return null;
	}
	
	private IEnumerator co_SaveRaceData( IWaitListener listener )
	{
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();

		cCourseData course = cDataContainerUtl.LoadData<cCourseData>( cache.mRoundData.CourseId );
		// Weather is drawn once from the course data and stored in the mission cache for the race.
		cache.WeatherIdList = new cWeather().DrawLots( course.WeatherJson );
		
		// Slot 0 is the player's doll and slot 1 the NPC doll read from temporary storage.
		cRaceDollInfo[] dollInfo = new cRaceDollInfo[ 2 ];
		dollInfo[ 0 ] = this.MakeDollInfo( true, false );
		dollInfo[ 1 ] = this.MakeDollInfo( false, true );

		cache.mDollInfo = dollInfo;
		
		UserDollDataList userDollList = SingletonBehaviour<IDBManager>.Instance [ eIDBD.user_doll ] as UserDollDataList;
		uint dollNo = cUserDataManager.GetManager().GetMainDollNo();
		UserDollData userDoll = userDollList [ dollNo.ToString ()];
		// When the user doll record is missing, level and remaining exp fall back to 0.
		uint level = (userDoll == null)? 0 : userDoll.level;
		int needExp = (int)((userDoll == null)? 0 : userDoll.expLeft);
		
		cache.BeforeDollStatusInfo = new cDollBuildUpInfo(dollInfo[ 0 ].StatusInfo,(int)level);
		cache.DollNextNeedExp = needExp;
		cache.DollParamInfo = GetDoll().ParamInfo;
		
		cMissionManager.SaveMissionCache( cache );

		// タップジョイへのイベント送信
		cMissionData cMissionData = cDataContainerUtl.LoadData<cMissionData>( cache.mRoundData.MissionId );
		// Sends one play-count tracking event for Normal, SpEvent and Compe missions; other kinds
		// send nothing.
		switch ( cache.MissionType )
		{
		case EvviNix.Game.Const.eMissionKind.Normal :
			// ノーマルレース
			TapjoyContentController.TrackEvent(
					TapjoyContentController.TrackCategory.NormalRace,
					"PlayCount",
					cMissionManager.GetMissionName( cache.mMissionCategoryData.Id ),
					cMissionData.Name,
					1
			);
			break;

		case EvviNix.Game.Const.eMissionKind.SpEvent :
			// スペシャルレース
			TapjoyContentController.TrackEvent(
					TapjoyContentController.TrackCategory.SpEventRace,
					"PlayCount",
					cMissionManager.GetMissionName( cache.mMissionCategoryData.Id ),
					cMissionData.Name,
					1
			);
			break;
			
		case EvviNix.Game.Const.eMissionKind.Compe :
			// 対戦
			TapjoyContentController.TrackEvent(
					TapjoyContentController.TrackCategory.VSRace,
					"PlayCount",
					cMissionManager.GetMissionName( cache.mMissionCategoryData.Id ),
					cMissionData.Name,
					1
			);
			break;
		}

		yield return null;
	}
	private cRaceDollInfo MakeDollInfo( bool isUserDoll, bool bCPU)
	{
		cMenuDollParameterInfo userDollParam = null;

		if( isUserDoll )
		{
			cMenuDoll userDoll = GetDoll();
			userDollParam = userDoll.ParamInfo;
		}

		return _MakeDollInfo(userDollParam, bCPU);
	}
	private cRaceDollInfo _MakeDollInfo( cMenuDollParameterInfo userDollParam, bool bCPU)
	{
		// A null parameter selects the NPC doll from temporary storage. Otherwise the snapshot
		// test chooses between live and stored doll info.
		if( userDollParam != null)
		{
			cRaceDollInfo dollInfo = null;

			cMissionInfoCache missionInfo = cMissionManager.LoadMissionCache ();
			
			if( !IsRacePage( this.BackSceneName ) ||
					missionInfo.MissionType != eMissionKind.Compe ||
						!missionInfo.CheckUseAlbum() )
			{
				dollInfo = new UserRaceDollInfo(userDollParam);
			}
			else
			{
				dollInfo = new UserStoreedRaceDollInfo(userDollParam);
			}
			
			return dollInfo;
		}

		return SingletonFactory <cTemporaryStorage>.getInstance().Load( eTemporaryStorage.RACE_NPC_DOLL ) as cRaceDollInfo;
	}

	protected override void SetBringSkill( Skill.cSkillKey before, Skill.cSkillKey after )
	{
		// Swaps the before key for the after key in place, then saves and redraws through
		// SetSkillButton.
		this.SelectingSkills.Swap( before, after );
		SetSkillButton( this.SelectingSkills );
	}

	/// <summary>
	/// どこから来たの？
	/// </summary>
	private bool IsRacePage( cScene.cChangeScene scene )
	{
		cSceneGroup.Group group = scene.sceneGroup;
		
		// Only the Mission group counts as the race path; the scene argument must be non-null.
		if( group == cSceneGroup.Group.Mission )
		{
			return true;
		}

		return false;
	}

	//--------------------------------------------------------------------
	// 自動設定（おすすめ設定）
	//
	private void InitRecomend()
	{
		// Possessed inherit skills are loaded once per instance, and later calls keep the existing
		// list.
		if( m_PossessionSkills == null)
		{
			var dollParam = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
			m_PossessionSkills = cCustomSkillUtl.GetPossessionSkillList( dollParam, PossessionSkillList.eSkillType.Inherit );
		}
	}
	//
	private cSkillData LoadSkillData( string strName, int nLevel)
	{
		cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>( strName, nLevel);
		return skillData;
	}
	// キャッシュ付きスキルデータ取得。
	private cSkillData GetSkillData( string strName, int nLevel)
	{
		// Example key: id "sk10" at level 3 gives "sk10_3".
		string key = strName + "_" + nLevel;
		if( m_dictSkill.ContainsKey( key ) ) {
			return m_dictSkill[ key ];
		}
		
		cSkillData skillData = LoadSkillData( strName, nLevel );
		m_dictSkill.Add( key, skillData );
		return skillData;
	}
	//
	private void Dump( List<cSkillData> list0, int nIdx)
	{
	}
	// リコメンドタイプからスキル一覧を抜き出す.長い距離が追加スキル可能
	// @dummy eType: オールラウンドタイプの場合全スキル返す
	private List<cSkillData> ExtractSkillByRecommendType( cSkillData.eRecommendType eType, bool enabledAddYarisugiSkill)
	{
		// Keeps loadable passive skills of the given type, or any type when All is passed, with no
		// duplicates. At most one YarisugiId skill is kept, and none when enabledAddYarisugiSkill
		// is false. The result is sorted by RecommendLevel, highest first.
		List<cSkillData> list = new List<cSkillData>();
		
		list.Clear();
		
		foreach( PossessionSkill skill in m_PossessionSkills)
		{
			cSkillData v = GetSkillData( skill.Id, ( int )skill.Level );
			if( v == null )
			{
				Debug.LogError( "no cSkillData. id:" + skill.Id + " lv:" + skill.Level );
				continue;
			}
			
			// パッシブスキルだけじゃよ
			if( ! v.SkillType.Equals ( eSkillType.Passive ) )
			{
				Debug.LogError( "invalid cSkillData. id:" + skill.Id + " lv:" + skill.Level );
				continue;
			}

			if( eType != cSkillData.eRecommendType.All
				&& v.RecommendType != eType) {
				continue;
			}
			
			// 長い距離向けのスキルだったら、追加可能かどうか。試走では出さない
			if( v.YarisugiId > 0 )
			{
				if( !enabledAddYarisugiSkill )
				{
					continue;
				}
				// Only the first YarisugiId skill met in possession order is kept; later ones are
				// skipped.
				if( list.Exists( v2=>v2.YarisugiId > 0))
				{
					continue;
				}
			}
			
			if( !list.Contains( v ) ) list.Add( v );
		}
		
		Dump( list, 1);

		list.Sort( SortSkillByRecommendLevel );

		Dump( list, 2);
		
		return list;
	}
	//
	private int SortSkillByRecommendLevel( cSkillData x, cSkillData y )
	{
		// Descending order. Example: x level 3 and y level 5 give 2, so y sorts before x.
		return y.RecommendLevel - x.RecommendLevel;
	}
	//
	private void InitAutoButtons()
	{
		InitRoot( "Skill/SkillCustom01" ); // スキルカスタム１
		
		GameObject gridObj = FindObj( mGridPath );
		
		int idx = 0;
		foreach( cScene.cButtonEvent buttonEvent in m_autoSettingButtons) {
			GameObject obj = cScene.FindObj( gridObj, buttonEvent.buttonName );
			cButtonUtl.ClearButtonEvent( obj );
			cButtonUtl.AddButtonEvent( obj, this, buttonEvent.methodName );

			if(    SingletonBehaviour<cTutorial>.Instance.IsSecondRace() 
				&& IsRacePage( BackSceneName ) )
			{
				// リコメンドをOFF
				if( idx > 0 )
				{
					UIButton btn = obj.GetComponent<UIButton>();
					if( btn != null )
					{
						btn.isEnabled = false;
					}
				}else{
					SettingHelpIcon( 0, 0 );
				}
			}

			idx++;
		}

		InitRecomend();
	}
	//
	private cSkillData[] ExtractSkill( List<cSkillData> list0, int nMaxCnt)
	{
		int i;
		// Example: 9 candidates with a maximum of 6 copy the first 6 into a new array.
		int nTotal = Mathf.Min( nMaxCnt, list0.Count);
		cSkillData[] list1 = new cSkillData[ nTotal];
		
		for( i = 0; i < nTotal; ++i)
		{
			list1[ i] = list0[ i];
		}
		
		return list1;
	}
	//
	private int CopySkill( List<cSkillData> list0, ref cSkillData[] list1, int nStartIdx, int nMaxCnt)
	{
		int i;
		// Returns the number of entries considered, not the number copied. In OnAllRoundType three
		// calls with a maximum of 2 fill at most 6 slots, which equals SKILL_MAX.
		int nTotal = Mathf.Min( nMaxCnt, list0.Count);
		int j = nStartIdx;
		
		for( i = 0; i < nTotal; ++i)
		{
			if( list0[ i] == null) continue;
			list1[ j] = list0[ i];
			++j;
		}
		
		return nTotal;
	}
	//
	private BringingSkillList MakeBringingSkillList( uint nDollPid, cSkillData[] aSkills )
	{
		PossessionSkillList skillList = null;
		
		cMissionInfoCache missionInfo = cMissionManager.LoadMissionCache ();
		
		// The possession list comes from the same snapshot test as Init, so recommended skills are
		// checked against the matching source.
		if( !IsRacePage( this.BackSceneName ) ||
				missionInfo.MissionType != eMissionKind.Compe ||
					!missionInfo.CheckUseAlbum() )
		{
			skillList = cCustomSkillUtl.GetPossessionSkillList( m_dollParam, PossessionSkillList.eSkillType.Inherit );
		}
		else
		{
			skillList =
				cCustomSkillUtl.GetPossessionSkillList(
					 (Dictionary<string, Skill.cSkillKey>)null, cCompeUtl.GetStoredSnapshot(nDollPid).dollDetail.GetInheritSkillList() );
		}
		
		BringingSkillList newSkillList = new BringingSkillList(nDollPid);
		int nTotal = aSkills.Length;
		
		for( int i = 0; i < nTotal; ++i)
		{
			cSkillData skill = aSkills[ i];
			
			if( skill == null ) continue;
			
			// Only skills the doll still possesses at that exact level are kept; the rest leave
			// room for padding.
			if( skillList.Exists( skill.SkillId, ( uint )skill.SkillLevel ))
			{
				Skill.cSkillKey fkkk = new Skill.cSkillKey{ id = skill.SkillId, lv = ( uint )skill.SkillLevel };
				newSkillList.Add( fkkk );
			}
		}
		
		SetEmptySkillColumn( newSkillList, skillList );
		
		return newSkillList;
	}
	//
	private void SetEmptySkillColumn( BringingSkillList selectedSkills, PossessionSkillList allSkills )
	{
		// Pads the selection up to SKILL_MAX with unselected skills, highest recommend level
		// first. A YarisugiId skill is skipped when GetScenarioCount() is above 0. Example: 4
		// selected, candidates A (YarisugiId), B and C, scenario count 1: A is skipped and B and C
		// are added, giving 6.
		List<cSkillData> notSelectedSkills = GetNotSelectedSkills( selectedSkills, allSkills );
		int idx = 0;
		int skillCountNow = selectedSkills.Count;
		
		if( notSelectedSkills.Count > 0 && skillCountNow < SKILL_MAX )
		{
			while( selectedSkills.Count < SKILL_MAX )
			{
				if( idx >= notSelectedSkills.Count) break;
				
				bool appendEnable = true;
				
				if( notSelectedSkills[ idx ].YarisugiId > 0 && 
					selectedSkills.GetScenarioCount() > 0)
				{
					appendEnable = false;
				}
				if( appendEnable)
				{
					Skill.cSkillKey fa = new Skill.cSkillKey{ id = notSelectedSkills[ idx ].SkillId, lv = ( uint )notSelectedSkills[ idx ].SkillLevel };
					selectedSkills.Add( fa );
				}
				
				idx++;
			}
		}
	}
	private List<cSkillData> GetNotSelectedSkills( BringingSkillList selectedSkills, PossessionSkillList allSkills )
	{
		List<cSkillData> notSelectedSkills = new List<cSkillData>();
		
		foreach( PossessionSkill skill in allSkills )
		{
			// Excludes skills already selected and skills whose data fails to load, then sorts by
			// recommend level.
			if( selectedSkills.Exists( skill.Id, skill.Level ) )
			{
				continue;
			}
			cSkillData v = GetSkillData( skill.Id, ( int )skill.Level );
			if( v == null ) continue;
			notSelectedSkills.Add( v );
		}

		notSelectedSkills.Sort( SortSkillByRecommendLevel );
		
		return notSelectedSkills;
	}
	//
	private void SetOneSkillType( cSkillData.eRecommendType type0 )
	{
		// Takes the top SKILL_MAX skills of one type, allowing one YarisugiId skill.
		// MakeBringingSkillList then pads any free slots.
		List<cSkillData> list0 = ExtractSkillByRecommendType( type0, true);
		Dump( list0, 5);
		
		cSkillData[] list1 = ExtractSkill( list0, SKILL_MAX);
		
		this.SelectingSkills = this.MakeBringingSkillList( this.m_nDollPid, list1);
		
		this.SetSkillButton( this.SelectingSkills );
	}
	//
	public void OnStraightType()
	{
		Debug.Log( "OnStraightType()");
		SetOneSkillType( cSkillData.eRecommendType.Straight );
	}
	//
	public void OnCurveType()
	{
		Debug.Log( "OnCurveType()");
		SetOneSkillType( cSkillData.eRecommendType.Curve );
	}
	//
	public void OnStaminaType()
	{
		Debug.Log( "OnStaminaType()");
		SetOneSkillType( cSkillData.eRecommendType.Stamina );
	}
	//
	public void OnAllRoundType()
	{
		Debug.Log( "OnAllRoundType()");

		// Takes up to two skills from each of the straight, curve and stamina lists. Once an
		// earlier list holds a YarisugiId skill, later lists are built without them. Example:
		// straight keeps one, the count becomes 1, and the curve and stamina lists exclude
		// YarisugiId skills.
		int nExclusiveCount = 0;

		List<cSkillData> list0 = ExtractSkillByRecommendType( cSkillData.eRecommendType.Straight, nExclusiveCount <= 0 );
		nExclusiveCount += list0.Where( v=>v.YarisugiId > 0 ).Select( v=>v.YarisugiId ).Count();

		List<cSkillData> list1 = ExtractSkillByRecommendType( cSkillData.eRecommendType.Curve, nExclusiveCount <= 0 );
		nExclusiveCount += list1.Where( v=>v.YarisugiId > 0 ).Select( v=>v.YarisugiId ).Count();

		List<cSkillData> list2 = ExtractSkillByRecommendType( cSkillData.eRecommendType.Stamina, nExclusiveCount <= 0 );
		nExclusiveCount += list2.Where( v=>v.YarisugiId > 0 ).Select( v=>v.YarisugiId ).Count();

		cSkillData[] list3 = new cSkillData[SKILL_MAX];
		
		int nNewIdx = 0;
		nNewIdx += CopySkill( list0, ref list3, nNewIdx, 2);
		nNewIdx += CopySkill( list1, ref list3, nNewIdx, 2);
		nNewIdx += CopySkill( list2, ref list3, nNewIdx, 2);
		
		this.SelectingSkills = this.MakeBringingSkillList( this.m_nDollPid, list3 );
		
		this.SetSkillButton( this.SelectingSkills );

		// In the second-race tutorial, recommending enables the start button, disables the
		// all-round button and moves the help icon to index 1.
		if(    SingletonBehaviour<cTutorial>.Instance.IsSecondRace() 
			&& IsRacePage( BackSceneName ) )
		{
			// 決定ボタンON
			GameObject obj2 = FindUIObject( mGUIObjectNames[ 0 ] + "/" + mButtonList[1].buttonName );
			if( obj2 != null )
			{
				UIButton btn = obj2.GetComponent<UIButton>();
				if( btn != null )
				{
					btn.isEnabled = true;
				}
			}
			// ボタンOFF
			obj2 = FindUIObject( mGUIObjectNames[ 0 ] + "/" + mGridPath + "/" + m_autoSettingButtons[ 0 ].buttonName );
			if( obj2 != null )
			{
				UIButton btn = obj2.GetComponent<UIButton>();
				if( btn != null )
				{
					btn.isEnabled = false;
				}
			}
			if( m_help_obj != null)
			{
				SettingHelpIcon( 1, 1);
			}

		}
	}
	private void SettingHelpIcon( int idx, int icon )
	{
		// Replaces any current help icon; an out-of-range index leaves the existing icon in place.
		if( m_help_obj_path != null && m_help_obj_path.Length > idx )
		{
			if( null != m_help_obj )
			{
				Destroy( m_help_obj );
				m_help_obj = null;
			}
			m_help_obj = CreateHelpIcon( m_help_obj_path[ idx ], icon, true, true );
		}
	}
	protected override int GetSelectableScenarioNum()
	{
		// Reports one selectable scenario to the base class.
		return 1;
	}
	protected override void OnStartScene( object parameter)
	{
		cScrBackButton backButton = GetComponent<cScrBackButton>();
		
		if( backButton != null )
		{
			// Turns off the back button while the started scene is open.
			backButton.BackOff = true;
		}
	}
	protected override void OnEndScene( object parameter)
	{
		// The parameter must be a string or null; the back button is turned back on only when it
		// is null or empty.
		string strParameter = (string)parameter;
		
		cScrBackButton backButton = GetComponent<cScrBackButton>();
		if( backButton != null && string.IsNullOrEmpty( strParameter ) ) 
		{
			backButton.BackOff = false;
		}
	}
}
