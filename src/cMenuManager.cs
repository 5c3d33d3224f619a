/*
 * Menu scene controller, found by the object name in mObjName, that loads shared menu resources
 * once downloads finish, attaches the menu's helper components, and relays scene-loader start and
 * end notifications to the doll manager and sequence manager. DownloadEnd must run before
 * GetParamColor returns a container, and RemoveResources releases it again. The doll manager is
 * looked up or created on demand with each scene notification, so it needs no earlier setup call.
 */
using UnityEngine;

public class cMenuManager : cParentScene
{
	public const string mObjName = "MenuManager";

	private ParameterColorContainer mParamColor;

	

	// 定数:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::

	// メンバ変数:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::

	private bool mbApplicationEnd = false;
	private bool mbFriendRequest = false;
	public bool IsFriendRequest
	{
		set
		{
			this.mbFriendRequest = value;
		}
		get
		{
			return this.mbFriendRequest;
		}
	}

	// プロパティ:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::

	// バックロード:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::

	private ParameterColorContainer LoadCol(){
		ParameterColorContainer parameterColorContainer = null;
		FactoryAssetFromAssetBundle<ParameterColorContainer> factoryParamColor = 
			new FactoryAssetFromAssetBundle<ParameterColorContainer>();
		parameterColorContainer = factoryParamColor.load("Data", "ParameterColorContainer");
		return parameterColorContainer;
	}

	//解放:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
	public void RemoveResources()
	{
		// Unloads the container, then drops the reference so GetParamColor returns null rather
		// than an unloaded asset.
		Resources.UnloadAsset(this.mParamColor);
		this.mParamColor = null;
	}

	// メッセージ:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::

	// 関数:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
	void Awake()
	{
	}

	public ParameterColorContainer GetParamColor()
	{
		return this.mParamColor;
	}


	public void GameStart()
	{
		cGameObjectUtl.AddComponentOnce<cInfoViewButtonCreator>(this.gameObject);
		cGameObjectUtl.AddComponentOnce<cInfoViewPanelCreator>(this.gameObject);
		cGameObjectUtl.AddComponentOnce<cUserDataManager>(this.gameObject);
		cGameObjectUtl.AddComponentOnce<LocalPush>(this.gameObject);
	}
	//ダウンロード完了時にリソース読み込み--------------------------->
	public void DownloadEnd(){
		// Reads the color container from the "Data" asset bundle, which needs the downloaded
		// content to be present.
		mParamColor = 	LoadCol();
		cMenuTextManager.DownloadResourse();
		// サウンド
		SoundController.Instance.StartCoroutine(SoundController.Instance.DownloadResourse(false, false));
		
		//会話の読み込み		
		int questID = 1; 
		cText.Create(questID);
	
	}
	/**
		毎フレーム更新
	 */
	private void Update()
    {
		if (this.IsApplicationEnd()) {
			// An open web view is closed and the end request dropped instead of loading the
			// ApplicationEnd scene.
			if (cScrWebviewBase.IsActiveWebView == false) {
				cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "ApplicationEnd", false);
			} else {
				cScrWebviewBase.EndWebView();
				this.mbApplicationEnd = false;
			}
		}
    }

	private bool IsApplicationEnd()
    {
		return false;
	}
	
	public void CancelApplicationEnd()
	{
		this.mbApplicationEnd = false;
	}

	//<summary>幼児形態かどうか</summary>
	public bool IsAlternation()
	{
		cMenuDollManager menuDollManager = cMenuDollManager.GetManager();
		if (menuDollManager == null) return false;
		
		cMenuDoll mainDoll = menuDollManager.GetMainDoll();
		if (mainDoll == null) return false;
		
		// True means the main doll fails IsHaveLifeOK; a missing doll manager or main doll counts
		// as false.
		return (mainDoll.ParamInfo.IsHaveLifeOK() == false);
	}

	public static cMenuManager GetManager()
	{
        GameObject obj = GameObject.Find(cMenuManager.mObjName);
        // Returns null when no object with that name exists, and GetComponent yields null if the
        // object lacks this component.
        if (obj == null) return null;

        cMenuManager man = obj.GetComponent<cMenuManager>();
        return man;
	}

	/**
		メニューのドール制御用マネージャの作成
		
		@return  作成されたマネージャ
	 */
	public cMenuDollManager CreateMenuDollManager()
	{
		//メニューのドール制御用マネージャ
		GameObject menuDollManager = GameObject.Find("MenuDollManager");
		// An existing MenuDollManager object is reused, gaining the component if it has none.
		if(menuDollManager != null) {
			cMenuDollManager menuDollManager2 = menuDollManager.GetComponent<cMenuDollManager>();
			if(menuDollManager2 == null) {
				menuDollManager2 = menuDollManager.AddComponent<cMenuDollManager>();
			}
			return menuDollManager2;
		}
		
		Object objDollManager = Resources.Load("Prefabs/Menu/MenuDollManager");
		if(objDollManager == null) {
			return null;
		}
		GameObject newObjManager = Instantiate(objDollManager) as GameObject;
		if (newObjManager == null) {
			return null;//エラー
		}
		
		// Unity names instances like "MenuDollManager(Clone)"; stripping the suffix gives
		// "MenuDollManager", so the GameObject.Find above matches this object on later calls.
		newObjManager.name = newObjManager.name.Replace("(Clone)", string.Empty);
		return newObjManager.GetComponent<cMenuDollManager>();
	}
	
	private cMenuDollManager GetMenuDollManager()
	{
		// Each call may instantiate the manager, which is how scene notifications create it on
		// first use.
		return this.CreateMenuDollManager();	
	}

	/**
		シーン開始時のwhile待ち開始
	 */
	private void IListenSceneStartingWaitMessage(cSceneLoader.SceneChangeContext context)
	{
		// Base handling runs first; the doll manager is then told the scene started, except for
		// the Connecting scene, where no server connection is made.
		this.ListenSceneStartingWaitMessage(context.listener);
		
		cMenuDollManager menuDollManager = GetMenuDollManager();
		if(menuDollManager != null) {
			//通信サーバー接続(Connectingの時には通信しない）
			if (context.sceneCurrent != "Connecting") {
				menuDollManager.SceneStart(context.sceneCurrentGroup, context.sceneCurrent);
			}
		}
	}
	
	/**
		シーン遷移通知
	 */
	//ここはシーン開始の通知
	private void ISceneStartNortifyMessage(cSceneLoader.SceneChangeContext context)
	{
		this.SceneStartNortifyMessage(context.listener);
		
		cSceneLoader.SceneChangeContext sceneContext = cSceneLoader.GetContext();
		// Starts the sequence only when the notified scene is still the loader's current scene.
		if(sceneContext.sceneCurrent == context.sceneCurrent){
			SingletonBehaviour<cSequenceManager>.Instance.StartAction(0f);
		}
	}
    
	/**
		シーン終了時のwhile待ち開始
	 */
	private void IListenSceneEndingWaitMessage(cSceneLoader.SceneChangeContext context)
	{
		this.ListenSceneEndingWaitMessage(context.listener);
		
		cMenuDollManager menuDollManager = GetMenuDollManager();
		if(menuDollManager != null) {
			menuDollManager.SceneEnd(context.sceneCurrentGroup, context.sceneFromGroup, context.sceneFrom);
		}
	}
	
}
