/*
 * Loads scenario and event data from asset bundles, builds one player component per scene on this
 * object, plays the players in list order through coroutines, and then tears down everything they
 * created. The player list, the scene object dictionaries, the effect dictionary and the
 * spoken-text log are shared: the players get them through SetInfo, and EndScenario destroys and
 * clears them. A load call must come before its matching start call, because the start coroutines
 * wait on the loading flag before playing. CheckLoaded refuses a new load until EndScenario has
 * emptied the shared state. The mbPlaying flag rejects overlapping playback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using EvviNix.Game.Const;


public class cScenarioManager : SingletonBehaviour<cScenarioManager>
{
	public const int mBg3DCameraKey = -2;
	public const int mBg3DKey = -1;

	/// <summary>
	/// The root is found by name with GameObject.Find, and the top-panel path is then searched
	/// beneath it to reach the event header.
	/// </summary>
	private const string	c_strUiRootPath = "UI_2D/Camera/Anchor/Panel";
	private const string	c_strTopPath = "Event/event01/Panel_Top";

	/// <summary>
	/// Players in play order; this object hosts them as components. The load coroutines fill it,
	/// the play coroutines consume it, and EndScenario clears it.
	/// </summary>
	private List<cScenarioPlayer>				mScenarioPlayerList = new List<cScenarioPlayer>();
	/// <summary>
	/// Choice player built from the event's Selects. It is kept out of mScenarioPlayerList, so
	/// loading waits and the main play loop skip it; it plays after all scenes.
	/// </summary>
	private cScenarioPlayer						mScenarioPlayerSelect;
	/// <summary>
	/// Reward list for the finished event, filled by the post request or by the execution result.
	/// StartEventScenario sets it back to null, and so does any routine that raises mbError.
	/// </summary>
	private List<cRewardDetail> mRewardList;

	/// <summary>
	/// Passed by reference to every player, so objects the players register end up here, where
	/// EndScenario can destroy them.
	/// </summary>
	private List<Dictionary<int, GameObject>>	mObjDictList = new List<Dictionary<int, GameObject>>();
	private Dictionary<int, GameObject>			mDictEffect = new Dictionary<int, GameObject>();
	/// <summary>
	/// Log of spoken text shared with event players and returned live by GetLog. While it holds
	/// entries, CheckLoaded reports true.
	/// </summary>
	private List<cSpeakPanelInfo>				mPlayedTextList = new List<cSpeakPanelInfo>();

	/// <summary>
	/// Queue data of the event being loaded; SetEventHeader reads it once the header panel exists.
	/// </summary>
	private ScenarioQueueData					mScnQueDat;
	private eScenarioEventType					mEventType;
	private eScenarioEventType					mMenuEventType;

	/// <summary>
	/// Index in mScenarioPlayerList where the eye-catch is closed, the header animation starts and
	/// skipping is enabled. An index outside the list never matches.
	/// </summary>
	private int mHide;
	private int mEventId;
	/// <summary>
	/// Zero means no chained event; the choice player's callback sets it through SetNextEventId.
	/// </summary>
	private int mNextEventId;
	
	/// <summary>
	/// Cached from Camera.main on the first start. It is hidden while an event plays and shown
	/// again by the end actions.
	/// </summary>
	private Camera																mMainCamera;
	private cStagingBaseCamera													mStagingCamera;
	
	/// <summary>
	/// Built once and then reused; combining it with += on a local variable produces a new
	/// delegate, so the cached value is not changed.
	/// </summary>
	private static System.Action				mBeforeAction;
	
	public static float							sSpeakSpeed = 0.05f;		//!< 文字が漸変表示される間隔
	
	/// <summary>
	/// mbLoading runs from the start of a load coroutine until every player reports it has finished
	/// loading; co_WaitLoading polls it.
	/// </summary>
	private bool								mbLoading;
	private bool								mbPlaying;
	private bool								mbError;
	/// <summary>
	/// Gates Skip. It is cleared while the event window opens and set again when the hidden-scene
	/// index is reached.
	/// </summary>
	private bool								mbSkipOK;
	
	
	public bool	Loading						{ get{ return(mbLoading); } }
	public bool	Playing						{ get{ return(mbPlaying); } }
	public eScenarioEventType MenuEventType { 
		get{ return mMenuEventType; }
		set{ mMenuEventType = value; }
	}

	private oDollState	mDollState;
	/// <summary>
	/// The snapshot lives in a single field, so a second save before a restore overwrites the
	/// first.
	/// </summary>
	public void SaveDollState( cCharacter chara )
	{
		if ( chara != null ) {
			Debug.LogWarning( "SaveDollState name:{0}", chara.name );
			mDollState = chara.SaveDollState( true );
		}
	}
	public void RestoreDollState( cCharacter chara )
	{
		if ( chara != null ) {
			Debug.LogWarning( "RestoreDollState name:{0}", chara.name );
			// The snapshot is consumed here and the field is cleared.
			chara.RestoreDollState( mDollState, true );
			mDollState = null;
		}
	}
	
	
	
	//! 初期化
	protected override void AwakeImpl()
	{
		mScenarioPlayerList.Clear();
	}
	
	
	//! 破棄
	protected override void DestroyImpl()
	{
	}
	
	
	
	//! シナリオファイル読み込み
	public zScn.oScnSequences LoadScenario(int id)
	{
		// Thin wrapper; the actual loading is done by cScenarioMan.
		zScn.oScnSequences	scn = cScenarioMan.LoadScenario( id );
		return( scn );
	}
	
	//! シナリオファイル読み込み(複数ファイル一括処理版)
	public void LoadScenarioAll(int [] ids)
	{
		// Only starts the coroutine; callers learn completion through Loading or CheckLoaded.
		StartCoroutine( co_LoadScenarioAll( ids ) );
	}
	/// <summary>
	/// Leftover state from an earlier scenario blocks the load; in that case only the cycle-load
	/// scene is ended and nothing is created.
	/// </summary>
	private IEnumerator co_LoadScenarioAll(int [] ids)
	{
		if ( CheckLoaded() == true ) {
			cScrCycleLoad.EndScene();
			yield break;
		}
		
		mbLoading = true;
		
		//同時に読み込める量を調整する
		List<string> strBundle_list = new List<string>();
		strBundle_list.Clear();
		// Ids that map to the same bundle are requested once. For example, three ids that yield
		// two bundle names give a two-key request.
		for(int i = 0; i < ids.Length; i++){
			string strBundle = cFilename.MakeBundleName_Scenario( ids[i] );
			if (!strBundle_list.Contains(strBundle)) {
				strBundle_list.Add(strBundle);
			}
		}
		
		bool bLoaded = false;
		string[] strKeys = strBundle_list.ToArray();
		// The completion callback flips a local flag, and the loop polls it once per frame.
		AssetBundleDLFromXML.LoadFromKeys(strKeys, ()=> { bLoaded = true; }, false, false);
		while (bLoaded == false) {
			yield return null;
		}
		
		zScn.oScnSequences	scn = null;
		cScenarioPlayer		player = null;
		
		mObjDictList.Clear();
		mDictEffect.Clear();
		
		// The staging camera is created now but left inactive; the players receive it and decide
		// when to use it.
		mStagingCamera = cUtl.GetComponent<cStagingBaseCamera>( gameObject );
		mStagingCamera.CreateCamera();
		mStagingCamera.ActiveCamera(false);
  
		for( int i = 0; i < ids.Length; i++ ){
			scn = LoadScenario( ids[i] );
			player = gameObject.AddComponent<cScenarioPlayer>();
			player.SetInfo( scn, mObjDictList, mStagingCamera, mDictEffect );
			mScenarioPlayerList.Add( player );

		}
		
		// Waiting on each player in turn ends only when every player has finished loading.
		for( int i = 0; i < mScenarioPlayerList.Count; i++ ){
			while( mScenarioPlayerList[i].IsLoading() == true ){
				yield return null;
			}
		}
		
		// Clearing the flag releases any start coroutine waiting in co_WaitLoading.
		mbLoading = false;
		
		yield return null;
	}
	
	//! EventWindow用シナリオファイル読み込み
	public void LoadEventScenario(eScenarioEventType type, ScenarioQueueData scndat0)
	{
		// Reloads the menu doll model before the event coroutine starts.
		cMenuDollManager.GetManager().ReloadModel( false, true );
		Debug.LogWarning("LoadEventScenario() id:" + scndat0.scenarioId);
		StartCoroutine( co_LoadEventScenario( type, scndat0 ) );
	}
	public void LoadEventScenario(eScenarioEventType type, int id)
	{
		// The other queue fields keep their defaults, so the header built later has only the id to
		// work with.
		ScenarioQueueData scndat0 = new ScenarioQueueData();
		scndat0.scenarioId = id;
		this.LoadEventScenario(type, scndat0);
	}
	/// <summary>
	/// Loads in two phases: first the event-data bundle for the id, then every scenario bundle that
	/// the event's scenes refer to.
	/// </summary>
	private IEnumerator co_LoadEventScenario(eScenarioEventType type, ScenarioQueueData scndat0)
	{
		if ( CheckLoaded() == true ) {
			cScrCycleLoad.EndScene();
			yield break;
		}
		
		mbLoading = true;
		int id = scndat0.scenarioId;
		// Stored before any early exit so the header can still be filled from it.
		mScnQueDat = scndat0;
    
		bool bLoaded = false;
		string strBundle = cFilename.MakeBundleName_EventData( id );
		string[] strKeys = new string[]{ strBundle };
		
		//Achievement send
		GooglePlayGameInterface.SendAchievementWithScenarioId( id );
		
		// The achievement for this id is sent before the download starts.
		AssetBundleDLFromXML.LoadFromKeys(strKeys, () => { bLoaded = true; }, false, false);
		while(bLoaded == false) {
			yield return null;
		}
		
		mEventType = type;
		mEventId = id;
		zScn.oScnEvent scenarioEvent = cScenarioMan.LoadEventData( id );
		// With no event data, the loading flag is cleared so that waiters resume with an empty
		// player list.
		if (scenarioEvent == null) {
			Debug.LogWarning( "event data none. id:{0}", id );
			mbLoading = false;
			cScrCycleLoad.EndScene();
			yield break;
		}
		
		zScn.oScnSequences	scn = null;
		cEventScenarioPlayer	player = null;
		
		mObjDictList.Clear();
		mPlayedTextList.Clear();

		mStagingCamera = cUtl.GetComponent<cStagingBaseCamera>( gameObject );
		mStagingCamera.CreateCamera();
		mStagingCamera.ActiveCamera(false);
		// Clears any chain id left over before the choice player can set a new one.
		mNextEventId = 0;
		
		zScn.oScnScene[] scenes = scenarioEvent.Scenes;
		int	cnt = scenes.Length;
		// Hides gives the player index at which co_WaitEndEventScenario switches from the
		// eye-catch to the header animation.
		mHide = scenarioEvent.Hides;

		//同時に読み込める量を調整する
		List<string> strBundle_list = new List<string>();
		strBundle_list.Clear();
		for (int i = 0; i < cnt; i++) {
			int scenarioId = scenes[i].ScnId;
			string strBundle_ = cFilename.MakeBundleName_Scenario( scenarioId );
			if (!strBundle_list.Contains(strBundle_)) {
				strBundle_list.Add(strBundle_);
			}
		}
		
		bLoaded = false;
		strKeys = strBundle_list.ToArray();
		AssetBundleDLFromXML.LoadFromKeys(strKeys, ()=> { bLoaded = true; }, false, false);
		while (bLoaded == false) {
			yield return null;
		}
		
		for( int i = 0; i < cnt; i++ ){
			scn = LoadScenario( scenes[i].ScnId );
			player = gameObject.AddComponent<cEventScenarioPlayer>();
			// Each scene's ChrId, BalId, TxtId and NoKey are passed on; a non-zero NoKey becomes
			// true.
			player.SetInfo( scn,
						   mObjDictList,
						   mStagingCamera,
						   scenes[i].ChrId,
						   scenes[i].BalId,
						   scenes[i].TxtId,
						   (scenes[i].NoKey == 0 ? false : true),
						   mPlayedTextList,
						   mDictEffect
			);
			mScenarioPlayerList.Add( player );
		}
		
		zScn.oScnOption[] options = scenarioEvent.Selects;
		// SetNextEventId is handed to the choice player as its callback, which is how a selected
		// option chains to another event.
		if (options.Length > 0) {
			player = gameObject.AddComponent<cEventScenarioPlayer>();
			player.SetInfo( options, SetNextEventId );
			mScenarioPlayerSelect = player;
		}
		
		for( int i = 0; i < mScenarioPlayerList.Count; i++ ){
			while( mScenarioPlayerList[i].IsLoading() == true ){
				yield return null;
			}
		}
		
		mbLoading = false;
		
		yield return null;
	}

	/// <summary>
	/// Wraps each id in fresh queue data whose other fields keep their defaults.
	/// </summary>
	public void SequenceEventScenarios(int[] ids){
		int i;
		int len = ids.Length;
		ScenarioQueueData[] datas = new ScenarioQueueData[len];
		for(i = 0; i < len; i++){
			datas[i] = new ScenarioQueueData();
			datas[i].scenarioId = ids[i];
		}
		SequenceEventScenarios(datas);
	}
	
	/// <summary>
	/// Sequences the event scenarios.
	/// </summary>
	/// <param name="ids">Identifiers.</param>
	public void SequenceEventScenarios(ScenarioQueueData[] ids)
	{
		// With nothing queued, the chain wait flag is released and nothing starts.
		if(ids == null || ids.Length == 0){
			// IDが無い場合ここで終了
			cSceneLoader.WaitingChain = false;
			return;
		}

		#region Requests data starts before scene changes (for get performance)
		// The chain wait flag is raised and the UI camera disabled before the coroutine starts, so
		// they take effect in this frame.
		cSceneLoader.WaitingChain = true;
		cNguiUtl.EnableUICamera(false);
		
		//!< script camera取得
		if ( mMainCamera == null ) {
			mMainCamera = Camera.main;
		}
		// The lambdas capture this local, so they act on the camera cached now even if the field
		// changes later.
		var cam = mMainCamera;
		#endregion
		
		//!< 開始処理
		System.Action startAction = () => {
			//!< camera off
			cam.gameObject.SetActive( false );
			
			//ダメなとき戻った時の処理。再読み込みとかで面倒な処理なのであえて何もしない
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(Common.Game.Const.eTemporaryStorage.EVENT_TYPE, cScrEventWindow.enmType.Random);
			
			//!< 共通処理終了
			cSceneLoader man = cSceneLoader.GetMan();
			// Start action: hides the main camera, records the Random window type, opens
			// EventWindow, closes Header and Footer, and disables skipping.
			man.StartScene( cSceneGroup.Group.Event, "EventWindow", false );
			
			//!< header footer off
			man.EndScene( cSceneGroup.Group.Navigation, "Header", false );
			man.EndScene( cSceneGroup.Group.Navigation, "Footer", false );
			
			mbSkipOK = false;
		};
		
		//!< 終了処理
		System.Action endAction = () => {
			//!< camera on
			cam.gameObject.SetActive( true );

			//!< 重複待機関係	
			cSceneLoader.LeaveObserve();

			//!< 共通処理終了
			cSceneLoader man = cSceneLoader.GetMan();
			
			//!< header footer on
			if(!mbError){
				// Header and Footer come back only when no error was raised; after an error they
				// stay closed.
				man.StartScene( cSceneGroup.Group.Navigation, "Header", false );
				man.StartScene( cSceneGroup.Group.Navigation, "Footer", false );
			}
			man.EndScene( cSceneGroup.Group.Event, "EventWindow" , false);
			
			
			// A return to the menu is queued only when no loader end action is already set, so an
			// existing one takes precedence.
			if (cSceneLoader.EndAction == null){
				cSceneLoader.SetPreloadEndAction(() => { 
					cScrMenu.ChangeScene();
				});
			}
		};
		
		StartCoroutine( co_SequenceEventScenarios(ids, startAction, endAction) );
	}
	
	//! シナリオ開始(シーン先行処理)
	public void StartScenario(System.Action startAction = null, System.Action endAction = null)
	{
		// Plays the plain players in list order, with no event window or header.
		StartCoroutine( co_StartScenario(startAction, endAction) );
	}
	private IEnumerator co_StartScenario(System.Action startAction, System.Action endAction)
	{
		// A run already in progress rejects the new one; neither action is invoked.
		if ( Playing ) {
			cScrCycleLoad.EndScene();
			yield break;
		}

		mbPlaying = true;
		mbSkipOK = true;
		// Playback waits for any running load, so a start issued right after a load call plays the
		// players that load creates.
		yield return StartCoroutine( co_WaitLoading() );
		
		if (null != startAction) {
			startAction();
		}
		int cnt = mScenarioPlayerList.Count;
    	// Each player is played to completion and destroyed before the next one starts;
    	// EndScenario then clears the list.
    	for( int i = 0; i < cnt; i++ ){
			yield return StartCoroutine( co_PlayingScenario( mScenarioPlayerList[i] ) );
    	}
		EndScenario();
		cScrCycleLoad.EndScene();

		if (null != endAction) {
			endAction();
		}
		
		mbSkipOK = false;
		mbPlaying = false;
	}
	
	//アクション設定付き
	public void StartMenuEventScenario(bool bPost = false, System.Action startAction = null, System.Action endAction = null)
	{
		// The end actions run in this order: the cached Header/Footer restart, then the menu or
		// title change depending on mbError, then the caller's action.
		System.Action startAction_ = startAction;
		if (mBeforeAction == null) {
			mBeforeAction = () => { //ゲーム画面に戻るパターン
				cSceneLoader man = cSceneLoader.GetMan();
				man.StartScene( cSceneGroup.Group.Navigation, "Header", false );
				man.StartScene( cSceneGroup.Group.Navigation, "Footer", false );
			};
		}
		System.Action endAction_ = mBeforeAction;
		endAction_ += () => {
			if( !mbError ){
				cScrMenu.ChangeScene();
			}else{
				cScrTitle.ChangeScene(true);
			}
		};
		endAction_ += endAction;
		
		this.StartEventScenario(bPost, startAction_, endAction_);
	}
	/// <summary>
	/// StartEventScenario(bool...) sets mRewardList to null synchronously, so the assignment has to
	/// come after the call for the given rewards to survive.
	/// </summary>
	public void StartEventScenario(List<cRewardDetail> rewardList, cSceneGroup.Group sceneGroup, string scene, 
	                               System.Action startAction = null, System.Action endAction = null)
	{
		this.StartEventScenario(sceneGroup, scene, false, startAction, endAction);
		mRewardList = rewardList;
	}
	public void StartEventScenario(List<cRewardDetail> rewardList,
	                               System.Action startAction = null, System.Action endAction = null)
	{
		// bPost is false here, so no post request later replaces the rewards assigned below.
		this.StartEventScenario(false, startAction, endAction);
		mRewardList = rewardList;
	}
	public void StartEventScenario(cSceneGroup.Group sceneGroup, string scene, bool bPost = false,
	                               System.Action startAction = null, System.Action endAction = null)
	{
		System.Action startAction_ = startAction;
		// On success the loader changes to the given group and scene; after an error it goes to
		// the title instead. The caller's action runs afterwards.
		System.Action endAction_ = () => {
			if( !mbError ){
				cSceneLoader.GetMan().ChangeScene( sceneGroup, scene, false, true );
			}else{
				cScrTitle.ChangeScene(true);
			}
		};
		endAction_ += endAction;
		
		this.StartEventScenario(bPost, startAction_, endAction_);
	}
	
	//! EventWindow用シナリオ開始(シーン先行処理)
	public void StartEventScenario(bool bPost = false, System.Action startAction = null, System.Action endAction = null)
	{
		#region Requests data starts before scene changes (for get performance)
		// Clears rewards from any earlier event; overloads that pass rewards assign them after
		// this call.
		mRewardList = null;
		if ( mMainCamera == null ) {
			mMainCamera = Camera.main;
		}
		var cam = mMainCamera;
		#endregion
		
		// The built-in start action runs first and the caller's action second; the end action is
		// combined the same way.
		System.Action startAction_ = () => {
			cam.gameObject.SetActive( false );
			cSceneLoader man = cSceneLoader.GetMan();
			man.EndScene( cSceneGroup.Group.Navigation, "Header", false );
			man.EndScene( cSceneGroup.Group.Navigation, "Footer", false );
			
			//ダメなとき戻った時の処理。再読み込みとかで面倒な処理なのであえて何もしない
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(Common.Game.Const.eTemporaryStorage.EVENT_TYPE, cScrEventWindow.enmType.Normal);
			
			// 能動的か受動的かでシーン割り振りを調整する
			cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
			// The scene recorded in the loader context is closed before EventWindow opens, so the
			// event replaces whatever scene was current.
			man.EndScene(context.sceneCurrentGroup, context.sceneCurrent, false);
			man.StartScene( cSceneGroup.Group.Event, "EventWindow", false );
			mbSkipOK = false;
		};
		startAction_ += startAction;
		
		System.Action endAction_ = () => {
			cam.gameObject.SetActive( true );
			
			cSceneLoader.LeaveObserve();
			
			cSceneLoader man = cSceneLoader.GetMan();
			man.EndScene( cSceneGroup.Group.Event, "EventWindow", false );
		};
		endAction_ += endAction;
		
		StartCoroutine( co_StartEventScenario(bPost, startAction_, endAction_) );
	}
	/// <summary>
	/// Order: eye-catch, wait for loading, one frame, start action, optional post start, playback,
	/// then either a chained event or the end action.
	/// </summary>
	private IEnumerator co_StartEventScenario(bool bPost, System.Action startAction, System.Action endAction)
	{
		if( Playing ){
			cScrCycleLoad.EndScene();
			yield break;
		}
		
		mbPlaying = true;
		
		// The eye-catch opens here and stays up until the hidden-scene index in
		// co_WaitEndEventScenario.
		cScrEyeCatch.StartScene();
		
		yield return StartCoroutine( co_WaitLoading() );
		
		yield return null;
		
		if (null != startAction) {
			startAction();
		}
		
		//Scenario Pre
		if (bPost) {
			// co_StartScenarioPost only yields a single frame.
			yield return StartCoroutine( co_StartScenarioPost() );
		}
		
		// 指定のイベントを再生する
		IEnumerator[] routine = null;
		
		IEnumerator tutorial_routine = null;
		if (tutorial_routine != null) {
			routine = new IEnumerator[(bPost ? 2 : 1)];
			routine[0] = tutorial_routine;
		}
		else if (bPost){
			routine = new IEnumerator[1];
		}
		
		//Scenario Post
		if (bPost) {
			// With bPost the array holds co_EndScenarioPost at index 0, so the reward request runs
			// after the choice; without bPost, routine stays null.
			routine[(tutorial_routine == null) ? 0 : 1] = co_EndScenarioPost();
		}
		
		yield return StartCoroutine( co_WaitEndEventScenario( routine ) );
		
		//連鎖処理(スキル習得の影響で進めることにする)
		if (mNextEventId > 0) {
			if( mMainCamera != null ){
				mMainCamera.gameObject.SetActive( true );
			}
			mbPlaying = false;
			LoadEventScenario(mEventType, mNextEventId);
			StartMenuEventScenario(false, null, null);
			mNextEventId = 0;
		} else {
			if(bPost) {
				// The unlock-story sequence is shown only on the post path.
				cScenarioUtl.ShowUnlockStorySequence();
			}
			if (endAction != null) {
				endAction();
			}
			mbPlaying = false;
		}
	}
	
	/// <summary>
	/// Plays each queued event in turn. Only the last event gets the reward routine, which runs
	/// co_Reward with the whole queue; with three ids, the first two get null and the third
	/// executes all three.
	/// </summary>
	private IEnumerator co_SequenceEventScenarios(ScenarioQueueData[] ids, System.Action startAction = null, System.Action endAction = null)
	{
		if( Playing ){
			// A rejected sequence also releases the chain wait flag, so the loader does not keep
			// waiting.
			cSceneLoader.WaitingChain = false;
			cScrCycleLoad.EndScene();
			yield break;
		}
		
		mbPlaying = true;
		
		cScrEyeCatch.StartScene();
		
		yield return null;
		
		if (null != startAction) {
			startAction();
		}
		
		IEnumerator[] routine = null;
		for( int i = 0; i < ids.Length; i++ ){
			// Loading checks CheckLoaded, not Playing, so it can start here while mbPlaying is
			// true; EndScenario at the end of each event clears the state the next load checks.
			LoadEventScenario( eScenarioEventType.Random, ids[i] );
			yield return StartCoroutine( co_WaitLoading() );
			
			if( i + 1 >= ids.Length ) {
				routine = new IEnumerator[1];
				routine[0] = co_Reward(ids);
			}
			else {
				routine = null;
			}
			yield return StartCoroutine( co_WaitEndEventScenario( routine ) );
		}
		if (null != endAction) {
			endAction();
		}
		
		// Cleared before the tracking and the possible recursive call, so the next
		// SequenceEventScenarios is not rejected as already playing.
		mbPlaying = false;
		// トラッキング用のタイトルとイベント条件の取得
		string combineTitle = string.Empty;
		// Tracking failures are logged and swallowed, so the chain continuation below still runs.
		try {
			for (int i = 0; i < ids.Length; ++i) {
				ScenarioQueueData data = ids[i];
				string eventTitle = cText.get("event_title." + data.scenarioId);
				string eventCondi = GetRandomEventCategory(data.scenarioId);
				// Titles are joined with single spaces; titles A and B give "A B".
				if (i == 0) {
					combineTitle += eventTitle;
				}else{
					combineTitle = combineTitle + " " + eventTitle;
				}
				TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.Event, "Random Event",
				                                   eventCondi, eventTitle, 1);
			}
			//スキル取得
			if (mRewardList != null && 0 < mRewardList.Count) {
				foreach (cRewardDetail reward in mRewardList) {
					if (!reward.rpType.Equals(eRewardPayloadType.SKILL)) {
						continue;
					}
					TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.Event, "Get Skill",
					                                   reward.Skill.Name, combineTitle, 1);
				}
			}
		}catch(System.Exception e){
			Debug.LogError(e.Message);
		}
		// When the execution result carries further scenario ids, the whole sequence runs again on
		// them. Otherwise the chain wait flag is released and, without an error, the unlock
		// sequence and the sequence manager start.
		if(ExistsSequenceNextScenario()){
			SingletonBehaviour<cScenarioManager>.Instance.SequenceEventScenarios(
                cScrExecuteScenario.sResultData.scenario_id_list
            );
		}else{
			cSceneLoader.WaitingChain = false;
			if(!mbError){
				cScenarioUtl.ShowUnlockStorySequence();
				SingletonBehaviour<cSequenceManager>.Instance.StartAction(0f);
			}
		}
	}
	
	/// <summary>
	/// Gets the random event category.
	/// </summary>
	/// <returns>The random event category.</returns>
	/// <param name="scenarioId">Scenario identifier.</param>
	private string GetRandomEventCategory(int scenarioId)
	{
		// Picks a tracking label by id range: 4000000 to 5999999, 6000000 to 6999999, and 7000000
		// to 7999999 each have their own label. For example, 6500000 takes the second; 3999999 and
		// 8000000 fall back to the default.
		string trackCategoryText = "その他";
		if (4000000 <= scenarioId && scenarioId < 6000000) {
			trackCategoryText = "日常系";
		} else if (6000000 <= scenarioId && scenarioId < 7000000) {
			trackCategoryText = "衣装系";
		} else if (7000000 <= scenarioId && scenarioId < 8000000) {
			trackCategoryText = "衣装系ユニーク";
		}
		return trackCategoryText;
	}
	
	//! Validity of the scenario data array.
	private bool ExistsSequenceNextScenario()
	{
		// True only when the result exists and its id list is non-null and non-empty.
		if (cScrExecuteScenario.sResultData == null) {
			return false;
		}
		ScenarioQueueData[] ids = cScrExecuteScenario.sResultData.scenario_id_list;
		if (ids == null) {
			return false;
		}
		if (ids.Length <= 0) {
			return false;
		}
		return true;
	}
	
	private IEnumerator co_Reward(ScenarioQueueData[] ids)
	{
		yield return StartCoroutine( co_ExecuteScenario( ids ) );
	}
	
	/// <summary>
	/// The header panel is polled once per frame. After 300 failed frames the routines still run,
	/// but no player is played before the scenario is torn down.
	/// </summary>
	private IEnumerator co_WaitEndEventScenario(IEnumerator[] routine = null)
	{
		GameObject	root0 = GameObject.Find( c_strUiRootPath );
		GameObject	head0 = cScene.FindObj( root0, c_strTopPath );

		// Reset for each event, so an error from an earlier event does not suppress this one's
		// rewards or header restart.
		mbError = false;

		int nCnt = 0;
		while(head0 == null) {
			nCnt++;
			if(nCnt > 300) {
				Debug.LogError("timeout.");
				if(routine != null) {
					foreach(IEnumerator r in routine) {
						if(r != null) {
							yield return StartCoroutine( r );
						}
						// The first error stops the remaining routines and drops the rewards.
						if(mbError) {
							mRewardList = null;
							break;
						}
					}
				}
				EndScenario();
				cScrCycleLoad.EndScene();
				yield break;
			}
			head0 = cScene.FindObj( root0, c_strTopPath );
			yield return null;
		}
		
		// ヘッダーにイベント情報をセットする
		SetEventHeader( head0, mScnQueDat );
		
		
		
		// シナリオを再生する
		cMenuDoll	doll = cDollUtl.GetMainDoll();
		// The main doll's state is saved before playback; EndScenario restores it when the loaded
		// level is the menu.
		if (doll != null) {
			cCharacter	chara = doll.GetCharacter();
			SaveDollState( chara );
		}
		int	cnt = mScenarioPlayerList.Count;
		for( int i = 0; i < cnt; i++ ){
			// At the hidden index, playback waits for the eye-catch to close, waits one more
			// frame, and then starts the header animation and enables skip. With mHide 1, scene 0
			// plays under the eye-catch.
			if (i == mHide) {
				// キャラを非表示にしてから服を変える
				while(!cScrEyeCatch.EndScene(false)) {
					yield return null;
				}
				yield return null;
				PlayEventAnimation(head0);
				mbSkipOK = true;
			}
			cScenarioPlayer player = mScenarioPlayerList[i];
			yield return StartCoroutine( co_PlayingEventScenario( (player as cEventScenarioPlayer) ) );
		}
		
		// Closes the eye-catch even when the hidden index was never reached.
		while(!cScrEyeCatch.EndScene(false)) {
			yield return null;
		}
		
		cScrCycleLoad.EndScene();
		
		//選択肢
		if( mScenarioPlayerSelect != null ){
			// The choice plays after all scenes, so any chained id it sets is seen by the caller
			// once this coroutine returns.
			yield return StartCoroutine( co_PlayingEventScenario( (mScenarioPlayerSelect as cEventScenarioPlayer) ) );
		}

		//固定待機
		if(routine != null) {
			foreach(IEnumerator r in routine) {
				if(r != null) {
					yield return StartCoroutine( r );
				}
				if(mbError) {
					mRewardList = null;
					break;
				}
			}
		}
		// The reward screen appears only when rewards remain after the routines, and the doll
		// status is then reset so it reflects them.
		if (mRewardList != null && 0 < mRewardList.Count) {
			yield return StartCoroutine(co_EndScenarioResult(mRewardList));
			UpdateMainDollStatus();
		}
		
		//Scenario End
		StopEventAnimation(head0);
		// The stop call is repeated every frame while the eye-catch waits, and then all scenario
		// state is torn down.
		cScrEyeCatch.StartScene();
		while (cScrEyeCatch.IsWait()) {
			StopEventAnimation(head0);
			yield return null;
		}
		EndScenario();
		yield return null;
	}
	
	//! 指定のシナリオを再生する
	private IEnumerator co_PlayingScenario(cScenarioPlayer player)
	{
		// Play, poll once per frame, PlayEnd, then destroy the component. The list entry stays
		// until EndScenario clears the list.
		player.Play();
		while( player.IsPlaying() == true ){
			yield return null;
		}
		player.PlayEnd();
		Destroy (player);
	}
	
	//! 指定のシナリオを再生する(EventWindow版)
	private IEnumerator co_PlayingEventScenario(cEventScenarioPlayer player)
	{
		// Same flow as co_PlayingScenario, for the event player type.
		player.Play();
		while( player.IsPlaying() == true ){
			yield return null;
		}
		player.PlayEnd();
		Destroy (player);
	}
	
	//! シナリオ再生開始済みチェック
	private IEnumerator co_StartScenarioPost()
	{
		// Yields one frame and nothing more.
		yield return null;
	}
	
	
	//! シナリオ再生終了報告とイベントスキル情報取得
	private IEnumerator co_EndScenarioPost()
	{
		// A temporary object hosts the request. Its callbacks set a local list, which is published
		// to mRewardList only after the request stops waiting. An already-passed result leaves no
		// rewards, and an error also raises mbError.
		List<cRewardDetail> rewardList = null;
		mRewardList = null;
		GameObject apiRequest = new GameObject("PassedUniqueScenario");
		cPassedUniqueScenarioRequest script = apiRequest.AddComponent<cPassedUniqueScenarioRequest>();
		script.AttachComponent((int)mEventType, mEventId);
		script.SucceededCallback = ()=>{
			PassedUniqueScenario.PassedUniqueScenarioResult response = script.ResponseInfo as PassedUniqueScenario.PassedUniqueScenarioResult;
			if(response != null && response.reward_info != null && response.reward_info.Length > 0){
				rewardList = new List<cRewardDetail>(response.reward_info);
			}else{
				rewardList = null;
			}
		};
		script.AlreadyPassedCallback = ()=>{
			rewardList = null; //重複クリアはスキルなし
		};
		script.ErrorCallback = ()=>{
			Error();
			rewardList = null;
		};
		script.DestroyCallback = ()=>{
			// The request's destroy callback removes the temporary host object.
			Destroy(apiRequest);
		};
		script.ReqStart();
		while(script.IsWaitingRequest()) {
			yield return null;
		}
		mRewardList = rewardList;
	}

	
	//繋がってるイベントウィンドウ待機
	private IEnumerator co_EventWindowEndWait()
	{
		// Waits until the EventWindow scene is no longer active.
		cSceneLoader man = cSceneLoader.GetMan();
		while( man.IsActiveScene(cSceneGroup.Group.Event, "EventWindow") == true ){
			yield return null;
		}
	}
	
	//消さなくてもいいかもだけど通知スキルがあるかもしれないのでそのチェック
	private IEnumerator co_ExecuteScenario(ScenarioQueueData[] ids)
	{
		// The owned skills are captured before execution starts, so that skill rewards the doll
		// already had can be told apart from new ones afterwards.
		cScrExecuteScenario.sResultData = null;
		mRewardList = null;
		PossessionSkillList possessionSkillList =
			new PossessionSkillList(cMenuDollManager.GetManager().GetMainDoll().ParamInfo, PossessionSkillList.eSkillType.All);

		int nCnt = ids.Length;
		int[] id_ary = new int[nCnt];
		for(int i = 0; i < nCnt; i++) {
			id_ary[i] = ids[i].scenarioId;
		}
		// Boots the execution scene with the plain ids and waits until it is no longer active.
		cScrExecuteScenario.Boot(id_ary);
		
		cSceneLoader man = cSceneLoader.GetMan();
		while( man.IsActiveScene(cSceneGroup.Group.Event, "ExecuteScenario") == true ){
			yield return null;
		}
		if (cScrExecuteScenario.sResultData != null) {
			cRewardDetail[] rewards = cScrExecuteScenario.sResultData.reward_info;
			if (rewards != null && 0 < rewards.Length) {
				mRewardList = cScrExecuteScenario.sResultData.GetRewardList();
				// Removes skill rewards whose skill id and level the doll already owned, so only
				// new skills are reported and tracked.
				mRewardList.RemoveAll(
					(cRewardDetail reward) => reward.rpType.Equals(eRewardPayloadType.SKILL)
					                          && reward.Skill != null
					                          && possessionSkillList.Exists(reward.Skill.SkillId, (uint)reward.Skill.SkillLevel)
				);
				UpdateMainDollStatus();
			}
		}
	}
	
	/// <summary>
	/// Passes the rewards to CommonRewards through its static fields, hides EventWindow if it
	/// exists, removes the fade, then waits until the rewards scene closes.
	/// </summary>
	private IEnumerator co_EndScenarioResult(List<cRewardDetail> rewardList)
	{
		cSceneLoader man = cSceneLoader.GetMan();
		cScrCommonRewards.s_rewards = new cRewardData(rewardList);
		cScrCommonRewards.s_bg2d_disable = true;
		GameObject sceneObj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Event, "EventWindow");
		if (sceneObj != null)
		{
			cScrEventWindow eventWindow = sceneObj.GetComponent<cScrEventWindow>();
			eventWindow.SetActive(false);
		}
		cNguiUtl.DeleteFade();
		// 中で待っているので特にこちらで処理などは必要なし
		man.StartScene( cSceneGroup.Group.Common, "CommonRewards", false );
		
		while( man.IsActiveScene(cSceneGroup.Group.Common, "CommonRewards") == true ){
			yield return null;
		}
	}
	
	//! シナリオ終了
	public void EndScenario()
	{
		// Scenario characters flagged unbreakable are kept: the flag is cleared and their renderer
		// disabled. Other objects have a non-default eye target reset and are destroyed. After
		// this, and with no load running, CheckLoaded returns false.
		GameObject		obj0 = null;
		cCharacter		chara = null;
		// The main doll is only restored when the loaded level is the menu.
		if (Application.loadedLevelName == "menu") {
			cMenuDoll	doll = cDollUtl.GetMainDoll();
			if (doll != null) {
				chara = doll.GetCharacter();
				chara.isUnbreakable = false;
				chara.EnableRenderer( false );
				RestoreDollState( chara );
			}
		}
		
		foreach( Dictionary<int, GameObject> scn_dict in mObjDictList ){
			foreach( KeyValuePair<int, GameObject> kvp in scn_dict ){
				if ( kvp.Value == null ) {
					continue;
				}
				obj0 = kvp.Value;
				chara = obj0.GetComponentInChildren<cCharacter>();
				if (chara != null) {
					if (chara.isUnbreakable) {
						chara.isUnbreakable = false;
						chara.EnableRenderer( false );
						continue;
					} else if (!chara.IsDefaultEyeTarget()) {
						chara.SetEyeTarget( null );
					}
				}
				Destroy( obj0 );
			}
			scn_dict.Clear();
		}
		mObjDictList.Clear();
		
		// Every effect still registered is destroyed and its uid logged.
		int	fxCnt = mDictEffect.Count;
		Debug.LogWarning("forced remove effect(s).  count:" + fxCnt);
		foreach (KeyValuePair<int, GameObject> kvp in mDictEffect) {
			int nUid = kvp.Key;
			GameObject obj1 = kvp.Value;
			
			Destroy(obj1);
			obj1 = null;

			Debug.LogWarning(" - uid:" + nUid);
		}
		mDictEffect.Clear();
		
		mPlayedTextList.Clear();
		
		// The choice player and the staging camera are released too, so the next load builds its
		// own.
		mScenarioPlayerList.Clear();
		mScenarioPlayerSelect = null;
		if( mStagingCamera != null ){
			mStagingCamera.DestroyCamera();
			mStagingCamera = null;
		}
		
	}
	
	//! NGUI版の再生イベント終了チェック
	public bool CheckLoaded()
	{
		// Reports true while a load runs or any player, object dictionary or text log is left
		// over; both load coroutines refuse to start in that case.
		if ( mbLoading ) {
			return(true);
		}
		
		if( mObjDictList.Count > 0 ){
			return(true);
		}
		
		if( mPlayedTextList.Count > 0 ){
			return(true);
		}
		
		if( mScenarioPlayerList.Count > 0 ){
			return(true);
		}
		
		return(false);
	}
	
	private IEnumerator co_WaitLoading()
	{
		while( Loading == true ){
			yield return null;
		}
	}
	
	//! シナリオのスキップ
	public void Skip()
	{
		// Calls PlayEnd on every player in the main list; for any player still playing, the
		// cycle-load scene is started first. The choice player is not affected.
		if( mbSkipOK == false ){
			return;
		}
		
		foreach( cScenarioPlayer player in mScenarioPlayerList ){
			if( player.IsPlaying() == true ){
				cScrCycleLoad.StartScene();
			}
			player.PlayEnd();
		}
	}
	
	/// <summary>
	/// Returns the live list rather than a copy; EndScenario empties it.
	/// </summary>
	public List<cSpeakPanelInfo> GetLog()
	{
		return mPlayedTextList;
	}
	
	//! 次シナリオID登録
	private void SetNextEventId(int id)
	{
		// Called by the choice player; a positive id makes co_StartEventScenario chain to that
		// event.
		mNextEventId = id;
	}
	
	public void Error()
	{
		// Read after each reward routine and by the end actions; it stays set until the next event
		// begins.
		mbError = true;
	}
	
	//! event01ヘッダー設定
	private cEvent01PanelTopInfo CreateEvent01PanelTopInfo(eScenarioEventType nEventType, ScenarioQueueData scndat0)
	{
		// Without queue data, the error is logged and null is returned.
		if (scndat0 == null) {
			Debug.LogError( "no ScenarioQueueData." );
			return null;
		}
		
		int nEvtId = scndat0.scenarioId;
		
		cEvent01PanelTopInfo evtInfo = new cEvent01PanelTopInfo();
		evtInfo.EventId = nEvtId;
		evtInfo.EventType = nEventType;
		evtInfo.SetEventSkill(scndat0.mainEffectID);
		// The text keys are built from the id; id 123 gives "event_title.123" and
		// "event_condition.123".
		evtInfo.EventTitle = cText.get ("event_title."+nEvtId);
		evtInfo.EventCondition = cText.get ("event_condition."+nEvtId);
		evtInfo.DressSlots = scndat0.relatedSlotList;
		evtInfo.EnableFriend = scndat0.contribByHelper;
		
		evtInfo.FriendDress = cMenuDollManager.GetManager().GetMainDollHelperBodyParts();
		
		return evtInfo;
	}
	
	private void SetEventHeader(GameObject head0, ScenarioQueueData scndat0)
	{
		if (head0 == null) {
			Debug.LogError( "no header-prefab." );
			return;
		}

		// The event type comes from the field that co_LoadEventScenario sets.
		cEvent01PanelTopInfo evtInfo = CreateEvent01PanelTopInfo(mEventType, scndat0);
		
		cEvent01PanelTopInfoView view = head0.GetComponent<cEvent01PanelTopInfoView>();
		view.SetInfo( evtInfo );
	}
	
	// 開始ボイス
	private void PlayEventAnimation(GameObject head0)
	{
		// The animation is started on the view found on the header panel.
		if (head0 == null) {
			Debug.LogError( "no header-prefab." );
			return;
		}
		
		cEvent01PanelTopInfoView view = head0.GetComponent<cEvent01PanelTopInfoView>();
		view.PlayAnimation();
	}
	
	//  終了ボイス
	private void StopEventAnimation(GameObject head0)
	{
		// The animation is stopped on the view found on the header panel.
		if (head0 == null) {
			Debug.LogError( "no header-prefab." );
			return;
		}
		
		cEvent01PanelTopInfoView view = head0.GetComponent<cEvent01PanelTopInfoView>();
		view.StopAnimation();
	}
	
	/// <summary>
	/// Unlike the queue-data overload, the title and condition come from mEventId, and EnableFriend
	/// depends on whether helper parts exist.
	/// </summary>
	private void SetEventHeader(GameObject head0, int nEvtId)
	{
		cEvent01PanelTopInfo evtInfo = new cEvent01PanelTopInfo();
		evtInfo.EventId = nEvtId;
		evtInfo.EventType = mEventType;
		evtInfo.SetEventSkill(string.Empty);
		evtInfo.EventTitle = cText.get ("event_title."+mEventId);
		evtInfo.EventCondition = cText.get ("event_condition."+mEventId);
		evtInfo.DressSlots = null;
		
		evtInfo.FriendDress = cMenuDollManager.GetManager().GetMainDollHelperBodyParts();
		evtInfo.EnableFriend = evtInfo.FriendDress != null;
		
		if (head0 == null) {
			Debug.LogError( "no header-prefab." );
			return;
		}
		
		cEvent01PanelTopInfoView view = head0.GetComponent<cEvent01PanelTopInfoView>();
		view.SetInfo( evtInfo );
	}
	
	/// <summary>
	/// Does nothing when the manager or the main doll is missing.
	/// </summary>
	private void UpdateMainDollStatus(){
		cMenuDollManager manager = cMenuDollManager.GetManager();
		if (manager == null)
		{
			return;
		}
		cMenuDoll mainDoll = manager.GetMainDoll();
		if (mainDoll == null)
		{
			return;
		}
		mainDoll.ResetStatus();
	}
	
	//! シナリオタイプ定義
	public enum eScenarioEventType
	{
		/// <summary>
		/// The values run from 0 to 3; the post request sends the value cast to int.
		/// </summary>
		Progress=0,	//!< 進行型
		Conditional,	//!< 条件型
		Date,		//!< 日程型
		Random		//!< ランダム型
	}
}
