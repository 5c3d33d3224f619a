/*
 * Runs scene transitions for scene groups kept as child objects of the "Scene" root, each loaded
 * from a Resources prefab on first use. Start, end and change run as coroutines that send a fixed
 * series of phase messages to the group object; handlers may register tasks on the context's
 * WaitListener, and the coroutine waits until TaskCount reaches zero before the next phase.
 * Requests can also be queued in PoolContextList and run one by one by FlushAllScene, which groups
 * them by observer group and waits for each request's callback. Static fields hold the saved
 * context, the latest context and the flush state.
 */
using UnityEngine;
using GameSys;
using System;
using System.Collections;
using System.Collections.Generic;

public class cSceneLoader : MonoBehaviour {

	/// <summary>
	/// Holds one transition: the scene and group being left, the target, an optional message
	/// broadcast around the switch, and the listener that phase handlers fill with wait tasks. The
	/// fields id through ObserveGroup are used only by queued requests.
	/// </summary>
	public class SceneChangeContext
	{
		public int id;					//リクエストID
		public bool Changable;			//変更可能

		public bool Savable;			//ロード後、保存する
		public Action CallBack;			//コールバック
		public bool CanStepOver;	//通り抜け可能
		public bool PreloadError;		//通信エラー

		public cSceneObserver.Group ObserveGroup;	//監視対象グループ

		/// <summary>
		/// Scene names start empty rather than null, and each new context gets its own
		/// WaitListener.
		/// </summary>
		public SceneChangeContext()
		{
			sceneFrom = string.Empty;
			sceneCurrent = string.Empty;
			loadInvoke = null;
			messageObj = null;
			listener = new WaitListener();
		}

		public string sceneFrom { get; set; }				//遷移元シーン
		public cSceneGroup.Group sceneFromGroup { get; set; }	//遷移元グループ

		public string sceneCurrent { get; set; }				//遷移先シーン
		public cSceneGroup.Group sceneCurrentGroup { get; set; }	//遷移先グループ

		public string loadInvoke { get; protected set; }		//シーン遷移前イベント
		public object messageObj { get; protected set; }	//シーン遷移前イベントに渡すオブジェクト

		public WaitListener listener { get; protected set; }

		/// <summary>
		/// Copies the scene fields, loadInvoke, messageObj and the listener reference; id,
		/// Changable, Savable, CallBack, CanStepOver, PreloadError and ObserveGroup keep their
		/// defaults in the copy.
		/// </summary>
		public SceneChangeContext Copy()
		{
			SceneChangeContext context = new SceneChangeContext();
			context.sceneFrom = this.sceneFrom;
			context.sceneFromGroup = this.sceneFromGroup;
			context.sceneCurrent = this.sceneCurrent;
			context.sceneCurrentGroup = this.sceneCurrentGroup;
			context.loadInvoke = this.loadInvoke;
			context.messageObj = this.messageObj;
			context.listener = this.listener;
			return context;
		}

		/**
		 * @brief 次のシーン情報を登録する
		 * @param[in] sceneGroup 遷移先のシーン名グループ
		 * @param[in] sceneName 遷移先のシーン名
		 * @param[in] _req_load_invoke 遷移直前に送信するメッセージ名
		 * @param[in] _message_obj 遷移直前に送信するメッセージ
		 */
		public void SetNext(cSceneGroup.Group sceneGroup, string sceneName, string _req_load_invoke, object _message_obj) {
			// A null message name also drops the message object, so a message is only kept
			// together with a name.
			if(_req_load_invoke == null){
				this.loadInvoke = null;
				this.messageObj = null;
			} else {
				this.loadInvoke = _req_load_invoke;
				this.messageObj = _message_obj;
			}

			// Shifts the current target into "from" before storing the new one. Example: current
			// Home/"Menu", then SetNext(Mission, "MissionSelect") gives from Home/"Menu" and
			// current Mission/"MissionSelect".
			sceneFromGroup	= sceneCurrentGroup;
			sceneFrom		= sceneCurrent;
			sceneCurrentGroup	= sceneGroup;
			sceneCurrent	= sceneName;
		}
		/// <summary>
		/// Drops the one-shot message and clears the listener's tasks.
		/// </summary>
		public void onLoaded() {
			loadInvoke = null;
			messageObj = null;
			listener.Clear();
		}
	}
	/// <summary>
	/// Each name is passed through ToString() as a SendMessage method name, so it must match the
	/// IMessageHandler method exactly; a mismatch is silently ignored because DontRequireReceiver
	/// is used.
	/// </summary>
	public enum Messages {
		IListenPreloadSceneWaitMessage,
		IListenSceneBootPhaseWaitMessage,
		IListenSceneStartingWaitMessage,
		ISceneStartNortifyMessage,
		IListenSceneEndingWaitMessage,
		IListenSceneShutdownWaitMessage,
		ISceneEndNortifyMessage,
	}
	/// <summary>
	/// Receivers are reached by method name through SendMessage, not through this interface type.
	/// Start runs boot, starting and start notify; end runs ending, shutdown and end notify;
	/// preload is sent only for queued preload requests.
	/// </summary>
	public interface IMessageHandler {
		//!<現在のシーンを読み出し中に呼ばれる
		void IListenPreloadSceneWaitMessage(IWaitListener listener);
		//!<切り替え先のシーンを起動する前に呼ばれる
		void IListenSceneBootPhaseWaitMessage(IWaitListener listener);
		//!<起動処理前に呼ばれる
		void IListenSceneStartingWaitMessage(IWaitListener listener);
		//!<起動通知
		void ISceneStartNortifyMessage(IWaitListener listener);
		//!<終了処理前に呼ばれる
		void IListenSceneEndingWaitMessage(IWaitListener listener);
		//!<終了処理
		void IListenSceneShutdownWaitMessage(IWaitListener listener);
		//!<終了通知
		void ISceneEndNortifyMessage(IWaitListener listener);
	}

	/// <summary>
	/// GetMan looks the loader up by this object name, so the component must sit on a GameObject
	/// named "Scene".
	/// </summary>
	public const string SceneRootObjectName = "Scene";
	/// <summary>
	/// Used both to find the UI root and as the prefab name under Prefabs/Gui/Menu.
	/// </summary>
	public const string UIRootName = "UI_2D";

	/// <summary>
	/// Replaced only when a start or change runs with bSaveContext true; ChangeScene and BackScene
	/// copy it, so its current scene becomes the next "from".
	/// </summary>
	private static SceneChangeContext context = new SceneChangeContext();  /// シーン遷移コンテキスト（保存する場合）
	/// <summary>
	/// Replaced by every co_StartScene and co_ChangeScene run, whether or not the context is saved.
	/// </summary>
	private static SceneChangeContext auto_save_context = new SceneChangeContext();  /// シーン遷移コンテキスト（保存しない場合）
	private GameObject mGUI;  /// UIシーンオブジェクト
	
	/// <summary>
	/// Set only by FlushScene; while true, ChangeScene and BackScene drop their requests, but
	/// StartScene and EndScene still run.
	/// </summary>
	public static bool IsChanging = false;
	/// <summary>
	/// Queue of pending requests, processed from index 0; AddSceneBase rejects a second entry with
	/// the same group and scene.
	/// </summary>
	public static List<SceneChangeContext> PoolContextList = new List<SceneChangeContext>();	//プールコンテキストリスト
	/// <summary>
	/// Increases once for each request accepted into the pool and is never reset here.
	/// </summary>
	static int context_id = 0;	//リクエストID
	/// <summary>
	/// Invoked once at the end of FlushScene; SetPreloadEndAction makes it reset itself to a no-op
	/// after running.
	/// </summary>
	public static Action EndAction = () => { return ;};		//管理終了時のコールバック
	/// <summary>
	/// Nothing in this class sets it; Flushing keeps waiting while it is true.
	/// </summary>
	public static bool WaitingChain = false;				//監視処理待機フラグ
	/// <summary>
	/// Stops a second FlushScene from running and makes co_ChangeScene skip its redirects during a
	/// flush.
	/// </summary>
	static bool FlushingNow = false;						//監視処理実行フラグ
	/// <summary>
	/// Default means no group is being observed; the first pooled request with a non-default group
	/// sets it, and only LeaveObserve resets it.
	/// </summary>
	static cSceneObserver.Group CurrentObserverGroup = cSceneObserver.Group.Default;	//監視中のグループ

	public static SceneChangeContext GetContext()
	{
		return context;
	}

	public static SceneChangeContext GetAutoSaveContext()
	{
		return auto_save_context;
	}

	/**
	 * @brief UIシーンオブジェクトを取得する
	 * @return UIシーンオブジェクト
	 */
	public GameObject GetGUIRoot() {
		return mGUI;
	}
	
	void Awake(){
	
	}
	
	/// <summary>
	/// The UI root is taken from the scene if present, otherwise instantiated; if the prefab is
	/// missing mGUI stays null and UIAllInactive returns early. UIAllInactive runs last so an
	/// instantiated UI is already in place.
	/// </summary>
	void Start () {
		mGUI = GameObject.Find(cSceneLoader.UIRootName);
		if(mGUI == null){
			UnityEngine.Object prefab = Resources.Load("Prefabs/Gui/Menu/"+cSceneLoader.UIRootName);
			if (prefab != null) {
				mGUI = Instantiate(prefab) as GameObject;
				mGUI.name = ReplaceCloneName(mGUI);
			}
		}

		InitSysDataManager();
		InitServerApi();
		InitInAppManager();
		InitIDBManager();
		
		this.UIAllInactive();
	}

	/**
	 * cSceneLoader取得
	 */
	public static cSceneLoader GetMan() {
		// Searches by name on every call and returns null if the root object or the component is
		// absent.
		GameObject obj = GameObject.Find(SceneRootObjectName);
		if (obj == null) {
			return null;
		}
		return obj.GetComponent<cSceneLoader>();
	}

	/// <summary>
	/// Broadcasts OnStartScene or OnEndScene with the message to the whole group subtree; does
	/// nothing if the loader or group object is absent.
	/// </summary>
	public static void SendBackKeyMessage(cSceneGroup.Group group, bool end, string message = "") {
		cSceneLoader manager = cSceneLoader.GetMan();
		if (manager != null) {
			GameObject obj = manager.FindSceneGroupObject(group.ToString());
			if (obj != null) {
				if(!end) {
					obj.BroadcastMessage("OnStartScene", message);
				}else{
					obj.BroadcastMessage("OnEndScene", message);
				}
			}
		}
	}

	public void SetRootSceneActive(bool active) {
		// Toggles each direct child of the root, that is, every scene group object.
		for(int i = this.transform.childCount ,j = 0; j < i ; j++) {
			Transform obj = this.transform.GetChild(j);
			if (obj == null) {
				continue;
			}
			obj.gameObject.SetActive(active);
		}
	}

	/**
	 * SysDataManager初期化
	 */
	void InitSysDataManager() {
		// A result above zero is treated as failure: the data is saved with true and loaded again,
		// and a second failure sends onFirstTimeSysDataLoadingFailure to this object.
		int result = SysDataManager.Load();
		if (result > 0) {
			SysDataManager.Save(true);
			result = SysDataManager.Load();
			if(result > 0) {
				Debug.Log("SysDataManager fatal error!!!");
				SendMessage("onFirstTimeSysDataLoadingFailure");
				return;
			}
		}else{
			cSmartbeatUtl.SetUserId(string.Empty);

		}
	}
	void InitServerApi() {
		ServerApi.InitServerApi(ServerAccess.Instance);
	}
	void InitInAppManager() {
		InAppPurchaseManager manager = InAppPurchaseManager.Instance;
	}
	void InitIDBManager() {
		// Loads the IDB data before subscribing to user_data changes.
		IDBManager.Instance.Load();


		IDBManager.OnIDBDataChangedEventRegistry ER = IDBManager.Instance.GetDataChangedEventRegistry(GameSys.Data.IDB.eIDBD.user_data);
		// Removing the static handler before adding it keeps it registered only once even if this
		// runs again.
		ER.inGlobal -= OnUserUIDUpdateDelegate;
		ER.inGlobal += OnUserUIDUpdateDelegate;
	}

	/// <summary>
	/// Copies the user id from the changed IDB user data into the stored system data. An empty
	/// stored id is filled in with a log; a different id is overwritten with a warning; an equal id
	/// causes no save. The cast throws if the data is not UserCommonData.
	/// </summary>
	public static void OnUserUIDUpdateDelegate(GameSys.Data.IDB.eIDBD idbd, GameSys.Data.IDB.BaseIDBDate idbdata, string[] keys) {
		GameSys.Data.IDB.Impl.UserCommonData data = (GameSys.Data.IDB.Impl.UserCommonData)idbdata;
		string oldId = SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val;

		if(string.IsNullOrEmpty(oldId)) {
			SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val = data.userId;
			SysDataManager.SaveAt<SystemData.CommData>();
			Debug.Log("■Updated UID / " + data.userId);
			
		}else if(!oldId.Equals(data.userId)) {
			SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val = data.userId;
			SysDataManager.SaveAt<SystemData.CommData>();
			Debug.LogWarning("■Updated newer UID / old:" + oldId + " new:" + data.userId);
		}
	}

	/// <summary>
	/// For each child of Camera/Anchor/Panel, the child itself is activated while all of its own
	/// children are deactivated, leaving panels on and their contents hidden.
	/// </summary>
	public void UIAllInactive() {
		if (mGUI == null) {
			return;
		}
		Transform cameraAnchorObj = mGUI.transform.Find("Camera/Anchor/Panel");
		for(int i = cameraAnchorObj.childCount,j = 0; j < i ; j++) {
			Transform obj = cameraAnchorObj.GetChild(j);
			obj.gameObject.SetActive(true);
			ChangeChildActive(obj, false);
		}
	}

	/**
	 * @brief シーングループオブジェクトを取得する
	 * @param[in] sceneObjName シーングループのオブジェクト名
	 * @return シーングループオブジェクト
	 */
	private GameObject FindSceneGroupObject(string sceneObjName) {

		// Transform.Find with a plain name searches only direct children of the root.
		Transform trans = this.transform.Find(sceneObjName);
		if(trans == null) {
			return null;
		}
		return trans.gameObject;
	}

	/// <summary>
	/// Returns the existing group object if there is one; otherwise instantiates
	/// Prefabs/Scenes/&lt;group&gt;, strips "(Clone)" and parents it under the root so later
	/// lookups by group name find it. Returns null when no prefab exists.
	/// </summary>
	private GameObject CreateSceneGroupObject(cSceneGroup.Group sceneGroup) {
		string sceneGroupStr = sceneGroup.ToString();
		GameObject obj = null;
		Debug.Log(sceneGroupStr);
		obj = FindSceneGroupObject(sceneGroupStr);
		if(obj != null) {
			return obj;
		}
		Debug.Log("CreateSceneGroupObject - " + sceneGroupStr);
		UnityEngine.Object prefab = Resources.Load("Prefabs/Scenes/" + sceneGroupStr);
		if (prefab != null) {
			obj = Instantiate(prefab) as GameObject;
			obj.name = ReplaceCloneName(obj);
			obj.transform.parent = this.transform;
		}

		prefab = null;

		return obj;
	}
	
	public void StartScene(cSceneGroup.Group sceneGroup, string sceneName=null, bool bSaveContext=false) {
		StartScene(sceneGroup, sceneName, null, null, bSaveContext);
	}

	/// <summary>
	/// A fresh context is used, so "from" is empty and the saved context is only replaced when
	/// bSaveContext is true.
	/// </summary>
	public void StartScene(cSceneGroup.Group sceneGroup, string sceneName, string loadInvoke, object messageObj, bool bSaveContext = false) {
		SceneChangeContext context = new SceneChangeContext();
		context.SetNext(sceneGroup, sceneName, loadInvoke, messageObj);
		StartCoroutine(co_StartScene(context, bSaveContext));
	}
	
	public void EndScene(cSceneGroup.Group sceneGroup, string sceneName=null, bool bDestroySceneGroup=false) {
		EndScene(sceneGroup, sceneName, null, null, bDestroySceneGroup);
	}

	public void EndScene(cSceneGroup.Group sceneGroup, string sceneName, string loadInvoke, object messageObj, bool bDestroySceneGroup = false) {
		SceneChangeContext context = new SceneChangeContext();
		context.SetNext(sceneGroup, sceneName, loadInvoke, messageObj);
		// The second SetNext moves the target into "from", so sceneFromGroup equals sceneGroup;
		// co_EndSceneProcess looks up the group to shut down by sceneFromGroup.
		context.SetNext(sceneGroup, sceneName, loadInvoke, messageObj);
		StartCoroutine(co_EndScene(context, bDestroySceneGroup));
	}

	public void ChangeScene(cSceneGroup.Group sceneGroup, string sceneName = null, bool bDestroySceneGroup = false, bool bRepeat = true ) {
		if (IsChanging) {
			return;
		}
		// Starts from a copy of the saved context, so the scene being left is the last saved
		// target; the change is always saved.
		SceneChangeContext context = GetContext().Copy();
		context.SetNext(sceneGroup, sceneName, null, null);
		StartCoroutine(co_ChangeScene( context, true, bDestroySceneGroup, bRepeat ));
	}

	public void BackScene(bool bDestroySceneGroup = false ) {
		if (IsChanging) {
			return;
		}
		SceneChangeContext context = GetContext().Copy();
		// Targets the saved "from" scene. Example: saved from Home/"Menu", current
		// Mission/"Select" gives from Mission/"Select", current Home/"Menu", so two BackScene
		// calls go back and forth.
		context.SetNext(context.sceneFromGroup, context.sceneFrom, null, null);
		StartCoroutine(co_ChangeScene( context, true, bDestroySceneGroup, true ));
	}

	public void ChangeScene(
		cSceneGroup.Group sceneCurrentGroup,
		string sceneCurrentName,
		cSceneGroup.Group sceneFromGroup,
		string sceneFromName,
		bool bDestroySceneGroup = false
	) {
		if (IsChanging) {
			return;
		}
		// The two SetNext calls set both ends explicitly; the context is not saved because
		// bSaveContext is false.
		SceneChangeContext context = new SceneChangeContext();
		context.SetNext(sceneFromGroup, sceneFromName, null, null);
		context.SetNext(sceneCurrentGroup, sceneCurrentName, null, null);
		StartCoroutine(co_ChangeScene( context, false, bDestroySceneGroup, true ));
	}

	public void ChangeScene( string sceneStr ) {

		if (IsChanging) {
			return;
		}
		// Expects "Action/Group/Scene", for example "Change/Mission/MissionSelect" calls
		// ChangeScene(GetGroup("Mission"), "MissionSelect"); any other part count or an unknown
		// action does nothing.
		var spl = sceneStr.Split('/');
		if (spl.Length != 3) {
			return;
		}

		//シーングループ取得
		cSceneGroup.Group gr = cSceneGroup.Group.Common;
		gr = cSceneGroup.GetGroup(spl[1]);
		//シーン名
		string scene = spl[2];
		//挙動取得
		string seikaku = spl[0];
		
		switch( seikaku ) {
		case "Start":
			StartScene( gr, scene );
			break;
		case "End":
			EndScene(  gr, scene );
			break;
		case "Change":
			ChangeScene(  gr, scene );
			break;
		default:
			break;
		}

	}

	/**
	 * @brief 指定したシーンを追加プリロードキューに登録する
	 * @param[in] sceneGroup 統合シーン名グループ
	 * @param[in] sceneName シーン名
	 */
	public void PreloadStartScene(cSceneGroup.Group sceneGroup, string sceneName, cSceneObserver.Group group=cSceneObserver.Group.Default, bool can_step_over=false ) {
		// Preload variants send the preload message at once and leave CallBack null, so a flush
		// waits until PoolContextCallBack supplies one.
		AddSceneBase(true, sceneGroup, sceneName, false, false, group, can_step_over);
	}

	public void PreloadChangeScene(cSceneGroup.Group sceneGroup, string sceneName, cSceneObserver.Group group=cSceneObserver.Group.Default, bool can_step_over=false ) {
		AddSceneBase(true, sceneGroup, sceneName, true, true, group, can_step_over);
	}

	/// <summary>
	/// Add variants get a no-op callback at once, so a flush can run them without waiting; the
	/// Change variants mark the request savable and changable.
	/// </summary>
	public void AddStartScene(cSceneGroup.Group sceneGroup, string sceneName, cSceneObserver.Group group=cSceneObserver.Group.Default, bool can_step_over=false ) {
		AddSceneBase(false, sceneGroup, sceneName, false, false, group, can_step_over);
	}

	public void AddChangeScene(cSceneGroup.Group sceneGroup, string sceneName, cSceneObserver.Group group=cSceneObserver.Group.Default, bool can_step_over=false ) {
		AddSceneBase(false, sceneGroup, sceneName, true, true, group, can_step_over);
	}

	private void AddSceneBase(bool preload_flg, cSceneGroup.Group sceneGroup, string sceneName, bool savable = false, bool changable = false, cSceneObserver.Group group=cSceneObserver.Group.Default, bool can_step_over = false ) {
		// A request whose group and scene are already pooled is ignored.
		if (CheckPoolContext(sceneGroup,sceneName)) {
			return;
		}
		// The name is not used; this only disables the footer buttons.
		ChangeChildButtonActive("common09", false);
		SceneChangeContext context = new SceneChangeContext();
		context.id = context_id++;
		context.Savable = savable;
		context.Changable = changable;
		context.SetNext( sceneGroup, sceneName, null, null);

		context.CanStepOver = can_step_over;	//通り抜け可能
		context.PreloadError = false;
		//観測グループを設定する
		context.ObserveGroup = group;

		if (preload_flg) {
			PoolContextList.Add( context );
			StartCoroutine(co_PreloadSceneProcess(context));
		} else {
			context.CallBack = () => { return; };
			PoolContextList.Add( context );
		}
	}

	/// <summary>
	/// Matches on the target group and scene only.
	/// </summary>
	private bool CheckPoolContext(cSceneGroup.Group sceneGroup, string sceneName) {
		SceneChangeContext context = null;
		context = PoolContextList.Find(poolContext => poolContext.sceneCurrentGroup == sceneGroup && poolContext.sceneCurrent == sceneName);
		return context != null;
	}

	/**
	 * @brief プリロードシーン処理
	 * @param[in] reqContext シーン遷移情報
	 */
	private IEnumerator co_PreloadSceneProcess(SceneChangeContext reqContext) {

		// Creates the group object if needed and sends the preload message with a cleared
		// listener, without waiting on its tasks.
		GameObject rootObj = CreateSceneGroupObject(reqContext.sceneCurrentGroup);
		if(rootObj != null) {
			//実行前の拡張処理
			reqContext.listener.Clear();
			rootObj.SendMessage(Messages.IListenPreloadSceneWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
		}
		yield break;
	}

	public void FlushAllScene() {
		StartCoroutine(FlushScene());
	}

	/// <summary>
	/// The appended lambda runs after the action and puts a no-op back, so the action runs once; an
	/// EndAction set from inside the action itself is replaced by that reset.
	/// </summary>
	public static void SetPreloadEndAction(Action action) {
		EndAction = action;
		EndAction += ()=>{ EndAction = () => { return ;} ; };
	}

	public static void ClearEndAction() {
		EndAction = () => { return ;} ;
	}

	/// <summary>
	/// True when nothing is pooled or the first pooled request still has no CallBack.
	/// </summary>
	public static bool CheckApiFinished() {
		return ((PoolContextList == null) 
			|| (PoolContextList.Count <= 0) 
			|| (PoolContextList[0].CallBack == null));
	}

	/*
	 * @brief Flush処理
	 */
	private IEnumerator FlushScene() {
		//二度実行禁止
		if (FlushingNow) {
			yield break;
		}
		// The steps run in order: mark flushing, block changes and footer buttons, process the
		// queue, clear it, unblock changes, run EndAction, then clear FlushingNow. EndAction
		// therefore runs while FlushingNow is still true.
		FlushingNow = true;

		//シーン変更不可能
		IsChanging = true;
		ChangeChildButtonActive("common09",false);

		Debug.LogWarning("Flushing");
		foreach( var con in PoolContextList)
		{
			Debug.LogWarning("current:{0}:{1} from:{2}:{3}", con.sceneCurrentGroup, con.sceneCurrent, con.sceneFromGroup, con.sceneFrom);
		}
		yield return StartCoroutine(Flushing());
		Debug.LogWarning("Flushing end");
		PoolContextList.Clear();

		IsChanging = false;
		if (EndAction != null){
			EndAction();
		}
		ChangeChildButtonActive("common09",true);
		FlushingNow = false;
		yield break;
	}

	/// <summary>
	/// Each head request is awaited and then removed. Afterwards it waits while a group is observed
	/// or WaitingChain is set; requests added during that wait are flushed recursively, and that
	/// call ends this one.
	/// </summary>
	private IEnumerator Flushing() {
		while( PoolContextList.Count > 0 ) {
			SceneChangeContext Context = PoolContextList[0];
			yield return StartCoroutine(StartCallBack(Context));
			PoolContextList.Remove(Context);
		}
		//監視が終わるまで素通しを待機
		while(CurrentObserverGroup != cSceneObserver.Group.Default || WaitingChain) {
			if (PoolContextList.Count != 0) {
				yield return StartCoroutine(Flushing());
				yield break;
			}
			yield return null;
		}
	}

	private IEnumerator StartCallBack(SceneChangeContext Context) {
		//Defaultの場合、最初の監視グループに初期化
		if (CurrentObserverGroup == cSceneObserver.Group.Default && Context.ObserveGroup != cSceneObserver.Group.Default) {
			CurrentObserverGroup = Context.ObserveGroup;
		}
		//観測中のと異なるグループの場合
		while(Context.ObserveGroup != CurrentObserverGroup) {
			if (CurrentObserverGroup == cSceneObserver.Group.Default) {
				break;
			}
			SceneChangeContext NextContext = GetGroupNextContext(CurrentObserverGroup);
			if (NextContext != null) {
				PoolContextList.Remove(NextContext);
				yield return StartCoroutine(StartCallBack(NextContext));
			}
			yield return null;
		}
		// A preloaded request blocks here until PoolContextCallBack sets its callback; this
		// includes requests marked with PreloadError.
		while (Context.CallBack == null) {
			yield return null;
		}
		if (!Context.PreloadError) {
			if (!Context.Changable) {
				// The start or change is launched without waiting for it, and the callback runs
				// right after the launch.
				StartCoroutine(co_StartScene(Context, Context.Savable));
			} else {
				StartCoroutine(co_ChangeScene(Context, Context.Savable, false, true));
			}
			Context.CallBack();
			// A changable request without CanStepOver waits for its scene object to become active
			// and then for it to become inactive again, so it holds the queue for as long as that
			// scene is shown.
			while(Context.Changable && !Context.CanStepOver &&! GetMan().IsActiveScene(Context.sceneCurrentGroup, Context.sceneCurrent)) {
				yield return null;
			}
			while (!Context.CanStepOver && GetMan().IsActiveScene(Context.sceneCurrentGroup, Context.sceneCurrent)) {
				yield return null;
			}
		}else {
			// On a preload error the scene is not started; only the callback runs.
			Context.CallBack();
		}
		yield break;
	}

	public static SceneChangeContext GetPoolContext(cSceneGroup.Group sceneGroup, string sceneName) {
		// Returns the last match; AddSceneBase rejects duplicates, so normally at most one
		// matches.
		return PoolContextList.FindLast(x => x.sceneCurrentGroup == sceneGroup && x.sceneCurrent == sceneName);
	}

	/// <summary>
	/// Returns the earliest pending request in queue order for the group.
	/// </summary>
	public static SceneChangeContext GetGroupNextContext(cSceneObserver.Group group) {
		return PoolContextList.Find(x => x.ObserveGroup == group);
	}

	/// <summary>
	/// Supplying the callback releases the matching request in StartCallBack; an unknown scene is
	/// ignored.
	/// </summary>
	public static void PoolContextCallBack(cSceneGroup.Group sceneGroup, string sceneName, Action callback) {
		SceneChangeContext context = GetPoolContext(sceneGroup, sceneName);
		if (context != null) {
			context.CallBack = callback;
		}
	}

	/// <summary>
	/// The request still needs a callback from PoolContextCallBack before the flush moves past it.
	/// </summary>
	public static void PoolContextPreloadError(cSceneGroup.Group sceneGroup, string sceneName) {
		SceneChangeContext context = GetPoolContext(sceneGroup, sceneName);
		if (context != null) {
			context.PreloadError = true;
		}
	}

	/// <summary>
	/// Ends the current observation so StartCallBack and Flushing can move on to other groups.
	/// </summary>
	public static void LeaveObserve() {
		CurrentObserverGroup = cSceneObserver.Group.Default;
	}
	
	/// <summary>
	/// Uses activeSelf, so a scene counts as active even if its group object is inactive.
	/// </summary>
	public bool IsActiveScene(cSceneGroup.Group sceneGroup, string sceneName) {
		Transform root;
	
		root = this.transform.Find(sceneGroup.ToString());
		if( root == null ) {
			return false;
		}
		var scene = root.Find(sceneName);
		if( scene == null ) {
			return false;
		}
		return IsActiveScene(scene.gameObject);
	}
	
	public bool IsActiveScene(GameObject obj) {
		return obj.activeSelf;
	}
	
	public GameObject GetSceneObject(cSceneGroup.Group sceneGroup, string sceneName) {
		Transform root;
	
		root = this.transform.Find(sceneGroup.ToString());
		if( root == null ) {
			return null;
		}
		var scene = root.Find(sceneName);
		if( scene == null ) {
			return null;
		}
		return scene.gameObject;
	}


	/**
	 * @brief シーン遷移処理
	 * @param[in] reqContext シーン遷移情報
	 * @param[in] bSaveContext シーン遷移情報の保存の有無
	 */
	private IEnumerator co_StartSceneProcess(SceneChangeContext reqContext, bool bSaveContext) {
		// Does nothing if the group prefab cannot be found. The message is broadcast only when
		// both name and object are set, before any phase runs.
		GameObject rootObj = CreateSceneGroupObject(reqContext.sceneCurrentGroup);
		if(rootObj != null) {
			//ここに起動と同時処理
			Debug.Log("co_StartScene");
			if(reqContext.loadInvoke != null && reqContext.messageObj != null) {
				//メッセージを投げて自動で処理をするものがあれば
				rootObj.BroadcastMessage(reqContext.loadInvoke, reqContext.messageObj);
			}

			//実行前の拡張処理
			reqContext.listener.Clear();
			// Handlers add tasks during this synchronous SendMessage call, and the loop waits
			// until all have finished.
			rootObj.SendMessage(Messages.IListenSceneBootPhaseWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			while(reqContext.listener.TaskCount > 0) {
				yield return null;
			}

			//起動前の拡張処理
			reqContext.listener.Clear();
			// The group and MenuManager share one listener, so the wait covers both.
			rootObj.SendMessage(Messages.IListenSceneStartingWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			// メニュー関係の統括
			GameObject menuManagerObj = GameObject.Find("MenuManager");
			if(menuManagerObj != null) {
				menuManagerObj.SendMessage(Messages.IListenSceneStartingWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			}
			while(reqContext.listener.TaskCount > 0) {
				yield return null;
			}

			//起動通知
			rootObj.SendMessage(Messages.ISceneStartNortifyMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			if(menuManagerObj != null) {
				// メニュー関係の統括
				menuManagerObj.SendMessage(Messages.ISceneStartNortifyMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			}

			yield return null;
		}
	}

	/**
	 * @brief シーン終了処理
	 * @param[in] reqContext シーン遷移情報
	 * @param[in] bDestroyScene シーングループの自動破棄の有無
	 * @note Common以外
	 */
	private IEnumerator co_EndSceneProcess(SceneChangeContext reqContext, bool bDestroyScene) {
		// Shuts down the group being left, found by sceneFromGroup; if no such child exists only a
		// frame is yielded.
		Transform trans = this.transform.Find(reqContext.sceneFromGroup.ToString());
		Debug.Log("co_EndScene");
		if(trans != null) {
			Debug.Log(trans.name);
			GameObject sceneGroupObj = trans.gameObject;
			reqContext.listener.Clear();
			//終了前の拡張処理
			sceneGroupObj.SendMessage(Messages.IListenSceneEndingWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			GameObject menuManagerObj = GameObject.Find("MenuManager");
			if(menuManagerObj != null) {
				// メニュー関係の統括
				menuManagerObj.SendMessage(Messages.IListenSceneEndingWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			}
			while(reqContext.listener.TaskCount > 0) {
				yield return null;
			}

			//終了処理
			reqContext.listener.Clear();
			sceneGroupObj.SendMessage(Messages.IListenSceneShutdownWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			while(reqContext.listener.TaskCount > 0) {
				yield return null;
			}

			//終了通知
			reqContext.listener.Clear();
			sceneGroupObj.SendMessage(Messages.ISceneEndNortifyMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);

			// Here the message is broadcast to the outgoing group after the end notice, whereas
			// start sends it before the boot phase.
			if(reqContext.loadInvoke != null && reqContext.messageObj != null) {
				//メッセージを投げて自動で処理をするものがあれば
				sceneGroupObj.BroadcastMessage(reqContext.loadInvoke, reqContext.messageObj);
			}

			//シーングループオブジェクトを削除する
			if (bDestroyScene && trans.name != "Common") {	//DestroyScene()内で共通シーンは削除しない
				Destroy(sceneGroupObj);
			}
		}
		yield return null;
	}

	/**
	 * @brief シーン起動処理
	 * @param[in] reqContext シーン遷移情報
	 * @param[in] bSaveContext シーン遷移情報の保存の有無
	 */
	private IEnumerator co_StartScene(SceneChangeContext reqContext, bool bSaveContext) {
		if (bSaveContext) {
			context = reqContext;
		}

		auto_save_context = reqContext;

		//おおもとのUI削除
		ChangeChildButtonActive("common09",false);
		
		yield return StartCoroutine(co_StartSceneProcess(reqContext, bSaveContext));
		
		//おおもとのUI削除
		ChangeChildButtonActive("common09",true);
	}

	/**
	 * @brief シーン終了処理
	 * @param[in] reqContext シーン遷移情報
	 * @param[in] bDestroyScene シーングループのオブジェクトを自動破棄の有無
	 */
	private IEnumerator co_EndScene(SceneChangeContext reqContext, bool bDestroyScene) {
		//おおもとのUI削除
		ChangeChildButtonActive("common09",false);

		yield return StartCoroutine(co_EndSceneProcess(reqContext, bDestroyScene));

		//おおもとのUI削除
		ChangeChildButtonActive("common09",true);
	}

	/// <summary>
	/// Per-instance lock held by co_ChangeScene from shutdown until the new scene has started.
	/// </summary>
	private bool m_change_scene_wait = false;

	/**
	 * @brief シーン遷移処理
	 * @param[in] reqContext シーン遷移情報
	 * @param[in] bSaveContext シーン遷移情報の保存の有無
	 * @param[in] bDestroyScene シーンオブジェクトを自動破棄の有無
	 */
	private IEnumerator co_ChangeScene(SceneChangeContext reqContext, bool bSaveContext, bool bDestroyScene, bool bRepeat = true) {
		// With bRepeat the change waits for the lock; without it the change is dropped while
		// another is running.
		if (bRepeat) {
			while (m_change_scene_wait) yield return null;
		} else {
			if (m_change_scene_wait) yield break;
		}
		
		// Outside a flush, leaving a saved "RoundResult" ends that scene instead and sets an end
		// action that later picks the target by tutorial state. EndAction runs only when a
		// FlushScene finishes, so the redirect happens on the next flush.
		if (!FlushingNow && context.sceneCurrent == "RoundResult") {
			SetPreloadEndAction(() => {
				if (SingletonBehaviour<cTutorial>.Instance.IsEndRaceEvent()) {
					GetMan().ChangeScene(reqContext.sceneCurrentGroup, reqContext.sceneCurrent);
				} else {
					GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelect");
				}
			});
			EndScene(cSceneGroup.Group.Mission, "RoundResult");
			yield break;
		}
		
		if (bSaveContext) {
			context = reqContext;
		}
		auto_save_context = reqContext;

		cScrNavigation.ChangeFooterButtonDisableFlag(true);
		
		// Taken just before shutdown and released after start or in the Menu branch.
		m_change_scene_wait = true;
		yield return StartCoroutine(co_EndSceneProcess(reqContext, bDestroyScene));

		bool HasSequence = SingletonBehaviour<cSequenceManager>.Instance.CheckSequence(reqContext);

		// When a sequence is pending for a move to "Menu", the Home/"Menu" scene is ended and a
		// flush is run instead; the flush's end action then changes to Home/"Menu" again.
		if (HasSequence && !FlushingNow && reqContext.sceneCurrent == "Menu") {
			m_change_scene_wait = false;
			// メニュー関係の統括
			GameObject menuManagerObj = GameObject.Find("MenuManager");
			if(menuManagerObj != null) {
				menuManagerObj.SendMessage(Messages.IListenSceneStartingWaitMessage.ToString(), reqContext, SendMessageOptions.DontRequireReceiver);
			}
			SetPreloadEndAction(() => {
				GetMan().ChangeScene(cSceneGroup.Group.Home, "Menu");
			});
			EndScene(cSceneGroup.Group.Home, "Menu");
			GetMan().FlushAllScene();
			yield break;
		}

		yield return StartCoroutine(co_StartSceneProcess(reqContext, bSaveContext));
		cScrNavigation.ChangeFooterButtonDisableFlag(false);
		m_change_scene_wait = false;
	}

	/// <summary>
	/// uiName is not used; true re-enables the footer buttons and false disables them.
	/// </summary>
	private void ChangeChildButtonActive(string uiName, bool bActive) {
		if (bActive) {
			cScrNavigation.ChangeFooterButtonDisableFlag(false);
		} else {
			cScrNavigation.ChangeFooterButtonDisableFlag(true);
		}
	}

	/// <summary>
	/// Affects direct children only.
	/// </summary>
	public static void ChangeChildActive(Transform trans, bool bActive) {
		for(int i = trans.childCount,j = 0; j < i ; j++) {
			Transform obj = trans.GetChild(j);
			obj.gameObject.SetActive(bActive);
		}
	}

	/**
	 * @brief シーングループのオブジェクトを削除する
	 * @param[in] sceneGroup シーン名のグループ
	 * @param[in] sceneName シーン名
	 * @note sceneName=nullは全てのシーン名を削除する
	 */
	public void DestroyScene(cSceneGroup.Group sceneGroup, string sceneName=null) {
		GameObject obj = FindSceneGroupObject(sceneGroup.ToString());
		if(obj == null) {
			return;
		}
		// Destroy takes effect after the current frame's update, so the child count taken before
		// the loop stays valid.
		for(int i = obj.transform.childCount,j = 0; j < i ; j++) {
			Transform trans = obj.transform.GetChild(j);
			if (trans == null) {
				continue;
			}
			bool bSecene = ((sceneName == null) || (trans.name == sceneName));
			Debug.Log("SceneGroup[{0}] SceneName[{1}] Destroy[{2}]", sceneGroup, trans.name, bSecene);
			if (bSecene) {
				Destroy(trans.gameObject);
			}
		}
		// With no scene name, the group object itself is destroyed as well.
		if (sceneName == null) {
			Destroy(obj);
		}
	}

	/// <summary>
	/// Instantiate appends "(Clone)"; removing it lets objects be found by their group or UI name.
	/// A null object gives an empty string.
	/// </summary>
	public static string ReplaceCloneName(GameObject go) {
		if (go == null) {
			return string.Empty;
		}
		return go.name.Replace("(Clone)", string.Empty);
	}
}
