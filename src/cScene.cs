/*
 * Base class for menu scenes. It builds each scene's GUI prefabs under the shared GUI panel and
 * selects a 2D background or the 3D menu background. Handlers that take a SceneChangeContext move
 * the scene through its phases: boot creates the background and the still-inactive UI and starts
 * BGM, starting activates the UI and plays group-100 tweens, start notify loads motions and logs,
 * and ending disables buttons and waits on group-101 tweens. Each phase ends by calling a virtual
 * hook with the context's listener so subclasses can add work. Protected helpers fill status
 * labels and parameter views found by path under the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// シーンの基底.
public abstract class cScene : cSceneBase
{
    /// <summary>
    /// Background selector passed to the static CreateBg2D: -1 leaves the current background
    /// untouched, 0 shows the 3D menu background, and any other value shows the 2D background child
    /// named "bg2d" plus this number.
    /// </summary>
    public int m_bg2d;

    /// <summary>
    /// GUI paths relative to the panel root. The first segment names the parent panel, which is
    /// created on demand. The same paths are used to create, find, activate and destroy every UI
    /// object this scene owns.
    /// </summary>
    public string[] mGUIObjectNames;

    /// <summary>
    /// When set, the starting phase ends the dedicated loading screen and the eyecatch before the
    /// UI is shown.
    /// </summary>
    public bool m_eyecatchOff = false;

    /// <summary>
    /// Both are read only by PlaySceneBGM, and only while this scene is the loader's current scene.
    /// </summary>
    public bool m_playBgm = false;
    public SoundController.BGMSituation mBgmSituation;

    /// <summary>
    /// When set, PlaySceneBGM clears the sound cache and then preloads the two id arrays below.
    /// </summary>
    public bool m_preload = false;
    public int[] m_PreloadSe = null;
    public int[] m_PreloadJingle = null;

    /// <summary>
    /// Passed to the character's LoadMotionByGroup in LoadSceneMotion; a null or empty array skips
    /// motion loading.
    /// </summary>
    public eMotionGroup[] m_MotionGroup = null;

    /// <summary>
    /// Lookup base for FindObj and for the path overload of CreateHelpIcon; it stays null until
    /// InitRoot runs.
    /// </summary>
    protected GameObject m_root;

    /// <summary>
    /// Null until the first SceneEndingWait fills it with the AddButtonEvent components of the
    /// exiting UI. The start-notify phase sends "startScene" to each entry.
    /// </summary>
    List<AddButtonEvent> button_event_list;

    /// <summary>
    /// Set to In at boot, Main after start notify and Out at ending; no handler here sets Pause.
    /// </summary>
    protected cScene.eState m_state;

    public bool NowLoading;

    /// <summary>
    /// Applied to every UIButton when the UI is activated in the starting phase, so a subclass can
    /// set it false beforehand to start with all buttons disabled.
    /// </summary>
    protected bool m_all_button_enabled = true;

    /// <summary>
    /// Prefab folder; CreateUI appends the full GUI path to it.
    /// </summary>
    private const string mResourcePath = "Prefabs/Gui/Menu/Scenes";
    /// <summary>
    /// Panel path relative to the GUI root. Every GUI lookup in this class starts from here.
    /// </summary>
    private const string mGuiPanelPath = "Camera/Anchor/Panel";

    protected cScene() { }
    
    /// <summary>
    /// Runs in the boot phase. A null name list creates nothing.
    /// </summary>
    protected void CreateUIList()
    {
        if (this.mGUIObjectNames == null) {
            return;
        }
        foreach (string guiName in this.mGUIObjectNames) {
            // UIを生成
            this.CreateUI(guiName);
        }
    }
    
    /// <summary>
    /// Does nothing if an object already exists at the path, so calling it again is harmless. For
    /// "Home/Top" it ensures the panel "Camera/Anchor/Panel/Home" exists and then instantiates
    /// "Prefabs/Gui/Menu/Scenes/Home/Top" under that panel.
    /// </summary>
    private void CreateUI(string uiName)
    {
        GameObject obj = this.FindUIObject(uiName);
        if (obj == null) {
            GameObject guiRoot = cSceneLoader.GetMan().GetGUIRoot();
            if (guiRoot == null) {
                return;
            }
            
            // Only the first segment is used here, as the name of the grouping panel.
            string[] splitPath = uiName.Split('/');
            if (splitPath.Length == 0) {
                Debug.LogError("illegal-path." + uiName);
                return;
            }
            
            // 親となるGameObjectを存在しなかったら生成する
            Transform panel = guiRoot.transform.Find(mGuiPanelPath + '/' + splitPath[0]);
            // The missing panel is created directly under the GUI panel root, so later scenes that
            // use the same first segment share it.
            if (panel == null) {
                Transform guiPanel = guiRoot.transform.Find(mGuiPanelPath);
                GameObject panelObj = cGameObjectUtl.CreateGameObjectName(splitPath[0], guiPanel, 13);
                panel = panelObj.transform;
            }
            
            // プレファブをインスタンス化
            string path = mResourcePath + '/' + uiName;

            // A load failure is logged and leaves nothing behind except a panel that may have been
            // created.
            obj = cGameObjectUtl.CreateGameObject(path, panel);
            if(obj == null) {
                Debug.LogError("load failed. : " + path);
                return;
            }
            
            // Created inactive; the starting phase activates it through ChangeUIListActive(true).
            obj.SetActive(false);
        }
    }
    
    /// <summary>
    /// Only the loader's current scene changes the background, so a scene booted alongside it does
    /// not override the background. Back-button and interim-indicator scenes are skipped.
    /// </summary>
    protected void CreateBg2D()
    {
        cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
        // Compared against the GameObject name, which doubles as the scene name (see SceneName).
        if (ctx.sceneCurrent != this.gameObject.name) {
            return;
        }

        // HACK:MenuBg を直に管理していた経緯があるため、そのうち底を汚す可能性あり、だが動くので
        //      一時的に晒す。
        if (this is cScrBackButton) {
            return;
        }

        if (this is cScrInterimIndicator) {
            return;
        }

        // Delegates to the static overload with this scene's serialized selector.
        CreateBg2D(m_bg2d);
    }
    
    /// <summary>
    /// Background children are kept and only deactivated, so switching back to a background number
    /// already seen reuses its object instead of loading it again.
    /// </summary>
    public static void CreateBg2D(int bg2d)
    {
        // -1 returns before anything is touched, so both the 2D and the 3D background keep their
        // current state.
        if (bg2d == -1) {
            return;
        }
        
        // A leading slash makes Find match only a root-level object of that name.
        GameObject bgParentObj = GameObject.Find("/bg2d_parent");
        Transform bgParent = (bgParentObj != null) ? bgParentObj.transform : null;
        
        // 既存のBG消す
        int childNum;
        Transform child;
        int i;
        if (bgParent == null) {
            // The first call creates the container at the scene root. There are no children yet,
            // so nothing needs hiding.
            bgParent = (new GameObject()).transform;
            bgParent.name = "bg2d_parent";
            TransformUtl.Reset(bgParent);
            // Scales every loaded 2D background by 1/640 on each axis.
            bgParent.localScale =new Vector3(1f/640, 1f/640, 1f/640);
        } else {
            // 既存BGをdisable
            childNum = bgParent.childCount;
            // Hides every existing background before one is chosen, so at most the selected one
            // ends up active.
            for (i = 0; i < childNum; i++) {
                child = bgParent.GetChild(i);
                if (child == null) {
                    continue;
                }
                
                child.gameObject.SetActive(false);
            }
        }
        
        // For a value of 3, the code below looks for the child "bg2d3", loads it through cMenuBg
        // only if it is absent, hides the 3D background and activates the child. A value of 0
        // instead shows the 3D background with all 2D children hidden.
        bool enableBg = (bg2d != 0);
        if (enableBg == true) {
            // bg2dを指定している場合は、2Dバックグラウンドを生成する
            
            // 生成済みなら探して処理を終了
            string childName = "bg2d" + bg2d;
            // The child name doubles as the cache key for a background that has already been
            // loaded.
            child = bgParent.Find(childName);
            if (child == null) {
                // ロードと生成
                child = cMenuBg.LoadBg2D(bg2d).transform;
                TransformUtl.Reset(child, bgParent);
                child.name = childName;
            }

            // 3D背景をdisableに
            cMenuBg.Display(false);
            
            // ロードした2D背景のactive
            child.gameObject.SetActive(true);
        } else {
            // 3D背景をactiveに
            cMenuBg.Display(true);
        }
    }

    /// <summary>
    /// Hides everything: CreateBg2D(0) deactivates the 2D children and shows the 3D background, and
    /// the next line hides the 3D background again.
    /// </summary>
    public static void DisableBg()
    {
        cScene.CreateBg2D(0);
        cMenuBg.Display(false);
    }
    
    /// <summary>
    /// Looks for "bg2d_parent" under the GUI panel, not at the scene root where CreateBg2D creates
    /// it. It returns quietly at the first missing link.
    /// </summary>
    public static void DestroyBg2D()
    {
        cSceneLoader loader = cSceneLoader.GetMan();
        GameObject guiRoot = (loader != null) ? loader.GetGUIRoot() : null;
        if (guiRoot == null) {
            return;
        }
        Transform guiPanel = guiRoot.transform.Find(mGuiPanelPath);
        if (guiPanel == null) {
            return;
        }
        
        // Destroying the container also destroys all cached background children under it.
        Transform bgParent = guiPanel.transform.Find("bg2d_parent");
        if (bgParent == null) {
            return;
        }
        
        GameObject.Destroy(bgParent.gameObject);
    }

    /// <summary>
    /// Tears down the UI objects listed in mGUIObjectNames when this scene component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        this.DestroyUIList();
    }
    
    protected void DestroyUIList()
    {
        if (this.mGUIObjectNames == null) {
            return;
        }
        foreach (string guiName in this.mGUIObjectNames) {
            GameObject obj = this.FindUIObject(guiName);
            if (obj == null) {
                continue;
            }
            
            GameObject.Destroy(obj);
        }
    }
    
    /// <summary>
    /// Does nothing when this scene's transform has no parent. In that case the UI stays in its
    /// current state, which in the starting phase means still inactive.
    /// </summary>
    public void ChangeUIListActive(bool bActive)
    {
        if (this.mGUIObjectNames == null) {
            return;
        }
        // Only the presence of a parent is checked; the parent itself is not used.
        Transform my = this.transform.parent;
        if (my == null) {
            return;
        }
        foreach (string guiName in this.mGUIObjectNames) {
            // UIをactive
            this.ChangeUIActive(guiName, bActive);
        }
    }
    
    public void ChangeUIListActive(string[] uiNames, bool bActive)
    {
        if (uiNames == null) {
            return;
        }
        Transform my = this.transform.parent;
        if (my == null) {
            return;
        }
        foreach (string guiName in uiNames) {
            // UIをactive
            this.ChangeUIActive(guiName, bActive);
        }
    }
    
    /// <summary>
    /// Returns the toggled object, or null when the path resolves to nothing.
    /// </summary>
    public GameObject ChangeUIActive(string uiName, bool bActive)
    {
        GameObject obj = this.FindUIObject(uiName);
        if (obj == null) {
            return null;
        }
        
        obj.SetActive(bActive);
        return obj;
    }
    
    /// <summary>
    /// Resolves a path relative to the GUI panel. Transform.Find also reaches inactive children, so
    /// this works on UI that CreateUI left disabled.
    /// </summary>
    public GameObject FindUIObject(string uiName)
    {
        if (cSceneLoader.GetMan() == null) {
            return null;
        }
        GameObject guiRoot = cSceneLoader.GetMan().GetGUIRoot();
        if (guiRoot == null) {
            return null;
        }
        
        Transform obj = guiRoot.transform.Find(mGuiPanelPath + '/' + uiName);
        if (obj == null) {
            return null;
        }
        
        return obj.gameObject;
    }

    /// <summary>
    /// Matches by name alone at any depth. Inactive objects are included, and the root itself is
    /// checked first.
    /// </summary>
    public GameObject FindUIObject(GameObject rootPanelObj, string uiName)
    {
        // The true argument includes inactive descendants, and the search returns the first object
        // in hierarchy order whose name matches.
        Transform [] objs = rootPanelObj.GetComponentsInChildren<Transform>(true);
        foreach (Transform obj in objs)
        {
            GameObject target = obj.gameObject;
            if (target.name == uiName)
            {
                return target;
            }
        }
        return null;
    }

    /// <summary>
    /// Same path rules as FindUIObject. It returns null when the object or its UILabel is missing.
    /// </summary>
    public UILabel FindUILabel(string uiName)
    {
        GameObject guiRoot = cSceneLoader.GetMan().GetGUIRoot();
        if (guiRoot == null) {
            return null;
        }
        
        Transform obj = guiRoot.transform.Find(mGuiPanelPath + '/' + uiName);
        if (obj == null) {
            return null;
        }
        UILabel uil = obj.GetComponent<UILabel>();
        if (uil == null) {
            return null;
        }

        return uil;
    }

    /// <summary>
    /// Runs at the end of the boot phase, and only for the loader's current scene.
    /// </summary>
    void PlaySceneBGM()
    {
        cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
	    if (ctx == null) {
            return;
        }
	    
        // Compared with the component name, which matches the GameObject name.
        if (ctx.sceneCurrent == this.name) {
            SoundController sc = SoundController.Instance;
            
            // bgm再生
            if (m_playBgm == true) {
                sc.PlayBgm(this.mBgmSituation, true);
            }
            
            // The BGM flag is handled above, so a scene can play BGM without preloading.
            if (m_preload == false) {
                return;
            }
            
            // cahche効かせろよ
            sc.ClearCache(false);
            // se,jingleプリロード
            sc.PreloadSe(m_PreloadSe);
            sc.PreloadJingle(m_PreloadJingle);
        }
    }
    
    /// <summary>
    /// Only the current scene writes the title and help text, using its own name as the menu key.
    /// </summary>
    void SetSceneText()
    {
        cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
        if (ctx == null) {
            return;
        }
        if (ctx.sceneCurrent == this.name) {
            SetSceneText(this.name);
        }
    }

    /// <summary>
    /// The text manager returns a name array for the menu key; slot 1 is used as the title and slot
    /// 2 as the help text.
    /// </summary>
    protected void SetSceneText(string menu_name)
    {
        cMenuTextManager mtm = cMenuTextManager.GetManager();
        if (mtm == null) {
            this.SetSceneText(string.Empty, string.Empty);
            return;
        }
        
        string[] names = mtm.GetMenuNames(menu_name);
        if (names == null) {
            this.SetSceneText(string.Empty, string.Empty);
        } else {
            // Fixed three slots. An array shorter than three leaves the missing slots null, which
            // the two-argument overload treats as absent.
            string[] datas = new string[3];
            
            int i = 0;
            foreach (string name in names) {
                datas[i] = name;
                i++;
            }
            
            // Slot 0 is not used for display.
            this.SetSceneText(datas[1],
                              datas[2]);
        }
    }

    /// <summary>
    /// Empty or null values leave the current title or help text unchanged instead of clearing it.
    /// </summary>
    void SetSceneText(string title, string help)
    {
        if (string.IsNullOrEmpty(title) == false) {
            cScrCommon.SetTitle(title);
        }
        if (string.IsNullOrEmpty(help) == false) {
            cScrNavigation.SetHelp(help);
        }
    }

    /// <summary>
    /// Sends the scene name to the game logger in the start-notify phase. Back-button scenes are
    /// not logged.
    /// </summary>
    void WriteLog()
    {
        if (this is cScrBackButton) {
            return;
        }
        
        // シーン名を送る
        EvviNix.Logger.Write(EvviNix.Game.Const.eLoggerType.SCENE, this.gameObject.name);
    }

    // Use this for initialization
    void Start () 
    {
        
    }
    
    // Update is called once per frame
    void Update () 
    {
        // Routes Unity's per-frame update into the SceneUpdate override, which by default polls
        // for the Escape key.
        this.SceneUpdate();
    }
    
    //UIRoot ここから

    /// <summary>
    /// シーン名を返すプロパティ
    /// </summary>
    public string SceneName
    {
        // The scene name is the GameObject name, and the current-scene checks in this class
        // compare against it.
        get{
            return this.gameObject.name;
        }
    }

    /// <summary>
    /// シーングループを返すプロパティ
    /// </summary>
    public cSceneGroup.Group SceneGroup
    {
        // The group comes from the parent's name, so this needs a parent transform.
        get{
            return cSceneGroup.GetGroup(this.transform.parent.name);
        }
    }

    /// <summary>
    /// Forwards the preload phase to the subclass hook without any work of its own.
    /// </summary>
    void IListenPreloadSceneWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        this.ListenPreloadSceneWaitMessage(context.listener);
    }

    /// <summary>
    /// Order matters here: the UI is created before the subclass hook runs, so the hook can already
    /// find the UI objects, which are still inactive.
    /// </summary>
    void IListenSceneBootPhaseWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        // The state is set first, so code running during this phase already sees the scene as
        // entering.
        this.m_state = cScene.eState.In;

        this.CreateBg2D();

        // UIを生成
        this.CreateUIList();

        //現在のシーン名で呼び出し
        cScrNavigation.SetFooterSelectButton(cSceneLoader.GetContext().sceneCurrentGroup );
        
        // The footer is set before this hook, and BGM playback starts after it returns.
        this.ListenSceneBootPhaseWaitMessage(context.listener);
        
        // bgm再生
        PlaySceneBGM();
        
    }
    
    /// <summary>
    /// Depends on the boot phase having created the UI, because everything here is found by path.
    /// </summary>
    void IListenSceneStartingWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        // With eyecatchOff set, the loading and eyecatch overlays are closed before the UI
        // appears.
        if (m_eyecatchOff) {
            cScrDedicatedLoading.EndScene();
            cScrEyeCatch.EndScene(false);
        }
        
        // UIをactive
        this.ChangeUIListActive(true);
        // The button and tween searches below use the active-only form of GetComponentsInChildren,
        // so they find only objects that are active in the hierarchy.
        if (this.mGUIObjectNames != null) {
            foreach (string guiName in this.mGUIObjectNames) {
                GameObject obj = this.FindUIObject(guiName);
                if (obj == null) {
                    continue;
                }
                
                // UIButtonを抽出しておく
                UIButton[] uibs = obj.GetComponentsInChildren<UIButton>();
                UIButton uib = null;
                for(int i = 0; i < uibs.Length; i++) {
                    uib = uibs[i];
                    // A cButtonExpand component is added to each button that lacks one, so every
                    // button in the scene UI carries it.
                    cButtonExpand be = uib.GetComponent<cButtonExpand>();
                    if (be == null) {
                        uib.gameObject.AddComponent<cButtonExpand>();
                    }

                    // Applies the scene-wide enable flag. Setting it false before this phase
                    // starts the scene with all buttons locked.
                    uib.isEnabled = m_all_button_enabled;
                }
                
                // Tweenを開始する
                UITweener[] twns = obj.GetComponentsInChildren<UITweener>();
                UITweener twn = null;
                for(int i = 0; i < twns.Length; i++) {
                    twn = twns[i];
                    // Tweens tagged group 100 are the entry animations; they are rewound and
                    // played forward on every start, while group 101 is kept for the exit.
                    if (twn.tweenGroup == 100) {
                        twn.ResetToBeginning();
                        twn.PlayForward();
                    }
                }
            }
        }

        // シーンに表示するテキストの設定
        this.SetSceneText();

        // The subclass hook runs after activation, the entry tweens and the scene text have all
        // been set up.
        this.ListenSceneStartingWaitMessage(context.listener);
    }
    
    /// <summary>
    /// Order: motions load first, then the subclass hook runs, then the log is written, then button
    /// notifications go out. The state becomes Main only after all of these.
    /// </summary>
    void ISceneStartNortifyMessage(cSceneLoader.SceneChangeContext context)
    {
        this.LoadSceneMotion();

        this.SceneStartNortifyMessage(context.listener);
        
        // シーンログ送信
        this.WriteLog();
            
        // The list is null until a SceneEndingWait has run.
        if (button_event_list != null)
        {
            button_event_list.ForEach(x =>
            {
                x.SendMessage("startScene");
            });
        }

        // The scene counts as Main only after its subclass start hook has returned.
        this.m_state = cScene.eState.Main;

    }

    /// <summary>
    /// シーン終了して退場する前の処理
    /// </summary>
    void IListenSceneEndingWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        // Runs before any exit work, so subclass code can tell that the scene is leaving.
        this.m_state = cScene.eState.Out;

        this.DestroyEffectObject();
        
        // With no GUI names, the method returns here, so neither the exit work nor the subclass
        // ending hook runs.
        if (this.mGUIObjectNames == null) {
            return;
        }
        
        // GUIオブジェクトの中からFinishタイミングのTweenのうち
        // 一番おそそうな終了時間を取る。
        UITweener twn = GetFinishTweener(this.mGUIObjectNames);
        // An exit tween exists, so the coroutine does the wind-down and brackets it with
        // listener.Enter and listener.Exit.
        if (twn != null) {
            StartCoroutine(this.SceneEndingWait(context.listener, twn));
        } else {
            // アウト演出がないシーンは即時処理
            SceneEndingWaitProcess();
        }

        // The subclass hook runs right after the coroutine starts, before the exit tween has
        // finished.
        this.ListenSceneEndingWaitMessage(context.listener);
    }

    /// <summary>
    /// The immediate exit path. It clears events and disables buttons, then hides the UI, but
    /// unlike SceneEndingWait it plays no group-101 tweens and does not rebuild button_event_list.
    /// </summary>
    void SceneEndingWaitProcess()
    {
        foreach (string guiName in this.mGUIObjectNames) {
            GameObject obj = this.FindUIObject(guiName);
            if (obj == null) {
                continue;
            }
            
            // UIButtonを抽出しておく
            UIButton[] uibs = obj.GetComponentsInChildren<UIButton>();
            UIButton uib = null;
            for(int i = 0; i < uibs.Length; i++) {
                uib = uibs[i];
                
                // eventを初期化する
                cButtonUtl.ClearButtonEvent(uib);
                
                // player操作不可能にする
                uib.isEnabled = false;
            }
        }
        
        // Deactivation takes effect only if this scene has a parent transform.
        this.ChangeUIListActive(false);
    }

    /// <summary>
    /// シーン遷移用の巻き取り処理
    /// </summary>
    IEnumerator SceneEndingWait(IWaitListener listener, UITweener finishTween)
    {
        // Enter here and Exit at the end bracket the whole wait, so the listener can hold the
        // transition until the exit tweens finish.
        listener.Enter(this);

        // Rebuilt at each exit: it collects the AddButtonEvent components of every panel in
        // mGUIObjectNames.
        button_event_list = new List<AddButtonEvent>();

        // GUIのButtonを抽出してくる
        foreach (string guiName in this.mGUIObjectNames) {
            GameObject obj = this.FindUIObject(guiName);
            if (obj == null) {
                continue;
            }
            
            // UIButtonを抽出しておく
            UIButton[] uibs = obj.GetComponentsInChildren<UIButton>();
            UIButton uib = null;
            
            for(int i = 0; i < uibs.Length; i++) {
                uib = uibs[i];
                
                // eventを初期化する
                cButtonUtl.ClearButtonEvent(uib);
                
                // player操作不可能にする
                uib.isEnabled = false;

                // Only buttons that carry AddButtonEvent are collected; they later receive
                // "startScene" in the start-notify phase.
                var button_event = uib.GetComponent<AddButtonEvent>();
                if( button_event != null )
                {
                    button_event_list.Add(button_event);
                }
            }
            
            // Tweenを開始する
            UITweener[] twns = obj.GetComponentsInChildren<UITweener>();
            UITweener twn = null;
            for(int i = 0; i < twns.Length; i++) {
                twn = twns[i];
                // Plays every group-101 exit tween, but the method waits only on the one passed
                // in, which GetFinishTweener chose as the longest.
                if (twn.tweenGroup == 101) {
                    twn.ResetToBeginning();
                    twn.PlayForward();
                }
            }
        }
        
        // Tweenは全部見ているが一番終わらなさそうなMaxの奴を見る.
        while (finishTween != null && finishTween.enabled) {
            // Yields one frame per check until the chosen tween component is disabled.
            yield return null;
        }
        
        // Tweenが終わったら、tweenの制御を止める
        foreach (string guiName in this.mGUIObjectNames) {
            GameObject obj = this.FindUIObject(guiName);
            if (obj == null) {
                continue;
            }
            
            UITweener[] twns = obj.GetComponentsInChildren<UITweener>();
            UITweener twn = null;
            for(int i = 0; i < twns.Length; i++) {
                twn = twns[i];
                // Every group-101 tween is switched off, including any that loop, so none keep
                // running once the UI is hidden.
                if (twn.tweenGroup == 101) {
                    twn.enabled = false;
                }
            }
        }

        // GUIオブジェクト全部Outしたので、
        // GUIリストをdisableに
        this.ChangeUIListActive(false);
        
        // Exit is reached only after the UI has been deactivated.
        listener.Exit(this);
    }
    
    /// <summary>
    /// 終了演出の中で一番時間がかかる演出を返す
    /// </summary>
    UITweener GetFinishTweener(string[] guiNames)
    {
        // Stays null when no Once-style group-101 tween exists, which sends the caller down the
        // immediate exit path.
        UITweener finish = null;
        
        foreach (string guiName in guiNames) {
            GameObject obj = this.FindUIObject(guiName);
            if (obj == null) {
                continue;
            }
            
            foreach (UITweener twn in obj.GetComponentsInChildren<UITweener>()) {
                if (twn.tweenGroup == 101) {
                    // FINISHタイミングのTweenで
                    if (twn.style != UITweener.Style.Once) {
                        // 1回しか振っていないものしか相手にしない
                        continue;
                    }
                    
                    // Picks the tween with the largest duration plus delay. For example, A (0.5 +
                    // 0.2 = 0.7) loses to B (0.4 + 0.5 = 0.9). On a tie the earlier tween is kept,
                    // because the comparison is strict.
                    if (finish == null) {
                        finish = twn;
                    } else {
                        // 現在のTweenの時間を確認
                        float fMax = finish.duration + finish.delay;
                        float tMax = twn.duration + twn.delay;
                        if (fMax < tMax) {
                            finish = twn;
                        }
                    }
                }
            }
        }
        return finish;
    }

    /// <summary>
    /// Forwards to the subclass hook without any work of its own.
    /// </summary>
    void IListenSceneShutdownWaitMessage(cSceneLoader.SceneChangeContext context)
    {
        this.ListenSceneShutdownWaitMessage(context.listener);
    }

    /// <summary>
    /// Forwards to the subclass hook without any work of its own.
    /// </summary>
    void ISceneEndNortifyMessage(cSceneLoader.SceneChangeContext context)
    {
        this.SceneEndNortifyMessage(context.listener);
    }

    //子クラスでオーバーライドして 実装してもらうのが狙い ここから
    public virtual void ListenPreloadSceneWaitMessage(IWaitListener listener)
    {
    }
    
    /// <summary>
    /// Runs after the UI is created and the footer is set, but before BGM starts.
    /// </summary>
    public virtual void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
    }
    
    /// <summary>
    /// Runs after the UI is activated and the entry tweens and scene text are set.
    /// </summary>
    public virtual void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
    }

    /// <summary>
    /// Runs after motions load, before the scene log is written and before the state becomes Main.
    /// </summary>
    public virtual void SceneStartNortifyMessage(IWaitListener listener)
    {
    }

    /// <summary>
    /// Not reached when mGUIObjectNames is null.
    /// </summary>
    public virtual void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
    }
    
    public virtual void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
    }

    public virtual void SceneEndNortifyMessage(IWaitListener listener)
    {
    }
    //子クラスでオーバーライドして 実装してもらうのが狙い ここまで

    protected override void SceneUpdate()
    {
        // Unity reports the Android back button as KeyCode.Escape, so both trigger the back-button
        // hook.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            this.OnBackButton();
        }
    }
    
    /// <summary>
    /// Empty by default; scenes that react to the back key override it.
    /// </summary>
    protected virtual void OnBackButton()
    {
    }

    //UIRoot ここまで シーン用UI

    //UIRoot ここから ステータス情報用データ

    protected void SetParameter1(string strPath, string strText)
    {
        // The do/while(false) block gives break an exit point when the label is missing.
        do {
            UILabel obj = this.FindUILabel(strPath);
            if (obj == null) {
                break;
            }
            obj.text = strText;
        } while (false);
    }

    /// <summary>
    /// Only recolours the label; its text is left as it is.
    /// </summary>
    protected void SetParameter2(string strPath, int nVal)
    {
        do {
            UILabel obj = this.FindUILabel(strPath);
            if (obj == null) {
                break;
            }
            // The colour comes from the menu manager's parameter palette, looked up with the raw
            // value, so the sign of a difference can choose the colour.
            obj.color = cMenuManager.GetManager().GetParamColor().GetColor(nVal);
        } while (false);
    }
    
    /// <summary>
    /// Writes the value into the "cmn_font(before)" label. Values of 100000 or more are shown as
    /// 99999, for example 123456 becomes "99999".
    /// </summary>
    protected void SetTotalParam1(string strBase, uint nVal)
    {
        // Caps the display at five digits.
        if (nVal >= 100000) {
            nVal = 99999;
        }
        string strPath = strBase + "/cmn_font(before)";
        // The cast to int is safe after the clamp, because the value is at most 99999.
        string strView = ((int)nVal).ToString();

        this.SetParameter1(strPath, strView);
    }

    /// <summary>
    /// Writes a signed value into the "cmn_font(after)" label, capped at 9999.
    /// </summary>
    protected void SetPartsParam1(string strBase, uint nVal)
    {
        if (nVal >= 10000) {
            nVal = 9999;
        }
        string strPath = strBase + "/cmn_font(after)";
        // The two-section format puts "+" in front of zero and positive values and "-" in front of
        // negative ones. For example 5 gives "+5", 0 gives "+0" and 9999 stays "+9999".
        string strView = string.Format("{0:+##0;-##0}", (int)nVal);

        this.SetParameter1(strPath, strView);
    }

    /// <summary>
    /// Shows a signed difference and colours it. Only the upper bound is clamped, so large negative
    /// differences are shown in full.
    /// </summary>
    protected void SetSubParam1(string strBase, int nVal)
    {
        // For example 12000 becomes 9999 and shows as "+9999"; -20 is left as it is and shows as
        // "-20".
        if (nVal >= 10000) {
            nVal = 9999;
        }
        string strPath = strBase + "/cmn_font(after)";
        string strView = string.Format("{0:+##0;-##0}", (int)nVal);

        this.SetParameter1(strPath, strView);
        this.SetParameter2(strPath, nVal);      // 差分は色を付ける
    }

    /// <summary>
    /// Writes the rank that cStatusInfo.GetRank gives for the value into the "cmn_font(plus)"
    /// label.
    /// </summary>
    protected void SetPlusParam1(string strBase, uint nVal)
    {
        string strPath = strBase + "/cmn_font(plus)";
        string strView = cStatusInfo.GetRank(nVal).ToString();
        this.SetParameter1(strPath, strView);
    }
    
    /// <summary>
    /// Adds the view component on first use and reuses it afterwards. A missing object is ignored.
    /// </summary>
    protected void SetDollFeelingLevel(string strBasePath, cLevelInfo param0)
    {
        GameObject obj = this.FindUIObject(strBasePath);
        if (obj == null) {
            return;
        }
        cFeelingLevelInfoView obj0 = obj.GetComponent<cFeelingLevelInfoView>();
        if (obj0 == null) {
            obj0 = obj.AddComponent<cFeelingLevelInfoView>();
        }

        obj0.SetLevelInfo(param0);
    }

    /// <summary>
    /// The sprite name is built by appending the model id to a fixed prefix. For example 5 gives
    /// "cmn_ico_Name_CHR05" and 12 gives "cmn_ico_Name_CHR012".
    /// </summary>
    protected void SetDollName(string strBasePath, int modelID)
    {
        GameObject go = this.FindUIObject(strBasePath);
        if (go != null) {
            UISprite us = go.GetComponent<UISprite>(); 
            if (us != null) {
                us.spriteName = "cmn_ico_Name_CHR0" + modelID.ToString();
            }   
        }
    }
    
    /// <summary>
    /// Uses the same get-or-add pattern as SetDollFeelingLevel, with the parameter view.
    /// </summary>
    protected void SetDollParameters(string strBasePath, cMenuDollParameterInfo param0)
    {
        GameObject obj = this.FindUIObject(strBasePath);
        if (obj == null) {
            return;
        }
        cDollParamInfoView obj0 = obj.GetComponent<cDollParamInfoView>();
        if (obj0 == null) {
            obj0 = obj.AddComponent<cDollParamInfoView>();
        }

        obj0.SetDollParameters(param0);
    }

    /// <summary>
    /// bTotal chooses between the total ranks and the grown-parameter ranks on the same view.
    /// </summary>
    protected void SetDollParameterRanks(string strBasePath, cMenuDollParameterInfo param0, bool bTotal = true)
    {
        GameObject obj = this.FindUIObject(strBasePath);
        if (obj == null) {
            return;
        }
        cDollParamRankInfoView obj0 = obj.GetComponent<cDollParamRankInfoView>();
        if (obj0 == null) {
            obj0 = obj.AddComponent<cDollParamRankInfoView>();
        }

        if (bTotal) {
            obj0.SetDollParameterRanks(param0);
        } else {
            obj0.SetDollGrownParamRanks(param0);
        }
    }

    /// <summary>
    /// Passes the five predicted values on unchanged to the rank view.
    /// </summary>
    protected void SetDollParameterOutcomePrediction(string strBasePath, int pow, int spd, int tec, int stm, int men)
    {
        GameObject obj = this.FindUIObject(strBasePath);
        if (obj == null) {
            return;
        }
        cDollParamRankInfoView obj0 = obj.GetComponent<cDollParamRankInfoView>();
        if (obj0 == null) {
            obj0 = obj.AddComponent<cDollParamRankInfoView>();
        }

        obj0.SetDollParameterOutcomePrediction(pow, spd, tec, stm, men);
    }    

    /// <summary>
    /// Each of the five rows gets the new total, the signed difference from the original and the
    /// rank.
    /// </summary>
    protected void SetDressSelectParameters(string strBasePath, cPartsParam newParam, cPartsParam orgParam)
    {
        // 火力=0、機動力=1、技巧=2、制空戦闘力=3、索敵=4
        cPartsParam new0 = newParam;
        cPartsParam org0 = orgParam;
        // Row objects in the same order as the stat list in the comment above.
        string[] strObj = {
            "GameObject01",
            "GameObject02",
            "GameObject03",
            "GameObject04",
            "GameObject05",
        };
        // Rows take paths such as strBasePath + "/GameObject01".
        string strPath = strBasePath + "/" + strObj[0];
        this.SetTotalParam1(strPath, new0.power);
        // The stats are subtracted as unsigned values and cast to int. In an unchecked context,
        // the C# default, 100 - 120 wraps and the cast gives back -20, so a drop shows as "-20".
        this.SetSubParam1(strPath, (int)(new0.power - org0.power));
        this.SetPlusParam1(strPath, new0.power);

        strPath = strBasePath + "/" + strObj[1];
        this.SetTotalParam1(strPath, new0.speed);
        this.SetSubParam1(strPath, (int)(new0.speed - org0.speed));
        this.SetPlusParam1(strPath, new0.speed);

        strPath = strBasePath + "/" + strObj[2];
        this.SetTotalParam1(strPath, new0.technique);
        this.SetSubParam1(strPath, (int)(new0.technique - org0.technique));
        this.SetPlusParam1(strPath, new0.technique);

        strPath = strBasePath + "/" + strObj[3];
        this.SetTotalParam1(strPath, new0.stamina);
        this.SetSubParam1(strPath, (int)(new0.stamina - org0.stamina));
        this.SetPlusParam1(strPath, new0.stamina);

        strPath = strBasePath + "/" + strObj[4];
        this.SetTotalParam1(strPath, new0.mental);
        this.SetSubParam1(strPath, (int)(new0.mental - org0.mental));
        this.SetPlusParam1(strPath, new0.mental);
    }

    /// <summary>
    /// Fills row "GameObject00" with a combat power computed from the doll id, its level and its
    /// equipment list.
    /// </summary>
    protected void SetDollCombatPower(string strBasePath, cMenuDollParameterInfo param0) 
    {
        string strPath;
        // The same value feeds all three labels, so the "after" label shows it with a "+" sign and
        // the "plus" label shows its rank.
        uint val = (uint)cDollUtl.GetCombatPower(param0.DollId, (uint)param0.LevelInfo.Level, param0.ParamEquips.InfoList.ToArray());
        strPath = strBasePath + "/GameObject00";
        this.SetTotalParam1(strPath, val);
        this.SetPartsParam1(strPath, val);
        this.SetPlusParam1(strPath, val);
    }
    
    //UIRoot ここまで ステータス情報用データ

    protected void LoadSceneMotion()
    {
        // Runs in the start-notify phase. Each missing manager, doll or character ends the method
        // without an error.
        cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
        if (ctx == null) {
            return;
        }
	    
        // Only the current scene loads motions for the main doll.
        if (ctx.sceneCurrent == this.name) {
            // UIView
            
            cMenuDollManager dm = cMenuDollManager.GetManager();
            if (dm == null) { return; }
            
            cMenuDoll mdd = dm.GetMainDoll();
	        if (mdd == null) {
                return;
            }
            
            cCharacter chr = mdd.GetCharacter();
            if (chr == null) {
                return;
            }
            
            // Load相応のMotion
            if (m_MotionGroup != null && m_MotionGroup.Length > 0) {
                chr.LoadMotionByGroup(m_MotionGroup);
            }

            // Load相応のEmotion
	        int favorabilityRating = mdd.ParamInfo.StatusInfo.FavorabilityRating;
            // Emotions are loaded from the doll's favourability rating even when no motion groups
            // are set.
            chr.LoadEmotion(favorabilityRating);
        }
    }

    //フィールド系ユーティリティ ここから

    protected void InitRoot(string strName)
    {
        // An absolute scene path, unlike the GUI-root-relative paths used by FindUIObject.
        string pnlPath = "/UI_2D/Camera/Anchor/Panel";
        m_root = GameObject.Find(pnlPath);

        // With a name, m_root moves down to that child of the panel; if the child is missing,
        // m_root becomes null and FindObj logs an error.
        if (strName != string.Empty)
        {
            m_root = FindObj(strName);
        }
    }

    /// <summary>
    /// Paths are relative to m_root, which InitRoot must have set.
    /// </summary>
    protected GameObject FindObj(string strPath)
    {
        if (m_root == null)
        {
            Debug.LogError("root is null!");
            return null;
        }

        Transform obj = m_root.transform.Find(strPath);
        if (obj == null) {
            return null;
        }
        
        return obj.gameObject;
    }
    
    
    /// <summary>
    /// Static form for any base object. A null base returns null instead of logging.
    /// </summary>
    public static GameObject FindObj(GameObject obj0, string strPath)
    {
        if (obj0 == null)
        {
            return null;
        }
        
        Transform obj = obj0.transform.Find(strPath);
        if (obj == null) {
            return null;
        }
        
        return obj.gameObject;
    }
    
    /// <summary>
    /// Blank entries and paths that do not resolve are skipped, so a partial list still toggles the
    /// objects it can find.
    /// </summary>
    protected void EnableObjects(string[] path0, bool bEnable)
    {
        GameObject obj0 = null;
        for (int i = 0; i < path0.Length; i++)
        {
            // Blank entries are skipped, so a list may hold empty placeholders.
            if (cStringUtl.IsNullOrWhiteSpace(path0[i]))
            {
                continue;
            }
            obj0 = FindObj(path0[i]);
            if (obj0 == null)
            {
                continue;
            }
            obj0.SetActive(bEnable);
        }
    }

    /// <summary>
    /// Null slots in the array are skipped.
    /// </summary>
    protected void EnableObjects(GameObject[] objs, bool bEnable)
    {
        GameObject obj0 = null;
        for (int i = 0; i < objs.Length; i++)
        {
            obj0 = objs[i];
            if (obj0 == null)
            {
                continue;
            }
            obj0.SetActive(bEnable);
        }
    }

    /// <summary>
    /// Destroys every direct child of the object; the object itself is kept.
    /// </summary>
    public static void DeleteChildren(GameObject obj0)
    {
        List<GameObject> objArr0 = new List<GameObject>(); // 遊び

        objArr0.Clear();
        // Children are collected first and destroyed after the loop, so the transform is not
        // changed while it is being enumerated.
        foreach (Transform child in obj0.transform)
        {
            if (child == null)
            {
                continue;
            }
            objArr0.Add(child.gameObject);
        }

        {
            GameObject[] objArr1 = objArr0.ToArray(); // 遊び
            for (int i = 0; i < objArr1.Length; i++)
            {
                // Unity carries out Destroy after the current update, so the children still count
                // in childCount until then.
                GameObject.Destroy(objArr1[i]);
                objArr1[i] = null;
            }
            objArr0.Clear();
            objArr0 = null;
        }
    }

    //フィールド系ユーティリティ ここまで
    //フィールド系ユーティリティ ここから

    protected void InitTweens(string tweenBGAlpha, string tweenArrowL, string tweenArrowR)
    {
        GameObject obj;

        // Screen BackGround
        obj = FindUIObject(mGUIObjectNames[0] + tweenBGAlpha);
        // Each part is optional; a missing object skips that tween.
        if (obj != null)
        {
            TweenAlpha ta = obj.GetComponent<TweenAlpha>();
            UISprite us = obj.GetComponent<UISprite>();
            // The sprite's alpha is set to the tween's start value before playing, so the first
            // frame does not flash at the old alpha. The paths are mGUIObjectNames[0] with each
            // argument appended as it is.
            us.color = new Color(1f, 1f, 1f, ta.from);
            ta.enabled = true;
            ta.ResetToBeginning();
            ta.Play(true);
        }

        // Arrow (Left)
        obj = FindUIObject(mGUIObjectNames[0] + tweenArrowL);
        if (obj != null)
        {
            TweenPosition tp = obj.GetComponent<TweenPosition>();
            // Each arrow is moved to its start position before its position tween is restarted.
            obj.transform.localPosition = tp.from;
            tp.enabled = true;
            tp.ResetToBeginning();
            tp.Play(true);
        }

        // Arrow (Right)
        obj = FindUIObject(mGUIObjectNames[0] + tweenArrowR);
        if (obj != null)
        {
            TweenPosition tp = obj.GetComponent<TweenPosition>();
            obj.transform.localPosition = tp.from;
            tp.enabled = true;
            tp.ResetToBeginning();
            tp.Play(true);
        }
    }

    //フィールド系ユーティリティ ここまで

    protected virtual void DestroyEffectObject()
    {

    }

    //   ヘルプアイコン生成
    protected GameObject CreateHelpIcon(string path, int idx, bool hand = true, bool tap = true)
    {
        // Searches under m_root, so InitRoot must have run first.
        GameObject obj = cGameObjectUtl.FindInChildren(m_root, path);

        return CreateHelpIcon(obj, idx, hand, tap);
    }

    /// <summary>
    /// Returns null when the anchor is missing or the creator or icon is unavailable. Otherwise the
    /// icon sits at the anchor's origin with unit scale and no rotation.
    /// </summary>
    protected GameObject CreateHelpIcon(GameObject obj, int idx, bool hand = true, bool tap = true)
    {
        GameObject obj0 = null;
        if (obj)
        {
            cInfoViewPanelCreator obj1 = cInfoViewPanelCreator.GetCreator();
            if (obj1 != null)
            {
                obj0 = obj1.CreateTutorialHelp(idx);
                if (obj0 != null)
                {
                    // Position, scale and rotation are reset after parenting, because they are
                    // local values and must be relative to the new parent.
                    obj0.transform.parent = obj.transform;
                    obj0.transform.localPosition = Vector3.zero;
                    obj0.transform.localScale = Vector3.one;
                    obj0.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    // hand and tap hide the named hand and tap sprites inside the icon when false.
                    if (!hand)
                    {
                        GameObject hand0 = cGameObjectUtl.FindInChildren(obj0, "Sprite(cmn_ico_Hand)");
                        if (hand0)
                        {
                            hand0.SetActive(false);
                        }
                    }
                    if (!tap)
                    {
                        GameObject tap0 = cGameObjectUtl.FindInChildren(obj0, "Sprite(cmn_bg45)");
                        if (tap0)
                        {
                            tap0.SetActive(false);
                        }
                    }
                }
            }
        }

        return obj0;
    }
    /// <summary>
    /// Same setup as the anchored version, but the icon is left at the scene root with no parent.
    /// </summary>
    protected GameObject CreateHelpIcon(int idx, bool hand = true, bool tap = true)
    {
        GameObject obj0 = null;
        cInfoViewPanelCreator obj1 = cInfoViewPanelCreator.GetCreator();
        if (obj1 != null)
        {
            obj0 = obj1.CreateTutorialHelp(idx);
            if (obj0 != null)
            {
                // With no parent, the local values set below act as world values.
                obj0.transform.parent = null;
                obj0.transform.localPosition = Vector3.zero;
                obj0.transform.localScale = Vector3.one;
                obj0.transform.localRotation = Quaternion.Euler(Vector3.zero);
                if (!hand)
                {
                    GameObject hand0 = cGameObjectUtl.FindInChildren(obj0, "Sprite(cmn_ico_Hand)");
                    if (hand0)
                    {
                        hand0.SetActive(false);
                    }
                }
                if (!tap)
                {
                    GameObject tap0 = cGameObjectUtl.FindInChildren(obj0, "Sprite(cmn_bg45)");
                    if (tap0)
                    {
                        tap0.SetActive(false);
                    }
                }
            }
        }

        return obj0;
    }


    #region シーンスクリプト内追加ボタン機能定義 ここから

    /// <summary>
    /// ボタンイベント用
    /// </summary>
    [Serializable]
    public class cButtonEvent
    {
        //--------------------
        //フィールド
        //--------------------

        public string buttonName;
        /// <summary>
        /// Pairs a button name with a method name, both stored as plain strings. [Serializable]
        /// lets Unity show and save these in the inspector.
        /// </summary>
        public string methodName;

        //--------------------
        //メソッド
        //--------------------

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public cButtonEvent(string button, string method)
        {
            buttonName = button;
            methodName = method;
        }
    }
    #endregion

    #region シーン遷移用の場所を定義
    /// <summary>
    /// Pairs a scene group with a scene name as a transition target that can be edited in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class cChangeScene
    {
        //--------------------
        //フィールド
        //--------------------

        public cSceneGroup.Group sceneGroup;
        /// <summary>
        /// Public fields so that Unity serialises both values.
        /// </summary>
        public string SceneName;

        //--------------------
        //メソッド
        //--------------------

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public cChangeScene(cSceneGroup.Group scene, string name)
        {
            sceneGroup = scene;
            SceneName = name;
        }
    }
    #endregion

    #region シーンチェンジのボタン用
    /// <summary>
    /// A method name and display text for a scene-change button.
    /// </summary>
    protected struct ButtonInfo
    {
        public string methodName;
        public string text;

        public ButtonInfo(string name, string txt)
        {
            methodName = name;
            text = txt;
        }
    }
    #endregion

    #region State定義 (cSceneBase で定義してると cComponentState が使えないので...)
    /// <summary>
    /// The phases recorded in m_state.
    /// </summary>
    protected enum eState
    {
        In,
        Main,
        /// <summary>
        /// Not set by any handler in this class.
        /// </summary>
        Pause,
        Out,
    }
    #endregion
}
